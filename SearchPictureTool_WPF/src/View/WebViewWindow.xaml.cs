/*
 * Hosts a WebViewPage in a frame for either login or avatar changing, chosen by a type string that
 * also sets the title. The window is registered on the shared event bus. Activation events make it
 * briefly topmost, and login-success or close-avatar events close it. On close it unregisters
 * itself and the page, then disposes the page's web view. A backup button replaces it with a
 * native login window.
 */
using EventBus;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using System;
using System.Windows;
using System.Windows.Input;
using Utils = SearchPictureTool_WPF.Util.Utils;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// WebViewWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WebViewWindow : Window
    {
        private WebViewPage webViewPage;
        SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();
        /// <summary>
        /// Creates no page, so the frame stays empty and webViewPage stays null.
        /// </summary>
        public WebViewWindow()
        {
            InitializeComponent();
            eventBus.Register(this);
        }

        public WebViewWindow(string type)
        {
            InitializeComponent();
            eventBus.Register(this);
            // Any type other than the login type or "ModifyAvatar" leaves the frame empty and
            // webViewPage null.
            if (type == DrawerItemType.Login.ToString())
            {
                webViewPage = new WebViewPage(type, true);
                frame.Navigate(webViewPage);
                Title = Utils.GetResource("Login_Title");
                backupLoginButton.Visibility = Visibility.Visible;
            }
            else if (type == "ModifyAvatar")
            {
                webViewPage = new WebViewPage(type, true);
                frame.Navigate(webViewPage);
                Title = Utils.GetResource("User_Select_Image");
            }
        }

        [EventSubscriber]
        public void HandleEvent(OnActivatedEvent onActivatedEvent)
        {
            // Setting Topmost and then clearing it after short delays brings the window to the
            // front without leaving it pinned above other windows.
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                await System.Threading.Tasks.Task.Delay(5);
                Topmost = true;
                await System.Threading.Tasks.Task.Delay(1);
                Topmost = false;
            });
        }
        [EventSubscriber]
        public void HandleEvent(OnDeactivatedEvent onDeactivatedEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                await System.Threading.Tasks.Task.Delay(5);
                Topmost = false;
            });
        }

        [EventSubscriber]
        public void HandleEvent(LoginSuccessfulEvent loginSuccessfulEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                Close();
            });
        }
        [EventSubscriber]
        public void HandleEvent(CloseModifyAvatarEvent closeModifyAvatarEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                Close();
            });
        }

        protected override void OnClosed(EventArgs e)
        {
            // After unregistering, the bus no longer sends events to this closed window; the page
            // is unregistered here too before its web view is disposed.
            eventBus.Unregister(this);
            if (webViewPage != null)
            {
                eventBus.Unregister(webViewPage);
                webViewPage.DisposeWebview();
            }
            base.OnClosed(e);
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
                e.Handled = false;
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult throws when the window was not opened with ShowDialog, and
                // the catch lets Close still run.
                DialogResult = false;
            }
            catch (Exception)
            {
            }

            Close();
        }

        private void backupLoginButton_Click(object sender, RoutedEventArgs e)
        {
            NativeLoginWindow nativeLoginWindow = new NativeLoginWindow();
            // The owner is copied before this window closes, then the native login window is shown
            // modally in its place.
            nativeLoginWindow.Owner = Owner;
            Close();
            nativeLoginWindow.ShowDialog();
        }
    }
}
