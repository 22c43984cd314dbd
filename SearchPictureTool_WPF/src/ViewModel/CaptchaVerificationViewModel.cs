/*
 * Runs a captcha dialog: it loads a captcha image from the server, takes the user's typed answer
 * and sends it back for checking. Init fetches a fresh image and clears the answer and message,
 * both at construction and on refresh. Commit posts the answer. On success it clears
 * App.isCaptchaing and closes the dialog with a positive result; otherwise it shows the server's
 * message or a generic error.
 */
using SearchPictureTool_WPF.Util;
using System;
using System.Net;
using System.Net.Http;
using System.Windows.Input;

namespace SearchPictureTool_WPF.ViewModel
{
    // 需要验证码的需求实现
    public class CaptchaVerificationViewModel : BaseViewModel
    {
        #region 验证码
        /// <summary>
        /// Each public property writes its backing member and then raises a change notice under its
        /// own name, so bound controls update.
        /// </summary>
        private string captcha { get; set; }
        public string Captcha
        {
            get { return captcha; }
            set
            {
                captcha = value;
                OnPropertyChanged("Captcha");
            }
        }

        private string captchaImage { get; set; }
        public string CaptchaImage
        {
            get { return captchaImage; }
            set
            {
                captchaImage = value;
                OnPropertyChanged("CaptchaImage");
            }
        }

        private string message { get; set; }
        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                OnPropertyChanged("Message");
            }
        }
        #endregion

        public CaptchaVerificationViewModel()
        {
            Init();
        }

        /// <summary>
        /// Because this is async void, the constructor returns before the image arrives, and the
        /// answer and message are cleared only after the fetch completes.
        /// </summary>
        private async void Init()
        {
            CaptchaImage = await Communicator.GetCaptchaRefresh();
            Message = string.Empty;
            Captcha = string.Empty;
        }



        #region 刷新验证码
        private ICommand refreshCommand;
        public ICommand RefreshCommand
        {
            get
            {
                // The command is created on first access and reused afterwards.
                return refreshCommand ?? (refreshCommand = new DesktopWidget_WPF.ViewModel.CommandHandler(Refresh));
            }
        }
        public void Refresh(object parameter)
        {
            Init();
        }

        #endregion

        #region 提交 
        private ICommand commitCommand;
        public ICommand CommitCommand
        {
            get
            {
                return commitCommand ?? (commitCommand = new DesktopWidget_WPF.ViewModel.CommandHandler(Commit));
            }
        }
        public async virtual void Commit(object parameter)
        {
            // An empty answer is ignored silently, with no message and no request.
            if (string.IsNullOrEmpty(Captcha))
            {
                return;
            }
            var response = await Communicator.SendCaptchaValid(Captcha);
            if (response == null)
            {
                Message = Utils.GetResource("Public_Unexpected_Error");
                return;
            }
            if (response.StatusCode == HttpStatusCode.OK)
            {
                // The command parameter must be the dialog window itself; setting DialogResult to
                // true lets the ShowDialog caller see that verification passed.
                var window = parameter as View.BaseWindow;
                if (window != null)
                {
                    App.isCaptchaing = false;
                    window.DialogResult = true;
                    window.Close();
                }
                else
                {
                    Message = Utils.GetResource("Public_Unexpected_Error");
                }
            }
            else
            {
                try
                {
                    // The error body is expected to be a JSON object with a "message" field;
                    // invalid JSON or a missing field fails here and falls through to the generic
                    // error.
                    Message = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result)["message"].ToString();
                }
                catch (Exception)
                {
                    Message = Utils.GetResource("Public_Unexpected_Error");
                }
                return;
            }
        }
        #endregion
    }

}
