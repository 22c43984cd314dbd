/*
 * Backs the rest-reminder settings page: the constructor fills the kind list from a resource list,
 * and Page_Loaded binds the settings grid to a page-owned RestSettingViewModel. The handlers open
 * a rest-window preview, turn vertical wheel input into horizontal scrolling, and reset the view
 * model. Some handlers also push changes to App.usageMonitorHelper. Removing a process tag
 * rewrites the user white-list setting as JSON.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// DesktopRestSettingPage.xaml 的交互逻辑
    /// </summary>
    public partial class DesktopRestSettingPage : Page
    {
        /// <summary>
        /// Created with the page and reused for its whole life, so Reset and the tag removal act on
        /// the same list the grid shows.
        /// </summary>
        DesktopWidget_WPF.ViewModel.RestSettingViewModel restSettingViewModel = new DesktopWidget_WPF.ViewModel.RestSettingViewModel();

        public DesktopRestSettingPage()
        {
            InitializeComponent();
            restSettingKindListViewUserControl.SourceList = Resource.KindSourceList.RestSettingSourceList;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            settingGrid.DataContext = restSettingViewModel;
        }

        private void previewButton_Click(object sender, RoutedEventArgs e)
        {
            DesktopWidget_WPF.View.Rest.RestWindow restWindow = new DesktopWidget_WPF.View.Rest.RestWindow(DesktopWidget_WPF.ViewModel.RestViewModel.RestType.Front,true,"");
            restWindow.Show();
        }

        private void HorizontalScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = sender as ScrollViewer;
            // Positive Delta (wheel turned away from the user) moves one line left; negative and
            // zero both move right.
            if (e.Delta > 0)
            {
                scrollViewer.LineLeft();
            }
            else
            {
                scrollViewer.LineRight();
            }
        }

        private void RestIs5MinPauseCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Reads the stored setting rather than the sender's state: the pause monitor is
            // enabled when it is true and disabled otherwise.
            if (DesktopWidget_WPF.Util.DesktopWidgetSettingHelper.RestIs5MinPause)
            {
                App.usageMonitorHelper.EnablePauseMonitor();
            }
            else
            {
                App.usageMonitorHelper.DisablePauseMonitor();
            }
        }

        private void resetButton_Click(object sender, RoutedEventArgs e)
        {
            restSettingViewModel.Reset();
        }

        private void RestWorkShortTimeMinuteSliderIgnoreDelta_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The usage monitor is only told about the new value while rest is on.
            if (DesktopWidget_WPF.Util.DesktopWidgetSettingHelper.IsRestOn)
            {
                App.usageMonitorHelper.ChangeProperty();
            }
        }

        private void Tag_Closing(object sender, EventArgs e)
        {
            // The tag's text is removed from the list, and then the whole remaining list is
            // serialized, so the stored JSON always matches what is left.
            restSettingViewModel.RestWhiteProcessList.Remove((sender as HandyControl.Controls.Tag).Content.ToString());

            DesktopWidget_WPF.Util.DesktopWidgetSettingHelper.RestWhiteProcessListUser = Newtonsoft.Json.JsonConvert.SerializeObject(restSettingViewModel.RestWhiteProcessList);
        }
    }
}
