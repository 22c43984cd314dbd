/*
 * Lets the user pick report kinds from a shared list and confirm the report. True becomes the
 * dialog result only after a confirmation dialog is accepted; the close button returns false.
 */
using System.Windows;
using System.Windows.Input;
using EventBus;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    ///     ReportDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ReportDialog
    {
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        public ReportDialog()
        {
            InitializeComponent();

            eventBus.Register(this);

            Init();
        }

        private void Init()
        {
            // Both sources are static members of ReportKindList, so every dialog instance shows
            // and edits the same objects.
            reportKindItemsControl.ItemsSource = ReportKindList.reportKindSourceList;
            saveButton.DataContext = ReportKindList.reportKindViewModel;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // The confirmation is owned by the main window; cancelling it leaves this dialog open.
            if (new CustomerDialog(
                    Utils.GetResource("Public_Info"),
                    Utils.GetResource("Report_Detail_Dialog_Content")
                                            , MessageBoxButton.OKCancel)
                { Owner = App._MainWindow }.ShowDialog() == true)
            {
                DialogResult = true;
                Close();
            }
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
                e.Handled = false;
            }
        }
    }
}
