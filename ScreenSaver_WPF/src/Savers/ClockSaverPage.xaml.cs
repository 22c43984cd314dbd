/*
 * Builds the clock screen-saver page. Each constructor creates a ClockViewModel, with the preview
 * flag false in the parameterless one, and loads its settings under "Saver". It then makes the
 * view model the page's data context and adds one clock control, chosen by the saved style index.
 * The page and that control share the same view model, and onChange, the
 * MainWindow.ChangeSaverCallback member, tells it to change its sentence.
 */
using ScreenSaver_WPF.Savers.Controls;
using ScreenSaver_WPF.Util;
using ScreenSaver_WPF.ViewModel;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace ScreenSaver_WPF.Savers
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    /// <summary>
    /// ClockSaverPage.xaml 的交互逻辑
    /// </summary>
    public partial class ClockSaverPage : Page, MainWindow.ChangeSaverCallback
    {

        private ScreenSaver_WPF.ViewModel.ClockViewModel clockViewModel;

        public ClockSaverPage()
        {
            InitializeComponent();
            clockViewModel = new ScreenSaver_WPF.ViewModel.ClockViewModel(false);
            clockViewModel.ReadSetting("Saver");
            page.DataContext = clockViewModel;
            // This runs after ReadSetting and the DataContext assignment, so the control receives
            // a view model that already holds the saved settings.
            AddClockSaverControl();
        }

        public ClockSaverPage(Boolean IsPreviewMode)
        {
            InitializeComponent();
            clockViewModel = new ScreenSaver_WPF.ViewModel.ClockViewModel(IsPreviewMode);
            clockViewModel.ReadSetting("Saver");
            page.DataContext = clockViewModel;AddClockSaverControl();
        }



        /// <summary>
        /// 添加时钟控件
        /// </summary>
        void AddClockSaverControl()
        {
            // Index 1 gives S2 and 2 gives S3, while 0 and any other value give S1; for example, 5
            // falls to the default branch.
            int style = SaversSettingHelper.SaverClockStyleIndex;
            switch (style)
            {
                case 0:
                    ClockSaverControl_S1 s1 = new ClockSaverControl_S1();
                    s1.ViewModel = clockViewModel;
                    grid.Children.Add(s1);
                    break;
                case 1:
                    ClockSaverControl_S2 s2 = new ClockSaverControl_S2();
                    s2.ViewModel = clockViewModel;
                    grid.Children.Add(s2);
                    break;
                case 2:
                    ClockSaverControl_S3 s3 = new ClockSaverControl_S3();
                    s3.ViewModel = clockViewModel;
                    // Only style S3 gets a height cap, set here to 300.
                    s3.ViewboxMaxHeight = 300;


                    grid.Children.Add(s3);
                    break;
                default:
                    ClockSaverControl_S1 sDefault = new ClockSaverControl_S1();
                    sDefault.ViewModel = clockViewModel;
                    grid.Children.Add(sDefault);
                    break;

            }



        }

        public void onChange()
        {
            clockViewModel.ChangeSentence();
        }
    }
}
