/*
 * Shows and edits the logged-in user's profile. Init loads the stored login from the local
 * database and binds a view model to the content area. If there is no login, or the view model
 * cannot be built from it, Init clears the stored login, opens the login web view and closes. The
 * constructor registers the window with the default event bus, so activation, deactivation and
 * login events reach it. The window also handles username and signature checks, a phone change
 * confirmed by SMS code, and a password change. SecurityItemVisibility records which security
 * panel is open: the change buttons set it and a list selection clears it.
 */
using HandyControl.Data;
using Newtonsoft.Json.Linq;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.JsbridgeModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NHotkey.Wpf;
using NHotkey;
using System.Timers;
using Microsoft.Win32;
using System.Linq;
using HandyControl.Tools;
using SearchPictureTool_WPF.View.Control;
using SearchPictureTool_WPF.Dao;
using EventBus;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// MyInfoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MyInfoWindow : Window
    {
        /// <summary>
        /// Data access for the locally stored login record, read once in Init.
        /// </summary>
        DBLoginSuccessfulDao dBLoginSuccessfulDao = new DBLoginSuccessfulDao();
        LoginSuccessfulModel loginSuccessfulModel = new LoginSuccessfulModel();
        /// <summary>
        /// Replaced in Init and on each login event; the save, phone and password handlers all read
        /// whichever instance is current.
        /// </summary>
        LoginSuccessfulViewModel loginSuccessfulViewModel = new LoginSuccessfulViewModel();
        /// <summary>
        /// Shared with securityItemGrid through its DataContext, so setting DisplayItemIndex
        /// switches panels without touching the controls directly.
        /// </summary>
        SecurityItemVisibility securityItemVisibility = new SecurityItemVisibility();

        private readonly SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        public MyInfoWindow()
        {
            InitializeComponent();

            // Registration happens before Init, so the LoginSuccessfulEvent that Init may post
            // also reaches this window's own handler.
            eventBus.Register(this);

            Init();
        }

        /// <summary>
        /// Async void: the constructor returns at the first await, so the window can appear before
        /// content has a DataContext.
        /// </summary>
        private async void Init()
        {
            loginSuccessfulModel = await dBLoginSuccessfulDao.GetLoginUserAsync();

            //未登录，跳转到登录页面
            if (loginSuccessfulModel == null)
            {
                // Deletes every cached login row, so later reads of the stored login also find
                // nothing.
                await App._Connection.QueryAsync<LoginSuccessfulModel>("delete from LoginSuccessfulModel");
                // Posted with no model, which UpdateLoginStatus and any other subscribers treat as
                // logged out.
                eventBus.Post(new LoginSuccessfulEvent());

                WebViewWindow webViewWindow = new WebViewWindow(DrawerItemType.Login.ToString());
                webViewWindow.Show();

                Close();
                return;
            }

            try {
                // If construction throws, the catch runs the same sign-out steps as the
                // missing-login case above.
                loginSuccessfulViewModel = new LoginSuccessfulViewModel(loginSuccessfulModel);
            }
            catch(Exception e) {
                await App._Connection.QueryAsync<LoginSuccessfulModel>("delete from LoginSuccessfulModel");
                eventBus.Post(new LoginSuccessfulEvent());

                WebViewWindow webViewWindow = new WebViewWindow(DrawerItemType.Login.ToString());
                webViewWindow.Show();

                Close();
            }

            content.DataContext = loginSuccessfulViewModel;

            kindListViewUserControl.SourceList = KindSourceList.myInfoTypeList;

            securityItemGrid.DataContext = securityItemVisibility;

            // An empty value always fails with the error resource. A non-empty value passes if it
            // is shorter than MaxLength, or if "username" is not yet in UpdateParamList. With
            // MaxLength 20, "abc" passes, while a 20-character name passes only before "username"
            // is listed. ResultType is always Success; Data carries the verdict.
            usernameTextBox.VerifyFunc += (s) => new OperationResult<bool> 
            {
                Data = s.Length > 0 ? (s.Length < usernameTextBox.MaxLength || loginSuccessfulViewModel.UpdateParamList.IndexOf("username") == -1) : false,
                Message = s.Length > 0 ? string.Format("{0}/{1}", usernameTextBox.MaxLength, usernameTextBox.MaxLength) : Utils.GetResource("User_UserName_Error"),
                ResultType = ResultType.Success
            };

            // Same rule as the username check, applied to the signature with its own key and error
            // resource.
            accountSignTextBox.VerifyFunc += (s) => new OperationResult<bool> 
            {
                Data = s.Length > 0 ? (s.Length < accountSignTextBox.MaxLength || loginSuccessfulViewModel.UpdateParamList.IndexOf("accountSign") == -1) : false,
                Message = s.Length > 0 ? string.Format("{0}/{1}", accountSignTextBox.MaxLength, accountSignTextBox.MaxLength) : Utils.GetResource("User_Signature_Error"),
                ResultType = ResultType.Success
            };
        }

        #region EventBus
        [EventSubscriber]
        public void HandleEvent(OnActivatedEvent onActivatedEvent)
        {
            // Setting Topmost true and back after a 1 ms delay raises the window above others once
            // without leaving it pinned on top.
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                Topmost = true;
                await Task.Delay(1);
                Topmost = false;
            });
        }

        [EventSubscriber]
        public void HandleEvent(OnDeactivatedEvent onDeactivatedEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                Topmost = false;
            });
        }

        [EventSubscriber]
        public void HandleEvent(LoginSuccessfulEvent loginSuccessfulEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () => {
                UpdateLoginStatus(loginSuccessfulEvent);
            });
        }
        #endregion

        /// <summary>
        /// A null event or a null model builds a placeholder view model. It shows the not-logged-in
        /// text as the username, hides the VIP border and has isLogin false.
        /// </summary>
        private async void UpdateLoginStatus(LoginSuccessfulEvent loginSuccessfulEvent = null)
        {
            //未登录
            if (loginSuccessfulEvent == null || loginSuccessfulEvent.loginSuccessfulModel == null)
            {
                loginSuccessfulViewModel = new LoginSuccessfulViewModel(new LoginSuccessfulModel { username = Utils.GetResource("User_Not_Login") }) { LoginVipBorderVisibility = "Collapsed", isLogin = false };
                content.DataContext = loginSuccessfulViewModel;
            }
            //已登录并且已缓存相关token
            else
            {
                loginSuccessfulViewModel = new LoginSuccessfulViewModel(loginSuccessfulEvent.loginSuccessfulModel);
                content.DataContext = loginSuccessfulViewModel;
            }
        }

        //方便拖动
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // WPF's DragMove throws unless the left button is down, hence the check.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
                e.Handled = false;
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult also closes a window opened with ShowDialog; WPF throws if the
            // window was opened with Show.
            DialogResult = false;
            Close();   
        }

        private void kindListViewUserControl_UC_SourceKindListViewSelectionChanged(object sender, RoutedEventArgs e)
        {
            //取消显示某个设置项
            securityItemVisibility.DisplayItemIndex = -1;
        }

        private void GenderRadioButton_Checked(object sender, RoutedEventArgs e)
        {
        }

        //保存并更改用户信息
        private async void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is sent when no field has changed; the click does nothing.
            if(!loginSuccessfulViewModel.hasUpdateParamList)
            {
                return;
            }

            // On success a toast is shown and the window closes. On failure a modal dialog owned
            // by the main window reports it, and the window stays open.
            if (await loginSuccessfulViewModel.UpdateInfo())
            {
                Utils.SendToast(Utils.GetResource("User_Update_Info_Success"));

                Close();
            }
            else
            {
                new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("User_Update_Info_Failed"), MessageBoxButton.OK)
                {
                    Owner = App._MainWindow
                }.ShowDialog();
            }
        }

        private async void sMSSendButtonUserControl_UC_SendSMS(object sender, RoutedEventArgs e)
        {
            var newPhone = newPhoneTextBox.Text;

            // The pattern needs a leading 1 followed by exactly ten digits. "13800000000" passes;
            // "23800000000" and "1380000000" fail and get the phone error.
            if(newPhone.Length == 11 && Regex.Matches(newPhone, @"^1\d{10}$").Count > 0)
            {
                // Only a 200 code starts the button's countdown. A non-200 code shows the server
                // message on the phone box, and a null response shows nothing.
                BaseCallbackModel baseCallbackModel = await Communicator.GetSMSCode(newPhone, 3);

                if(baseCallbackModel != null && baseCallbackModel.code == 200)
                {
                    sMSSendButtonUserControl.DoSendSMS();
                }
                else if(baseCallbackModel != null && baseCallbackModel.code != 200)
                {
                    newPhoneTextBox.IsError = true;
                    newPhoneTextBox.ErrorStr = baseCallbackModel.error_msg;
                }
            }
            else
            {
                newPhoneTextBox.IsError = true;
                newPhoneTextBox.ErrorStr = Utils.GetResource("User_New_Phone_Error");
            }
        }

        private async void saveChangePhoneButton_Click(object sender, RoutedEventArgs e)
        {
            string sendNewPhone = newPhoneTextBox.Text;
            string code = smsCodeTextBox.Text;

            // Both error flags are cleared first, so only the outcome of this attempt is shown.
            smsCodeTextBox.IsError = newPhoneTextBox.IsError = false;

            BaseCallbackModel baseCallbackModel = await Communicator.SendModifyPhone(loginSuccessfulViewModel.PhoneNum, sendNewPhone, code);

            if (baseCallbackModel != null && baseCallbackModel.code == 200)
            {
                // The view model is updated only after the server accepts the change. The button
                // text then shows success until changeButton_Click resets it.
                if (await loginSuccessfulViewModel.ModifyPhone(sendNewPhone))
                {
                    ((Button)sender).Content = Utils.GetResource("Public_Modify_Success");
                }
            }
            else if(baseCallbackModel != null && baseCallbackModel.code != 200)
            {
                // A server message containing "验证码" is shown on the code box; any other message is
                // shown on the phone box.
                if(baseCallbackModel.error_msg.IndexOf("验证码") != -1)
                {
                    smsCodeTextBox.IsError = true;
                    smsCodeTextBox.ErrorStr = baseCallbackModel.error_msg;
                }
                else
                {
                    newPhoneTextBox.IsError = true;
                    newPhoneTextBox.ErrorStr = baseCallbackModel.error_msg;
                }
            }
        }

        private async void saveChangePasswdButton_Click(object sender, RoutedEventArgs e)
        {
            string oldPasswd = oldPasswdPasswordBox.Password;
            string newPasswd = newPasswdPasswordBox.Password;
            string confirmNewPasswd = newPasswdRepeatPasswordBox.Password;

            newPasswdRepeatPasswordBox.IsError = newPasswdPasswordBox.IsError = oldPasswdPasswordBox.IsError = false;

            // The pattern allows 6 to 20 characters, each a letter, a digit or a non-word
            // character. Underscore is a word character but not a letter or digit, so "abc_def1"
            // fails even though it has 8 characters.
            string regexRule = @"^[a-zA-Z0-9\W]{6,20}$";    //密码正则规则

            // A mismatch is checked first and stops here, so a mismatched pair never reaches the
            // server.
            if (newPasswd != confirmNewPasswd)
            {
                newPasswdPasswordBox.IsError = newPasswdRepeatPasswordBox.IsError = true;
                newPasswdPasswordBox.ErrorStr = newPasswdRepeatPasswordBox.ErrorStr = Utils.GetResource("User_Passwd_Error_Repeat_Different");
            }
            else if (oldPasswd.Length >= 6 && newPasswd.Length >= 6 && confirmNewPasswd.Length >= 6 
                    && Regex.Matches(oldPasswd, regexRule).Count > 0 && Regex.Matches(newPasswd, regexRule).Count > 0 && Regex.Matches(confirmNewPasswd, regexRule).Count > 0)
            {
                // The old password is also sent with the token, so the server checks it. Any
                // non-200 code is shown on the old-password box.
                BaseCallbackModel baseCallback = await Communicator.SendModifyPassword(oldPasswd, newPasswd, loginSuccessfulViewModel.Token);

                if (baseCallback != null && baseCallback.code == 200)
                {
                    ((Button)sender).Content = Utils.GetResource("Public_Modify_Success");
                }
                else if (baseCallback != null && baseCallback.code != 200)
                {
                    oldPasswdPasswordBox.IsError = true;
                    oldPasswdPasswordBox.ErrorStr = baseCallback.error_msg;
                }
            }
            else
            {
                // Validation failures land here. An old password shorter than 6 is flagged on its
                // own box. Every failure in this branch also marks both new-password boxes with
                // the too-short message, even when the cause was the character rule or only the
                // old password.
                if (oldPasswd.Length < 6)
                {
                    oldPasswdPasswordBox.IsError = true;
                    oldPasswdPasswordBox.ErrorStr = Utils.GetResource("User_Passwd_Error_Short");
                }

                if (newPasswd != confirmNewPasswd)
                {
                    newPasswdPasswordBox.IsError = newPasswdRepeatPasswordBox.IsError = true;
                    newPasswdPasswordBox.ErrorStr = newPasswdRepeatPasswordBox.ErrorStr = Utils.GetResource("User_Passwd_Error_Repeat_Different");
                }
                else
                {
                    newPasswdPasswordBox.IsError = newPasswdRepeatPasswordBox.IsError = true;
                    newPasswdPasswordBox.ErrorStr = newPasswdRepeatPasswordBox.ErrorStr = Utils.GetResource("User_Passwd_Error_Short");
                }
            }
        }

        private void changeButton_Click(object sender, RoutedEventArgs e)
        {
            // The Tag must parse as an integer, or int.Parse throws. 0 opens the phone panel and 1
            // the password panel, as SecurityItemVisibility maps them.
            securityItemVisibility.DisplayItemIndex = int.Parse(((Button)sender).Tag.ToString());

            // Each group is cleared in its own try, so an exception in one still lets the other
            // run. This also resets a button that still shows the success text.
            try
            {
                newPhoneTextBox.Clear();
                smsCodeTextBox.Clear();
                saveChangePhoneButton.Content = Utils.GetResource("Public_Save");
            }
            catch (Exception) { }

            try
            {
                oldPasswdPasswordBox.Clear();
                newPasswdPasswordBox.Clear();
                newPasswdRepeatPasswordBox.Clear();
                saveChangePasswdButton.Content = Utils.GetResource("Public_Save");
            }
            catch (Exception) { }
        }

        //修改头头像
        private void selectAvatarImageButton_Click(object sender, RoutedEventArgs e)
        {
            // Opened as a modal dialog owned by the main window, so this handler waits until the
            // avatar window closes.
            WebViewWindow modifyAvatar = new WebViewWindow("ModifyAvatar") { Owner = App._MainWindow };
            modifyAvatar.ShowDialog();
        }
    }

    /// <summary>
    /// -1 means no panel, 0 the phone panel and 1 the password panel. WPF converts the returned
    /// strings when they are bound to Visibility properties.
    /// </summary>
    public class SecurityItemVisibility : BaseViewModel
    {
        private int displayItemIndex { get; set; } = -1;

        public int DisplayItemIndex
        {
            get { return displayItemIndex; }
            // The three derived properties have no change events of their own. Every assignment
            // raises all three, so bindings refresh even when the value is unchanged.
            set
            {
                displayItemIndex = value;
                OnPropertyChanged("DividerVisibility");
                OnPropertyChanged("ChangePhoneVisibility");
                OnPropertyChanged("ChangePasswdVisibility");
            }
        }

        public string DividerVisibility
        {
            get
            {
                // Any index other than -1 shows the divider, including values with no panel, such
                // as 2.
                if (DisplayItemIndex != -1)
                {
                    return "Visible";
                }
                else
                {
                    return "Collapsed";
                }
            }
        }

        public string ChangePhoneVisibility
        {
            get
            {
                if (DisplayItemIndex != 0)
                {
                    return "Collapsed";
                }
                else
                {
                    return "Visible";
                }
            }
        }

        public string ChangePasswdVisibility
        {
            get
            {
                if (DisplayItemIndex != 1)
                {
                    return "Collapsed";
                }
                else
                {
                    return "Visible";
                }
            }
        }
    }
}
