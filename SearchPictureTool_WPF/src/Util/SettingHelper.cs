using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;

namespace SearchPictureTool_WPF.Util
{
    /// <summary>
    /// 程序设置
    /// 与屏保的SaversSettingHelper同一设计:静态属性经Get/Set读写,保存在程序数据目录下的XML设置文件中,
    /// 每次Set都发出StaticPropertyChanged(属性名即设置项名),绑定到静态属性的界面随之更新
    /// </summary>
    public static partial class SettingHelper
    {
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        /// <summary>
        /// 设置文件目录(%ProgramData%\SearchPictureTool)
        /// 不用FolderPath:FolderPath的静态字段初始化时要读TempFolderPath
        /// </summary>
        private static readonly string LocalDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SearchPictureTool");

        private static readonly string ConfigFilePath = Path.Combine(LocalDataPath, "SearchPictureToolconfig.config");

        /// <summary>
        /// 设置文件只读一次,之后读写都用这份文档;UI线程和后台线程都会读写设置,故加锁
        /// </summary>
        private static XmlDocument configDoc;
        private static readonly object locker = new object();

        /// <summary>
        /// 上次选择的下载目录
        /// </summary>
        public static string LastDownloadLocation { get => Get(nameof(LastDownloadLocation), string.Empty); set => Set(nameof(LastDownloadLocation), value); }

        /// <summary>
        /// 默认下载目录
        /// </summary>
        public static string DefaultDownloadLocation { get => Get(nameof(DefaultDownloadLocation), string.Empty); set => Set(nameof(DefaultDownloadLocation), value); }

        /// <summary>
        /// 是否每次下载都询问保存位置
        /// </summary>
        public static bool AlwaysAskLocation { get => Get(nameof(AlwaysAskLocation), true); set => Set(nameof(AlwaysAskLocation), value); }

        /// <summary>
        /// 是否直接下载到默认目录
        /// </summary>
        public static bool IsDownload2Default { get => Get(nameof(IsDownload2Default), false); set => Set(nameof(IsDownload2Default), value); }

        /// <summary>
        /// 临时缓存文件夹(为空时使用公共程序数据目录)
        /// </summary>
        public static string TempFolderPath { get => Get(nameof(TempFolderPath), string.Empty); set => Set(nameof(TempFolderPath), value); }

        /// <summary>
        /// 播放列表上次播放的位置
        /// </summary>
        public static int LastPlayListIndex { get => Get(nameof(LastPlayListIndex), 0); set => Set(nameof(LastPlayListIndex), value); }

        /// <summary>
        /// 播放来源:"PlayerList"播放列表,"TimingList"定时壁纸
        /// </summary>
        public static string PlayerListSource { get => Get(nameof(PlayerListSource), "PlayerList"); set => Set(nameof(PlayerListSource), value); }

        /// <summary>
        /// 是否自动更换壁纸
        /// </summary>
        public static bool AutoChangeWallpaper { get => Get(nameof(AutoChangeWallpaper), false); set => Set(nameof(AutoChangeWallpaper), value); }

        /// <summary>
        /// 自动更换壁纸的间隔
        /// </summary>
        public static int AutoChangeInterval { get => Get(nameof(AutoChangeInterval), 600); set => Set(nameof(AutoChangeInterval), value); }

        /// <summary>
        /// 自动换壁纸图源:收藏标签ID,-1为在线图源
        /// </summary>
        public static int AutoChangeWallpaperSource { get => Get(nameof(AutoChangeWallpaperSource), -1); set => Set(nameof(AutoChangeWallpaperSource), value); }

        /// <summary>
        /// 收藏壁纸方向(自动换壁纸)
        /// </summary>
        public static int ChangeWallpaperSchemeIndex { get => Get(nameof(ChangeWallpaperSchemeIndex), 0); set => Set(nameof(ChangeWallpaperSchemeIndex), value); }

        /// <summary>
        /// 设置静态壁纸的方式:0系统,1动态壁纸引擎,2UWP
        /// </summary>
        public static int ChangeWallpaperSchemeWidthSelfIndex { get => Get(nameof(ChangeWallpaperSchemeWidthSelfIndex), 0); set => Set(nameof(ChangeWallpaperSchemeWidthSelfIndex), value); }

        /// <summary>
        /// 上次设置的动态壁纸ID
        /// </summary>
        public static string LastLiveWallpaperGuid { get => Get(nameof(LastLiveWallpaperGuid), string.Empty); set => Set(nameof(LastLiveWallpaperGuid), value); }

