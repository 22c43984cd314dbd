/*
 * Backs the native login window: it holds the typed username, password and SMS code, plus a mode
 * that sets the action button caption and chooses which server call Action makes. Action validates
 * the fields and then starts a Communicator request for login, registration or password reset
 * without awaiting it. Results are reported only through the shared event bus as ToastEvent
 * messages. A successful login or registration also posts ModelLoadMoreEvent and
 * LoginSuccessfulEvent. SendVerificationCode requests an SMS code and drives a one-second
 * DispatcherTimer that counts the button down before enabling it again.
 */
using System;
using System.Windows.Threading;
using EventBus;
using Newtonsoft.Json;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.JsbridgeModel;
using SearchPictureTool_WPF.Util;

namespace SearchPictureTool_WPF.ViewModel
{
    public class NativeLoginViewModel : BaseViewModel
    {
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        private string username { get; set; } = string.Empty;

        public string Username
        {
            get { return username; }
            set { username = value; OnPropertyChanged("Username"); }
        }

        private string password { get; set; } = string.Empty;

        public string Password
        {
            get { return password; }
            set { password = value; OnPropertyChanged("Password"); }
        }

        private string verificationCode { get; set; } = string.Empty;

        public string VerificationCode
        {
            get { return verificationCode; }
            set { verificationCode = value; OnPropertyChanged("VerificationCode"); }
        }

        /// <summary>
        /// The first caption comes from resources; the countdown overwrites it and restores it at
        /// the end.
        /// </summary>
        private string verificationButtonContent { get; set; } = Utils.GetResource("Login_Get_Verification_Code");

        public string VerificationButtonContent
        {
            get { return verificationButtonContent; }
            set { verificationButtonContent = value; OnPropertyChanged("VerificationButtonContent"); }
        }

        private bool verificationButtonIsEnable { get; set; } = true;

        public bool VerificationButtonIsEnable
        {
            get { return verificationButtonIsEnable; }
            set { verificationButtonIsEnable = value; OnPropertyChanged("VerificationButtonIsEnable"); }
        }
        /// <summary>
        /// Plain auto-property without notification, so the Type setter raises its change itself.
        /// </summary>
        public string ActionButtonContent { get; set; } = Utils.GetResource("Public_Login");
        /// <summary>
        /// The same timer is reused for every send. The handler is detached and reattached before
        /// each start so it stays subscribed once.
        /// </summary>
        DispatcherTimer sendVerificationCodetimer = new DispatcherTimer();
        private DBLoginSuccessfulDao dBLoginSuccessfulDao = new DBLoginSuccessfulDao();
        /// <summary>
        /// Seconds left in the countdown, set to 60 on each successful send.
        /// </summary>
        int time;

