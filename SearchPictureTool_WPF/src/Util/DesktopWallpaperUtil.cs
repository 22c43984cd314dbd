/*
 * Applies an image file as the Windows wallpaper and picks random wallpapers from a collect tag, a
 * remote image list, a random-wallpaper API or the local image library. SetDesktopWallpaper
 * converts non-jpg files, stops any live wallpaper, applies the file through the live wallpaper
 * engine, the UWP personalization API or SystemParametersInfo, and checks the registry. The random
 * methods name a temp file after the MD5 of the image URL, set it when already cached, and
 * otherwise only start a download; the completion handlers rebuild that name from the WebClient's
 * "url" header and set the file. CheckAndSetRandomDesktopWallpaper gates timed changes behind a
 * daily use counter.
 */
using HandyControl.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Model.ApiModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using DataBaseModels = SearchPictureTool_WPF.Model.DataBaseModel;

namespace SearchPictureTool_WPF.Util
{
    /// <summary>
    /// 桌面壁纸设置工具
    /// </summary>
    public class DesktopWallpaperUtil
    {
        /// <summary>
        /// Shared by every call; used only to look up a collect tag by name when the timed change
        /// draws from the user's own gallery.
        /// </summary>
        private static DBCollectTagDao dBCollectTagDao = new DBCollectTagDao();

        /// <summary>
        /// P/Invoke declarations; SystemParametersInfo returns nonzero on success, but
        /// SetDesktopWallpaper replaces that result with a registry check.
        /// </summary>
        internal sealed class win32
        {
            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            internal static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);

            [DllImport("kernel32.dll")]
            public static extern int GetLastError();
        }

        /// <summary>
        /// Last temp file path built by the two random-from-URL methods; it is static, so each call
        /// overwrites it. CheckAndSetRandomDesktopWallpaper declares a local of the same name that
        /// hides this field.
        /// </summary>
        private static string tempFilePath = string.Empty;

