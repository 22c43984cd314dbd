/*
 * Keeps records of live wallpapers and starts or stops the external LiveWallpaper_Core player
 * process. Inserting a wallpaper writes a wallpaper row and a download row built from the same
 * model, extracts a shell thumbnail when no path is given, and can then start the player. Starting
 * the player kills any running player first, checks the local file, picks an executable from
 * folders relative to the app base directory and launches it with the quoted file path. It then
 * writes the options and the settings flags that mark whether a wallpaper or the interactive
 * desktop is active. Failed checks post toasts and remove the stored record, and unexpected errors
 * show a message box.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using EventBus;
using Microsoft.WindowsAPICodePack.Shell;
using Microsoft.Win32;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.DataBaseModel;
using System.Threading.Tasks;
using DesktopWidget_WPF.Util;
using System.Drawing.Imaging;
using System.Linq;
using System.IO.Pipes;

namespace SearchPictureTool_WPF.Util
{
    /// <summary>
    /// 壁纸获取工具类
    /// </summary>
    public class LiveWallpaperUtil
    {
        /// <summary>        
        /// 获取当前进程
        /// </summary>        
        /// <returns></returns>        
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetCurrentProcess();

        /// <summary>        
        /// 设置新的父窗口句柄        
        /// </summary>        
        /// <param name="hWndChild"></param>        
        /// <param name="hWndNewParent"></param>        
        /// <returns></returns>
        [DllImport("user32.dll")]
        private static extern nint SetParent(nint hWndChild, nint hWndNewParent);

        #region 接口协议相关
        /// <summary>
        /// Shared DAO instances used by every static method below.
        /// </summary>
        private static DBLiveWallpaperDao dBLiveWallpaperDao = new DBLiveWallpaperDao();
        private static DBNewDownloadDao dBNewDownloadDao = new DBNewDownloadDao();
        /// <summary>
        /// 插入数据库Model
        /// </summary>
        /// <returns></returns>
        public static async Task<int> InsertLiveWallpaper2DBAsync(string filePath, string fileName, bool? isSet, bool isInternetRes = false, string internetfilePath = "", string thumbnailPath = "")
        {
            // The whole build-and-save runs on the thread pool, so shell thumbnail extraction and
            // database writes stay off the caller's thread; the result is the wallpaper DAO's
            // return value.
            int isDone = await Task.Run(async () =>
            {
                DBLiveWallpaperModel liveWallpaper = new DBLiveWallpaperModel();
                liveWallpaper.fileName = fileName;
                liveWallpaper.filePath = filePath;
                liveWallpaper.isInternetRes = isInternetRes;
                liveWallpaper.internetfilePath = internetfilePath;
                // A new GUID is generated on every call.
                liveWallpaper.fileGUID = Guid.NewGuid().ToString();
                liveWallpaper.type = AttachmentProvider.GetFileType(fileName).ToString();
                // An empty or whitespace thumbnailPath means the thumbnail is extracted from the
                // file itself; any other value is stored as given.
                if (string.IsNullOrWhiteSpace(thumbnailPath))
                {
                    liveWallpaper = GetThumbnailPath(liveWallpaper);
                }
                else
                {
                    liveWallpaper.thumbnailPath = thumbnailPath;
                }

                int ret = await dBLiveWallpaperDao.UpdateOrInsertModelListDBAsync(liveWallpaper);

                //添加入下载记录
                await dBNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(liveWallpaper));

                // isSet is nullable, and both null and false skip the player; the start call is
                // not awaited, so the returned value does not wait for the launch.
                if (isSet == true)
                {
                    //设置动态壁纸
                    SetLiveWallpaperAsync(filePath, liveWallpaper.fileID);
                }
                return ret;
            });
            return isDone;
        }

        /// <summary>
        /// 获取缩略图
        /// </summary>
        /// <param name="dBLiveWallpaperModel"></param>
        /// <returns></returns>
        public static DBLiveWallpaperModel GetThumbnailPath(DBLiveWallpaperModel dBLiveWallpaperModel)
        {
            // The shell's large thumbnail bitmap supplies both the saved image and the recorded
            // width and height.
            System.Drawing.Bitmap bitmap = ShellFile.FromFilePath(dBLiveWallpaperModel.filePath).Thumbnail.LargeBitmap;
            // The name comes from fileID; if it is taken, a local timestamp is appended, e.g.
            // "abc.bmp" exists so "abc<timestamp>.bmp" is used.
            dBLiveWallpaperModel.thumbnailPath = FolderPath.Thumbnail + "\\" + dBLiveWallpaperModel.fileID + ".bmp";
            if (File.Exists(dBLiveWallpaperModel.thumbnailPath))
            {
                dBLiveWallpaperModel.thumbnailPath = FolderPath.Thumbnail + "\\" + dBLiveWallpaperModel.fileID + Utils.GetLocalNowTimeStamp().ToString() + ".bmp";
            }
            dBLiveWallpaperModel.thumbnailWidth = bitmap.Width;
            dBLiveWallpaperModel.thumbnailHeight = bitmap.Height;
            bitmap.Save(dBLiveWallpaperModel.thumbnailPath, ImageFormat.Bmp);
            return dBLiveWallpaperModel;
        }
        /// <summary>
        /// 关闭壁纸
        /// </summary>
        public static void CloseLiveWallpaper()
        {
            // PipeSend only queues the "close" message and returns at once, and the processes are
            // then killed straight away; a Kill failure propagates to the caller.
            PipeUtil.PipeSend("close");

            var proc = Process.GetProcessesByName("LiveWallpaper_Core");
            foreach (var item in proc)
            {
                item.Kill();
            }
        }
        /// <summary>
        /// 关闭壁纸,强制
        /// </summary>
        public static void CloseLiveWallpaperByKill()
        {
            // Same kill loop, but each failure is ignored so one process that has already exited
            // does not stop the rest.
            var proc = Process.GetProcessesByName("LiveWallpaper_Core");
            foreach (var item in proc)
            {
                try
                {
                    item.Kill();
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// 设置壁纸
        /// </summary>
        public static async Task<bool> SetLiveWallpaperAsync(string filePath, string guid, bool isInteractionDesktop = false)
        {
            try
            {
                EventBus.SimpleEventBus eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();

                // The running player is killed before validation, so a failed check below still
                // leaves the previous wallpaper closed.
                CloseLiveWallpaperByKill();
                if (!isInteractionDesktop || !filePath.ToLower().StartsWith("http"))
                {
                    // Missing file: the record with this guid is removed, a toast shows the path,
                    // and false is returned.
                    if (!File.Exists(filePath))
                    {
                        ClearFailedFile(guid);
                        eventBus.Post(new ToastEvent
                        {
                            ToastText = Utils.GetResource("Live_Wallpaper_Failed_Toast") + filePath
                        }, TimeSpan.Zero);
                        return false;
                    }
                    // A size below 5 as reported by Utils.GetFileSize removes both the record and
                    // the file itself.
                    if (Utils.GetFileSize(filePath) < 5)
                    {
                        ClearFailedFile(guid, filePath);
                        Utils.SendToast(Utils.GetResource("Live_Wallpaper_File_Failed"), null);
                        return false;
                    }
                }


                // The lookup order is base\LiveWallpaper_Core_2, then
                // base\..\LiveWallpaper_Core_2, then base\..\LiveWallpaper_Core; if none exists
                // the last path is still used, Process.Start throws and the catch below returns
                // false.
                string CoreFilePath = AppDomain.CurrentDomain.BaseDirectory;
                string liveWallpaperExePath = Path.Combine(CoreFilePath + @"LiveWallpaper_Core_2", "LiveWallpaper_Core.exe");
                if (!File.Exists(liveWallpaperExePath))
                {
                    liveWallpaperExePath = Path.Combine(CoreFilePath + @"../LiveWallpaper_Core_2", "LiveWallpaper_Core.exe");
                }
                if (!File.Exists(liveWallpaperExePath))
                {
                    liveWallpaperExePath = Path.Combine(CoreFilePath + @"../LiveWallpaper_Core", "LiveWallpaper_Core.exe");
                }
                if (!File.Exists(liveWallpaperExePath))
                {
                    liveWallpaperExePath = Path.Combine(CoreFilePath + @"../LiveWallpaper_Core", "LiveWallpaper_Core.exe");
                }

                // The build number is read as a string and parsed only on the interactive-desktop
                // branch.
                string buildNumber = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Windows NT\CurrentVersion",
                                            "CurrentBuildNumber", null);
                if (!isInteractionDesktop)
                {
                    Process.Start(liveWallpaperExePath, '"' + filePath + '"');
                }
                else if (int.Parse(buildNumber) < 26100 || Appl.IsUWP)
                {
                    // Interactive desktop on builds below 26100, or when Appl.IsUWP is set,
                    // launches the player directly like a plain wallpaper.
                    Process.Start(liveWallpaperExePath, '"' + filePath + '"');
                }
                else
                {
                    ProcessStartInfo processStartInfo = new ProcessStartInfo();
                    processStartInfo.FileName = "cmd";
                    processStartInfo.UseShellExecute = false;
                    processStartInfo.CreateNoWindow = true;
                    // The outer quote pair lets cmd /c keep both inner quoted parts, e.g. ""C:\a
                    // b\LiveWallpaper_Core.exe" "C:\x.html""; double quotes inside the file path
                    // are removed.
                    processStartInfo.Arguments = "/c \"\"" + liveWallpaperExePath + "\" \"" + filePath.Replace("\"", "") + "\"\"";
                    Process.Start(processStartInfo);
                    //24h2 这里最多等待进程5s启动完成，根据进程是否存在判断
                    for (int i = 0; i < 5; i++)
                    {
                        // Polls once a second for up to five rounds and stops at the first round
                        // that finds a player process.
                        await Task.Delay(1000);
                        var processes_1 = Process.GetProcessesByName("LiveWallpaper_Core");
                        if (processes_1.Count() > 0)
                        {
                            break;
                        }
                    }
                    //如果启动进程还是一个都没有，说明出问题了,回退
                    var processes = Process.GetProcessesByName("LiveWallpaper_Core");
                    // If no player appeared after the polling, the executable is started directly
                    // as a fallback.
                    if (processes.Count() == 0)
                    {
                        Process.Start(liveWallpaperExePath, '"' + filePath + '"');
                    }
                }
                // Options are built and pushed after launch on every branch.
                LiveWallpaperOptions liveWallpaperOptions = new LiveWallpaperOptions();
                liveWallpaperOptions.BuildSetOptions();
                liveWallpaperOptions.UpdateSetOptions();
                // The two modes set opposite flags: wallpaper mode stores the guid, marks the
                // wallpaper open and turns the interactive desktop off; interactive mode stores
                // the entry path and clears the guid and the open flag.
                if (!isInteractionDesktop)
                {
                    eventBus.Post(new ToastEvent
                    {
                        ToastText = Utils.GetResource("Live_Wallpaper_Success_Toast")
                    }, new TimeSpan(0, 0, 3));
                    SettingHelper.LastLiveWallpaperGuid = guid;
                    SettingHelper.IsLiveWallpaperOpen = true;
                    Constants.interactionDesktopSettingViewModel.IsInteractionDesktopOn = false;
                }
                else
                {
                    Constants.interactionDesktopSettingViewModel.IsInteractionDesktopOn = true;
                    DesktopWidgetSettingHelper.InteractionDesktopLocalEntryPointFilePath = filePath;
                    SettingHelper.LastLiveWallpaperGuid = string.Empty;
                    SettingHelper.IsLiveWallpaperOpen = false;
                }

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + e.StackTrace, "动态壁纸error");
                return false;
            }

        }
        /// <summary>
        /// 使用动态壁纸引擎设置静态壁纸
        /// </summary>
        public static async Task<int> SetStaticUseLiveWallpaperEngineAsync(string filePath)
        {
            // Same kill and executable lookup as SetLiveWallpaperAsync, but without file checks,
            // options or settings; returns 1 once launched and 0 on any exception.
            try
            {
                EventBus.SimpleEventBus eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();

                CloseLiveWallpaperByKill();

                string CoreFilePath = AppDomain.CurrentDomain.BaseDirectory;
                string liveWallpaperExePath = Path.Combine(CoreFilePath + @"LiveWallpaper_Core_2", "LiveWallpaper_Core.exe");
                if (!File.Exists(liveWallpaperExePath))
                {
                    liveWallpaperExePath = Path.Combine(CoreFilePath + @"../LiveWallpaper_Core_2", "LiveWallpaper_Core.exe");
                }
                if (!File.Exists(liveWallpaperExePath))
                {
                    liveWallpaperExePath = Path.Combine(CoreFilePath + @"../LiveWallpaper_Core", "LiveWallpaper_Core.exe");
                }
                if (!File.Exists(liveWallpaperExePath))
                {
                    liveWallpaperExePath = Path.Combine(CoreFilePath + @"../LiveWallpaper_Core", "LiveWallpaper_Core.exe");
                }
                Process.Start(liveWallpaperExePath, '"' + filePath + '"');
                return 1;
            }
            catch (Exception e)
            {
                MessageBox.Show("error", "引擎error" + e.Message);
                return 0;
            }
        }

        /// <summary>
        /// 设置失败就清除一下
        /// </summary>
        private static async void ClearFailedFile(string guid, string filePath = "")
        {
            try
            {
                // The guid is looked up as the file ID; the delete is not awaited, the default
                // empty filePath makes File.Exists false so only the record goes, and all
                // exceptions are swallowed.
                DBLiveWallpaperModel liveWallpaperLocal = await DBLiveWallpaperDao.QueryLiveWallpaperListDBByFileIDAsync(guid);
                if (liveWallpaperLocal != null)
                {
                    dBLiveWallpaperDao.DeleteModelListDBAsync(liveWallpaperLocal._Id);
                }

                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion 接口协议相关
    }
}
