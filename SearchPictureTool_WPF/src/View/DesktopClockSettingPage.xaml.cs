/*
 * Hosts a clock-settings frame and switches the desktop clock widget on or off. On load, the page
 * creates a single ClockSettingFrame if none exists, keeps it in Resource.ConstantsView so later
 * loads reuse it, and navigates its own frame to it. Each checkbox click reads
 * SaversSettingHelper.IsDesktopClockOn and turns the "Clock" widget on or off to match.
 */
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Util;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// DesktopClockSettingPage.xaml 的交互逻辑
    /// </summary>
    public partial class DesktopClockSettingPage : Page
    {
        public DesktopClockSettingPage()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Created only on the first load; every later load navigates to the same stored
            // instance.
            if (Resource.ConstantsView.DesktopClockClockSettingFrame == null)
            {
                Resource.ConstantsView.DesktopClockClockSettingFrame = new DesktopWidget.ClockSettingFrame("DesktopClock");
            }
            clockSettingFrame.Navigate(Resource.ConstantsView.DesktopClockClockSettingFrame);
        }

        private void clockCheckBox_Click(object sender, RoutedEventArgs e)
        {
            UpdateDesktopClockSetting();
        }

        void UpdateDesktopClockSetting()
        {
            // The flag is read after the click, so the widget follows the current setting.
            if (ScreenSaver_WPF.Util.SaversSettingHelper.IsDesktopClockOn)
            {
                DesktopWidgetUtils.SetDesktopWidgetOn("Clock", true);
            }
            else
            {
                if (!ScreenSaver_WPF.Util.SaversSettingHelper.IsDesktopClockOn)
                {
                    DesktopWidgetUtils.SetDesktopWidgetOff("Clock", true);
                }
            }
        }
    }
}
