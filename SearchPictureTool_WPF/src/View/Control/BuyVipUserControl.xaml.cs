/*
 * Handles the buy-VIP button: a user who is not logged in gets a modal login WebViewWindow owned
 * by the main window, while a logged-in user's click is posted as a WebClickVipBtnEvent on the
 * default event bus.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// BuyVipUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class BuyVipUserControl : System.Windows.Controls.UserControl
    {
        public BuyVipUserControl()
        {
            InitializeComponent();
        }

        private void buyVipButton_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.loginSuccessfulViewModel == null || !MainWindow.loginSuccessfulViewModel.IsLogin)
            {
                //弹出新的登录界面，选择一种方式进行登录
                var loginWindow = new View.WebViewWindow(Resource.DrawerItemType.Login.ToString())
                {
                    Owner = App._MainWindow
                };
                // ShowDialog blocks until the login window closes, and the return means a fresh
                // login still needs another click to reach the purchase step.
                loginWindow.ShowDialog();
                return;
            }

            if (MainWindow.loginSuccessfulViewModel != null && MainWindow.loginSuccessfulViewModel.IsLogin)
            {
                EventBus.SimpleEventBus.GetDefaultEventBus().Post(new Event.WebClickVipBtnEvent(), TimeSpan.Zero);
            }
        }
    }
}
