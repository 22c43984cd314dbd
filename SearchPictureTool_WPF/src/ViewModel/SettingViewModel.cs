/*
 * Backs the settings page. Most properties mirror a SettingHelper value: the setter stores the
 * value locally, writes it back to SettingHelper only when it differs, and raises a change
 * notification. Some setters also post events on the shared event bus, or push the value into
 * LiveWallpaperOptions and apply it with UpdateSetOptions. The startup and context-menu switches
 * read the real shortcut or registry state instead of a stored flag. The constructor registers on
 * the bus and builds the live-wallpaper options first. It then loads each setting through its
 * public setter, so events and option updates also run at load time. Last, it gathers version
 * information, the cache size and the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using HandyControl.Controls;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using EventBus;
using SearchPictureTool_WPF.Event;
using static SearchPictureTool_WPF.Util.WebBrowserHelper;
using System.IO;
using SearchPictureTool_WPF.Model.Bmob;
using static SearchPictureTool_WPF.Model.ScreenOption;

namespace SearchPictureTool_WPF.ViewModel
{
    public class SettingViewModel : BaseViewModel
    {
        List<Monitor> monitorsVM;

        /// <summary>
        /// Created in the constructor before any setting is loaded; the IsPlayAudio,
        /// AutoRestartWhenExplorerCrash and ActionWhenMaximizedIndex setters return early without
        /// storing anything while this is null.
        /// </summary>
        LiveWallpaperOptions liveWallpaperOptions;

        /// <summary>
        /// Shared default bus: this instance registers on it so HandleEvent receives
        /// UpdateSettingEvent, and several setters post their changes to it.
        /// </summary>
        SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        /**菜单标题List**/
        public ObservableCollection<SettingMenuItem> menuTitleList { get; set; }

        /**菜单栏Index**/
        int menuItemIndex { get; set; }

        /// <summary>
        /// Selected menu entry; it is not persisted, and the constructor resets it to 0.
        /// </summary>
        public int MenuItemIndex {
            get
            {
                return menuItemIndex;
            }
            set
            {
                menuItemIndex = value;
                OnPropertyChanged("MenuItemIndex");
            }
        }

        /**是否每次都询问新窗口选项**/
        bool alwaysAskLocation { get; set; }

        public bool AlwaysAskLocation {
            get
            {
                return alwaysAskLocation;
            }
            // The equality check skips writing back when SettingHelper already holds the value, as
            // happens when the constructor loads it; most later setters follow the same pattern.
            set
            {
                alwaysAskLocation = value;
                if(SettingHelper.AlwaysAskLocation != alwaysAskLocation)
                {
                    SettingHelper.AlwaysAskLocation = alwaysAskLocation;
                }
                OnPropertyChanged("AlwaysAskLocation");
            }
        }

        /**是否自动更换壁纸开关**/
        bool autoChangeWallpaper { get; set; }

        public bool AutoChangeWallpaper
        {
            get
            {
                return autoChangeWallpaper;
            }
            // Every set, including an unchanged value and the load in the constructor, posts an
            // event carrying both the on/off state and the current interval.
            set
            {
                autoChangeWallpaper = value;
                if(SettingHelper.AutoChangeWallpaper != autoChangeWallpaper)
                {
                    SettingHelper.AutoChangeWallpaper = autoChangeWallpaper;
                }
                OnPropertyChanged("AutoChangeWallpaper");

                // TimeSpan.Zero is passed as the post delay, and the payload is read back from
                // SettingHelper, which matches the field after the write above.
                eventBus.Post(new AutoChangeWallpaperEvent { isOn = SettingHelper.AutoChangeWallpaper, elapsed = SettingHelper.AutoChangeInterval}, TimeSpan.Zero);
            }
        }

        /**换壁纸时间间隔选择Index**/
        int autoChangeIntervalIndex { get; set; }

        public int AutoChangeIntervalIndex
        {
            get
            {
                return autoChangeIntervalIndex;
            }
            set
            {
                // Holds the interval in seconds (the settings view maps its combo-box index through
                // AutoChangeIntervalIndexConverter); it is saved as AutoChangeInterval and sent as
                // elapsed.
                autoChangeIntervalIndex = value;
                // Uses the same write-back-when-different rule as the other settings, then posts
                // the switch state with the new interval, so listeners see the interval change
                // even when the switch is off.
                if(SettingHelper.AutoChangeInterval != autoChangeIntervalIndex)
                {
                    SettingHelper.AutoChangeInterval = autoChangeIntervalIndex;
                }
                OnPropertyChanged("AutoChangeIntervalIndex");

                eventBus.Post(new AutoChangeWallpaperEvent { isOn = SettingHelper.AutoChangeWallpaper, elapsed = SettingHelper.AutoChangeInterval }, TimeSpan.Zero);
            }
        }

        /**搜索图片保存路径**/
        string defaultDownloadLocation { get; set; }

        public string DefaultDownloadLocation
        {
            get
            {
                return defaultDownloadLocation;
            }
            set
            {
                defaultDownloadLocation = value;
                if (SettingHelper.DefaultDownloadLocation != defaultDownloadLocation)
                {
                    SettingHelper.DefaultDownloadLocation = defaultDownloadLocation;
                }
                OnPropertyChanged("DefaultDownloadLocation");
            }
        }

        /**球形壁纸模式**/
        bool wallpaperBall { get; set; }

        /// <summary>
        /// Every set posts a WallpaperBallEvent with the stored state, so the constructor's load
        /// also posts one.
        /// </summary>
        public bool WallpaperBall
        {
            get
            {
                return wallpaperBall;
            }
            set
            {
                wallpaperBall = value;
                if (SettingHelper.WallpaperBall != wallpaperBall)
                {
                    SettingHelper.WallpaperBall = wallpaperBall;
                }
                OnPropertyChanged("WallpaperBall");

                eventBus.Post(new WallpaperBallEvent { isOn = SettingHelper.WallpaperBall }, TimeSpan.Zero);
            }
        }

        /**开机启动**/
        bool startOnWindows { get; set; }

        public bool StartOnWindows
        {
            get
            {
                // The field is not used; the getter reports whether the STARTNORMAL startup
                // shortcut exists, so after the notification below the UI shows the actual result
                // of the create or delete.
                return ShutCutUtils.isShutCutExit(StartArg.STARTNORMAL);
            }
            set
            {
                if (value)
                {
                    // Turning on creates the startup shortcut with an empty argument, that is, a
                    // normal start without hiding.
                    if (!ShutCutUtils.CreateShutCut(StartArg.STARTNORMAL, ""))
                    {
                        value = false;
                    }
                }
                else
                {
                    // Turning off first clears the hidden-start option, then deletes the shortcut
                    // under both the Chinese and the English name, so either one is removed.
                    StartOnWindowsMini = false;
                    ShutCutUtils.DeleteShutCut(StartArg.STARTNORMAL, "搜图神器");
                    ShutCutUtils.DeleteShutCut(StartArg.STARTNORMAL, "SearchPictureTool");
                }

                OnPropertyChanged("StartOnWindows");
            }
        }

        //UWP版消息栏模式
        public bool StartOnWindowsMiniUWP
        {
            get
            {
                // Reads and writes SettingHelper directly, with no local field and no change
                // notification.
                return SettingHelper.IsHideStartForUWP;
            }
            set
            {
                SettingHelper.IsHideStartForUWP = value;
            }
        }

        /**开机启动直接隐藏**/
        bool startOnWindowsMini { get; set; }

        public bool StartOnWindowsMini
        {
            get
            {
                // Derived from the shortcut itself: a shortcut with any nonblank argument counts
                // as hidden start, so after setting true the argument is "-hide" and this returns
                // true.
                return !string.IsNullOrWhiteSpace(ShutCutUtils.GetShutCutArg(StartArg.STARTNORMAL));
            }
            set
            {
                // Both branches rewrite the STARTNORMAL shortcut, only with a different argument
                // ("-hide" or empty), so turning this off also leaves a normal startup shortcut in
                // place.
                if (value)
                {
                    if (!ShutCutUtils.CreateShutCut(StartArg.STARTNORMAL, "-hide"))
                    {
                        value = false;
                    }
                }
                else
                {
                    if (!ShutCutUtils.CreateShutCut(StartArg.STARTNORMAL, ""))
                    {
                        value = false;
                    }
                }

                OnPropertyChanged("StartOnWindowsMini");
            }
        }

        /**右键菜单**/
        bool desktopMenuChange { get; set; }

        public bool DesktopMenuChange
        {
            get
            {
                return desktopMenuChange;
            }
            set
            {
                // Acts only when the value differs from the last known state, which keeps the
                // delayed recheck from recreating or removing the menu again when nothing changed.
                if (value != desktopMenuChange)
                {
                    if (value)
                    {
                        if (RegeditUtils.CreateDesktopMenu())
                        {
                            value = true;
                        }
                        else
                        {
                            value = false;
                        }
                    }
                    else
                    {
                        RegeditUtils.RemoveDesktopMenu();
                        value = false;
                    }

                    // Schedules a recheck one second later that feeds the real registry state back
                    // through this setter. For example, if creation reported success but the menu
                    // is missing, the recheck assigns false, which removes the menu and schedules
                    // another check.
                    CheckDesktopMenu();

                    desktopMenuChange = value;
                    OnPropertyChanged("DesktopMenuChange");
                }
            }
        }

        /// <summary>
        /// Fire-and-forget: the caller does not wait, and the result arrives later as a normal
        /// DesktopMenuChange set.
        /// </summary>
        async void CheckDesktopMenu()
        {
            await Task.Delay(1000);
            DesktopMenuChange = RegeditUtils.IsDesktopMenuExit();
        }


        /**直接以默认方式下载**/
        bool download2Default { get; set; }

        public bool Download2Default
        {
            get
            {
                return download2Default;
            }
            set
            {
                download2Default = value;
                if (SettingHelper.IsDownload2Default != download2Default)
                {
                    SettingHelper.IsDownload2Default = download2Default;
                }
                OnPropertyChanged("Download2Default");
            }
        }

        /**无广告模式**/
        bool noAD { get; set; }

        public bool NoAD
        {
            get
            {
                return noAD;
            }
            set
            {
                noAD = value;
                if (SettingHelper.IsNoAd != noAD)
                {
                    SettingHelper.IsNoAd = noAD;
                }
                OnPropertyChanged("NoAD");
            }
        }

        /**锁屏播放音频**/
        bool isPlayAudio { get; set; }

        public bool IsPlayAudio
        {
            get
            {
                return isPlayAudio;
            }
            set
            {
                // Returning early while the options are missing also skips the stored value and
                // the notification.
                if (liveWallpaperOptions == null)
                {
                    return;
                }
                isPlayAudio = value;
                // When on, audio plays on the first screen option's Screen, so ScreenOptions must
                // have at least one entry; when off, "-1" is written instead.
                liveWallpaperOptions.AudioScreen = isPlayAudio ? liveWallpaperOptions.ScreenOptions[0].Screen : "-1";
                if (SettingHelper.IsPlayAudio != isPlayAudio)
                {
                    SettingHelper.IsPlayAudio = isPlayAudio;
                }
                OnPropertyChanged("IsPlayAudio");
                // The options are applied only after the stored value and the notification are
                // updated.
                liveWallpaperOptions.UpdateSetOptions();
            }
        }

        bool autoRestartWhenExplorerCrash { get; set; }
        /**开启资源管理器崩溃后自动恢复**/
        public bool AutoRestartWhenExplorerCrash
        {
            get
            {
                return autoRestartWhenExplorerCrash;
            }
            set
            {
                // Same guard as IsPlayAudio: without options, the value is neither stored nor
                // applied.
                if (liveWallpaperOptions == null)
                {
                    return;
                }
                autoRestartWhenExplorerCrash = value;
                liveWallpaperOptions.AutoRestartWhenExplorerCrash = autoRestartWhenExplorerCrash;
                if (SettingHelper.AutoRestartWhenExplorerCrash != autoRestartWhenExplorerCrash)
                {
                    SettingHelper.AutoRestartWhenExplorerCrash = autoRestartWhenExplorerCrash;
                }
                OnPropertyChanged("AutoRestartWhenExplorerCrash");
                liveWallpaperOptions.UpdateSetOptions();
            }
        }

        int actionWhenMaximizedIndex { get; set; }

        /**当桌面在全屏应用下**/
        public int ActionWhenMaximizedIndex
        {
            get
            {
                return actionWhenMaximizedIndex;
            }
            set
            {
                if (liveWallpaperOptions == null)
                {
                    return;
                }
                actionWhenMaximizedIndex = value;
                foreach (var item in liveWallpaperOptions.ScreenOptions)
                {
                    // Index 0 pauses the wallpaper on every screen while an app is maximized; any
                    // other index, for example 1, sets Play for every screen.
                    item.WhenAppMaximized = actionWhenMaximizedIndex == 0 ? ActionWhenMaximized.Pause : ActionWhenMaximized.Play;
                }
                if (SettingHelper.ActionWhenMaximizedIndex != actionWhenMaximizedIndex)
                {
                    SettingHelper.ActionWhenMaximizedIndex = actionWhenMaximizedIndex;
                }
                OnPropertyChanged("ActionWhenMaximizedIndex");
                liveWallpaperOptions.UpdateSetOptions();
            }
        }

        int douTuSourceIndex { get; set; }

        /**斗图图源Index**/
        public int DouTuSourceIndex
        {
            get
            {
                return douTuSourceIndex;
            }
            set
            {
                douTuSourceIndex = value;
                if(SettingHelper.DouTuSourceIndex != douTuSourceIndex)
                {
                    SettingHelper.DouTuSourceIndex = douTuSourceIndex;
                }
                OnPropertyChanged("DouTuSourceIndex");
            }
        }

        /**收藏标签**/
        public ObservableCollection<DBCollectTagModel> tagList { get; set; }

        public ObservableCollection<DBCollectTagModel> TagList
        {
            get
            {
                return tagList;
            }
            set
            {
                // Filled asynchronously by InitCollectTag, so the list is null until that query
                // completes and this setter raises the notification.
                tagList = value;
                OnPropertyChanged("TagList");
            }
        }

        /**收藏壁纸方向(自动换壁纸)**/
        int changeWallpaperSchemeIndex { get; set; }

        public int ChangeWallpaperSchemeIndex
        {
            get
            {
                return changeWallpaperSchemeIndex;
            }
            set
            {
                changeWallpaperSchemeIndex = value;
                if(SettingHelper.ChangeWallpaperSchemeIndex != changeWallpaperSchemeIndex)
                {
                    SettingHelper.ChangeWallpaperSchemeIndex = changeWallpaperSchemeIndex;
                }
                OnPropertyChanged("ChangeWallpaperSchemeIndex");
            }
        }

        /**屏幕比(温度模式自定义)**/
        int changeWallpaperSchemeWidthSelfIndex { get; set; }
        /*** 比例宽度*/
        public int ChangeWallpaperSchemeWidthSelfIndex
        {
            get
            {
                return changeWallpaperSchemeWidthSelfIndex;
            }
            set
            {
                changeWallpaperSchemeWidthSelfIndex = value;
                if (SettingHelper.ChangeWallpaperSchemeWidthSelfIndex != changeWallpaperSchemeWidthSelfIndex)
                {
                    SettingHelper.ChangeWallpaperSchemeWidthSelfIndex = changeWallpaperSchemeWidthSelfIndex;
                }
                OnPropertyChanged("ChangeWallpaperSchemeWidthSelfIndex");
            }
        }

        /**瀑布流Columns**/
        int waterfallColumnsIndex { get; set; }

        public int WaterfallColumnsIndex
        {
            get
            {
                return waterfallColumnsIndex;
            }
            set
            {
                waterfallColumnsIndex = value;
                if (SettingHelper.WaterfallColumnsIndex != waterfallColumnsIndex)
                {
                    SettingHelper.WaterfallColumnsIndex = waterfallColumnsIndex;
                }
                OnPropertyChanged("WaterfallColumnsIndex");
            }
        }

        /**关闭程序时的默认选项**/
        int closeAppMode { get; set; }

        public int CloseAppMode
        {
            get
            {
                return closeAppMode;
            }
            set
            {
                closeAppMode = value;
                // Unlike most setters here, this writes SettingHelper on every set without
                // comparing first.
                SettingHelper.CloseAppMode = closeAppMode;
                OnPropertyChanged("CloseAppMode");
            }
        }

        /**程序更新模式**/
        int updateMode { get; set; }

        public int UpdateMode
        {
            get
            {
                return updateMode;
            }
            set
            {
                updateMode = value;
                if(SettingHelper.UpdateMode != updateMode)
                {
                    SettingHelper.UpdateMode = updateMode;
                }
                OnPropertyChanged("UpdateMode");
            }
        }

        /**自动换壁纸图源**/
        int autoChangeWallpaperSource { get; set; }

        public int AutoChangeWallpaperSource
        {
            get
            {
                return autoChangeWallpaperSource;
            }
            set
            {
                autoChangeWallpaperSource = value;
                if(SettingHelper.AutoChangeWallpaperSource != autoChangeWallpaperSource)
                {
                    SettingHelper.AutoChangeWallpaperSource = autoChangeWallpaperSource;
                }
                OnPropertyChanged("AutoChangeWallpaperSource");
            }
        }

        /**图源打开全屏**/
        public ObservableCollection<SourceListViewModel> settingSourceList { get; set; }

        /**图源打开全屏new**/
        public ObservableCollection<SourceListViewModel> settingSourceList_V2 { get; set; }

        /**版本号**/
        private string version { get; set; }

        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
                OnPropertyChanged("Version");
            }
        }

        /**WebView2版本号**/
        private string webView2Version { get; set; }

        public string WebView2Version
        {
            get
            {
                // Null or empty gives a fixed "not installed" label in Chinese instead of a blank
                // version.
                if (!string.IsNullOrEmpty(webView2Version))
                {
                    return webView2Version;
                }
                else
                {
                    return "未安装";
                }
            }
            set
            {
                webView2Version = value;
                OnPropertyChanged("WebView2Version");
            }
        }
        /**LiveEngine版本号**/
        private string liveEngineVersion { get; set; }

        public string LiveEngineVersion
        {
            get
            {
                return liveEngineVersion;
            }
            set
            {
                liveEngineVersion = value;
                OnPropertyChanged("LiveEngineVersion");
            }
        }

        /**WidgetEngine版本号**/
        private string widgetEngineVersion { get; set; }

        public string WidgetEngineVersion
        {
            get
            {
                return widgetEngineVersion;
            }
            set
            {
                widgetEngineVersion = value;
                OnPropertyChanged("WidgetEngineVersion");
            }
        }

        /**ISP声明**/
        public string ISP { get; set; }

        /**Windows版本**/
        private string windowsVersion { get; set; }

        public string WindowsVersion
        {
            get
            {
                return windowsVersion;
            }
            set
            {
                windowsVersion = value;
                OnPropertyChanged("WindowsVersion");
            }
        }

        /**缓存大小**/
        private string cache { get; set; }

        public string Cache
        {
            get
            {
                return cache;
            }
            set
            {
                cache = value;
                OnPropertyChanged("Cache");
            }
        }

        /**临时缓存文件夹**/
        private string tempFolderPath { get; set; }

        public string TempFolderPath
        {
            get
            {
                return tempFolderPath;
            }
            set
            {
                tempFolderPath = value;
                // The stored path is written back only when it differs; the constructor makes sure
                // a usable folder is in SettingHelper before this is first set.
                if (SettingHelper.TempFolderPath != value)
                {
                    SettingHelper.TempFolderPath = value;
                }
                OnPropertyChanged("TempFolderPath");
            }
        }

        /// <summary>
        /// 更新模块
        /// </summary>
        /// <param name="updateSettingEvent"></param>
        [EventSubscriber]
        public void HandleEvent(UpdateSettingEvent updateSettingEvent)
        {
            // Copies the player state through the public setters, so AutoChangeWallpaper posts its
            // event again and IsPlayAudio updates and applies the live-wallpaper options; the
            // interval is reread from SettingHelper and also posts.
            AutoChangeWallpaper = updateSettingEvent.playerViewModel.IsPlay;
            IsPlayAudio = updateSettingEvent.playerViewModel.IsPlayAudio;
            AutoChangeIntervalIndex = SettingHelper.AutoChangeInterval;
        }

        public SettingViewModel()
        {
            // Registers with the bus so HandleEvent receives UpdateSettingEvent.
            eventBus.Register(this);

            if (liveWallpaperOptions == null)
            {
                // Built before the settings below are loaded, because the live-wallpaper setters
                // do nothing while this is null.
                liveWallpaperOptions = new LiveWallpaperOptions();
                liveWallpaperOptions.BuildSetOptions();
            }

            // Starts the tag query without waiting; TagList is assigned later when the query
            // finishes.
            InitCollectTag();

            MenuItemIndex = 0;
            menuTitleList = new ObservableCollection<SettingMenuItem>();
            // The four menu titles come from application resources, added in this order;
            // FindResource throws if a key is missing.
            menuTitleList.Add(new SettingMenuItem { menuTitle = Application.Current.FindResource("Public_General").ToString() });
            menuTitleList.Add(new SettingMenuItem { menuTitle = Application.Current.FindResource("Public_Advance").ToString() });
            menuTitleList.Add(new SettingMenuItem { menuTitle = Application.Current.FindResource("Public_Shortcut").ToString() });
            menuTitleList.Add(new SettingMenuItem { menuTitle = Application.Current.FindResource("Public_Live_Wallpaper").ToString() });

            settingSourceList = KindSourceList.settingSourceList;
            settingSourceList_V2 = KindSourceList.settingSourceList_V2;

            // Each setting is loaded through its public setter, so the write-back is skipped but
            // the bus events and UpdateSetOptions calls still run once at load.
            AlwaysAskLocation = SettingHelper.AlwaysAskLocation;
            DefaultDownloadLocation = SettingHelper.DefaultDownloadLocation;
            AutoChangeWallpaper = SettingHelper.AutoChangeWallpaper;
            AutoChangeIntervalIndex = SettingHelper.AutoChangeInterval;
            WallpaperBall = SettingHelper.WallpaperBall;
            ActionWhenMaximizedIndex = SettingHelper.ActionWhenMaximizedIndex;
            AutoRestartWhenExplorerCrash = SettingHelper.AutoRestartWhenExplorerCrash;
            IsPlayAudio = SettingHelper.IsPlayAudio;

            CloseAppMode = SettingHelper.CloseAppMode;

            Download2Default = SettingHelper.IsDownload2Default;
            NoAD = SettingHelper.IsNoAd;
            UpdateMode = SettingHelper.UpdateMode;
            Version = Utils.GetVersionWidthChannel();
            WebView2Version = WebBrowserHelper.CheckEdgeWebViewVersionWithEmpty();
            LiveEngineVersion = Utils.GetLiveEngineVersion();
            WidgetEngineVersion = Utils.GetWidgetEngineVersion();
            // Not awaited, so WindowsVersion arrives after a short delay and is shown through its
            // change notification.
            GetWindowsVersion();
            ISP = Appl.ISP;
            // The cache size is the total length of the Temp folder, formatted for display by
            // CacheSizeConverter.
            long fileSize = Utils.GetDirectoryLength(FolderPath.Temp);
            Cache = Utils.CacheSizeConverter(fileSize);

            AutoChangeWallpaperSource = SettingHelper.AutoChangeWallpaperSource;
            DouTuSourceIndex = SettingHelper.DouTuSourceIndex;
            ChangeWallpaperSchemeIndex = SettingHelper.ChangeWallpaperSchemeIndex;
            ChangeWallpaperSchemeWidthSelfIndex = SettingHelper.ChangeWallpaperSchemeWidthSelfIndex;
            WaterfallColumnsIndex = SettingHelper.WaterfallColumnsIndex;
            
            // Assigned to the field, bypassing the setter, so loading the page reads the registry
            // without creating or removing the menu.
            desktopMenuChange = RegeditUtils.IsDesktopMenuExit();

            // 如果为空，将调用C盘公共缓冲目录
            if (string.IsNullOrWhiteSpace(SettingHelper.TempFolderPath) || !System.IO.Directory.Exists(SettingHelper.TempFolderPath))
            {
                // Falls back to the CommonApplicationData folder when the stored path is blank or
                // no longer exists.
                SettingHelper.TempFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).ToString();
            }

            // Loaded after the fallback so the page shows the folder actually in use.
            TempFolderPath = SettingHelper.TempFolderPath;
        }

        async Task GetWindowsVersion()
        {
            // Waits 300 ms before querying the system version name, then assigns it on the same
            // context.
            await Task.Delay(300);
            WindowsVersion = await Utils.GetSystemVersionName(true);
        }

        async void InitCollectTag()
        {
            // Loads only tags not marked deleted, then replaces TagList, which raises its change
            // notification.
            TagList = await new DBCollectTagDao().QueryCollectTagNotDeleteListAsync();
        }
    }

    /**菜单栏Model**/
    public class SettingMenuItem
    {
        /// <summary>
        /// Plain holder for one menu title, with no change notification.
        /// </summary>
        public string menuTitle { get; set; }
    }

    /**关键词**/
    public class KeywordListViewModel
    {
        /// <summary>
        /// Plain holder for a keyword string, with no change notification.
        /// </summary>
        public string keyword { get; set; }
    }
}
