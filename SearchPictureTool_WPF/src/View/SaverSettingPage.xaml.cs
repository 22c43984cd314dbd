/*
 * Settings page for the screen saver. It binds a SaverImageSettingViewModel, hosts a shared
 * clock-settings frame, and writes the on/off switch and start delay into the current user's
 * Windows screen-saver settings. The selected image themes are kept as a JSON array of kind names
 * in SaversSettingHelper.ImageThemeName. The page registers itself as the view model's callback,
 * whose onLoad restores that selection, and selection changes write it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using HandyControl.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;
using Constants = ScreenSaver_WPF.Resource.Constants;
using ScreenSaver_WPF.Util;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View.Control;
using SearchPictureTool_WPF.View.DesktopWidget;
using SearchPictureTool_WPF.ViewModel;
using ToolLibrary.Util;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// SaverSettingPage.xaml 的交互逻辑
    /// </summary>
    public partial class SaverSettingPage : Page, SaverImageSettingViewModel.ImageTypeListViewLoadCallback
    {
        private SaverImageSettingViewModel saverImageSettingViewModel = new SaverImageSettingViewModel();
        public SaverSettingPage()
        {
            InitializeComponent();

            saverImageSettingViewModel.SetChangeSaverCallback_Image(this);

            //“保护程序的类型”区域
            SaverSettingKindListViewUserControl.SourceList = KindSourceList.SaverSettingSourceList;
        }

        //初始化完成
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            saverSettingGrid.DataContext = saverImageSettingViewModel;
            // One ClockSettingFrame is created lazily and kept in ConstantsView, so every instance
            // of this page shows the same frame.
            if (ConstantsView.SaverClockSettingFrame == null)
            {
                ConstantsView.SaverClockSettingFrame = new View.DesktopWidget.ClockSettingFrame("Saver");
            }
            clockSettingFrame.Navigate(ConstantsView.SaverClockSettingFrame);
        }

        //横向滚动
        private void HorizontalScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            System.Windows.Controls.ScrollViewer scrollViewer = sender as System.Windows.Controls.ScrollViewer;
            // A positive Delta (wheel turned away from the user) scrolls one line left, and
            // anything else scrolls one line right.
            if (e.Delta > 0)
            {
                scrollViewer.LineLeft();
                return;
            }
            scrollViewer.LineRight();
        }

        //阻止自动滚动到控件位置
        private void _RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops the ScrollViewer from jumping to a child that asks
            // to be shown.
            e.Handled = true;
        }

        //预览保护程序
        private void previewButton_Click(object sender, RoutedEventArgs e)
        {
            ScreenSaveUtils.PreviewScreenSave();
        }

        //图片保护程序开关
        private void saverCheckBox_Click(object sender, RoutedEventArgs e)
        {
            UpdateSaversSetting();
        }

        //时间选择
        private void saverStartTimeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new delay is written only while the saver is on.
            if (SaversSettingHelper.IsSaverOn)
            {
                UpdateSaversSetting();
            }
        }

        private void UpdateSaversSetting()
        {
            // If the saver is on but ScrProgramShortPath is empty, nothing is written.
            if (SaversSettingHelper.IsSaverOn && !string.IsNullOrEmpty(ScreenSaveUtils.ScrProgramShortPath))
            {
                String path = "Control Panel";
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(path, true).OpenSubKey("desktop", true);
                // ScreenSaveTimeOut is in seconds while the list entry is multiplied by 60, so an
                // entry of 5 compares as "300". Settings are rewritten only when that value or
                // ScreenSaveActive "1" differs.
                if (regKey.GetValue("ScreenSaveTimeOut").ToString() != (Constants.SaverStartTimeList[SaversSettingHelper.SaverStartTimeListSelectedIndex] * 60).ToString() || regKey.GetValue("ScreenSaveActive").ToString() != "1")
                {
                    ScreenSaveUtils.SetScreenSaveOn(Constants.SaverStartTimeList[SaversSettingHelper.SaverStartTimeListSelectedIndex], true);
                }
            }
            else if (!SaversSettingHelper.IsSaverOn)
            {
                ScreenSaveUtils.SetScreenSaveOff(true);
            }
        }

        //点击选哟的图片类型按键
        private void imageTypeListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedItems = imageTypeListView.SelectedItems;
            if (selectedItems.Count > 1)
            {
                // The first imageTypeList entry is exclusive. If it is the last of several
                // selected items, the selection resets to it alone. If it is the first, it is
                // removed, e.g. [first, B] becomes [B]. These changes raise this handler again,
                // which then saves the settled selection.
                if ((selectedItems[selectedItems.Count - 1] as SourceListKindViewModel).kindName == saverImageSettingViewModel.imageTypeList[0].kindName)
                {
                    imageTypeListView.SelectedItems.Clear();
                    imageTypeListView.SelectedIndex = 0;
                }

                else if ((selectedItems[0] as SourceListKindViewModel).kindName == saverImageSettingViewModel.imageTypeList[0].kindName)
                {
                    imageTypeListView.SelectedItems.RemoveAt(0);
                }
            }

            List<string> list = new List<string>();
            foreach (var item in selectedItems)
            {
                list.Add((item as SourceListKindViewModel).kindName);
            }

            // The current selection is saved as a JSON array of kind names, and an empty selection
            // as "[]".
            SaversSettingHelper.ImageThemeName = JsonConvert.SerializeObject(list);
        }

        //加载保存主题分类设置
        public void onLoad()
        {
            try
            {
                string[] imageThemeNameList = JsonConvert.DeserializeObject<string[]>(SaversSettingHelper.ImageThemeName);
                // A null result or an empty array leaves nothing selected; malformed JSON throws
                // and is swallowed by the catch.
                if (imageThemeNameList != null && imageThemeNameList.Count() > 0)
                {
                    foreach (SourceListKindViewModel item in saverImageSettingViewModel.imageTypeList)
                    {
                        if (imageThemeNameList.Where(p => p == item.kindName).ToList().Count > 0)
                        {
                            // Each Add raises SelectionChanged, so the saved value is rewritten as
                            // items are restored.
                            imageTypeListView.SelectedItems.Add(item);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
