/*
 * Runs a login window whose grids slide between home, sign-in, sign-up and verification views
 * through named storyboard resources. On opening, Init fills the donation price list, its intro
 * text and a QR image from remote lookups. Sign-in passes the typed username and password to
 * App.bmob.Login, whose callback shows a dialog for status code 101 and always hides the progress
 * bar. Most input handlers either switch grids or set focus state on the banner control.
 */
using cn.bmob.api;
using cn.bmob.exception;
using cn.bmob.http;
using cn.bmob.io;
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Util;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public LoginWindow()
        {
            InitializeComponent();
            // Init writes to named controls, so it must run after InitializeComponent has created
            // them.
            Init();
        }

        private async void Init()
        {
            // The three lookups run in order inside one try, so a failure in any step, including a
            // bad URI, skips every later step. For example, a failed price list leaves the intro
            // text and QR image unset, and nothing is shown to the user.
            try
            {
                // 获取捐赠价格列表
                var list = await Communicator.GetVipOpenPriceList();
                vipPriceListView.ItemsSource = list;
                // 获取捐赠价格介绍文本
                var value = await Communicator.GetCommonOrange("orange_devote_introduce");
                vipIntroduceTextTextBlock.Text = value.value;
                // 获取微店二维码
                var qrcode = await Communicator.GetCommonOrange("DEVOTE_WEI_DIAN_QRCODE");
                // new Uri throws UriFormatException for a relative or malformed string, and the
                // catch below swallows it.
                weidianQRCodeImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(qrcode.value));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Casts the sender to TextBox and selects all of its text when it gains focus.
        /// </summary>
        private void TextBlock_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        private void LoginTextBlock_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void Login_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void passwordPasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 登录事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void signInButton_Click(object sender, RoutedEventArgs e)
        {
            Login();
        }

        /// <summary>
        /// Returns with no message when either field is empty. Otherwise the progress bar is shown
        /// here and hidden only inside the login callback.
        /// </summary>
        private void Login()
        {
            // 验证是否输入内容
            if (string.IsNullOrEmpty(usernameTextBlock.Text) || string.IsNullOrEmpty(passwordPasswordBox.Password))
            {
                return;
            }
            signInProgressBar.Visibility = Visibility.Visible;
            // 登录
            Login_User(usernameTextBlock.Text, passwordPasswordBox.Password);
        }

        private void Login_User(string username, string password)
        {
            // The callback touches UI only through RunOnUIThread. The status code is compared as a
            // string, and the progress bar is hidden for every outcome, including success.
            App.bmob.Login<UserModel>(username, password, (resp, exception) =>
            {
                // 用户名或密码错误
                if (exception != null && exception.status.code.ToString() == "101")
                {
                    Utils.RunOnUIThread(this.Dispatcher, () =>
                    {
                        new CustomerDialog(Utils.GetResource("Login_Failed"), Utils.GetResource("Username_Password_Not_Match"), MessageBoxButton.OK) { Owner = Window.GetWindow(this) }.ShowDialog();
                    });
                }
                Utils.RunOnUIThread(this.Dispatcher, () =>
                {
                    signInProgressBar.Visibility = Visibility.Hidden;
                });
            });
            // Returns at once, since the result arrives later through the callback.
            return;
        }

        private void forgetPasswordTextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// FindResource throws if a storyboard key is missing. Both storyboards are started
        /// together, so the sign grid slides out while the home grid slides in.
        /// </summary>
        private void returnTextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // 声明故事板
            Storyboard isigninStoryboard = FindResource("signGridOut") as Storyboard;
            Storyboard issignupStoryboard = FindResource("homeGridIn") as Storyboard;
            isigninStoryboard.Begin(signGrid);
            issignupStoryboard.Begin(homeGrid);
        }

        private void passwordPasswordBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ChangeLoginBannerInputState(true);
        }

        private void passwordPasswordBox_LostFocus(object sender, RoutedEventArgs e)
        {
            ChangeLoginBannerInputState(false);
        }

        /// <summary>
        /// IsInput is true only while the password box has focus.
        /// </summary>
        private void ChangeLoginBannerInputState(bool v)
        {
            loginBannerImageUserControl.IsInput = v;
        }

        /// <summary>
        /// Clears the four sign fields and focuses the activation field, so each opening of the
        /// grid starts empty.
        /// </summary>
        private void goSignUpButton_Click(object sender, RoutedEventArgs e)
        {
            // 声明故事板
            Storyboard issignupStoryboard = FindResource("signGridIn") as Storyboard;
            Storyboard ishomeStoryboard = FindResource("homeGridOut") as Storyboard;
            ishomeStoryboard.Begin(homeGrid);
            issignupStoryboard.Begin(signGrid);
            activationSignTextBlock.Text = "";
            usernameSignTextBlock.Text = "";
            passwordSignPasswordBox.Password = "";
            verificationSignTextBlock.Text = "";
            Keyboard.Focus(activationSignTextBlock);
        }


        private void signUpButton_Click(object sender, RoutedEventArgs e)
        {
            signUp();
        }

        /// <summary>
        /// Returns with no message unless all four fields are filled, and then only shows the
        /// progress bar.
        /// </summary>
        private void signUp()
        {
            // 验证是否输入内容
            if (string.IsNullOrEmpty(usernameSignTextBlock.Text) || string.IsNullOrEmpty(passwordSignPasswordBox.Password) || string.IsNullOrEmpty(activationSignTextBlock.Text) || string.IsNullOrEmpty(verificationSignTextBlock.Text))
            {
                return;
            }
            signUpSignProgressBar.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Reverses the swap in getActivationTextBlock_MouseLeftButtonUp, bringing the login grid
        /// back and sending the verification grid out.
        /// </summary>
        private void backButtonUserControl_UC_BackButton_Click(object sender, RoutedEventArgs e)
        {
            // 声明故事板
            Storyboard isloginStoryboard = FindResource("loginGridIn") as Storyboard;
            Storyboard isverificationStoryboard = FindResource("getVerificationCodeGridOut") as Storyboard;
            isloginStoryboard.Begin(loginGrid);
            isverificationStoryboard.Begin(getVerificationCodeGrid);
        }

        private void getActivationTextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // 声明故事板
            Storyboard isloginStoryboard = FindResource("loginGridOut") as Storyboard;
            Storyboard isverificationStoryboard = FindResource("getVerificationCodeGridIn") as Storyboard;
            isloginStoryboard.Begin(loginGrid);
            isverificationStoryboard.Begin(getVerificationCodeGrid);
        }

        /// <summary>
        /// Scrolls three lines per wheel event whatever the size of Delta, and a Delta of 0 counts
        /// as scrolling down. Setting Handled stops the viewer's own wheel scrolling from adding to
        /// it.
        /// </summary>
        private void ActivationScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = sender as ScrollViewer;
            if (e.Delta > 0)
            {
                scrollViewer.LineUp();
                scrollViewer.LineUp();
                scrollViewer.LineUp();
            }
            else
            {
                scrollViewer.LineDown();
                scrollViewer.LineDown();
                scrollViewer.LineDown();
            }
            e.Handled = true;
        }
    }
}