        /// <summary>
        /// SPI_SETDESKWALLPAPER --
        /// This parameter can be used to specify a path for a standard wallpaper bitmap to use on the desktop.
        /// pvParam = Path to the wallpaper file.
        /// The fuWinIni parameter specifies whether the user profile is to be updated X where X can be:
        /// 0 to suppress profile updates
        /// SPIF_UPDATEINIFILE or 0x01 to update the user profile
        /// SPIF_SENDWININICHANGE or 0x02 to notify all top-level windows of the change by sending a 
        /// WM_SETTINGCHANGE message
        /// SPIF_SENDCHANGE or 0x02 same as SPIF_SENDWININICHANGE
        /// so, fuWinIni can only take values 0x01 and/or 0x02
        /// 
        /// </summary>
        /// <param name="sFile_FullPath">wallpaper file path</param>
        /// <returns>SetResult - 1 - success, 0 - failure, -1 - invalid file</returns>
        public static async Task<int> SetDesktopWallpaper(String sFile_FullPath)//异步设置壁纸
        {
            // The test is case-sensitive and reads the text after the last dot, so "a.JPG",
            // "a.jpeg" and "a.png" all go through Image2JPG, and from then on the path is the
            // converted file's.
            if (sFile_FullPath.Split('.').Last() != "jpg")
            {
                sFile_FullPath = Utils.Image2JPG(sFile_FullPath);
            }
            // An empty path, for example from a failed conversion, or a file whose GetFileSize is
            // below 5 gets -1 without touching the live wallpaper or the registry.
            if (!string.IsNullOrEmpty(sFile_FullPath) && Utils.GetFileSize(sFile_FullPath) >= 5)
            {
                // Starts as -1; each route below replaces it with its own result.
                int SetResult = -1;
                // The live wallpaper process is killed and the flags cleared before any static path
                // is tried, so even a failed static set leaves no live wallpaper running and none
                // (not the interactive desktop either) is restarted at the next start.
                LiveWallpaperUtil.CloseLiveWallpaperByKill();
                SettingHelper.IsLiveWallpaperOpen = false;
                Constants.interactionDesktopSettingViewModel.IsInteractionDesktopOn = false;
                // Scheme 1 hands the whole job to the live wallpaper engine and returns its result
                // unchanged, with no registry check.
                if (SettingHelper.ChangeWallpaperSchemeWidthSelfIndex == 1)//使用动态壁纸引擎设置静态壁纸
                {
                    SetResult = await LiveWallpaperUtil.SetStaticUseLiveWallpaperEngineAsync(sFile_FullPath);
                    return SetResult;
                }
                else if (Appl.IsUWP && SettingHelper.ChangeWallpaperSchemeWidthSelfIndex == 2)
                {
                    // The UWP route runs only in a UWP package with scheme 2; any exception in it,
                    // from the registry, the file lookup, the copy or the set call, falls through
                    // to the Win32 route below, which writes the same registry values again.
                    try
                    {
                        using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop", true))
                        {
                            registryKey.SetValue("PicturePosition", "10");
                            registryKey.SetValue("TileWallpaper", "0");
                        }

                        // TrySetWallpaperImageAsync accepts only files in the app's local folder,
                        // so the image is copied there before it is applied.
                        var storageFile = await Windows.Storage.StorageFile.GetFileFromPathAsync(sFile_FullPath);
                        var file = await storageFile?.CopyAsync(Windows.Storage.ApplicationData.Current.LocalFolder);
                        bool success = await Windows.System.UserProfile
                                    .UserProfilePersonalizationSettings
                                    .Current.TrySetWallpaperImageAsync(file);
                        SetResult = success ? 1 : 0;
                        string curWpPath = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Control Panel\\Desktop", "WallPaper", null);
                        return SetResult;
                    }
                    catch (Exception)
                    {

                    }
                }
                //使用windows api设置壁纸
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop", true))
                {
                    registryKey.SetValue("PicturePosition", "10");
                    registryKey.SetValue("TileWallpaper", "0");
                }

                // The return value is kept only until the registry check below replaces it with 1
                // or 0.
                SetResult = win32.SystemParametersInfo(20, 0, sFile_FullPath, 0x01 | 0x02); // public const int SPI_SETDESKWALLPAPER = 20; const int SPIF_UPDATEINIFILE = 0x01; const int SPIF_SENDWININICHANGE = 0x02;

                //绝大多数情况下能得到正确的反馈 但是有少数情况无效 且偶尔会收到未知的反馈 故直接使用注册表得到的路径进行判定
                {
                    // The comparison ignores case but needs the same path text: "C:\Temp\AB.jpg"
                    // in the registry matches "c:\temp\ab.jpg" passed in. GetValue returns null
                    // when the WallPaper value is absent, and ToLower then throws, faulting the
                    // returned task.
                    string curWpPath = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Control Panel\\Desktop", "WallPaper", null);
                    if (curWpPath.ToLower() == sFile_FullPath.ToLower())
                    {
                        SetResult = 1;
                    }
                    else
                    {
                        // On a mismatch a toast shows the path Windows actually reports, and 0 is
                        // returned.
                        SearchPictureTool_WPF.Util.Utils.SendToast("壁纸切换可能遇到异常:" + curWpPath.ToLower());
                        SetResult = 0;
                    }
                }

                return SetResult;
            }
            // -1 means the file was unusable and nothing was changed.
            return -1;
        }

