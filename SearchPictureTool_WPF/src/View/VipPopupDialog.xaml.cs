/*
 * Shows a modal notice with an acknowledge button that closes it with a true result, and a second
 * button that opens a download page.
 */
using System.Net.Http;
using System.Windows;
using SearchPictureTool_WPF.Dao;
using SearchPictureTool_WPF.Util;
using ToolLibrary;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// VipPopupDialog.xaml 的交互逻辑
    /// </summary>
    public partial class VipPopupDialog : Window
    {
        public VipPopupDialog()
        {
            InitializeComponent();
        }

        private void iKnowButton_Click(object sender, RoutedEventArgs e)
        {
            // A true result tells the ShowDialog caller that the user acknowledged the notice.
            DialogResult = true;
            Close();
        }

        private void MobileButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.picture-finder.example/appDownload");
        }
    }
}
