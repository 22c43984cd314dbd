/*
 * Builds application folder paths as strings once, during static initialization; nothing here
 * creates a directory. Main, WebViewCache, Thumbnail and SCR always sit under
 * CommonApplicationData. CacheMain, Temp, TempEmotion and LiveWallpaperCache use
 * SettingHelper.TempFolderPath as root when it holds non-whitespace text, and
 * DefaultPicDownloadLocation sits under the user's Pictures folder. Since values are computed
 * once, a later change to TempFolderPath does not move them.
 */
using SearchPictureTool_WPF.Util;
using System;

namespace SearchPictureTool_WPF.Resource
{
    public class FolderPath
    {
        /// <summary>
        /// All members are static, so an instance holds no state of its own.
        /// </summary>
        public FolderPath()
        {
        }

        /// <summary>
        /// 应用主目录
        /// </summary>
        public static string Main =
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                "\\SearchPictureTool";

        /// <summary>
        /// 桌面壁纸Video提码后播放的Cache目录
        /// </summary>
        public static string WebViewCache =
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                + "\\SearchPictureTool\\WebViewCache";

        /// <summary>
        /// 缩略图存储的目录
        /// </summary>
        public static string Thumbnail =
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                + "\\SearchPictureTool\\Thumbnail";

        /// <summary>
        /// BaiduYunGuanJia.设置目录被锁定.误删.以Rubbish为由删除了.(其实本目录下保存的仅是一个证书)
        /// 所以将此目录废弃
        /// </summary>
        public static string SCR =
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\SCR";

        /// <summary>
        /// 压缩包解压根目录
        /// </summary>
        public static string CacheMain =
            (string.IsNullOrWhiteSpace(SettingHelper.TempFolderPath)
             ? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
             : SettingHelper.TempFolderPath) + "\\SearchPictureTool";

        /// <summary>
        /// Example: TempFolderPath "D:\Cache" gives "D:\Cache\SearchPictureTool\temp"; null, empty
        /// or whitespace falls back to CommonApplicationData, giving that folder plus
        /// "\SearchPictureTool\temp".
        /// </summary>
        public static string Temp =
            (string.IsNullOrWhiteSpace(SettingHelper.TempFolderPath)
             ? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
             : SettingHelper.TempFolderPath) + "\\SearchPictureTool\\temp";

        /// <summary>
        /// Nested inside Temp, so it follows the same root choice.
        /// </summary>
        public static string TempEmotion =
            (string.IsNullOrWhiteSpace(SettingHelper.TempFolderPath)
             ? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
             : SettingHelper.TempFolderPath) + "\\SearchPictureTool\\temp\\Emotion";

        public static string LiveWallpaperCache =
            (string.IsNullOrWhiteSpace(SettingHelper.TempFolderPath)
             ? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
             : SettingHelper.TempFolderPath) + "\\SearchPictureTool\\LiveWallpaperCache";

        /// <summary>
        /// 图片默认下载路径
        /// </summary>
        public static string DefaultPicDownloadLocation =
            Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) +
            "\\SearchPictureTool";
    }
}