        /// <summary>
        /// Writing this lowercase property directly changes the mode without updating the caption
        /// or raising notifications; the Type setter does both.
        /// </summary>
        public LoginOrSignType type { get; set; }
        public LoginOrSignType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
                // Both login modes share the login caption, and an unlisted value keeps the
                // previous caption.
                switch (type)
                {
                    case LoginOrSignType.Login:
                        ActionButtonContent = Utils.GetResource("Public_Login");
                        break;
                    case LoginOrSignType.LoginNeedVerificationCode:
                        ActionButtonContent = Utils.GetResource("Public_Login");
                        break;
                    case LoginOrSignType.Sign:
                        ActionButtonContent = Utils.GetResource("Login_Create_Account");
                        break;
                    case LoginOrSignType.ForgetPassword:
                        ActionButtonContent = Utils.GetResource("User_Change_Password");
                        break;
                }
                OnPropertyChanged("Type");
                OnPropertyChanged("ActionButtonContent");
            }
        }

        public NativeLoginViewModel()
        {
            // Registers this instance with the bus and makes sure a device id exists, generating a
            // GUID on first use.
            eventBus.Register(this);
            if (String.IsNullOrEmpty(SettingHelper.DeviceId))
            {
                SettingHelper.DeviceId = Utils.GetGuid();
            }
        }
        public async void SendVerificationCode()
        {
            // Requests are made only for usernames longer than 8 characters; shorter input is
            // ignored with no message.
            if (Username.Length > 8)
            {
                // Maps the mode to the numeric SMS type sent to the server: 2 for login with code,
                // 0 for sign-up and 1 for password reset. Plain Login stays -1.
                int type = -1;
                switch (this.type)
                {
                    case LoginOrSignType.LoginNeedVerificationCode:
                        type = 2;
                        break;
                    case LoginOrSignType.Sign:
                        type = 0;
                        break;
                    case LoginOrSignType.ForgetPassword:
                        type = 1;
                        break;
                }
                // Disabled before the await so a second request can't start while one is pending.
                // Each failure branch enables it again.
                VerificationButtonIsEnable = false;
                BaseCallbackModel baseCallbackModel = await Communicator.GetSMSCode(Username,type);
                if (baseCallbackModel != null && baseCallbackModel.code == 200)
                {
                    time = 60;
                    sendVerificationCodetimer.Interval = TimeSpan.FromSeconds(1);
                    sendVerificationCodetimer.Tick -= sendVerificationCodetimer_Tick;
                    sendVerificationCodetimer.Tick += sendVerificationCodetimer_Tick;
                    sendVerificationCodetimer.Start();
                }
                else if (baseCallbackModel != null && baseCallbackModel.code != 200)
                {
                    VerificationButtonIsEnable = true;
                    eventBus.Post(new ToastEvent() { ToastText = baseCallbackModel.error_msg , PageTitle= "NativeLoginWindow" }, TimeSpan.Zero);
                }
                else
                {
                    VerificationButtonIsEnable = true;
                    eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("Public_Unexpected_Error"), PageTitle = "NativeLoginWindow" }, TimeSpan.Zero);
                }
            }
        }

        private void sendVerificationCodetimer_Tick(object sender, EventArgs e)
        {
            if (time>0)
            {
                // Post-decrement shows the value before lowering it. The first tick shows 60 and
                // the 60th shows 1; the 61st finds 0, stops the timer and restores the button.
                VerificationButtonContent =  (time--).ToString()+"秒";
            }
            else
            {
                sendVerificationCodetimer.Stop();
                this.VerificationButtonContent = Utils.GetResource("Login_Get_Verification_Code");
                VerificationButtonIsEnable = true;
            }
        }

        public void Action()
        {
            // Check posts its own toast for the first missing field, so nothing else happens on
            // failure.
            if (!Check())
            {
                return;
            }
            // Each branch is async void and not awaited, so Action returns before the server
            // replies.
            switch (type)
            {
                case LoginOrSignType.Login:
                    Login();
                    break;
                case LoginOrSignType.LoginNeedVerificationCode:
                    Login();
                    break;
                case LoginOrSignType.Sign:
                    Sign();
                    break;
                case LoginOrSignType.ForgetPassword:
                    ForgetPassword();
                    break;
            }
        }

        private bool Check()
        {
            if (string.IsNullOrEmpty(Username))
            {
                eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("Login_Username_Placeholder"), PageTitle="NativeLoginWindow" }, TimeSpan.Zero);
                return false;
            }

            if (string.IsNullOrEmpty(Password))
            {
                eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("Login_Password_Placeholder"), PageTitle = "NativeLoginWindow" }, TimeSpan.Zero);
                return false;
            }

            // The password is required in every mode, and the SMS code only in the three modes
            // that use one.
            switch (type)
            {
                case LoginOrSignType.LoginNeedVerificationCode:
                case LoginOrSignType.Sign:
                case LoginOrSignType.ForgetPassword:
                    if (string.IsNullOrEmpty(VerificationCode))
                    {
                        eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("Login_Verification_Code_Placeholder"), PageTitle = "NativeLoginWindow" }, TimeSpan.Zero);
                        return false;
                    }
                    break;
            }

            return true;
        }

        private async void Login()
        {
            BaseCallbackModel baseCallbackModel = await Communicator.Login(Username, Password, VerificationCode);
            if (baseCallbackModel !=null && baseCallbackModel.code ==200)
            {
                try
                {
                    // Server data is parsed into a LoginSuccessfulModel. A parse failure is
                    // caught, and then no event is posted.
                    LoginSuccessfulModel loginSuccessfulModel = JsonConvert.DeserializeObject<LoginSuccessfulModel>(baseCallbackModel.data.ToString());
                    // The toast and list refresh are posted with a one-second delay, while
                    // LoginSuccessfulEvent goes out at once.
                    eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("Login_Login_Success") }, new TimeSpan(0, 0, 1));
                    eventBus.Post(new ModelLoadMoreEvent() {  }, new TimeSpan(0, 0, 1));
                    eventBus.Post(new LoginSuccessfulEvent() { loginSuccessfulModel = loginSuccessfulModel }, TimeSpan.Zero);
                }
                catch (Exception)
                {
                }
               
            }
            else if (baseCallbackModel != null)
            {
                eventBus.Post(new ToastEvent() { ToastText = baseCallbackModel.error_msg, PageTitle = "NativeLoginWindow" }, TimeSpan.Zero);
                // Code 107 switches to the code-required login mode, so the next Action demands a
                // verification code and SendVerificationCode sends type 2.
                if (baseCallbackModel.code ==107)
                {
                    Type = LoginOrSignType.LoginNeedVerificationCode;
                }
            }
            else
            {
                eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("Public_Unexpected_Error"), PageTitle = "NativeLoginWindow" }, TimeSpan.Zero);
            }
        }

        private async void Sign()
        {
            BaseCallbackModel baseCallbackModel = await Communicator.Register(Username, Password,VerificationCode);
            if (baseCallbackModel != null && baseCallbackModel.code == 200)
            {
                try
                {
                    LoginSuccessfulModel loginSuccessfulModel = JsonConvert.DeserializeObject<LoginSuccessfulModel>(baseCallbackModel.data.ToString());
                    eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("Login_Sign_Success") }, new TimeSpan(0, 0, 1));
                    eventBus.Post(new ModelLoadMoreEvent() { }, new TimeSpan(0, 0, 1));
                    eventBus.Post(new LoginSuccessfulEvent() { loginSuccessfulModel = loginSuccessfulModel }, TimeSpan.Zero);

                }
                catch (Exception)
                {
                }

            }
            else if (baseCallbackModel != null)
            {
                eventBus.Post(new ToastEvent() { ToastText = baseCallbackModel.error_msg, PageTitle = "NativeLoginWindow" }, TimeSpan.Zero);
            }
            else
            {
                eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("Public_Unexpected_Error"), PageTitle = "NativeLoginWindow" }, TimeSpan.Zero);
            }
        }

        private async void ForgetPassword()
        {
            BaseCallbackModel baseCallbackModel = await Communicator.ResetPassword(Username, Password, VerificationCode);
            if (baseCallbackModel != null && baseCallbackModel.code == 200)
            {
                eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("Login_Reset_Password_Success"), PageTitle = "NativeLoginWindow" }, TimeSpan.Zero);
                // After a reset, the form returns to plain login with the new password still in
                // the field.
                Type = LoginOrSignType.Login;
            }
            else if (baseCallbackModel != null)
            {
                eventBus.Post(new ToastEvent() { ToastText = baseCallbackModel.error_msg, PageTitle = "NativeLoginWindow" }, TimeSpan.Zero);
            }
            else
            {
                eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("Public_Unexpected_Error"), PageTitle = "NativeLoginWindow" }, TimeSpan.Zero);
            }
        }
    }
}
