/*
 * Holds the signed-in user's profile and membership data for binding, and derives display text,
 * icons and membership state from the raw fields. An instance is either empty or filled from a
 * LoginSuccessfulModel. The constructor writes backing fields directly so loaded values are not
 * treated as edits. The setters of Username, InfoDisplayUsername, Gender and AccountSign record
 * changed field names in UpdateParamList. UpdateInfo later sends exactly those properties through
 * Communicator and posts a LoginSuccessfulEvent with the reply. Membership checks test bit flags
 * in VipType and PCVipType and compare expiry timestamps with App.appTimeStamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using EventBus;
using Newtonsoft.Json;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.JsbridgeModel;
using SearchPictureTool_WPF.Util;
using static SearchPictureTool_WPF.Resource.Constants;

namespace SearchPictureTool_WPF.ViewModel
{
    public class LoginSuccessfulViewModel : BaseViewModel
    {
        /// <summary>
        /// Membership flags are bit masks tested with &amp;. VIP_TYPE_VALID is 1 + 1024 = 1025, so
        /// a VipType with either the 1 bit or the 1024 bit counts as a member.
        /// </summary>
        public static int VIP_TYPE_COMMON = 1;
        public static int VIP_TYPE_FOREVER = 1024;
        public static int VIP_TYPE_VALID = VIP_TYPE_COMMON + VIP_TYPE_FOREVER;
        /// <summary>
        /// The PC flags mirror the main ones: STSQ_VIP_TYPE_VALID is 1025, and the 1024 bit alone
        /// marks a permanent PC membership.
        /// </summary>
        public static int STSQ_VIP_TYPE_FOREVER = 1024;
        public static int STSQ_VIP_TYPE_VALID = 1 + STSQ_VIP_TYPE_FOREVER;
        public static int YQBZ_VIP_TYPE_VALID = 2 + 256;
        public static int YQBZ_VIP_TYPE_FOREVER = 256;
        /// <summary>
        /// Shared default bus used to announce profile changes after UpdateInfo and ModifyPhone
        /// succeed.
        /// </summary>
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        /// <summary>
        /// Names of server-side fields edited since load, in lower camel case. AddUpdateParamList
        /// keeps each name to one entry, and UpdateInfo reads this list to choose what to send.
        /// </summary>
        public List<string> UpdateParamList { get; set; } = new List<string>();

        public string UserId { get; set; }

        private string phoneNum { get; set; }

        public string PhoneNum
        {
            get { return phoneNum; }
            // Also raises DisplayPhoneNum, because that property is computed from the same field.
            set { phoneNum = value; OnPropertyChanged("PhoneNum"); OnPropertyChanged("DisplayPhoneNum"); }
        }

        /// <summary>
        /// Masks the fourth to seventh characters. For 13812345678, Substring(0,3) gives 138 and
        /// Substring(7) gives 5678, so the result is 138****5678. Numbers of seven characters or
        /// fewer are shown unchanged, and an empty number shows a bind-phone prompt text.
        /// </summary>
        public string DisplayPhoneNum
        {
            get
            {
                if (string.IsNullOrEmpty(phoneNum))
                {
                    return Utils.GetResource("User_Bind_Phone");
                }
                if (phoneNum.Length <= 7)
                {
                    return phoneNum;
                }
                else
                {
                    return phoneNum.Substring(0, 3) + "****" + phoneNum.Substring(7);
                }
            }
        }

        private string username { get; set; }

        public string Username
        {
            // Falls back in order: the stored name, then infoDisplayUsername, then the masked
            // phone number, so a user with no name still gets a visible label.
            get
            {
                if (string.IsNullOrEmpty(username))
                {
                    if (!string.IsNullOrEmpty(infoDisplayUsername))
                        return infoDisplayUsername;
                    else
                    {
                        return this.DisplayPhoneNum;
                    }
                }
                else
                {
                    return username;
                }
            }
            set
            {
                // Only a real change queues username for upload. Assigning the same value still
                // raises Username but leaves UpdateParamList untouched.
                if (username != value)
                {
                    AddUpdateParamList("username");
                    OnPropertyChanged("UpdateParamList");
                }
                username = value;
                OnPropertyChanged("Username");
            }
        }
        
        private string infoDisplayUsername { get; set; }

        public string InfoDisplayUsername
        {
            get
            {
                return this.Username;
            }
            // Compares against the Username getter, which may return a fallback rather than the
            // stored name. It then writes through the Username setter, so the same change tracking
            // applies, and also keeps the value in infoDisplayUsername.
            set
            {
                if (this.Username != value)
                {
                    AddUpdateParamList("username");
                    OnPropertyChanged("UpdateParamList");
                }
                this.Username = value;
                infoDisplayUsername = value;
                OnPropertyChanged("InfoDisplayUsername");
            }
        }

        private string avatarUrl { get; set; }

        public string AvatarUrl
        {
            get
            {
                // A null or empty URL resolves to the packaged default head image.
                if (string.IsNullOrEmpty(avatarUrl))
                {
                    return "pack://application:,,,/Assets/ic_head.png";
                }
                else
                {
                    return avatarUrl;
                }
            }
            set { avatarUrl = value; OnPropertyChanged("AvatarUrl"); }
        }

        private string coverUrl { get; set; }

        public string CoverUrl
        {
            get { return coverUrl; }
            set { coverUrl = value; OnPropertyChanged("CoverUrl"); }
        }

        public string DisplayCoverUrl
        {
            get
            {
                // Chooses the user's cover, then the archive image stored on App, then a random
                // entry from DefaultCoverUrl. A new Random is built on each read, so two reads
                // with neither source set may return different URLs.
                if (!string.IsNullOrEmpty(coverUrl))
                {
                    return coverUrl;
                }
                else if (!string.IsNullOrWhiteSpace(App.bingHPImageArchiveImage))
                {
                    return App.bingHPImageArchiveImage;
                }
                else
                {
                    Random random = new Random();
                    return DefaultCoverUrl[random.Next(0, DefaultCoverUrl.Count)];
                }
            }
            set { coverUrl = value; OnPropertyChanged("DisplayCoverUrl"); }
        }

        public string DisplayWebBackground
        {
            get
            {
                // A missing WebBackground picks a random default cover on every read, as
                // DisplayCoverUrl does.
                if (!string.IsNullOrEmpty(WebBackground))
                {
                    return WebBackground;
                }
                else
                {
                    Random random = new Random();
                    return DefaultCoverUrl[random.Next(0, DefaultCoverUrl.Count)];
                }
            }
            set { coverUrl = value; OnPropertyChanged("WebBackground"); }
        }

        private int gender { get; set; }

        public int Gender
        {
            get { return gender; }
            set
            {
                // Once the stored gender is -2, every later assignment is ignored, including the
                // change tracking below.
                if (gender == -2)
                {
                    return;
                }
                // A changed value is queued as gender for the next UpdateInfo.
                if (gender != value)
                {
                    AddUpdateParamList("gender");
                    OnPropertyChanged("UpdateParamList");
                }
                gender = value;
                OnPropertyChanged("Gender");
            }
        }

        public int VipType { get; set; }

        public int PCVipType { get; set; }

        public long VipPastDueTime { get; set; }

        public long PCVipPastDueTime { get; set; }

        public int VipLabelLevel { get; set; }

        public string WebBackground { get; set; }

        private string vipLabel { get; set; }

        public string VipLabel
        {
            get { return vipLabel; }
            // Also raises TitleVipLabel, which returns this label while the membership is running.
            set { vipLabel = value; OnPropertyChanged("TitleVipLabel"); OnPropertyChanged("VipLabel"); }
        }

        private string pcVipLabel { get; set; }

        public string PCVipLabel
        {
            get { return pcVipLabel; }
            set { pcVipLabel = value; OnPropertyChanged("PCTitleVipLabel"); OnPropertyChanged("PCVipLabel"); }
        }

        public string TitleVipLabel
        {
            get {
                // Three states: no member flag gives a buy-now text, an active membership gives
                // the stored label, and an expired one gives a buy-again text.
                if (!IsVip)
                {
                    return Utils.GetResource("User_Vip_Buy_Now");
                }
                else if (IsVipRunning)
                {
                    return  vipLabel;
                }
                else
                {
                    return Utils.GetResource("User_Vip_Buy_Again");
                }
            }
        }

        public string PCTitleVipLabel
        {
            get
            {
                if (!IsVip)
                {
                    return Utils.GetResource("User_Vip_Buy_Now");
                }
                else if (IsVipRunning)
                {
                    return pcVipLabel;
                }
                else
                {
                    return Utils.GetResource("User_Vip_Buy_Again");
                }
            }
        }

        public long CreateTime { get; set; }

        public long UpdateTime { get; set; }

        public long VitalityVipPastDueTime { get; set; }

        public string Token { get; set; }

        private string accountSign { get; set; }

        public string AccountSign
        {
            get { return accountSign; }
            set
            {
                if (accountSign != value)
                {
                    AddUpdateParamList("accountSign");
                    OnPropertyChanged("UpdateParamList");
                }
                accountSign = value;
                OnPropertyChanged("AccountSign");
            }
        }

        public string DisplayAccountSign
        {
            get
            {
                // A whitespace-only signature counts as empty and shows a placeholder text.
                if (!string.IsNullOrWhiteSpace(accountSign))
                {
                    return accountSign;
                }
                else
                {
                    return Utils.GetResource("User_Signature_Null");
                }
            }
        }

        private string loginVipBorderVisibility { get; set; }

        public string LoginVipBorderVisibility
        {
            get
            {
                // Holds a Visibility name as a string. Empty or unset reads as Collapsed, and the
                // model constructor sets Visible for a logged-in user.
                if (!string.IsNullOrEmpty(loginVipBorderVisibility))
                {
                    return loginVipBorderVisibility;
                }
                return "Collapsed";
            }
            set
            {
                loginVipBorderVisibility = value;
                OnPropertyChanged("LoginVipBorderVisibility");
            }
        }

        private string vipIcon { get; set; }

        public string VipIcon
        {
            get
            {
                // Chooses between the flag image and the gray image from IsVip alone.
                if (IsVip)
                {
                    return "pack://application:,,,/Assets/ic_vip_flag.png";
                }
                return "pack://application:,,,/Assets/ic_vip_gray.png";
            }
            set
            {
                vipIcon = value;
                OnPropertyChanged("VipIcon");
            }
        }

        public DrawingImage VipPathIcon
        {
            get
            {
                if (IsVip)
                {
                    return (DrawingImage)Application.Current.FindResource("ic_svg_path_vip_flag_icon");
                }
                // The empty icon's resource key ends with the current theme name, so
                // UpdateVipPathTheme must be called after a theme switch for the binding to read
                // it again.
                return (DrawingImage)Application.Current.FindResource("ic_svg_path_vip_empty_icon_" + SettingHelper.Theme);
            }
        }

        public DrawingImage PCVipPathIcon
        {
            get
            {
                // FindResource throws when a key is missing. The catch turns that into a null
                // image instead of failing the binding.
                try
                {
                    if (IsPCVipRunning)
                    {
                        // A running PC membership shows the permanent icon when the 1024 bit is
                        // set, and the normal icon otherwise.
                        if ((PCVipType & STSQ_VIP_TYPE_FOREVER) > 0)
                        {
                            return (DrawingImage)Application.Current.FindResource("ic_svg_path_pc_vip_icon_forever");
                        }
                        else
                        {
                            return (DrawingImage)Application.Current.FindResource("ic_svg_path_pc_vip_icon_normal");
                        }
                    }
                    else
                    {
                        return (DrawingImage)Application.Current.FindResource("ic_svg_path_pc_vip_icon_null");
                    }
                }
                catch (Exception)
                {
                    return null;
                }
               
            }
        }

        public bool isLogin { get; set; }

        public bool IsLogin
        {
            get
            {
                return isLogin;
            }
            set
            {
                isLogin = value;
                OnPropertyChanged("IsLogin");
            }
        }

        /// <summary>
        /// Example: VipType 1024 gives 1024 &amp; 1025 = 1024, so true; VipType 2 gives 0, so
        /// false.
        /// </summary>
        public bool IsVip { get { return (VipType & VIP_TYPE_VALID) > 0; } }

        public bool IsPCVip { get { return (PCVipType & STSQ_VIP_TYPE_VALID) > 0; } }

        public bool IsVipRunning
        {
            get
            {
                // The permanent bit wins before any expiry check.
                if ((VipType & VIP_TYPE_FOREVER) > 0)
                {
                    return true;
                }
                if (!IsVip)

                {
                    return false;
                }
                // A due time of 0 means no expiry; otherwise the membership ends once
                // App.appTimeStamp reaches it. Example: due 100 with app time 200 returns false,
                // and due 300 returns true.
                if ((VipPastDueTime > 0) && (VipPastDueTime <= App.appTimeStamp))

                {
                    return false;
                }
                return true;
            }
        }

        public bool IsVIPForever
        {
            get
            {
                if (IsVipRunning)
                {
                    if ((PCVipType & STSQ_VIP_TYPE_FOREVER) > 0)
                    {
                        return true;
                    }

                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public bool IsPCVipRunning
        {
            get
            {
                // Same rules as IsVipRunning, applied to PCVipType and PCVipPastDueTime.
                if ((PCVipType & STSQ_VIP_TYPE_FOREVER) > 0)
                {
                    return true;
                }
                if (!IsPCVip)

                {
                    return false;
                }
                if ((PCVipPastDueTime > 0) && (PCVipPastDueTime <= App.appTimeStamp))

                {
                    return false;
                }
                return true;
            }
        }

        public string VipStatus
        {
            get
            {
                if (!IsVip)

                {
                    return Utils.GetResource("Vip_None");
                }
                // Expiry is judged from VipPastDueTime alone here, with 0 meaning no expiry.
                if ((VipPastDueTime > 0) && (VipPastDueTime <= App.appTimeStamp))

                {
                    return Utils.GetResource("Vip_Timeout");
                }
                return Utils.GetResource("Vip_Ing");
            }
        }

        public string VipTime
        {
            get
            {
                if (!IsVip)

                {
                    return Utils.GetResource("Vip_None");
                }
                // A zero due time or the permanent bit both count as permanent. Otherwise the due
                // timestamp is converted with Utils.TimeStampToDateTime and shown in the default
                // date-time format.
                if (VipPastDueTime == 0 || (VipType & VIP_TYPE_FOREVER) > 0)
                {
                    return Utils.GetResource("Vip_Forever");
                }
                return Utils.TimeStampToDateTime(VipPastDueTime.ToString()).ToString();
            }
        }

        public string VipLabelTitle
        {
            get
            {
                if (!IsVip)
                {
                    return Utils.GetResource("User_Get_Vip");
                }
                return Utils.GetResource("User_My_Vip");
            }
        }

        public string PCVipLabelTitle
        {
            get
            {
                if (!IsPCVip)
                {
                    return Utils.GetResource("User_Get_Vip");
                }
                else
                {
                    if (IsPCVipRunning)
                    {
                        return Utils.GetResource("User_My_Vip");
                    }
                    return Utils.GetResource("User_Vip_TimeOut");
                }
            }
        }

        public string VipLabelContent
        {
            get
            {
                if (!IsVip)
                {
                    return Utils.GetResource("User_Know_Vip");
                }
                if ((VipPastDueTime == 0) || (VipType & VIP_TYPE_FOREVER) > 0)
                {
                    return Utils.GetResource("Vip_ForeverVip");
                }
                // The due date is formatted as yyyy-MM-dd and inserted into the localized
                // User_Vip_DueTime template.
                return string.Format(Utils.GetResource("User_Vip_DueTime"), Utils.TimeStampToDateTime(VipPastDueTime.ToString()).ToString("yyyy-MM-dd"));
            }
        }

        public string PCVipLabelContent
        {
            get
            {
                if (!IsPCVip)
                {
                    return Utils.GetResource("User_Know_Vip");
                }
                // Only the permanent bit counts as permanent here, so a zero due time falls
                // through to date formatting.
                if ((PCVipType & STSQ_VIP_TYPE_FOREVER) > 0)
                {
                    return Utils.GetResource("Vip_ForeverVip");
                }

                return string.Format(Utils.GetResource("User_Vip_DueTime"), Utils.TimeStampToDateTime(PCVipPastDueTime.ToString()).ToString("yyyy-MM-dd"));
            }
        }

        public string VipButtonContent
        {
            get
            {
                if (!IsPCVip)
                {
                    return Utils.GetResource("User_Vip_Buy_Now");
                }
                // Permanent or non-expiring PC members get a member-center caption. Any other
                // holder of the PC flag, expired or not, gets buy-again.
                if (PCVipPastDueTime == 0 || (PCVipType & STSQ_VIP_TYPE_FOREVER) > 0)
                {
                    return Utils.GetResource("User_Vip_Member_Center");
                }
                return Utils.GetResource("User_Vip_Buy_Again");
            }
        }
        public string UserCenterBannerButtonContent
        {
            get
            {
                // The online-login setting is checked first, so when it is off the banner shows
                // the no-user text whatever IsLogin holds.
                if (!SettingHelper.isLoginOnLine)
                {
                    return Utils.GetResource("Public_No_User");
                }
                if (!IsLogin)
                {
                    return Utils.GetResource("User_Not_Login_Now");
                }
                return Utils.GetResource("User_Edit_Info");
            }
        }

        public bool hasUpdateParamList
        {
            get
            {
                // Null-safe check for pending edits; true when at least one field name is queued.
                if (UpdateParamList == null || UpdateParamList.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }

        private void AddUpdateParamList(string param)
        {
            // Skips names already queued, so repeated edits of one field produce a single entry.
            if (UpdateParamList.IndexOf(param) == -1)
            {
                UpdateParamList.Add(param);
                OnPropertyChanged("UpdateParamList");
            }
        }

        /// <summary>
        /// Only re-raises VipPathIcon, so its theme-dependent resource key is looked up again.
        /// </summary>
        public void UpdateVipPathTheme()
        {
            OnPropertyChanged("VipPathIcon");
        }
        public LoginSuccessfulViewModel()
        {
        }

        /// <summary>
        /// Username, phone, cover, gender and signature are written to backing fields so the
        /// tracking setters don't queue freshly loaded values. AvatarUrl and VipLabel go through
        /// properties that only raise notifications.
        /// </summary>
        public LoginSuccessfulViewModel(LoginSuccessfulModel loginSuccessfulModel)
        {
            UserId = loginSuccessfulModel.userId;
            phoneNum = loginSuccessfulModel.phoneNum;
            username  = infoDisplayUsername = loginSuccessfulModel.username;
            AvatarUrl = loginSuccessfulModel.avatarUrl;
            coverUrl = loginSuccessfulModel.coverUrl;
            gender = loginSuccessfulModel.gender;
            VipType = loginSuccessfulModel.vipType;
            PCVipType = loginSuccessfulModel.pcVipType;
            VipPastDueTime = loginSuccessfulModel.vipPastDueTime ;
            PCVipPastDueTime = loginSuccessfulModel.pcVipPastDueTime;
            VipLabelLevel = loginSuccessfulModel.vipLabelLevel;
            VipLabel = loginSuccessfulModel.vipLabel;
            CreateTime = loginSuccessfulModel.createTime;
            UpdateTime = loginSuccessfulModel.updateTime;
            VitalityVipPastDueTime = loginSuccessfulModel.vitalityVipPastDueTime;
            Token = loginSuccessfulModel.token;
            accountSign = loginSuccessfulModel.accountSign;
            WebBackground = loginSuccessfulModel.webBackground;
            LoginVipBorderVisibility = "Visible";
            IsLogin = true;
            // A user with no name gets the masked phone number as display name, so the Username
            // fallback chain has a value. This relies on phoneNum being assigned above.
            if (string.IsNullOrEmpty(username))
            {
                infoDisplayUsername = this.DisplayPhoneNum;
            }
        }

        public async Task<bool> UpdateInfo()
        {
            // With nothing queued, no request is made.
            if (UpdateParamList == null || UpdateParamList.Count == 0)
            {
                return false;
            }
            List<KeyValuePair<string, string>> update_param_list = new List<KeyValuePair<string, string>>();
            // Each public property name is turned into lower camel case by lowering its first
            // character, so AccountSign becomes accountSign and Gender becomes gender. Properties
            // whose converted name is in UpdateParamList are sent, each key at most once.
            PropertyInfo[] props = typeof(LoginSuccessfulViewModel).GetProperties();
            foreach (PropertyInfo prop in props)
            {
                if (UpdateParamList.IndexOf($"{prop.Name[0].ToString().ToLower()}{prop.Name.Substring(1)}") != -1
                    && update_param_list.Where(p => p.Key == $"{prop.Name[0].ToString().ToLower()}{prop.Name.Substring(1)}").Count() ==0)
                {
                    // The signature key is renamed to account_sign for the request, and each value
                    // is sent as its ToString text.
                    update_param_list.Add(new KeyValuePair<string, string>($"{prop.Name[0].ToString().ToLower()}{prop.Name.Substring(1)}".Replace("accountSign", "account_sign"),
                            prop.GetValue(this).ToString()));
                }
            }
            // The server reply is the refreshed profile; null is treated as failure and nothing is
            // posted.
            LoginSuccessfulModel loginSuccessfulModel = await Communicator.UpdateUserInfo(update_param_list, Token);
            if (loginSuccessfulModel == null)
            {
                return false;
            }
            // Listeners rebuild from the returned model. UpdateParamList is not cleared here.
            eventBus.Post(new LoginSuccessfulEvent() { loginSuccessfulModel = loginSuccessfulModel }, TimeSpan.Zero);
            return true;
        }
        public async Task<bool> ModifyPhone(string newPhone)
        {
            DBLoginSuccessfulDao dBLoginSuccessfulDao = new DBLoginSuccessfulDao();
            // The DAO returns a count, and any value above zero counts as success. Only then is
            // PhoneNum changed through its setter, which also refreshes DisplayPhoneNum.
            int result = await dBLoginSuccessfulDao.LoginUserModifyPhoneAsync(PhoneNum,newPhone);
            if ( result> 0)
            {
                PhoneNum = newPhone;
                // Posts an event without a model so listeners know the local record changed.
                eventBus.Post(new LoginSuccessfulEvent() { }, TimeSpan.Zero);
                return true;
            }
            return false;
        }

        
    }
}