        /// <summary>
        /// 动态壁纸是否开启
        /// </summary>
        public static bool IsLiveWallpaperOpen { get => Get(nameof(IsLiveWallpaperOpen), false); set => Set(nameof(IsLiveWallpaperOpen), value); }

        /// <summary>
        /// 动态壁纸锁屏播放音频
        /// </summary>
        public static bool IsPlayAudio { get => Get(nameof(IsPlayAudio), false); set => Set(nameof(IsPlayAudio), value); }

        /// <summary>
        /// 动态壁纸音量(0-100)
        /// </summary>
        public static int AudioVolume { get => Get(nameof(AudioVolume), 50); set => Set(nameof(AudioVolume), value); }

        /// <summary>
        /// 资源管理器崩溃后自动恢复动态壁纸
        /// </summary>
        public static bool AutoRestartWhenExplorerCrash { get => Get(nameof(AutoRestartWhenExplorerCrash), false); set => Set(nameof(AutoRestartWhenExplorerCrash), value); }

        /// <summary>
        /// 有全屏应用时动态壁纸的动作:0暂停,其他继续
        /// </summary>
        public static int ActionWhenMaximizedIndex { get => Get(nameof(ActionWhenMaximizedIndex), 0); set => Set(nameof(ActionWhenMaximizedIndex), value); }

        /// <summary>
        /// 定时壁纸类型:0静态,其他动态
        /// </summary>
        public static int TimingWallpaperKindIndex { get => Get(nameof(TimingWallpaperKindIndex), 0); set => Set(nameof(TimingWallpaperKindIndex), value); }

        /// <summary>
        /// 定时壁纸来源:0在线,1收藏图库,2本地
        /// </summary>
        public static int TimingWallpaperSourceIndex { get => Get(nameof(TimingWallpaperSourceIndex), 0); set => Set(nameof(TimingWallpaperSourceIndex), value); }

        /// <summary>
        /// 定时壁纸主题(JSON字符串数组)
        /// </summary>
        public static string TimingWallpaperThemeName { get => Get(nameof(TimingWallpaperThemeName), string.Empty); set => Set(nameof(TimingWallpaperThemeName), value); }

        /// <summary>
        /// 定时壁纸的收藏标签名
        /// </summary>
        public static string TimingWallpaperTagName { get => Get(nameof(TimingWallpaperTagName), string.Empty); set => Set(nameof(TimingWallpaperTagName), value); }

        /// <summary>
        /// 壁纸球开关
        /// </summary>
        public static bool WallpaperBall { get => Get(nameof(WallpaperBall), false); set => Set(nameof(WallpaperBall), value); }

        /// <summary>
        /// 壁纸球当日使用次数
        /// </summary>
        public static int WallpaperBallUsedCount { get => Get(nameof(WallpaperBallUsedCount), 0); set => Set(nameof(WallpaperBallUsedCount), value); }

        /// <summary>
        /// 壁纸球最后一次使用的时间戳
        /// </summary>
        public static long WallpaperBallLastUsedDateTime { get => Get(nameof(WallpaperBallLastUsedDateTime), 0L); set => Set(nameof(WallpaperBallLastUsedDateTime), value); }

        /// <summary>
        /// 快速收藏的标签ID,-1为无
        /// </summary>
        public static int QuickCollectId { get => Get(nameof(QuickCollectId), -1); set => Set(nameof(QuickCollectId), value); }

        /// <summary>
        /// 快速收藏的标签名
        /// </summary>
        public static string QuickCollectTag { get => Get(nameof(QuickCollectTag), string.Empty); set => Set(nameof(QuickCollectTag), value); }

        /// <summary>
        /// 瀑布流列数,0为自动
        /// </summary>
        public static int WaterfallColumnsIndex { get => Get(nameof(WaterfallColumnsIndex), 0); set => Set(nameof(WaterfallColumnsIndex), value); }

        /// <summary>
        /// 斗图图源
        /// </summary>
        public static int DouTuSourceIndex { get => Get(nameof(DouTuSourceIndex), 0); set => Set(nameof(DouTuSourceIndex), value); }

        /// <summary>
        /// 斗图快捷键
        /// </summary>
        public static string ShortcutEmoticon { get => Get(nameof(ShortcutEmoticon), "Ctrl+Alt+E"); set => Set(nameof(ShortcutEmoticon), value); }

        /// <summary>
        /// 主题名
        /// </summary>
        public static string Theme { get => Get(nameof(Theme), "Default"); set => Set(nameof(Theme), value); }

