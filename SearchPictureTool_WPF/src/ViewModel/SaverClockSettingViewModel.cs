/*
 * Screen-saver counterpart of the desktop clock settings. Setters push each value into the shared
 * Constants.saverClockViewModel preview, persist it in the Saver* settings and raise a
 * notification. Opacities are shown as 0–100 but stored as 0–1. The constructor starts the
 * sentence theme config fetch without awaiting it and loads the "Saver" settings into the preview
 * model.
 */
using EventBus;
using ScreenSaver_WPF.Util;
using ScreenSaver_WPF.ViewModel;
using SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel;
using SearchPictureTool_WPF.Resource;
using System;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.Event;
using static ScreenSaver_WPF.Util.SaversSettingHelper;
using Newtonsoft.Json;
using static ScreenSaver_WPF.Resource.Constants;

namespace SearchPictureTool_WPF.ViewModel
{
    /// <summary>
    /// 用于屏保时间设置
    /// </summary>
    public class SaverClockSettingViewModel : ClockSettingViewModel
    {
        /// <summary>
        /// Only persists the index and notifies. Unlike the desktop version, it posts no event and
        /// does not update the preview model.
        /// </summary>
        public int ClockStyleIndex
        {
            get => SaversSettingHelper.SaverClockStyleIndex;
            set
            {
                SaversSettingHelper.SaverClockStyleIndex = value;
                OnPropertyChanged("ClockStyleIndex");
            }
        }
        public string ClockColor
        {
            get => SaversSettingHelper.SaverClockColor;
            set
            {
                ClockViewModel.ClockColor = value;
                SaversSettingHelper.SaverClockColor = value;
                ClockViewModel.UpdateIsPreviewMode();
                OnPropertyChanged("ClockColor");
            }
        }
        public string BackgroundColor
        {
            get => SaversSettingHelper.SaverBackgroundColor;
            set
            {
                ClockViewModel.BackgroundColor = value;
                SaversSettingHelper.SaverBackgroundColor = value;
                ClockViewModel.UpdateIsPreviewMode();
                OnPropertyChanged("BackgroundColor");
            }
        }
        public double ClockOpacity
        {
            // Percentage view of a fractional setting: a stored 0.35 reads as 35, and setting 70
            // stores 0.7.
            get => SaversSettingHelper.SaverClockOpacity * 100;
            set
            {
                ClockViewModel.ClockOpacity = value / 100;
                SaversSettingHelper.SaverClockOpacity = value / 100;
                ClockViewModel.UpdateIsPreviewMode();
                OnPropertyChanged("ClockOpacity");
            }
        }
        public double BackgroundOpacity
        {
            get => SaversSettingHelper.SaverBackgroundOpacity * 100;
            set
            {
                ClockViewModel.BackgroundOpacity = value / 100;
                // The fraction is kept separately for bindings that need the 0–1 range. Both
                // properties are notified together.
                BackgroundOpacityValue = value / 100;
                SaversSettingHelper.SaverBackgroundOpacity = value / 100;
                ClockViewModel.UpdateIsPreviewMode();
                OnPropertyChanged("BackgroundOpacity");
                OnPropertyChanged("BackgroundOpacityValue");
            }
        }
        /// <summary>
        /// 获取子文本框的ViewModel
        /// </summary>
        public ClockViewModel ClockViewModel { get; set; }=Constants.saverClockViewModel;
        /// <summary>
        /// 背景透明度值
        /// </summary>
        public double BackgroundOpacityValue { get; set; } = SaversSettingHelper.SaverBackgroundOpacity;

        /// <summary>
        /// ReadSetting runs before the config request completes, because InitData is not awaited.
        /// </summary>
        public SaverClockSettingViewModel()
        {
            InitData();
            ClockViewModel.ReadSetting("Saver");
        }

        /// <summary>
        /// Uses the same config key and the same code-200 check as the desktop view. Entries are
        /// appended to the SentenceTypeList inherited from the base class.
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
    }
}
