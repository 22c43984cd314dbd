/*
 * Exposes the timed-wallpaper page state as properties over SettingHelper, so reads reflect the
 * stored settings and writes save immediately. IsPlay ties the shared auto-change flag to the
 * TimingList source and posts AutoChangeWallpaperEvent. The theme, tag and image properties are
 * plain notifying fields. OnTimingWallpaperSettingPropertyChanged makes bindings reread the
 * settings after they change elsewhere.
 */
using System;
using System.Collections.ObjectModel;
using EventBus;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Util;

namespace SearchPictureTool_WPF.ViewModel
{
    /// <summary>
    /// 定时壁纸页面的数据：种类、来源、主题、标签列表，当前图片和播放状态
    /// </summary>
    public class TimingWallpaperViewModel : BaseViewModel
    {
        SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        /// <summary>
        /// 播放中 = 自动换壁纸开着且播放来源是定时列表。开始播放时来源切到定时列表；
        /// 每次开停都发 AutoChangeWallpaperEvent，App 据此开停换壁纸计时，页面据此切换播放动画。
        /// 播放列表（PlayerList）在轮播时，这里的暂停不去关它。
        /// </summary>
        public bool IsPlay
        {
            get
            {
                // True only when both conditions hold, so auto-change running with source
                // "PlayerList" reads as false here.
                return SettingHelper.AutoChangeWallpaper && SettingHelper.PlayerListSource == "TimingList";
            }
            set
            {
                // Example: with source "PlayerList" playing, a value of false returns at once, so
                // no setting, notification or event changes. A value of true first switches the
                // source, so the getter then reads true.
                if (value)
                {
                    SettingHelper.PlayerListSource = "TimingList";
                }
                else if (SettingHelper.PlayerListSource != "TimingList")
                {
                    return;
                }
                SettingHelper.AutoChangeWallpaper = value;
                OnPropertyChanged("IsPlay");
                // isOn is read back from the setting just written, so it equals value.
                eventBus.Post(new AutoChangeWallpaperEvent { isOn = SettingHelper.AutoChangeWallpaper, elapsed = SettingHelper.AutoChangeInterval }, TimeSpan.Zero);
            }
        }

        /**种类（TimingWallpaperList.KindList）选中项**/
        public int KindIndex
        {
            get
            {
                return SettingHelper.TimingWallpaperKindIndex;
            }
            set
            {
                // Only saves and notifies; the list itself is not refetched here.
                SettingHelper.TimingWallpaperKindIndex = value;
                OnPropertyChanged("KindIndex");
            }
        }

        /**来源（TimingWallpaperList.SourceList）选中项**/
        public int SourceIndex
        {
            get
            {
                return SettingHelper.TimingWallpaperSourceIndex;
            }
            set
            {
                SettingHelper.TimingWallpaperSourceIndex = value;
                OnPropertyChanged("SourceIndex");
            }
        }

        ObservableCollection<TimingKindListViewModel> themeTimingKindList;

        /**主题列表**/
        public ObservableCollection<TimingKindListViewModel> ThemeTimingKindList
        {
            get
            {
                return themeTimingKindList;
            }
            set
            {
                // The whole collection is replaced, so bindings are told through the property
                // rather than through collection events.
                themeTimingKindList = value;
                OnPropertyChanged("ThemeTimingKindList");
            }
        }

        ObservableCollection<TimingKindListViewModel> tagTimingKindList;

        /**收藏标签列表**/
        public ObservableCollection<TimingKindListViewModel> TagTimingKindList
        {
            get
            {
                return tagTimingKindList;
            }
            set
            {
                tagTimingKindList = value;
                OnPropertyChanged("TagTimingKindList");
            }
        }

        string _imageUrl;

        /// <summary>
        /// 当前图片（播放列表项的 ThumbPhoto_path），页面大图显示它
        /// </summary>
        public string imageUrl
        {
            get
            {
                return _imageUrl;
            }
            set
            {
                _imageUrl = value;
                OnPropertyChanged("imageUrl");
            }
        }

        /// <summary>
        /// 设置在别处改过后（RefreshEvent）重新读出种类、来源和播放状态
        /// </summary>
        public void OnTimingWallpaperSettingPropertyChanged()
        {
            // The values in this object are unchanged. Raising the notifications makes bindings
            // call the getters again, which read the current settings.
            OnPropertyChanged("KindIndex");
            OnPropertyChanged("SourceIndex");
            OnPropertyChanged("IsPlay");
        }
    }
}
