/*
 * Code-behind for the desktop person page. On load it asks the view model for a first image if
 * none is set. A DispatcherTimer then calls Next at the interval chosen by
 * DesktopPeoCirculateIndex, and a change to that setting restarts the timer so the new interval
 * counts from the moment of change.
 */
using DesktopWidget_WPF.Util;
using DesktopWidget_WPF.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DesktopWidget_WPF.View.Peo
{
    /// <summary>
    /// 桌面人物小组件：显示正在使用的人物，按设置的间隔自动切换
    /// </summary>
    public partial class PeoFrame : Page
    {
        public PeoFrameViewModel peoFrameViewModel = new PeoFrameViewModel();

        public DispatcherTimer autoChangeDesktopPeoEventTimer = new DispatcherTimer();

        public PeoFrame()
        {
            InitializeComponent();
            DataContext = peoFrameViewModel;
            // Change is async void, so a tick does not wait for Next to finish.
            autoChangeDesktopPeoEventTimer.Tick += (s, e) => Change();
            // 设置页改了切换间隔时重新计时
            DesktopWidgetSettingHelper.StaticPropertyChanged += (s, e) =>
            {
                // The IsLoaded check keeps a page that isn't shown from restarting its timer.
                // Dispatcher.Invoke runs ResetTimer on this page's thread, whichever thread raised
                // the event.
                if (e.PropertyName == "DesktopPeoCirculateIndex" && IsLoaded)
                {
                    Dispatcher.Invoke(ResetTimer);
                }
            };
        }

        private async void Page_Loaded(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(peoFrameViewModel.CurrentFilePath))
            {
                await peoFrameViewModel.Next();
            }
            ResetTimer();
        }

        /// <summary>
        /// 下一个人物
        /// </summary>
        public async void Change()
        {
            await peoFrameViewModel.Next();
        }

        /// <summary>
        /// 显示指定的人物（图片路径）
        /// </summary>
        public void Set(string flag)
        {
            peoFrameViewModel.CurrentFilePath = flag;
        }

        private void ResetTimer()
        {
            autoChangeDesktopPeoEventTimer.Stop();
            int index = DesktopWidgetSettingHelper.DesktopPeoCirculateIndex;
            // Index 0 or an out-of-range value leaves the timer stopped. An index whose entry is 5
            // makes it tick every 5 minutes.
            if (index > 0 && index < PeoFrameViewModel.CirculateMinuteList.Length)
            {
                autoChangeDesktopPeoEventTimer.Interval = TimeSpan.FromMinutes(PeoFrameViewModel.CirculateMinuteList[index]);
                autoChangeDesktopPeoEventTimer.Start();
            }
        }
    }
}
