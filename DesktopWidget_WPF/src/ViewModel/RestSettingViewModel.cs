/*
 * Backs the rest reminder settings page. Each scalar property passes straight through to
 * DesktopWidgetSettingHelper, so a bound value is written to settings as soon as it changes, with
 * no separate save step. The whitelist works differently: it is deserialized from the
 * RestWhiteProcessListUser JSON into an ObservableCollection copy at construction and again after
 * Reset. That copy does not follow later changes to the setting until it is reloaded.
 */
using DesktopWidget_WPF.Util;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DesktopWidget_WPF.ViewModel
{
    /// <summary>
    /// 休息提醒设置页：每项直接读写 DesktopWidgetSettingHelper。
    /// </summary>
    public class RestSettingViewModel : BaseViewModel
    {
        /// <summary>
        /// 可选的时钟颜色和背景颜色
        /// </summary>
        public List<string> ColorList { get; } = new List<string> { "#FFFFFF", "#262626", "#FFC107", "#2196F3", "#F44336", "#4CAF50", "#9C27B0" };

        public string ClockColor
        {
            get => DesktopWidgetSettingHelper.RestClockColor;
            set
            {
                // A null selection is dropped rather than stored, so the setting keeps its last
                // color.
                if (value == null) return;
                DesktopWidgetSettingHelper.RestClockColor = value;
                OnPropertyChanged("ClockColor");
            }
        }

        public string BackgroundColor
        {
            get => DesktopWidgetSettingHelper.RestBackgroundColor;
            set
            {
                if (value == null) return;
                DesktopWidgetSettingHelper.RestBackgroundColor = value;
                OnPropertyChanged("BackgroundColor");
            }
        }

        /// <summary>
        /// 显示为 0-100，保存为 0-1
        /// </summary>
        public double BackgroundOpacity
        {
            // The setting holds a 0-1 fraction and the page a percentage: a stored 0.35 reads back
            // as 35, and setting 50 stores 0.5.
            get => DesktopWidgetSettingHelper.RestBackgroundOpacity * 100;
            set
            {
                DesktopWidgetSettingHelper.RestBackgroundOpacity = value / 100;
                OnPropertyChanged("BackgroundOpacity");
            }
        }

        public bool RestIs5MinPause
        {
            get => DesktopWidgetSettingHelper.RestIs5MinPause;
            set
            {
                DesktopWidgetSettingHelper.RestIs5MinPause = value;
                OnPropertyChanged("RestIs5MinPause");
            }
        }

        public int RestWorkShortTimeMinute
        {
            get => DesktopWidgetSettingHelper.RestWorkShortTimeMinute;
            set
            {
                DesktopWidgetSettingHelper.RestWorkShortTimeMinute = value;
                OnPropertyChanged("RestWorkShortTimeMinute");
            }
        }

        private ObservableCollection<string> restWhiteProcessList;
        /// <summary>
        /// 白名单进程（页面删除一项后把整个列表写回 RestWhiteProcessListUser）
        /// </summary>
        public ObservableCollection<string> RestWhiteProcessList
        {
            get { return restWhiteProcessList; }
            set
            {
                restWhiteProcessList = value;
                OnPropertyChanged("RestWhiteProcessList");
            }
        }

        public RestSettingViewModel()
        {
            LoadRestWhiteProcessList();
        }

        /// <summary>
        /// 恢复默认设置
        /// </summary>
        public void Reset()
        {
            DesktopWidgetSettingHelper.ResetRestSetting();
            // Reset changes the stored JSON, but the collection is a separate copy, so it is
            // rebuilt from the restored setting.
            LoadRestWhiteProcessList();
            // A null property name is the WPF signal that every property changed, so all the
            // pass-through properties refresh at once.
            OnPropertyChanged(null);
        }

        private void LoadRestWhiteProcessList()
        {
            List<string> list = null;
            try
            {
                list = JsonConvert.DeserializeObject<List<string>>(DesktopWidgetSettingHelper.RestWhiteProcessListUser);
            }
            catch (JsonException)
            {
            }
            // Malformed JSON is swallowed, and JSON null or empty text deserializes to null; in
            // both cases an empty collection is used instead of null.
            RestWhiteProcessList = new ObservableCollection<string>(list ?? new List<string>());
        }
    }
}