        /// <summary>
        /// 在本地图库中随机设置壁纸
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> SetRandomDesktopWallpaperAsync()//异步设置壁纸
        {
            // Returns false with no network; the same check runs again just before the download.
            if (Utils.CheckNetCollection())
            {
                string internetPath = string.Empty;
                // A value of 0 or above is used as a collect tag id for a random database pick;
                // -1, or a tag that yields no image, falls to the remote list; any other negative
                // value skips both and ends in false because the path stays empty.
                int AutoChangeWallpaperSource = SettingHelper.AutoChangeWallpaperSource;
                if (AutoChangeWallpaperSource >= 0)
                {
                    DataBaseModels.DBImageCollectModel dBModel = await DBImageCollectDao.QueryRandomImageCollectListDBByCollectTagAsync(AutoChangeWallpaperSource);
                    if (dBModel != null)
                    {
                        internetPath = dBModel.photo_path;
                        // The pick is recorded as wallpaper history before it is downloaded or
                        // applied.
                        new ViewModel.SearchResultListViewModel(dBModel).UpdateOrInsertImageHistoryByPhotoPath(Resource.ImageHistoryType.Wallpaper);
                    }
                    else
                    {
                        AutoChangeWallpaperSource = -1;
                    }
                }
                if (AutoChangeWallpaperSource == -1)
                {
                    // The first argument is a random number from 1 to 2999 (Next excludes 3000);
                    // only the first returned model is used, and a null or empty list returns
                    // false.
                    List<Model.Bmob.ComputerImageModel> models = await Communicator.GetComputerImageList(new Random().Next(1, 3000), 1, "", "createdAt", time: FilterSearchTimeKinds.OldSix);
                    if (models != null && models.Count != 0)
                    {
                        internetPath = models[0].largeImageUrl;
                        new ViewModel.SearchResultListViewModel(models[0]).UpdateOrInsertImageHistoryByPhotoPath(Resource.ImageHistoryType.Wallpaper);
                    }
                    else
                    {
                        return false;
                    }
                }
                if (!string.IsNullOrEmpty(internetPath))
                {
                    // The temp name is the MD5 of the URL plus ".jpg" when it has no dot, the same
                    // rule Completed uses to find the file after a download.
                    string fileName = Utils.MD5(internetPath);
                    if (fileName.IndexOf('.') == -1)
                    {
                        fileName = fileName + ".jpg";
                    }
                    tempFilePath = FolderPath.Temp + @"\" + fileName;
                    // A cached file of size 5 or more is applied right away without awaiting the
                    // result; otherwise only the download starts. Either way true is returned, so
                    // true means a URL was found, not that the wallpaper changed.
                    if (!File.Exists(tempFilePath) || Utils.GetFileSize(tempFilePath) < 5)
                    {
                        if (Utils.CheckNetCollection())
                        {
                            NetWork.DownloadFile(internetPath, tempFilePath, nameof(DesktopWallpaperUtil));
                        }
                    }
                    else
                    {
                        SetDesktopWallpaper(tempFilePath);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 从接口随机获取并设置壁纸
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> SetRandomDesktopWallpaperFromApiAsync()//异步设置壁纸
        {
            if (Utils.CheckNetCollection())
            {
                string internetPath = string.Empty;

                // A null reply, a code other than 200 or an empty data list returns false before
                // any history is written.
                PcScreenModel dBModel = await Communicator.GetPcRadomWallpaper(1, "");
                if (dBModel != null && dBModel.code == 200 && dBModel.data.Count() != 0)
                {
                    internetPath = dBModel.data[0].largeUrl;
                    new ViewModel.SearchResultListViewModel(dBModel.data[0]).UpdateOrInsertImageHistoryByPhotoPath(Resource.ImageHistoryType.Wallpaper);
                }
                else
                {
                    return false;
                }
                if (!string.IsNullOrEmpty(internetPath))
                {
                    string fileName = Utils.MD5(internetPath);
                    string ext = internetPath.Replace("%2F", "/").Replace("%3F", "?").Split('&').First().Split('?').First().Split('.').Last().ToLower();
                    if (fileName.IndexOf('.') == -1)
                    {
                        // Only jpg, png, jpeg and bmp are kept; anything else, such as
                        // "com/img/123" from a URL with no file extension, becomes ".jpg".
                        if (ext == "jpg" || ext == "png" || ext == "jpeg" || ext == "bmp")
                        {
                            fileName = fileName + "." + ext;
                        }
                        else
                        {
                            fileName = fileName + ".jpg";
                        }

                    }
                    // The name may end in .png or .bmp here, so only a lookup by MD5 prefix, as in
                    // CompletedForDesktopWallpaperUtil, finds every file this method saves;
                    // Completed assumes ".jpg".
                    tempFilePath = FolderPath.Temp + @"\" + fileName;
                    // Same cache-or-download rule and the same meaning of true as in
                    // SetRandomDesktopWallpaperAsync.
                    if (!File.Exists(tempFilePath) || Utils.GetFileSize(tempFilePath) < 5)
                    {
                        if (Utils.CheckNetCollection())
                        {
                            NetWork.DownloadFile(internetPath, tempFilePath, nameof(DesktopWallpaperUtil));
                        }
                    }
                    else
                    {
                        SetDesktopWallpaper(tempFilePath);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 检查并添加壁纸球计数器
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> CheckAndAddWallpaperBallCount()
        {
            // Returns whether one more use is allowed today: VIP users always, others while the
            // count read before incrementing is under 20. The count grows on every call, allowed
            // or not: count 19 gives true and becomes 20; the next call that day gives false and
            // makes it 21.
            long nowTimeStamp = await Utils.GetNowTimeStamp();
            bool vipCheck = false;

            //判断日期是否发生了更新
            if (Utils.TimeStampToDateTime(nowTimeStamp).ToShortDateString() != Utils.TimeStampToDateTime(SettingHelper.WallpaperBallLastUsedDateTime).ToShortDateString())
            {
                if (nowTimeStamp > SettingHelper.WallpaperBallLastUsedDateTime)
                {
                    SettingHelper.WallpaperBallUsedCount = 0;
                }
            }

            //Vip则不计数
            if (Utils.NomalCheckVip())
            {
                vipCheck = true;
            }
            else
            {
                if (SettingHelper.WallpaperBallUsedCount < 20)
                {
                    vipCheck = true;
                }
            }
            SettingHelper.WallpaperBallUsedCount++;//计数自增
            // Stored even for a denied call, so the day of the last attempt decides the next
            // reset.
            SettingHelper.WallpaperBallLastUsedDateTime = nowTimeStamp;//最后一次刷新时间更新

            return vipCheck;
        }

        /// <summary>
        /// After 100 ms, rebuilds the temp name from the trimmed "url" header of the sending
        /// WebClient, appends ".jpg" when there is no dot, and starts SetDesktopWallpaper without
        /// awaiting it. A sender that is not a WebClient, or lacks that header, causes a
        /// NullReferenceException inside this async void method.
        /// </summary>
        public static async void Completed(object sender, AsyncCompletedEventArgs e)
        {
            await Task.Delay(100);
            string fileName = Utils.MD5((sender as WebClient).Headers.Get("url").Trim());
            if (fileName.IndexOf('.') == -1)
            {
                fileName = fileName + ".jpg";
            }
            SetDesktopWallpaper(FolderPath.Temp + @"\" + fileName);
        }

        /// <summary>
        /// 下载完成后设置壁纸
        /// </summary>
        /// <param name="sender">WebClient</param>
        /// <param name="e"></param>
        public static async void CompletedForDesktopWallpaperUtil(object sender, AsyncCompletedEventArgs e)
        {
            await Task.Delay(100);
            // Unlike Completed, the header is not trimmed, so a URL with surrounding spaces hashes
            // to a different name here.
            string fileName = Utils.MD5((sender as WebClient).Headers.Get("url"));
            // 下载时文件按地址的扩展名命名(如.png)，所以按md5找下载写下的文件
            string tempFilePath = Directory.GetFiles(FolderPath.Temp, fileName + ".*").FirstOrDefault() ?? FolderPath.Temp + @"\" + fileName + ".jpg";
            await Task.Delay(200);
            // The apply is awaited, so an exception from SetDesktopWallpaper is raised inside this
            // async void handler.
            await SetDesktopWallpaper(tempFilePath);
        }

        #region AutoChangeWallpaper

        /// <summary>
        /// 检查并随机设置一张桌面壁纸
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> CheckAndSetRandomDesktopWallpaper()//异步设置壁纸
        {
            // The quota check always runs first and always counts one use, even when no wallpaper
            // is changed afterwards.
            bool vipCheck = await CheckAndAddWallpaperBallCount();

            if (vipCheck)
            {
                string tempFilePath;
                string internetPath = string.Empty;
                string localFilePath = string.Empty;


                // Kind 0 draws from the source chosen in settings; every other kind goes straight
                // to the random-wallpaper API.
                if (SettingHelper.TimingWallpaperKindIndex == 0)
                {
                    // Any exception while picking, downloading or starting the set falls back to
                    // one random API wallpaper.
                    try
                    {
                        //全在线类型
                        if (SettingHelper.TimingWallpaperSourceIndex == 0)
                        {
                            // The theme setting is a JSON string array; exactly the "Random" entry
                            // (Public_Random, as the timing page saves it) means no keyword filter.
                            if (SettingHelper.TimingWallpaperThemeName == JsonConvert.SerializeObject(new List<string>() { Utils.GetResource("Public_Random") }))
                            {
                                PcScreenModel dBModel = await Communicator.GetPcRadomWallpaper(1, "");
                                if (dBModel != null && dBModel.code == 200 && dBModel.data.Count() != 0)
                                {
                                    internetPath = dBModel.data[0].largeUrl;
                                }
                            }
                            else
                            {
                                string[] keywords = new string[] { };
                                try
                                {
                                    keywords = JsonConvert.DeserializeObject<string[]>(SettingHelper.TimingWallpaperThemeName);
                                }
                                catch (Exception)
                                {
                                    // An unparseable theme setting is cleared to "", so this
                                    // request and later ones pass an empty theme.
                                    SettingHelper.TimingWallpaperThemeName = "";
                                }
                                // The stored JSON text itself, not the parsed array, is sent as
                                // the filter argument.
                                PcScreenModel dBModel = await Communicator.GetPcRadomWallpaper(1, SettingHelper.TimingWallpaperThemeName);
                                if (dBModel != null && dBModel.code == 200 && dBModel.data.Count() != 0)
                                {
                                    internetPath = dBModel.data[0].largeUrl;
                                }
                            }
                        }
                        //图库
                        else if (SettingHelper.TimingWallpaperSourceIndex == 1)     //自己的图库
                        {
                            // Source 1 looks the tag up by its saved name; a missing tag or a tag
                            // with no images leaves the URL empty, and nothing is set.
                            DataBaseModels.DBCollectTagModel collectTagModel = await dBCollectTagDao.QueryCollectTagByTagNameAsync(SettingHelper.TimingWallpaperTagName);
                            if (collectTagModel != null)
                            {
                                ObservableCollection<DataBaseModels.DBImageCollectModel> dBImageCollectModels = await DBImageCollectDao.QueryImageCollectListDBByCollectTagAsync(collectTagModel._Id);
                                if (dBImageCollectModels != null && dBImageCollectModels.Count() != 0)
                                {
                                    // Next(0, Count) can pick any index from 0 to Count - 1.
                                    internetPath = dBImageCollectModels[new Random().Next(0, dBImageCollectModels.Count())].photo_path;
                                }
                            }
                        }
                        //本地壁纸
                        else if (SettingHelper.TimingWallpaperSourceIndex == 2)
                        {
                            ObservableCollection<DataBaseModels.DBLocalResModel> dBLocalResModels = await DBHelper._DBLocalResDao.QueryAllImageAsync();
                            if (dBLocalResModels != null)
                            {
                                // Draws a random entry once per item and stops at the first file
                                // that exists, so repeats are possible: with 3 entries at most 3
                                // draws are made, and if none exists the last drawn path is still
                                // kept and passed on. An empty library leaves the path empty.
                                foreach (var item in dBLocalResModels)
                                {
                                    localFilePath = dBLocalResModels[new Random().Next(0, dBLocalResModels.Count())].filePath;
                                    if (File.Exists(localFilePath))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(internetPath))
                        {
                            // The URL is trimmed before hashing, matching the trimmed header in
                            // Completed.
                            string fileName = Utils.MD5(internetPath.Trim());
                            if (fileName.IndexOf('.') == -1)
                            {
                                fileName = fileName + ".jpg";
                            }
                            tempFilePath = FolderPath.Temp + @"\" + fileName;
                            if (!File.Exists(tempFilePath) || Utils.GetFileSize(tempFilePath) < 5)
                            {
                                if (Utils.CheckNetCollection())
                                {
                                    // The download call runs on a thread-pool thread and is
                                    // awaited; this branch does not apply the file itself.
                                    await Task.Run(() => { NetWork.DownloadFile(internetPath, tempFilePath, nameof(DesktopWallpaperUtil)); });
                                }
                            }
                            else
                            {
                                SetDesktopWallpaper(tempFilePath);
                            }
                        }
                        // Local files are applied in place, without a temp copy. Neither set call
                        // in this block is awaited, so their failures never reach the catch below.
                        if (!string.IsNullOrEmpty(localFilePath))//设置本地文件壁纸
                        {
                            SetDesktopWallpaper(localFilePath);
                        }
                    }
                    catch (Exception)//异常时改为从接口获取并设置壁纸
                    {
                        await SetRandomDesktopWallpaperFromApiAsync();
                    }
                }
                else
                {
                    await SetRandomDesktopWallpaperFromApiAsync();
                }
            }
            else
            {
                // Over the quota, a modal info dialog is shown and false is returned.
                CustomerDialog cd = new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("WallpaperBall_Vip_Content"), MessageBoxButton.OK);
                cd.ShowDialog();
            }
            // True only says the quota allowed the change, not that a wallpaper was set.
            return vipCheck;
        }
        #endregion
    }
}
