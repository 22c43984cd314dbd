/*
 * Window shell for a RestViewModel. The constructor creates and starts the view model, its
 * RequestClose event closes the window, and Window_Closed stops it. So however the window closes,
 * by skip button, preview click or the view model's request, the model is stopped too.
 */
using DesktopWidget_WPF.ViewModel;
using System;
using System.Windows;
using System.Windows.Input;

namespace DesktopWidget_WPF.View.Rest
{
    /// <summary>
    /// 休息提醒窗口：全屏显示时钟和剩余秒数，休息时间到了自动关闭
    /// </summary>
    public partial class RestWindow : Window
    {
        private RestViewModel restViewModel;

        public RestWindow(RestViewModel.RestType restType, bool isPreview, string message)
        {
            InitializeComponent();
            restViewModel = new RestViewModel(restType, isPreview, message);
            restViewModel.RequestClose += Close;
            DataContext = restViewModel;
            restViewModel.Start();
        }

        private void skipButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Outside preview mode clicks do nothing here, so only the skip button or the view model
        /// closes the window.
        /// </summary>
        private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // 预览时点击任意处关闭
            if (restViewModel.IsPreview)
            {
                Close();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            restViewModel.Stop();
        }
    }
}