        /// <summary>
        /// 系统语言(首次启动时记录)
        /// </summary>
        public static string CultureInfoSetting { get => Get(nameof(CultureInfoSetting), string.Empty); set => Set(nameof(CultureInfoSetting), value); }

        /// <summary>
        /// 用户选择的语言
        /// </summary>
        public static string UserChooseLanguage { get => Get(nameof(UserChooseLanguage), string.Empty); set => Set(nameof(UserChooseLanguage), value); }

        /// <summary>
        /// 主窗口置顶
        /// </summary>
        public static bool MainWindowTopmost { get => Get(nameof(MainWindowTopmost), false); set => Set(nameof(MainWindowTopmost), value); }

        /// <summary>
        /// 关闭程序时的默认选项
        /// </summary>
        public static int CloseAppMode { get => Get(nameof(CloseAppMode), 0); set => Set(nameof(CloseAppMode), value); }

        /// <summary>
        /// 程序更新模式
        /// </summary>
        public static int UpdateMode { get => Get(nameof(UpdateMode), 0); set => Set(nameof(UpdateMode), value); }

        /// <summary>
        /// 无广告模式
        /// </summary>
        public static bool IsNoAd { get => Get(nameof(IsNoAd), false); set => Set(nameof(IsNoAd), value); }

        /// <summary>
        /// UWP版开机自启时隐藏到消息栏
        /// </summary>
        public static bool IsHideStartForUWP { get => Get(nameof(IsHideStartForUWP), false); set => Set(nameof(IsHideStartForUWP), value); }

        /// <summary>
        /// 是否在线模式(否则为本地模式,本地模式不做会员检查);程序启动时置为true
        /// </summary>
        public static bool isLoginOnLine { get => Get(nameof(isLoginOnLine), true); set => Set(nameof(isLoginOnLine), value); }

        /// <summary>
        /// 设备ID
        /// </summary>
        public static string DeviceId { get => Get(nameof(DeviceId), string.Empty); set => Set(nameof(DeviceId), value); }

        /// <summary>
        /// 已展示过的引导页版本
        /// </summary>
        public static int ShowedGuideVersion { get => Get(nameof(ShowedGuideVersion), 0); set => Set(nameof(ShowedGuideVersion), value); }

        /// <summary>
        /// 已同意的版权声明Key
        /// </summary>
        public static string CopyRightKey { get => Get(nameof(CopyRightKey), string.Empty); set => Set(nameof(CopyRightKey), value); }

        #region 读取XML设置项
        /// <summary>
        /// 读取设置项,没有该项或无法转换为T时返回failsafe
        /// </summary>
        /// <param name="id">设置项名(即XML元素名)</param>
        /// <param name="failsafe">默认值</param>
        public static T Get<T>(string id, T failsafe)
        {
            lock (locker)
            {
                XmlElement node = GetConfigFile().DocumentElement[id];
                if (node == null)
                {
                    return failsafe;
                }
                try
                {
                    return (T)Convert.ChangeType(node.InnerText, typeof(T), CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return failsafe;
                }
            }
        }

        /// <summary>
        /// 读取设置文件;没有文件或文件损坏时从空的Settings开始
        /// </summary>
        private static XmlDocument GetConfigFile()
        {
            if (configDoc != null)
            {
                return configDoc;
            }
            var doc = new XmlDocument();
            try
            {
                if (File.Exists(ConfigFilePath))
                {
                    doc.Load(ConfigFilePath);
                }
            }
            catch (XmlException)
            {
                doc = new XmlDocument();
            }
            if (doc.DocumentElement == null || doc.DocumentElement.Name != "Settings")
            {
                doc.RemoveAll();
                doc.AppendChild(doc.CreateElement("Settings"));
            }
            configDoc = doc;
            return configDoc;
        }
        #endregion

        #region 向XML添加设置项
        /// <summary>
        /// 保存设置项;保存失败时新值只留在本次运行中
        /// </summary>
        /// <param name="id">设置项名(即XML元素名)</param>
        /// <param name="value">值,以不变区域性的文本保存</param>
        public static void Set(string id, object value)
        {
            lock (locker)
            {
                XmlDocument doc = GetConfigFile();
                XmlElement node = doc.DocumentElement[id] ?? (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement(id));
                node.InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
                try
                {
                    Directory.CreateDirectory(LocalDataPath);
                    doc.Save(ConfigFilePath);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(id));
        }
        #endregion
    }
}
