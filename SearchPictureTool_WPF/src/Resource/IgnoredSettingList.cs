/*
 * Keeps one public static list of setting names as plain strings, spelled and cased exactly as
 * written, e.g. isLoginOnLine beside MainWindowTopmost.
 */
using System.Collections.Generic;

namespace SearchPictureTool_WPF.Resource;

public class IgnoredSettingList
{
    /// <summary>
    /// Holds twenty-one entries; renaming a setting elsewhere does not update its string here,
    /// since the compiler does not link the two.
    /// </summary>
    public static List<string> ignoredSettingList = new()
    {
        "DefaultDownloadLocation",
        "LastDownloadLocation",
        "TempFolderPath",
        "QuickCollectId",
        "QuickCollectTag",
        "LastLiveWallpaperGuid",
        "IsLiveWallpaperOpen",
        "AutoChangeWallpaper",
        "IsPlayAudio",
        "MainWindowTopmost",
        "isLoginOnLine",
        "AudioVolume",
        "ShortcutEmoticon",
        "DeviceId",
        "LastPlayListIndex",
        "ActionWhenMaximizedIndex",
        "CopyRightKey",
        "ShowedGuideVersion",
        "WallpaperBallUsedCount",
        "WallpaperBallLastUsedDateTime",
        "TimingWallpaperTagName",
    };
}
