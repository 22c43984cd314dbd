/*
 * Supplies the clock display for both the screen saver and the desktop clock. A one-second
 * DispatcherTimer started in the constructor raises notifications for Time, Date and Week, which
 * are computed from the current time on each read. ReadSetting chooses which group of stored
 * settings to copy into the plain auto-properties, announces them all with one null notification
 * and fetches a new sentence. The mode it stores also decides which sentence types ChangeSentence
 * requests. Before any ReadSetting call, mode is null and the desktop clock types are used.
 */
using ScreenSaver_WPF.General;
using ScreenSaver_WPF.Util;
using System;
using System.ComponentModel;
using System.Windows.Threading;

namespace ScreenSaver_WPF.ViewModel
{
    /// <summary>
    /// 时钟的ViewModel，屏保时钟（"Saver"）和桌面时钟（"DesktopClock"）共用：
    /// 时间、日期、星期每秒刷新，颜色、不透明度、大小由 ReadSetting 读入
    /// </summary>
    public class ClockViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            // 为 null 时通知所有属性
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 预览模式（设置页里的预览、系统屏保设置里的预览小窗口）
        /// </summary>
        public bool IsPreviewMode { get; }

        /// <summary>
        /// The appearance properties raise no notification of their own; ReadSetting and
        /// UpdateIsPreviewMode refresh them with a single notification for all properties.
        /// </summary>
        public string ClockColor { get; set; } = "#ffffff";

        public string BackgroundColor { get; set; } = "#262626";

        public double ClockOpacity { get; set; } = 1.0;

        public double BackgroundOpacity { get; set; } = 0.15;

        public double ClockSize { get; set; } = 300.0;

        public string Time => DateTime.Now.ToString("HH:mm");

        public string Date => DateTime.Now.ToString("yyyy/MM/dd");

        /// <summary>
        /// 星期，WeekListLang 为 "EN" 时用英文
        /// </summary>
        public string Week => weekListLang == "EN" ? DateTime.Now.DayOfWeek.ToString() : "星期" + "日一二三四五六"[(int)DateTime.Now.DayOfWeek];

        /// <summary>
        /// 名言
        /// </summary>
        public string Sentence { get; private set; }

        /// <summary>
        /// 读取的是哪组设置："Saver" 或 "DesktopClock"
        /// </summary>
        private string mode;
        /// <summary>
        /// Read once at creation. Week uses it to pick English DayOfWeek names, or Chinese
        /// characters indexed by day number: Sunday, 0, gives 日 and Wednesday, 3, gives 三.
        /// </summary>
        private string weekListLang = SaversSettingHelper.WeekListLang;
        private DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

        public ClockViewModel(bool isPreview)
        {
            IsPreviewMode = isPreview;
            // Only the time-derived properties are refreshed each second; the appearance values
            // and the sentence are not.
            timer.Tick += (sender, e) =>
            {
                OnPropertyChanged("Time");
                OnPropertyChanged("Date");
                OnPropertyChanged("Week");
            };
            timer.Start();
        }

        /// <summary>
        /// 读取设置，mode 为 "Saver"（屏保）或 "DesktopClock"（桌面时钟），并换一句名言
        /// </summary>
        public void ReadSetting(string mode)
        {
            this.mode = mode;
            if (mode == "Saver")
            {
                // The saver branch leaves ClockSize untouched, so it keeps its default of 300
                // unless set through its public setter.
                ClockColor = SaversSettingHelper.SaverClockColor;
                BackgroundColor = SaversSettingHelper.SaverBackgroundColor;
                ClockOpacity = SaversSettingHelper.SaverClockOpacity;
                BackgroundOpacity = SaversSettingHelper.SaverBackgroundOpacity;
            }
            else
            {
                // Any mode other than "Saver" reads the desktop clock group, ClockSize included.
                ClockColor = SaversSettingHelper.DesktopClockClockColor;
                BackgroundColor = SaversSettingHelper.DesktopClockBackgroundColor;
                ClockOpacity = SaversSettingHelper.DesktopClockClockOpacity;
                BackgroundOpacity = SaversSettingHelper.DesktopClockBackgroundOpacity;
                ClockSize = SaversSettingHelper.DesktopClockClockSize;
            }
            OnPropertyChanged();
            // ChangeSentence is async void, so ReadSetting returns before the sentence arrives;
            // the text shows later through its own notification.
            ChangeSentence();
        }

        /// <summary>
        /// 预览模式下，设置页改了颜色、不透明度、大小之后刷新显示
        /// </summary>
        public void UpdateIsPreviewMode()
        {
            if (IsPreviewMode)
            {
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 按所选的名言类型换一句，取不到时保留原来的
        /// </summary>
        public async void ChangeSentence()
        {
            string sentence = await Communicator.GetSentence(mode == "Saver" ? SaversSettingHelper.SaverSentenceTypeList : SaversSettingHelper.DesktopClockSentenceTypeList);
            if (!string.IsNullOrEmpty(sentence))
            {
                Sentence = sentence;
                OnPropertyChanged("Sentence");
            }
        }
    }
}
