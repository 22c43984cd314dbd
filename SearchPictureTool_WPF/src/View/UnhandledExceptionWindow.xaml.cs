/*
 * Shows a window with the unhandled-exception details and closes it when its close button is
 * clicked.
 */
using System.Windows;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// UnhandledExceptionWindow.xaml 的交互逻辑
    /// 未处理异常时显示异常信息（DataContext 为 UnhandledExceptionViewModel）
    /// </summary>
    public partial class UnhandledExceptionWindow : Window
    {
        public UnhandledExceptionWindow()
        {
            InitializeComponent();
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
