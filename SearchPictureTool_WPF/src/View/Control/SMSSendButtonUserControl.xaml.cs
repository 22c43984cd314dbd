/*
 * Provides a button for requesting an SMS code: its click is re-raised as a bubbling routed event,
 * and whoever handles that event does the actual sending. After sending, the host calls DoSendSMS.
 * That method copies SendInterval into the view model and starts a one-second timer, and each tick
 * lowers the count until it reaches zero. The view model raises change notifications for the
 * count, the label and the enabled flag together. The bound button therefore shows a countdown and
 * stays disabled until the count reaches 0, when the original label comes back.
 */
using SearchPictureTool_WPF.Util;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// 验证码按钮的用户控件
    /// </summary>
    public partial class SMSSendButtonUserControl : UserControl
    {


        #region 新增验证码的事件

        /// <summary>
        /// Registered under the name UC_SendSMS with bubbling routing, so ancestors can handle the
        /// click by that name in XAML.
        /// </summary>
        public static readonly RoutedEvent sendSMSEvent =
                    EventManager.RegisterRoutedEvent(
                                         "UC_SendSMS",
                                         RoutingStrategy.Bubble,
                                         typeof(RoutedEventHandler), typeof(SMSSendButtonUserControl));

        //点击按钮时，触发下面的事件
        public event RoutedEventHandler UC_SendSMS
        {
            add { AddHandler(sendSMSEvent, value); }
            remove { RemoveHandler(sendSMSEvent, value); }
        }

        #endregion

        #region 发送短信的间隔时间
        /// <summary>
        /// Seconds the button stays disabled after DoSendSMS; the metadata below sets the default
        /// to 60.
        /// </summary>
        public int SendInterval
        {
            get { return (int)GetValue(SendIntervalProperty); }
            set { SetValue(SendIntervalProperty, value); }
        }

        public static readonly DependencyProperty SendIntervalProperty =
            DependencyProperty.Register("SendInterval", typeof(int), typeof(SMSSendButtonUserControl), new PropertyMetadata(60));
        #endregion

        //声明全局的ViewModel 对象
        private SMSButtonViewModel sMSButtonViewModel = new SMSButtonViewModel();


        /// <summary>
        /// Its interval is set in DoSendSMS, while its Elapsed handler is attached once in the
        /// constructor.
        /// </summary>
        System.Timers.Timer smsEventTimer = new System.Timers.Timer();

        public SMSSendButtonUserControl()
        {


            InitializeComponent();
            //设置默认绑定源
            this.DataContext = sMSButtonViewModel;

            // Subscribing here rather than in DoSendSMS means repeated sends do not add another
            // handler to the same timer.
            smsEventTimer.Elapsed += smsSecoundTasks;
        }

        /// <summary>
        /// 通过UserControl_Click事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The inner button is passed as the source, so handlers see it as the event's Source.
            RoutedEventArgs args = new RoutedEventArgs(sendSMSEvent, sender);
            //调用RaiseEvent激活这个事件
            RaiseEvent(args);
        }

        /// <summary>
        /// 执行发送短信功能
        /// </summary>
        public bool DoSendSMS()
        {
            // 设置发送间隔使用的时间
            sMSButtonViewModel.UseSendInterval = SendInterval;

            // Example: with SendInterval 60, each one-second tick lowers the count, which reaches
            // 0 after about 60 ticks; later ticks leave it at 0 because of the guard in
            // smsSecoundTasks.
            smsEventTimer.Interval = 1000;
            smsEventTimer.Start();
            return true;
        }

        private void smsSecoundTasks(object sender, ElapsedEventArgs e)
        {
            // The guard keeps the count from dropping below zero; below zero, ButtonEnabled would
            // stay false and the label would show a negative number.
            if (sMSButtonViewModel.UseSendInterval > 0)
            {
                sMSButtonViewModel.UseSendInterval--;
            }
        }
    }



    /// <summary>
    /// Holds the remaining seconds; the label and the enabled state are computed from this count,
    /// not stored.
    /// </summary>
    public class SMSButtonViewModel : SearchPictureTool_WPF.ViewModel.BaseViewModel
    {

        public int useSendInterval { get; set; } = 0;

        public string buttonContent { get; set; }

        /// <summary>
        /// 发送短信使用的时间
        /// </summary>
        public int UseSendInterval
        {
            get
            {
                return useSendInterval;
            }
            set
            {
                // All three notifications are needed because ButtonContent and ButtonEnabled have
                // no setters and change only when the count does.
                this.useSendInterval = value;

                this.OnPropertyChanged("UseSendInterval");
                this.OnPropertyChanged("ButtonContent");
                this.OnPropertyChanged("ButtonEnabled");
            }

        }

        public string ButtonContent
        {
            get
            {
                if (useSendInterval == 0)
                {
                    return Utils.GetResource("User_Get_SMS_Code");
                }
                else
                {
                    // Example: a count of 45 yields "45" followed by the resource text for
                    // Public_Secound.
                    return UseSendInterval + Utils.GetResource("Public_Secound");
                }
            }
        }

        public bool ButtonEnabled
        {
            get
            {
                // Enabled only at exactly 0, so the button stays disabled during the whole
                // countdown.
                if (useSendInterval == 0)
                {
                    return true;
                }
                return false;
            }
        }

        public bool buttonEnabled { get; set; } = true;

    }


}
