/*
 * Runs a small share window. One button opens the app's store page, one copies the store link to
 * the clipboard, and the rest let the user drag the window by its grid and close it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Point = System.Drawing.Point;
using Clipboard = System.Windows.Clipboard;
using Size = System.Windows.Size;
using DataObject = System.Windows.DataObject;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// ShareWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ShareWindow : Window
    {
        public ShareWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        private void openStoreButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("ms-windows-store://pdp/?productid=9N8F8WWS1VBX");
        }

        private void copyLinkButton_Click(object sender, RoutedEventArgs e)
        {
            DataObject data = new DataObject();
            data.SetData(DataFormats.Text, "https://www.microsoft.com/store/productId/9N8F8WWS1VBX");
            // Passing true keeps the copied text on the clipboard after the app exits.
            Clipboard.SetDataObject(data, true);
        }
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, so it is only called when that is true.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
                e.Handled = false;
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // A caller that opened this window with ShowDialog gets false as the result.
            DialogResult = false;
            Close();
        }
    }
}
