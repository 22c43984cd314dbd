/*
 * Backs the clock settings panels. The base class hands out the shared clock theme and background
 * lists from ThemeConstants, plus a per-instance sentence-type list. In the desktop subclass, most
 * setters send the value to three places in a fixed order: the shared preview ClockViewModel, the
 * persisted SaversSettingHelper field, and then a property-change notification. Opacities are
 * shown as percentages but stored as fractions. Style and size changes also post event-bus events
 * so open desktop clock widgets update. The constructor starts a background fetch of the theme
 * config and loads the "DesktopClock" settings into the preview model.
 */
using ScreenSaver_WPF.Util;
using ScreenSaver_WPF.ViewModel;
using SearchPictureTool_WPF.Event;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SimpleEventBus = EventBus.SimpleEventBus;

namespace SearchPictureTool_WPF.ViewModel
{
    public class ClockSettingViewModel: BaseViewModel
    {
        /// <summary>
        /// Returns the static collection itself rather than a copy, so every settings view model
        /// shares one list, and any change to it is seen everywhere.
        /// </summary>
        public ObservableCollection<ThemeViewModel> ClockThemeList
        {
            get=>ThemeConstants.saverClockThemeList;
        }
        public ObservableCollection<ThemeViewModel> ClockBackGroundList
        {
            get => ThemeConstants.saverClockBackGroundList;
        }
        /// <summary>
        /// Backing store for SentenceTypeList. Assigning this public auto-property directly
        /// replaces the list without raising a property change, so bindings keep the old
        /// collection.
        /// </summary>
        public ObservableCollection<SourceListKindViewModel> sentenceTypeList { get; set; } = new ObservableCollection<SourceListKindViewModel>();
        public ObservableCollection<SourceListKindViewModel> SentenceTypeList { get => sentenceTypeList; set { sentenceTypeList = value; this.OnPropertyChanged("SentenceTypeList"); } }
    }
    /// <summary>
    /// 用于桌面组件时间设置
    /// </summary>
    public class DesktopClockSettingViewModel : ClockSettingViewModel
    {
        /// <summary>
        /// Counts size changes. Each ClockSize set passes the current count to ChangeClockSize and
        /// then increments it, so a delayed call can tell whether a newer change has arrived since.
        /// </summary>
        private int temp;
        /// <summary>
        /// Only persists the index and posts UpdateDesktopWidgetClockStyleEvent. Unlike the other
        /// setters, it does not touch ClockViewModel or call UpdateIsPreviewMode.
        /// </summary>
        public int ClockStyleIndex
        {
            get => SaversSettingHelper.DesktopClockClockStyleIndex;
            set
            {
                SaversSettingHelper.DesktopClockClockStyleIndex = value;
                OnPropertyChanged("ClockStyleIndex");
                SimpleEventBus.GetDefaultEventBus().Post(new UpdateDesktopWidgetClockStyleEvent());
            }
        }
        public string ClockColor
        {
            get => SaversSettingHelper.DesktopClockClockColor;
            set
            {
                ClockViewModel.ClockColor = value;
                SaversSettingHelper.DesktopClockClockColor = value;
                ClockViewModel.UpdateIsPreviewMode();
                OnPropertyChanged("ClockColor");
            }
        }
        public string BackgroundColor
        {
            get => SaversSettingHelper.DesktopClockBackgroundColor;
            set
            {
                ClockViewModel.BackgroundColor = value;
                SaversSettingHelper.DesktopClockBackgroundColor = value;
                ClockViewModel.UpdateIsPreviewMode();
                OnPropertyChanged("BackgroundColor");
            }
        }
        public double ClockOpacity
        {
            // The stored value is a 0–1 fraction exposed as a percentage. A stored 0.8 reads as
            // 80, and setting 50 stores 0.5 in both the preview model and the settings.
            get => SaversSettingHelper.DesktopClockClockOpacity * 100;
            set
            {
                ClockViewModel.ClockOpacity = value / 100;
                SaversSettingHelper.DesktopClockClockOpacity = value / 100;
                ClockViewModel.UpdateIsPreviewMode();
                OnPropertyChanged("ClockOpacity");
            }
        }
        public double ClockSize
        {
            get => SaversSettingHelper.DesktopClockClockSize;
            set
            {
                ClockViewModel.ClockSize = value;
                SaversSettingHelper.DesktopClockClockSize = value;
                ClockViewModel.UpdateIsPreviewMode();
                OnPropertyChanged("ClockSize");
                // Open clock windows are resized once the slider rests for 500 ms.
                ChangeClockSize(temp++);
            }
        }
        public double BackgroundOpacity
        {
            get => SaversSettingHelper.DesktopClockBackgroundOpacity * 100;
            set
            {
                ClockViewModel.BackgroundOpacity = value / 100;
                // Keeps the fractional value for bindings that need 0–1 rather than a percentage.
                // Both names are notified so percentage and fraction bindings stay in step.
                BackgroundOpacityValue = value / 100;
                SaversSettingHelper.DesktopClockBackgroundOpacity = value / 100;
                ClockViewModel.UpdateIsPreviewMode();
                OnPropertyChanged("BackgroundOpacity");
                OnPropertyChanged("BackgroundOpacityValue");
            }
        }
        /// <summary>
        /// 获取子文本框的ViewModel
        /// </summary>
        public ClockViewModel ClockViewModel { get; set; } = Constants.desktopClockClockViewModel;
        /// <summary>
        /// 背景透明度值
        /// </summary>
        public double BackgroundOpacityValue { get; set; } = SaversSettingHelper.DesktopClockBackgroundOpacity;

        /// <summary>
        /// InitData is not awaited, so ReadSetting runs while the theme config request is still
        /// pending, and SentenceTypeList fills in later.
        /// </summary>
        public DesktopClockSettingViewModel()
        {
            InitData();
            ClockViewModel.ReadSetting("DesktopClock");
        }

        /// <summary>
        /// Only a non-null response with code 200 adds entries. The JSON array in data is
        /// deserialized and each item's name and imageUrl become a list entry. Nothing is cleared
        /// first, so a second call would append duplicates.
        /// </summary>
        private async void InitData()
        {
            var config = await Communicator.GetQueryConfig(QueryConfigKey.stsq_pc_words_theme_config);
            if (config != null)
            {
                if (config.code == 200)
                {
                    var themConfig = JsonConvert.DeserializeObject<SaverThemeConfigModel[]>(config.data);
                    foreach (var item in themConfig)
                    {
                        SentenceTypeList.Add(new SourceListKindViewModel()
                        {
                            kindName = item.name,
                            imageUrl = item.imageUrl
                        });
                    }
                }
            }
        }
        private async void ChangeClockSize(int _temp)
        {
            await Task.Delay(500);
            // Debounce check by trace. The first change passes 0 and temp becomes 1; a second
            // change within 500 ms passes 1 and temp becomes 2. After the delay, the first call
            // checks 2 == 1 and does nothing, while the second checks 2 == 2 and posts. Only the
            // last change in a burst reaches the widgets.
            if (temp == _temp + 1)
            {
                SimpleEventBus.GetDefaultEventBus().Post(new UpdateDesktopWidgetClockSizeEvent());
            }
        }
    }
}
