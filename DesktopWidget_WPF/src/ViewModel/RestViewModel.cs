/*
 * Drives the full-screen rest window. The constructor only stores its inputs; Start must be called
 * to create a one-second DispatcherTimer. On each tick the timer counts RemainSeconds down from
 * RestSeconds and refreshes the clock text. When the count reaches zero the timer stops and
 * RequestClose is raised so the view can close itself. Colors and opacity are read live from the
 * rest settings.
 */
using DesktopWidget_WPF.Util;
using System;
using System.Windows.Threading;

namespace DesktopWidget_WPF.ViewModel
{
    /// <summary>
    /// 休息窗口：显示时钟和剩余秒数，休息时间到了请求关闭窗口。
    /// </summary>
    public class RestViewModel : BaseViewModel
    {
        /// <summary>
        /// 休息提醒的方式
        /// </summary>
        public enum RestType
        {
            /// <summary>
            /// 全屏显示在所有窗口前面
            /// </summary>
            Front,
        }

        /// <summary>
        /// 一次短休息的秒数
        /// </summary>
        public const int RestSeconds = 20;

        public RestType Type { get; }

        /// <summary>
        /// 预览：点击任意处即可关闭
        /// </summary>
        public bool IsPreview { get; }

        public string Message { get; }

        public string ClockColor => DesktopWidgetSettingHelper.RestClockColor;

        public string BackgroundColor => DesktopWidgetSettingHelper.RestBackgroundColor;

        public double BackgroundOpacity => DesktopWidgetSettingHelper.RestBackgroundOpacity;

        public string ClockText => DateTime.Now.ToString("HH:mm");

        private int remainSeconds = RestSeconds;
        public int RemainSeconds
        {
            get { return remainSeconds; }
            set
            {
                remainSeconds = value;
                OnPropertyChanged("RemainSeconds");
            }
        }

        /// <summary>
        /// 休息结束，请求视图关闭
        /// </summary>
        public event Action RequestClose;

        private DispatcherTimer timer;

        public RestViewModel(RestType type, bool isPreview, string message)
        {
            this.Type = type;
            this.IsPreview = isPreview;
            this.Message = string.IsNullOrEmpty(message) ? "休息一下，看看远处，放松眼睛" : message;
        }

        public void Start()
        {
            timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        public void Stop()
        {
            // timer stays null until Start runs, so calling Stop first does nothing.
            timer?.Stop();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            RemainSeconds--;
            // ClockText is computed on every read, so each tick raises its notification to keep
            // the minute display in step with the system clock.
            OnPropertyChanged("ClockText");
            // With RestSeconds at 20, the window closes on the 20th tick, about 20 seconds after
            // Start; the <= test also covers a count that was set below zero through the public
            // setter.
            if (RemainSeconds <= 0)
            {
                Stop();
                RequestClose?.Invoke();
            }
        }
    }
}
