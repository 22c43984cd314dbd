/*
 * Runs one full-screen saver window. The constructor places an image page under a clock page and
 * registers both as change callbacks, with the image page also handling downloads. It then starts
 * a timer whose period comes from the selected interval setting, and each tick calls onChange on
 * the image page and then the clock page. Input ends the whole application: any key except D, any
 * mouse button, or moving the mouse more than a small distance from the first position seen.
 */
using ScreenSaver_WPF.Resource;
using ScreenSaver_WPF.Savers;
using ScreenSaver_WPF.Util;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ScreenSaver_WPF
{
    /// <summary>
    /// 全屏的屏保窗口（每个屏幕一个）：图片屏保在下，时钟屏保叠在上面，
    /// 按设置的间隔更换图片和名言；按 D 下载当前图片，其他按键、点击或移动鼠标退出
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 到了更换间隔时调用
        /// </summary>
        public interface ChangeSaverCallback
        {
            void onChange();
        }

        /// <summary>
        /// 下载当前图片时调用
        /// </summary>
        public interface DownloadImageCallback
        {
            void onDownload();
        }

        private ChangeSaverCallback[] changeSaverCallbacks;
        private DownloadImageCallback downloadImageCallback;
        private DispatcherTimer changeTimer = new DispatcherTimer();

        /// <summary>
        /// 第一次收到鼠标移动时的位置（窗口出现时系统也会发一次）
        /// </summary>
        private Point? mouseStartPoint;

        public MainWindow()
        {
            InitializeComponent();
            ImageSaverPage imageSaverPage = new ImageSaverPage();
            ClockSaverPage clockSaverPage = new ClockSaverPage();
            imageFrame.Content = imageSaverPage;
            clockFrame.Content = clockSaverPage;
            changeSaverCallbacks = new ChangeSaverCallback[] { imageSaverPage, clockSaverPage };
            downloadImageCallback = imageSaverPage;

            logoTextBlock.Text = SaversSettingHelper.AppName;
            logoTextBlock.Visibility = SaversSettingHelper.IsShowLogo ? Visibility.Visible : Visibility.Collapsed;

            // 间隔形如 "10秒"、"5分钟"
            string interval = Constants.SaverChangeIntervalList[SaversSettingHelper.SaverChangeIntervalListSelectedIndex];
            // Trimming the unit characters leaves the count: "5分钟" becomes "5" and "10秒" becomes
            // "10".
            int count = int.Parse(interval.TrimEnd('秒', '分', '钟'));
            // Only a seconds suffix gives seconds; anything else is read as minutes, so "5分钟" is
            // five minutes.
            changeTimer.Interval = interval.EndsWith("秒") ? TimeSpan.FromSeconds(count) : TimeSpan.FromMinutes(count);
            changeTimer.Tick += (sender, e) =>
            {
                foreach (ChangeSaverCallback callback in changeSaverCallbacks)
                {
                    callback.onChange();
                }
            };
            changeTimer.Start();
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.D)
            {
                // D starts a download of the current image and returns without exiting, so the
                // saver keeps running.
                downloadImageCallback.onDownload();
                return;
            }
            // Shutdown ends the application, closing the window on every screen, not just this
            // one.
            Application.Current.Shutdown();
        }

        private void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void Window_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point point = e.GetPosition(this);
            if (mouseStartPoint == null)
            {
                mouseStartPoint = point;
            }
            else if ((point - mouseStartPoint.Value).Length > 10)
            {
                // Small jitter is ignored; moving 8 across and 7 down from the start is about 10.6
                // units, which is over 10 and exits.
                Application.Current.Shutdown();
            }
        }
    }
}
