/*
 * Login window that hands login, sign-up and password reset to a NativeLoginViewModel and reacts
 * to events from the default event bus. Buttons switch the view model's Type between Login, Sign
 * and ForgetPassword, or call SendVerificationCode or Action. Each bus handler moves its work onto
 * the UI thread through Utils.RunOnUIThread. A successful login closes the window, toast events
 * show a timed message, and activation events toggle Topmost.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// NativeLoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NativeLoginWindow : Window
    {
        ViewModel.NativeLoginViewModel nativeLoginViewModel = new ViewModel.NativeLoginViewModel();

        EventBus.SimpleEventBus eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();

        public NativeLoginWindow()
        {
            InitializeComponent();
            eventBus.Register(this);
        }

        [EventBus.EventSubscriber]
        public void HandleEvent(Event.LoginSuccessfulEvent loginSuccessfulEvent)
        {
            // Bus events may arrive on a non-UI thread, so Close is dispatched to this window's
            // Dispatcher.
            Util.Utils.RunOnUIThread(Dispatcher, async () =>
            {
                Close();
            });
        }

        [EventBus.EventSubscriber]
        public void HandleEvent(Event.ToastEvent toast)
        {
            Util.Utils.RunOnUIThread(Dispatcher, async () =>
            {
                // Only toasts whose PageTitle equals this window's Title are shown here.
                if (toast.PageTitle != this.Title) return;
                // An identical text that is already showing is dropped. A different text waits
                // 3000 ms before replacing it. For example, if toast A appears at 0 s and toast B
                // arrives at 1 s, B is written at about 4 s, after A's hide has started.
                if (toastGrid.Visibility == Visibility.Visible)
                {
                    if (toastTextBlock.Text != toast.ToastText)
                    {
                        await Task.Delay(3000);
                    }
                    else return;
                }
                // With no icon given, the geometry of the application resource ic_svg_path_info is
                // used.
                toastIconPath.Data = toast.ToastIconData == null ? (System.Windows.Application.Current.FindResource("ic_svg_path_info") as System.Windows.Shapes.Path).Data : toast.ToastIconData;
                toastTextBlock.Text = toast.ToastText;
                toastGrid.Visibility = Visibility.Visible;
                (this.FindResource("ShowToastStoryboard") as Storyboard).Begin(toastGrid);
                // The toast stays for 3000 ms. After the hide storyboard starts, the 200 ms wait
                // lets it run before the grid collapses.
                await Task.Delay(3000);
                (this.FindResource("HideToastStoryboard") as Storyboard).Begin(toastGrid);
                await Task.Delay(200);
                toastGrid.Visibility = Visibility.Collapsed;

            });
        }

        [EventBus.EventSubscriber]
        public void HandleEvent(Event.OnActivatedEvent onActivatedEvent)
        {
            Util.Utils.RunOnUIThread(Dispatcher, async () =>
            {
                // Setting Topmost true and then false brings the window to the front without
                // leaving it pinned above other windows.
                await Task.Delay(5);
                this.Topmost = true;
                await Task.Delay(1);
                this.Topmost = false;
            });
        }
        [EventBus.EventSubscriber]
        public void HandleEvent(Event.OnDeactivatedEvent onDeactivatedEvent)
        {
            Util.Utils.RunOnUIThread(Dispatcher, async () =>
            {
                // On deactivation the window only drops Topmost, after the same 5 ms delay used on
                // activation.
                await Task.Delay(5);
                this.Topmost = false;
            });
        }
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove lets the user move the borderless window by pressing on the border.
                this.DragMove();
                e.Handled = false;
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult throws InvalidOperationException when the window was not opened
            // with ShowDialog; catching it lets Close run in both cases.
            try
            {
                DialogResult = false;
            }
            catch (Exception)
            {
            }
            this.Close();
        }

        private void forgetPasswordButton_Click(object sender, RoutedEventArgs e)
        {
            nativeLoginViewModel.Type = ViewModel.LoginOrSignType.ForgetPassword;
        }

        private void signinButton_Click(object sender, RoutedEventArgs e)
        {
            nativeLoginViewModel.Type = ViewModel.LoginOrSignType.Sign;

        }

        private void getVerificationButton_Click(object sender, RoutedEventArgs e)
        {
            nativeLoginViewModel.SendVerificationCode();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The view model is bound only after loading, so mainBorder's bindings resolve against
            // it from then on.
            mainBorder.DataContext = nativeLoginViewModel;
        }

        private void retLoginButton_Click(object sender, RoutedEventArgs e)
        {
            nativeLoginViewModel.Type = ViewModel.LoginOrSignType.Login;
        }

        private void actionButtonButton_Click(object sender, RoutedEventArgs e)
        {
            // 密码框的密码不能绑定，提交时交给视图模型
            nativeLoginViewModel.Password = passwordPasswordBox.Password;
            nativeLoginViewModel.Action();
        }
    }
}
