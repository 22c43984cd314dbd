/*
 * Collects app-wide helpers for a WPF desktop app that may also run as a packaged build: language
 * and theme switching by reordering merged resource dictionaries, hashing, size and timestamp
 * formatting, visual-tree searches, image loading and conversion, version and hardware reporting,
 * and network and location checks. The helpers read shared state from SettingHelper, App,
 * Resource.Appl and the main window's login view model, and a few write back into it, such as
 * App.appTimeStamp, Resource.Appl.ISP and the download locations. Native calls declared at the top
 * are wrapped below, and failures mostly return an empty string, zero, -1 or null.
 */
using EventBus;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Net;
using Newtonsoft.Json;
using SearchPictureTool_WPF.Model.ApiModel;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using File = System.IO.File;

namespace SearchPictureTool_WPF.Util
{

    #region README
    /*
     任何情况下进行win32api调用
     1.如果有任何问题，都应当捕获异常，而不是直接让应用程序奔溃
     2.在调用之前需要考虑是否在UWP模式下进行调用
     如果不考虑UWP情况，应当进行异常捕获
     */
    #endregion
    public static class Utils
    {

        //判断网络是否连接
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);

        /// <summary>
        /// Finds a top-level window by class name and/or title; an IntPtr.Zero result means no
        /// window matched.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public extern static IntPtr FindWindow(string ClassName, string WindwosName);

        /// <summary>
        /// Asks the system to bring the given window to the foreground; a nonzero return means the
        /// request succeeded.
        /// </summary>
        [DllImport("user32", EntryPoint = "SetForegroundWindow")]
        public extern static int SetForegroundWindow(IntPtr hwnd);


        #region Win32Api
        /// <summary>
        /// Calls the callback once per top-level window until it returns false; the delegate passed
        /// in must stay referenced for the whole call because native code invokes it.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "EnumWindows")]
        public extern static bool EnumWindows(Win32WindowHelper.EnumWindowsProc lpEnumFunc, IntPtr lParam);

        /// <summary>
        /// Copies a window title into the caller's buffer; nMaxCount includes the terminating null,
        /// so a title of length n needs a capacity of n + 1 to come back whole.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public extern static int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        // 通过窗口的句柄取得窗口标题的长度
        [DllImport("user32.dll")]
        public extern static int GetWindowTextLength(IntPtr hWnd);

        /// <summary>
        /// Copies the window class name into the buffer, truncated to nMaxCount including the
        /// terminating null; the return is the number of characters copied, 0 on failure.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetClassName")]
        public extern static int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);


        //判断当前环境是否打包
        [DllImport("kernel32.dll")]
        public static extern int GetCurrentPackageFullName(ref uint packageFullNameLength, StringBuilder packageFullName);

        /// <summary>
        /// Expands branding tokens such as the one GetSystemVersionName passes; the DLL is loaded
        /// only from System32, and where the DLL or export is absent the call throws, which
        /// GetSystemVersionName catches.
        /// </summary>
        [DllImport("winbrand.dll"
            , CharSet = CharSet.Unicode
            , SetLastError = false
            , CallingConvention = CallingConvention.StdCall)]
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        private static extern string BrandingFormatString([MarshalAs(UnmanagedType.LPWStr)] string format);

        #endregion


        /// <summary>
        /// Acts only when the stored culture is "zh-CN": the stored value is seeded once from
        /// App._Ci, an explicit user choice then replaces App._Ci, and the matching string
        /// dictionary is moved to the end of the merged dictionaries. With any other stored
        /// culture, threads and resources are left untouched.
        /// </summary>
        public static void ChooseLanguage()
        {
            _ = System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
            // An empty setting is filled once from App._Ci, so on later runs the stored value, not
            // the current App._Ci, decides whether the block below runs.
            if (SettingHelper.CultureInfoSetting == "")
            {
                SettingHelper.CultureInfoSetting = App._Ci.ToString();
            }
            if (SettingHelper.CultureInfoSetting == "zh-CN")
            {
                // An empty user choice keeps App._Ci as it was, so the thread cultures below get
                // the startup culture.
                if (SettingHelper.UserChooseLanguage != "")
                {
                    App._Ci = new System.Globalization.CultureInfo(SettingHelper.UserChooseLanguage);
                }
                //安装一次资源文件
                Thread.CurrentThread.CurrentCulture = App._Ci;
                Thread.CurrentThread.CurrentUICulture = App._Ci;
                // The merged dictionaries are copied into a list so the search works on a snapshot
                // while the real collection is edited afterwards.
                List<ResourceDictionary> currentResources = new List<ResourceDictionary>();
                foreach (var item2 in Application.Current.Resources.MergedDictionaries)
                {
                    currentResources.Add(item2);
                }
                // The lookup compares the dictionary Source text exactly, so the path must match
                // the XAML character for character; for App._Ci "en-US" it looks for
                // Resource\StringResource.en-US.xaml.
                var requestedCulture = $@"Resource\StringResource.{App._Ci}.xaml";
                ResourceDictionary resourcesToRemove = currentResources.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedCulture));
                //找不到请求的语言资源时回退到zh-CN
                if (resourcesToRemove == null)
                {
                    requestedCulture = $@"Resource\StringResource.zh-CN.xaml";
                    resourcesToRemove = currentResources.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedCulture));
                }
                if (resourcesToRemove != null)
                {
                    // Removing and re-adding moves the dictionary to the end of
                    // MergedDictionaries, and WPF resolves duplicate keys from the last merged
                    // dictionary, so its strings override the others. If neither the requested nor
                    // the zh-CN dictionary is already merged, nothing is loaded.
                    Application.Current.Resources.MergedDictionaries.Remove(resourcesToRemove);
                    Application.Current.Resources.MergedDictionaries.Add(resourcesToRemove);
                    //资源文件安装到application中
                }
            }
        }

        /// <summary>
        /// Moves the theme dictionary named by SettingHelper.Theme, or the Default theme when that
        /// one isn't merged, to the end of the merged dictionaries so its keys win; a theme that
        /// isn't already merged cannot be loaded by this call.
        /// </summary>
        public static void ChooseTheme()
        {
            List<ResourceDictionary> currentResources = new List<ResourceDictionary>();
            foreach (var item2 in Application.Current.Resources.MergedDictionaries)
            {
                currentResources.Add(item2);
            }
            // With Theme "Dark" the exact Source text searched is
            // Resource\Themes\ThemeResource-Dark.xaml.
            var requestedTheme = $@"Resource\Themes\ThemeResource-{SettingHelper.Theme}.xaml";
            ResourceDictionary resourcesToRemove = currentResources.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedTheme));
            //找不到请求的主题资源时回退到默认主题
            if (resourcesToRemove == null)
            {
                requestedTheme = $@"Resource\Themes\ThemeResource-Default.xaml";
                resourcesToRemove = currentResources.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedTheme));
            }
            if (resourcesToRemove != null)
            {
                Application.Current.Resources.MergedDictionaries.Remove(resourcesToRemove);
                Application.Current.Resources.MergedDictionaries.Add(resourcesToRemove);
                //资源文件安装到application中
            }
        }

        /// <summary>
        /// 计算字符串MD5值（32位大写）
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string MD5(string str)
        {
            // Hashes the UTF-8 bytes of the string and returns 32 uppercase hex characters; any
            // failure shows a message box and yields an empty string. A null input throws inside
            // the try and takes that path.
            try
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                byte[] bytValue, bytHash;
                bytValue = System.Text.Encoding.UTF8.GetBytes(str);
                bytHash = md5.ComputeHash(bytValue);
                md5.Clear();
                string mabuf = "";
                for (int i = 0; i < bytHash.Length; i++)
                {
                    // "X" drops a leading zero, so PadLeft restores it: byte 0x0A gives "A",
                    // padded to "0A", keeping every byte exactly two characters.
                    mabuf += bytHash[i].ToString("X").PadLeft(2, '0');
                }
                str = mabuf.ToUpper();
                return str;
            }
            catch (Exception e)
            {
                str = string.Empty;
                MessageBox.Show(e.Message);
                return str;
            }
        }

        /// <summary>
        /// 计算文件的MD5值
        /// </summary>
        /// <param name="filePath">文件的路径</param>
        /// <returns>计算出来的MD5值</returns>
        public static string GetMD5HashCodeFromFile(string filePath)
        {
            try
            {
                // The stream is hashed in full and closed by the using block; a missing or locked
                // file lands in the catch, shows a message box and returns an empty string.
                using (FileStream file = File.OpenRead(filePath))
                {
                    MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                    byte[] retVal = md5.ComputeHash(file);

                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < retVal.Length; i++)
                    {
                        // "X2" already pads each byte to two uppercase digits, so the result has
                        // the same form as MD5 above.
                        sb.Append(retVal[i].ToString("X2"));
                    }
                    return sb.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("GetMD5HashCodeFromFile:" + ex.Message);
                return string.Empty;
            }
        }


        /// <summary>
        /// Reports the WebView version found by WebBrowserHelper as the single "Version" property
        /// of the "EdgeWebView" event.
        /// </summary>
        public static void AnalyticsEdgeWebView()
        {
            var version = WebBrowserHelper.CheckEdgeWebViewVersion();
            var parm = new Dictionary<string, string>() { { "Version", version } };
            SendAnalyticsTrackEventToAppcenter("EdgeWebView", parm);
        }

        public static void AnalyticsRuntimeEnvironment()
        {
            // Registry.GetValue returns null when the value is absent, so "Architecture" may be
            // sent as null.
            var ARCH = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control\\Session Manager\\Environment", "PROCESSOR_ARCHITECTURE", null);
            var parm = new Dictionary<string, string>();
            // Channel is "Store" for the packaged build and "Exe" otherwise, as recorded in
            // Resource.Appl.IsUWP.
            parm.Add("Channel", Resource.Appl.IsUWP ? "Store" : "Exe");
            parm.Add("Architecture", ARCH);
            SendAnalyticsTrackEventToAppcenter("RuntimeEnvironment", parm);
        }

        /// <summary>
        /// Fills empty download-location settings with the user's Pictures folder, then copies
        /// either the default or the last location into the screen saver settings depending on
        /// IsDownload2Default; it must run before the screen saver reads
        /// SaverDefaultDownloadLocation for that value to be current.
        /// </summary>
        internal static void InitPropertiesSettings()
        {
            if (SettingHelper.DefaultDownloadLocation == "")
            {
                SettingHelper.DefaultDownloadLocation = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures).ToString();
            }
            if (SettingHelper.LastDownloadLocation == "")
            {
                SettingHelper.LastDownloadLocation = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures).ToString();
            }
            if (SettingHelper.IsDownload2Default)
            {
                ScreenSaver_WPF.Util.SaversSettingHelper.SaverDefaultDownloadLocation = SettingHelper.DefaultDownloadLocation;
            }
            else
            {
                ScreenSaver_WPF.Util.SaversSettingHelper.SaverDefaultDownloadLocation = SettingHelper.LastDownloadLocation;
            }
        }

        /// <summary>
        /// 在UI线程执行代码(异步)
        /// </summary>
        /// <param name="dispatcher"></param>
        /// <param name="action"></param>
        public static void RunOnUIThread(System.Windows.Threading.Dispatcher dispatcher, Action action)
        {
            // A new thread is started per call so the caller returns at once; that thread blocks
            // in Dispatcher.Invoke until the action has run on the dispatcher's thread. An
            // exception from the action is rethrown on that helper thread, not to the caller.
            var thread = new Thread(() =>
            {
                dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, action);
            });
            thread.Start();
        }

        public static string GetGuid()
        {
            // "N" gives 32 hex digits without hyphens; Substring(8) drops the first eight, so the
            // id is always 24 characters.
            return System.Guid.NewGuid().ToString("N").Substring(8);
        }

        /// <summary>
        /// 获取文件大小
        /// </summary>
        /// <param name="sFullName"></param>
        /// <returns></returns>
        public static long GetFileSize(string sFullName)
        {
            // A missing path yields 0, the same as an empty file.
            long lSize = 0;
            if (File.Exists(sFullName))
            {
                lSize = new FileInfo(sFullName).Length;
            }
            return lSize;
        }

        public static void SendToast(string toast, Geometry toastIconData = null)
        {
            var toastEvent = new Event.ToastEvent() { ToastText = toast, ToastIconData = toastIconData };
            // The toast is posted to the default event bus with zero delay; whoever subscribes to
            // ToastEvent decides how it is shown.
            SimpleEventBus.GetDefaultEventBus().Post(toastEvent, TimeSpan.Zero);
        }


        public static SolidColorBrush FindColorInResource(string key)
        {
            // FindResource throws if the key is missing; a key holding something other than a
            // SolidColorBrush returns null.
            return Application.Current.FindResource(key) as SolidColorBrush;
        }

        /// <summary>
        /// 检查网络是否可用
        /// </summary>
        /// <returns></returns>
        public static bool IsNetworkAvailable()
        {
            // The adapter check alone only shows that some interface is up; when it passes, the
            // network list is asked whether any connected network reaches the internet. If that
            // query throws, the answer is true, leaning on the adapter check.
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                try
                {
                    return CheckNet();
                }
                catch (Exception)
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Delegates to CheckNetCollection without catching, so its exceptions reach
        /// IsNetworkAvailable, which handles them.
        /// </summary>
        private static bool CheckNet()
        {
            return CheckNetCollection();
        }

        public static bool CheckNetCollection()
        {
            // Only networks at the Connected level whose IsConnectedToInternet is true are
            // counted; one such network is enough.
            List<Network> network = Microsoft.WindowsAPICodePack.Net.NetworkListManager.GetNetworks(NetworkConnectivityLevels.Connected).Where(p => p.IsConnectedToInternet).ToList();
            return network.Count > 0;
        }

        /// <summary>
        /// 查找元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static T FindVisualChild<T>(this DependencyObject obj) where T : DependencyObject
        {
            if (obj != null)
            {
                // Depth-first, pre-order search: each child is tested, then its whole subtree is
                // searched before the next sibling, so the first match in that order is returned;
                // null means none exists below obj, and obj itself is never tested.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    var child = VisualTreeHelper.GetChild(obj, i);
                    if (child != null && child is T)
                    {
                        return (T)child;
                    }
                    else
                    {
                        T childOfChild = FindVisualChild<T>(child);
                        if (childOfChild != null)
                            return childOfChild;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// 获取父级元素检查是否为Popup
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool FindVisualParentPopup(DependencyObject obj)
        {
            bool flag = false;
            if (obj != null)
            {
                var parentChild = VisualTreeHelper.GetParent(obj);
                if (parentChild != null)
                {
                    // The parent is matched by its string form, so only a parent whose ToString
                    // returns exactly that type name counts; the walk repeats upward until it
                    // reaches that root or a null parent.
                    if (parentChild.ToString() == "System.Windows.Controls.Primitives.PopupRoot")
                    {
                        return true;
                    }
                    else
                    {
                        flag = FindVisualParentPopup(parentChild);
                    }
                }
            }

            return flag;
        }

        /// <summary>
        /// 计算图片大小
        /// </summary>
        /// <param name="photo_size"></param>
        /// <returns></returns>
        public static string GetImgSize(int photo_size)
        {
            // Worked example: 500 gives "500B", 2048 gives "2.00KB", and 2048000 gives 2048000 /
            // 1024 / 1000 = "2.00MB". The KB branch ends at 1024000, where the MB formula yields
            // exactly 1.00.
            if (photo_size < 1024)
            {
                return photo_size.ToString() + "B";
            }
            else if (photo_size < 1024000)
            {
                return (photo_size / 1024.0).ToString("f2") + "KB";
            }
            else
            {
                return (photo_size / 1024.0 / 1000.0).ToString("f2") + "MB";
            }
        }

        /// <summary>
        /// 检查程序是否以UWP方式运行
        /// </summary>
        /// <returns></returns>
        public static bool IsRunningAsUWP()
        {
            bool isRunningAsUWP;
            try
            {
                var length = 0u;
                // A zero-length buffer makes a packaged process get 0x7A, the Win32
                // insufficient-buffer code, so that result means the process has a package
                // identity; an unpackaged process gets a different error code.
                isRunningAsUWP = Utils.GetCurrentPackageFullName(ref length, null) == 0x7A;
            }
            catch (EntryPointNotFoundException)
            {
                // Thrown where kernel32 lacks this export, which is taken as not packaged.
                isRunningAsUWP = false;
            }
            if (isRunningAsUWP)
            {
                // Every call that finds a package identity also runs ShutCutUtils.DeleteShutCut
                // for both application names, so this is not a pure query.
                ShutCutUtils.DeleteShutCut("", "搜图神器");
                ShutCutUtils.DeleteShutCut("", "SearchPictureTool");
            }
            return isRunningAsUWP;
        }

        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <returns></returns>
        public static async Task<long> GetNowTimeStamp()
        {
            // The server time is preferred; a result of zero or below falls back to the local
            // clock. Either way App.appTimeStamp is overwritten with the returned value.
            var timestampfromapi = await Communicator.GetTimeStamp();
            if (timestampfromapi <= 0)
            {
                //给个本地时间戳
                DateTime localZero = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                // The epoch is converted to local time so that subtracting it from local
                // DateTime.Now gives milliseconds since the Unix epoch.
                long localtimestamp = (long)(DateTime.Now - localZero).TotalMilliseconds;
                return App.appTimeStamp = localtimestamp;
            }
            else
            {
                App.appTimeStamp = timestampfromapi;
                return timestampfromapi;
            }
        }

        public static long GetLocalNowTimeStamp()
        {
            // Same local-clock calculation as the fallback in GetNowTimeStamp, without touching
            // App.appTimeStamp.
            DateTime localZero = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            long localtimestamp = (long)(DateTime.Now - localZero).TotalMilliseconds;
            return localtimestamp;
        }

        public static long GetHeaderCalculateTimestamp()
        {
            var localtimestamp = Utils.GetLocalNowTimeStamp() / 1000;
            // Keeps the whole seconds and replaces the millisecond part with (seconds XOR 334) %
            // 1000. For 1000 seconds: 1000 XOR 334 = 678, so the result is 1000678.
            return localtimestamp * 1000 + ((localtimestamp ^ 334) % 1000);
        }

        /// <summary>
        /// 时间戳转换成时间
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static DateTime TimeStampToDateTime(string timeStamp)
        {
            DateTime zeroDateTime = new DateTime(1970, 1, 1);
            // The string is padded to 17 digits and read as 100-nanosecond ticks: a 13-digit
            // millisecond value gets four zeros and any other non-17-digit value gets seven, which
            // suits 10-digit seconds. Example: "1600000000" becomes 16000000000000000 ticks, i.e.
            // 1600000000 seconds after the epoch.
            long longStamp = long.Parse(timeStamp.Length == 17 ? timeStamp : timeStamp + (timeStamp.Length == 13 ? "0000" : "0000000"));
            TimeSpan span = new TimeSpan(longStamp);
            // The epoch has Unspecified kind, which ToLocalTime treats as UTC before shifting to
            // the local zone.
            return zeroDateTime.Add(span).ToLocalTime();
        }

        /// <summary>
        /// 时间戳转换成时间
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static DateTime TimeStampToDateTime(long timeStamp)
        {
            // Same padding rule as the string overload, applied to the decimal digits of the
            // number; a minus sign counts toward the length.
            var timeStampStr = timeStamp.ToString();
            DateTime zeroDateTime = new DateTime(1970, 1, 1);
            long longStamp = long.Parse(timeStampStr.Length == 17 ? timeStampStr : timeStampStr + (timeStampStr.Length == 13 ? "0000" : "0000000"));
            TimeSpan span = new TimeSpan(longStamp);
            return zeroDateTime.Add(span).ToLocalTime();
        }

        /// <summary>
        /// 检查应用是否正在运行会员状态
        /// </summary>
        /// <returns></returns>
        public static bool NomalCheckVip()
        {
            // Offline (local) mode always counts as VIP; online mode needs a logged-in view model
            // with IsVipRunning set, and any exception while reading it gives false.
            if (!SettingHelper.isLoginOnLine)
            {
                return true;
            }//如果是本地模式则直接返回true
            try
            {
                if (View.MainWindow.loginSuccessfulViewModel != null && View.MainWindow.loginSuccessfulViewModel.IsLogin && View.MainWindow.loginSuccessfulViewModel.IsVipRunning)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// 根据图片url获取bitmap格式图片
        /// </summary>
        /// <param name="path"></param>
        /// <param name="isScroll"></param>
        /// <param name="vm"></param>
        /// <param name="scrollWidth"></param>
        /// <returns></returns>
        public static BitmapImage GetImgBitmapImage(string path, bool isScroll = true, SearchResultListViewModel vm = null, int scrollWidth = 270)
        {
            try
            {
                // Thumbnail URLs for the host handled by ReplaceDuitangThumbUrl are rewritten
                // before loading; other URLs pass through unchanged.
                path = ReplaceDuitangThumbUrl(path);
                BitmapImage image2 = new BitmapImage();
                image2.BeginInit();
                image2.UriSource = new System.Uri(path);
                if (isScroll)
                {
                    // Only the decode width is set, so WPF scales the height to keep the aspect
                    // ratio; a 1080×720 source with the default 270 decodes to 270×180.
                    image2.DecodePixelWidth = scrollWidth;
                }
                image2.CacheOption = BitmapCacheOption.Default;
                image2.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                // The handler is attached before EndInit so a download finishing during
                // initialization is not missed; when a view model is supplied, its Method is
                // called once the image has downloaded.
                image2.DownloadCompleted += delegate (object s, System.EventArgs e)
                {
                    if (vm == null)
                    {
                        return;
                    }
                    vm.Method();
                };
                image2.EndInit();
                return image2;
            }
            catch
            {
                // An invalid URI or any other failure during setup returns null, so callers must
                // handle a missing image.
                return null;
            }
        }

        public static string FormatTitle(string title)
        {
            // Removes opening and closing tags made only of word characters, so "<em>cat</em>"
            // becomes "cat"; a tag with attributes, like "<b class=x>", contains a space and is
            // left in place.
            string text = @"</{0,1}\w*>";
            return Regex.Replace(title, text, "");
        }

        public static string GetResource(string strId)
        {
            // FindResource throws when the key is missing; otherwise the string form of whatever
            // is stored is returned.
            return Application.Current.FindResource(strId).ToString();
        }

        public static object GetResourceObj(string strId)
        {
            return Application.Current.FindResource(strId);
        }

        public static DrawingImage GetDrawingImageResource(string strId)
        {
            // The cast throws if the resource under that key is not a DrawingImage.
            return (DrawingImage)Application.Current.FindResource(strId);
        }

        /// <summary>
        /// 注意:名字不可用以Acquire_开头.因为本程序认为Acquire_是登录的跟踪事件
        /// </summary>
        /// <param name="name"></param>
        /// <param name="properties"></param>
        public static void SendAnalyticsTrackEventToAppcenter(string name, IDictionary<string, string> properties = null)
        {
        }

        /// <summary>
        /// 越界上传用户大致位置
        /// </summary>
        public static async void SendUserLocation()
        {
            // async void: nothing awaits this, so the outer catch is what keeps a failed request
            // or parse from escaping; any failure drops the whole report.
            try
            {
                // The public address comes from the app's own endpoint, with a second endpoint
                // tried only when the first returns nothing.
                var ip = await NetWork.getHttpWebRequest(App.appserverapi.REALIP_API, "", "text/plain");
                if (string.IsNullOrEmpty(ip))
                {
                    ip = await NetWork.getHttpWebRequest("https://api.bmobcloud.com/ip", "", "text/plain");
                }
                List<string> rkeyList = new List<string>();
                rkeyList.Add("Country");
                rkeyList.Add("Province");
                rkeyList.Add("City");
                rkeyList.Add("Company ");
                rkeyList.Add("ISP");
                Dictionary<string, string> locationDictionary = new Dictionary<string, string>();
                // The address is appended to the geolocation lookup path and the JSON reply is
                // read into IPApiModel; the language parameter sets the language of the place
                // names.
                var locationJObject = await NetWork.getHttpWebRequest("http://ip-api.com/json/" + ip + "?lang=zh-CN", "", "text/plain");
                var location = JsonConvert.DeserializeObject<Model.IPApiModel>(locationJObject);
                if (location != null)
                {
                    locationDictionary.Add("Country", location.country);
                    locationDictionary.Add("Province", location.regionName);
                    locationDictionary.Add("City", location.city);
                    locationDictionary.Add("ISP", location.isp);
                    // The inner catch keeps a bad or missing AS field from discarding the location
                    // already gathered; "AS Raw" is added before the regex runs, so it can be
                    // present while "AS" is not.
                    try
                    {
                        locationDictionary.Add("AS Raw", location._as);
                        // Takes up to six digits or dots directly following "AS": "AS12345 Example
                        // Net" yields "12345".
                        var m1 = Regex.Match(location._as, @"(?<=AS)[\d\.]{1,6}");
                        locationDictionary.Add("AS", m1.ToString());
                    }
                    catch (Exception)
                    {
                    }

                    // The ISP is also stored on Resource.Appl for other parts of the app.
                    Resource.Appl.ISP = location.isp;
                }
                var zxinccheckjson_str = await NetWork.getHttpWebRequest("https://v4.ip.zxinc.org/info.php?type=json", "", "text/plain");
                var zxinccheckjson = JsonConvert.DeserializeObject<Model.ZxincIPApiModel>(zxinccheckjson_str);
                // The second lookup is used only when it parses and reports code 0; its local and
                // country fields go into the zxinc_ISP and zxinc_City keys respectively.
                if (zxinccheckjson != null && zxinccheckjson.code == 0)
                {
                    locationDictionary.Add("zxinc_ISP", zxinccheckjson.data.local);
                    locationDictionary.Add("zxinc_City", zxinccheckjson.data.country);
                }
                // Dictionary.Add throws on a duplicate key, so the text-page lookup runs only when
                // the first lookup gave no ISP; it then takes the first carrier name from the
                // fixed list in the regex, or the fixed "other" label.
                if (!locationDictionary.ContainsKey("ISP"))
                {
                    var ispInfo = await NetWork.getHttpWebRequest("http://myip.ipip.net/", "", "text/plain");
                    //正则表达式得到运营商
                    var ss = Regex.Matches(ispInfo, @"(电信|联通|移动|华数|鹏博士|长城)");
                    if (ss.Count != 0)
                    {
                        locationDictionary.Add("ISP", ss[0].Value);
                        Resource.Appl.ISP = ss[0].Value;
                    }
                    else
                    {
                        locationDictionary.Add("ISP", "其它");
                        Resource.Appl.ISP = "其它";
                    }
                }
                SendAnalyticsTrackEventToAppcenter("Location", locationDictionary);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Sums file lengths recursively; a missing directory contributes 0, while an access error
        /// in GetFiles or GetDirectories propagates to the caller.
        /// </summary>
        public static long GetDirectoryLength(string dirPath)
        {
            //判断给定的路径是否存在,如果不存在则退出
            if (!Directory.Exists(dirPath)) return 0;
            long len = 0;
            //定义一个DirectoryInfo对象
            DirectoryInfo di = new DirectoryInfo(dirPath);
            //通过GetFiles方法,获取di目录中的所有文件的大小
            foreach (FileInfo fi in di.GetFiles())
            {
                len += fi.Length;
            }
            //获取di中所有的文件夹,并存到一个新的对象数组中,以进行递归
            DirectoryInfo[] dis = di.GetDirectories();
            if (dis.Length > 0)
            {
                for (int i = 0; i < dis.Length; i++)
                {
                    len += GetDirectoryLength(dis[i].FullName);
                }
            }
            return len;
        }

        public static string CacheSizeConverter(long size)
        {
            // Uses 1024-based steps throughout: 1536 gives "1.50KB", 1048576 gives "1.00MB",
            // 3221225472 gives "3.00GB".
            if (size < 1024)
            {
                return size.ToString() + "B";
            }
            else if (size < 1048576)
            {
                return (size / 1024.0).ToString("f2") + "KB";
            }
            else if (size < 1024 * 1024 * 1024)
            {
                return (size / 1024.0 / 1024.0).ToString("f2") + "MB";
            }
            else
            {
                return (size / 1024.0 / 1024.0 / 1024.0).ToString("f2") + "GB";
            }
        }

        /// <summary>
        /// Downloads synchronously and returns an independent Bitmap copy; network or decoding
        /// errors are not caught here.
        /// </summary>
        public static System.Drawing.Bitmap GetPicture(string Url)
        {
            System.Drawing.Image img = null;
            WebRequest webRequest = WebRequest.Create(Url);
            // This download is synchronous and blocks the calling thread.
            // The image needs its stream for as long as it lives, so a copy is returned.
            using (Stream stream = webRequest.GetResponse().GetResponseStream())
            using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
            {
                img = new System.Drawing.Bitmap(image);
                stream.Close();
            }

            return (System.Drawing.Bitmap)img;
        }

        public static string GetIcon(string index)
        {
            // The resource must be a Shapes.Path; for any other type the as-cast yields null and
            // the Data access throws. The result is the geometry's string form.
            return (Application.Current.FindResource(index) as System.Windows.Shapes.Path).Data.ToString();
        }

        public static string GetFileName(string real_photo_path, bool IsGIF)
        {
            // Encoded slashes and question marks are decoded first, then everything from the first
            // '&' and then the first '?' is cut and the last path segment kept:
            // "img/photo.png?w=1&h=2" gives "photo.png".
            var file_real_name = real_photo_path.Replace(@"%2F", "/").Replace(@"%3F", "?").Split('&').First().Split('?').First().Split('/').Last();
            // A name with no dot gets an extension by the flag: "img/abc" with IsGIF true gives
            // "abc.gif", otherwise "abc.jpg".
            if (file_real_name.IndexOf('.') == -1)
            {
                file_real_name += IsGIF ? ".gif" : ".jpg";
            }
            return file_real_name;
        }

        public static string GetVersion()
        {
            // The manifest is looked for one folder above the application base directory.
            var xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory + "../", "AppxManifest.xml");
            string version;
            if (Resource.Appl.IsUWP)
            {
                try
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.Load(xmlPath);
                    XmlNodeList pack = xmlDocument.GetElementsByTagName("Package");
                    // Reads the Version attribute of the first child node of the first Package
                    // element; any missing node or attribute throws and falls back to the assembly
                    // version.
                    version = pack.Item(0).ChildNodes[0].Attributes["Version"].Value;
                }
                catch (Exception)
                {
                    version = Application.ResourceAssembly.GetName().Version.ToString();
                }
            }
            else
            {
                // Unpackaged builds skip the manifest and report the assembly version.
                return Application.ResourceAssembly.GetName().Version.ToString();
            }
            return version;
        }


        public static string GetVersionWidthChannel()
        {
            var xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory + "../", "AppxManifest.xml");
            string version;
            if (Resource.Appl.IsUWP)
            {
                try
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.Load(xmlPath);
                    XmlNodeList pack = xmlDocument.GetElementsByTagName("Package");
                    version = pack.Item(0).ChildNodes[0].Attributes["Version"].Value + " UWP";
                }
                catch (Exception)
                {
                    version = Application.ResourceAssembly.GetName().Version.ToString() + " UWP";
                }
            }
            else
            {
                return Application.ResourceAssembly.GetName().Version.ToString() + " EXE";
            }
            return version;
        }

        /// <summary>
        /// Probes for the core executable beside the base directory and then in parent-level
        /// folders; the DLL path always moves with the executable, so both versions come from one
        /// folder. If no candidate exists, the last one is still used.
        /// </summary>
        public static string GetLiveEngineVersion()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            var corepath = Path.Combine(path + "LiveWallpaper_Core_2", "LiveWallpaper_Core.exe");
            var dllpath = Path.Combine(path + "LiveWallpaper_Core_2", "LiveWallpaperEngineAPI_2.5.dll");
            if (!File.Exists(corepath))
            {
                corepath = Path.Combine(path + "../LiveWallpaper_Core_2", "LiveWallpaper_Core.exe");
                dllpath = Path.Combine(path + "../LiveWallpaper_Core_2", "LiveWallpaperEngineAPI_2.5.dll");
            }
            if (!File.Exists(corepath))
            {
                corepath = Path.Combine(path + "../LiveWallpaper_Core", "LiveWallpaper_Core.exe");
                dllpath = Path.Combine(path + "../LiveWallpaper_Core", "LiveWallpaperEngineAPI_2.5.dll");
            }
            if (!File.Exists(corepath))
            {
                corepath = Path.Combine(path + "../LiveWallpaper_Core", "LiveWallpaper_Core.exe");
                dllpath = Path.Combine(path + "../LiveWallpaper_Core", "LiveWallpaperEngineAPI_2.5.dll");
            }
            // GetVersionInfo throws FileNotFoundException for a missing file, which this method
            // does not catch.
            System.Diagnostics.FileVersionInfo Core = System.Diagnostics.FileVersionInfo.GetVersionInfo(corepath);
            System.Diagnostics.FileVersionInfo Dll = System.Diagnostics.FileVersionInfo.GetVersionInfo(dllpath);
            // Output form: "<core FileVersion>[DLL <dll FileVersion>]".
            return Core.FileVersion + "[DLL " + Dll.FileVersion + "]";
        }

        /// <summary>
        /// Looks beside the base directory first, then in the sibling widget folder; a missing file
        /// throws from GetVersionInfo, otherwise the product version is returned.
        /// </summary>
        public static string GetWidgetEngineVersion()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            var corepath = Path.Combine(path, "DesktopWidget.exe");
            if (!File.Exists(corepath))
            {
                corepath = Path.Combine(path + "../DesktopWidget_WPF", "DesktopWidget.exe");
            }
            System.Diagnostics.FileVersionInfo Core = System.Diagnostics.FileVersionInfo.GetVersionInfo(corepath);
            return Core.ProductVersion;
        }

        /// <summary>
        /// 获取数字形式的版本号
        /// </summary>
        /// <returns></returns>
        public static string GetNumVersion()
        {
            var version = GetVersion();
            StringBuilder numVerbuilder = new StringBuilder();
            var versionPrefixArr = version.Split('.');
            foreach (var item in versionPrefixArr)
            {
                numVerbuilder.Append(item.Length == 1 ? "0" + item : item);
            }
            return numVerbuilder.ToString();
        }

        /// <summary>
        /// 获取token
        /// </summary>
        /// <returns></returns>
        public static string GetToken()
        {
            try
            {
                // No token exists until the main window and its login view model are created; each
                // missing piece and any exception yield an empty string.
                if (App._MainWindow == null)
                {
                    return string.Empty;
                }
                if (SearchPictureTool_WPF.View.MainWindow.loginSuccessfulViewModel != null)
                {
                    return SearchPictureTool_WPF.View.MainWindow.loginSuccessfulViewModel.Token;
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// async void, so callers cannot await it or observe a failure; isNeedToast controls
        /// whether "up to date" feedback is shown when no dialog appears.
        /// </summary>
        public static async void CheckAppUpdate(bool isNeedToast)
        {
            var checkUpdateModel = await Communicator.CheckUpdate();
            if (checkUpdateModel != null && checkUpdateModel.code == 200 && checkUpdateModel.data != null)
            {
                // && binds tighter than ||, so the dialog always opens for the unpackaged build
                // and, for the packaged build, only when pageDownloadUrl holds "true" in any
                // letter case.
                if (Resource.Appl.IsUWP && checkUpdateModel.data.pageDownloadUrl.ToLower() == "true" || !Resource.Appl.IsUWP)
                {
                    // ShowDialog blocks until the update dialog closes.
                    Window dialog = new View.CheckUpdateDialog(new CheckUpdateViewModel(checkUpdateModel.data));
                    _ = dialog.ShowDialog();
                }
                else if (isNeedToast)
                {
                    SendToast(GetResource("Version_Is_Lasted"));
                }
            }
            else if (isNeedToast)
            {
                SendToast(GetResource("Version_Is_Lasted"));
            }
        }

        public static string GetOSVersion()
        {
            try
            {
                // Takes the Caption of the first operating-system instance; "Unknown" means the
                // query returned none, while an empty string means the query failed.
                var name = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem").Get()
                                                       .OfType<ManagementObject>()
                                                       .Select(x => x.GetPropertyValue("Caption")).FirstOrDefault();
                return name != null ? name.ToString() : "Unknown";
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 将ImageSource转换成Bitmap
        /// </summary>
        /// <param name="imageSource"></param>
        /// <returns></returns>
        public static Bitmap ConvertImageSourceToBitmap(ImageSource imageSource)
        {
            // The cast requires a BitmapSource, so a DrawingImage or other non-bitmap ImageSource
            // throws here.
            var bitmapsource = new FormatConvertedBitmap((BitmapSource)imageSource, PixelFormats.Pbgra32, null, 0);

            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(
              bitmapsource.PixelWidth,
              bitmapsource.PixelHeight,
              System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            var data = bmp.LockBits(
                new System.Drawing.Rectangle(System.Drawing.Point.Empty, bmp.Size),
                System.Drawing.Imaging.ImageLockMode.WriteOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            // Pixels are copied byte for byte, so the source is converted above to 32-bit
            // premultiplied BGRA, the layout of Format32bppPArgb. Int32Rect.Empty copies the whole
            // image.
            bitmapsource.CopyPixels(
              System.Windows.Int32Rect.Empty,
              data.Scan0,
              data.Height * data.Stride,
              data.Stride);

            // Unlocking commits the copied pixels; the caller owns the returned Bitmap and must
            // dispose it.
            bmp.UnlockBits(data);

            return bmp;
        }

        /// <summary>
        /// Converts the provided image file into a Base64 encoded string.
        /// </summary>
        /// <param name="imagefile">
        /// A <see cref="System.String"/>
        /// Path to the image to convert to Base64.
        /// </param>
        /// <returns>
        /// A <see cref="System.String"/>
        /// containing the Base64 encoded image.
        /// </returns>
        public static string GetBase64FromImage(string imagefile)
        {
            // An unreadable or non-image file yields an empty string.
            string base64String = "";
            try
            {
                using Bitmap bmp = new Bitmap(imagefile);
                MemoryStream ms = new MemoryStream();
                // The image is re-encoded as JPEG, so the Base64 text holds JPEG bytes even for a
                // PNG or GIF source, and transparency is not kept.
                bmp.Save(ms, ImageFormat.Jpeg);
                byte[] arr = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(arr, 0, (int)ms.Length);
                ms.Close();
                base64String = Convert.ToBase64String(arr);
            }
            catch (System.Exception)
            {
                //通常情况下不会抛出异常
            }
            return base64String;
        }

        public static string Image2JPG(string sFile_FullPath)
        {
            // Because of the using declaration, the source image stays open until the method
            // returns, so the source file is held for that time.
            try
            {
                using Image input_img = System.Drawing.Image.FromFile(sFile_FullPath);
                // Every '.' in the file name is removed before .jpg is appended; the folder is kept.
                // Example: "C:\pics.2\a.png" becomes "C:\pics.2\apng.jpg", written beside the source.
                string output_img_filename = Path.Combine(Path.GetDirectoryName(sFile_FullPath), Path.GetFileName(sFile_FullPath).Replace(".", "")) + ".jpg";

                using (Bitmap bitmap = new Bitmap(input_img.Width, input_img.Height))
                {
                    // Copying the source DPI keeps DrawImageUnscaled at one-to-one pixels, since
                    // that call draws at the image's physical size.
                    bitmap.SetResolution(input_img.HorizontalResolution, input_img.VerticalResolution);

                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        // Supply a solid background color in case the 
                        // source image has transparent areas.
                        graphics.Clear(System.Drawing.Color.White);

                        // Redraw the source image into the output bitmap.
                        graphics.DrawImageUnscaled(input_img, 0, 0);
                    }

                    // The JPEG is written beside the source; any failure, such as an unreadable
                    // image, returns an empty string instead.
                    bitmap.Save(output_img_filename, ImageFormat.Jpeg);
                    return output_img_filename;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 根据枚举类型获取枚举的描述
        /// </summary>
        /// <param name="enumType">枚举类型</param>
        /// <returns>返回一个Dictionary只包含有描述的枚举</returns>
        public static Dictionary<string, string> GetEnumDescriptionDict(Type enumType)
        {
            var enumFieldDict = new Dictionary<string, string>();
            // For an enum, GetFields returns the public static member fields plus the instance
            // field holding the value; the IsEnum check keeps only the members.
            System.Reflection.FieldInfo[] fieldInfo = enumType.GetFields();
            foreach (System.Reflection.FieldInfo field in fieldInfo)
            {
                if (field.FieldType.IsEnum)
                {
                    List<object> descriptList = field.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).ToList();
                    // Each member must carry a DescriptionAttribute; one without it makes
                    // descriptList[0] throw, so no dictionary is returned at all.
                    enumFieldDict.Add(field.Name, ((System.ComponentModel.DescriptionAttribute)descriptList[0]).Description);
                }
            }
            return enumFieldDict;
        }

        public static string ReplaceDuitangThumbUrl(string url)
        {
            // Inserted before the extension to request the thumbnail variant.
            var targetStr = ".thumb.300_0.";

            if (string.IsNullOrWhiteSpace(url))
            {
                return url;
            }
            try
            {
                var uri = new Uri(url);
                // Only URLs on the one host named here are rewritten; others, and URLs already
                // containing the thumbnail marker, return unchanged. The extension test looks
                // anywhere in the URL, not only at the end.
                if (uri.Host.Contains("c-ssl.duitang.com"))
                {
                    if (!url.Contains("thumb.300_0"))
                    {
                        if (url.Contains(".jpeg") || url.Contains(".jpg") || url.Contains(".png") || url.Contains(".gif"))
                        {
                            //find lastindexof . to split
                            var indexNumber = url.LastIndexOf('.');
                            if (indexNumber != -1)
                            {
                                // Split at the last dot: ".../x/abc.jpg" gives head ".../x/abc"
                                // and tail "jpg", producing ".../x/abc.thumb.300_0.jpg".
                                var head = url.Substring(0, indexNumber);
                                var tail = url.Substring(indexNumber + 1, url.Length - indexNumber - 1);
                                var urlResult = head + targetStr + tail;
                                // When this Resource.Appl flag is set, the host is also swapped
                                // for the alternate one in the replacement string.
                                if (Resource.Appl.duitang_cdn_Prefix)
                                {
                                    urlResult = urlResult.Replace("c-ssl.duitang.com", "c-ssl.dtstatic.com");
                                }
                                return urlResult;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // A URL that cannot be parsed as a Uri reaches here unchanged through the empty catch.
            return url;

        }

        public static bool GetDebugEnvironment()
        {

            // Reads the user-level STSQ environment variable; only the value "DEBUG", in any
            // letter case, turns debug mode on.
            if (System.Environment.GetEnvironmentVariable("STSQ", System.EnvironmentVariableTarget.User) == null)
            {
                return false;
            }
            else
            {
                if (System.Environment.GetEnvironmentVariable("STSQ", System.EnvironmentVariableTarget.User).ToUpper() == "DEBUG")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public static string GetDevDomain(string key)
        {
            // Reads the named user-level environment variable, returning an empty string when it
            // is not set.
            if (System.Environment.GetEnvironmentVariable(key, System.EnvironmentVariableTarget.User) != null)
            {
                return System.Environment.GetEnvironmentVariable(key, System.EnvironmentVariableTarget.User);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取系统版本名称
        /// </summary>
        /// <returns></returns>
        public async static Task<string> GetSystemVersionName(bool isNeedLineBreak = false)
        {
            // The registry and WMI queries run on a thread-pool thread so the caller's thread is
            // not blocked; any exception in the body gives an empty string.
            return await Task.Run(async () =>
            {
                try
                {
                    //使用winbrand获取系统名称
                    string winname = string.Empty;
                    try
                    {
                        winname = Utils.BrandingFormatString("%WINDOWS_LONG%");
                    }
                    catch (Exception)
                    {
                        //Win7 需要回退
                    }

                    // An empty branding result, including one left by the caught exception, falls
                    // back to the ProductName registry value.
                    if (string.IsNullOrEmpty(winname))
                    {
                        winname = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Windows NT\CurrentVersion", "ProductName", null);
                    }

                    // Absent registry values come back null and appear as empty text in the
                    // output.
                    var ReleaseT = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Windows NT\CurrentVersion", "DisplayVersion", null);
                    var BuildVersion = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Windows NT\CurrentVersion", "CurrentBuildNumber", null);
                    var ARCH = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Session Manager\Environment", "PROCESSOR_ARCHITECTURE", null);
                    #region 内存检测
                    var Capacity = Utils.GetTotalPhysicalMemory();
                    var Available = Utils.GetAvailablePhysicalMemory();
                    // Both memory readers return -1 on failure, so Used is only meaningful when
                    // both succeed.
                    var Used = Capacity - Available;
                    #endregion
                    #region CPU检测
                    var cpu = Utils.GetCPUInfo();
                    #endregion

                    string osInfo;
                    if (isNeedLineBreak)
                    {
                        // Example with isNeedLineBreak true: "<name> <build> (<release>)
                        // <arch>\n<cpu> 3.50GB/8.00GB", where both sizes are 1024-based gigabytes.
                        osInfo = $"{winname} {BuildVersion} ({ReleaseT}) {ARCH}\n{cpu} {Utils.ToFileFormat(Used, FileSizeUnit.GB).ToString("0.00GB")}/{Utils.ToFileFormat(Capacity, FileSizeUnit.GB).ToString("0.00GB")}";
                    }
                    else
                    {
                        osInfo = $"{winname} {BuildVersion} ({ReleaseT}) {ARCH} {cpu} {Utils.ToFileFormat(Used, FileSizeUnit.GB).ToString("0.00GB")}/{Utils.ToFileFormat(Capacity, FileSizeUnit.GB).ToString("0.00GB")}";
                    }
                    return osInfo;

                }
                catch (Exception)
                {
                    return string.Empty;
                }
            });
        }

        #region 处理器
        public static string GetCPUInfo()
        {
            string cpuName = string.Empty;
            try
            {
                // Each processor instance overwrites cpuName, so with several processors the last
                // one's name is returned; a failure leaves an empty string.
                var wmi = new ManagementClass("Win32_Processor");
                foreach (ManagementObject mo in wmi.GetInstances())
                {
                    cpuName = mo.Properties["Name"].Value.ToString();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return cpuName;
        }

        public static long GetTotalPhysicalMemory()
        {
            long totalPhysicalMemory = 0;
            try
            {
                var wmi = new ManagementClass("Win32_PhysicalMemory");
                foreach (ManagementObject mo in wmi.GetInstances())
                {
                    // Adds the Capacity in bytes of every installed memory module: two
                    // 4294967296-byte modules give 8589934592. Any failure, even after some
                    // modules were counted, returns -1.
                    totalPhysicalMemory += long.Parse(mo.Properties["Capacity"].Value.ToString());
                }
            }
            catch (Exception e)
            {
                totalPhysicalMemory = -1;
                Console.WriteLine(e.Message);
            }
            return totalPhysicalMemory;
        }

        public static long GetAvailablePhysicalMemory()
        {
            long totalPhysicalMemory = 0;
            try
            {
                var wmi = new ManagementClass("Win32_PerfFormattedData_PerfOS_Memory");
                foreach (ManagementObject mo in wmi.GetInstances())
                {
                    // Sums AvailableBytes over the instances returned; a failure returns -1.
                    totalPhysicalMemory += long.Parse(mo.Properties["AvailableBytes"].Value.ToString());
                }
            }
            catch (Exception e)
            {
                totalPhysicalMemory = -1;
                Console.WriteLine(e.Message);
            }
            return totalPhysicalMemory;
        }

        /// <summary>  
        /// 转换函数  
        /// </summary>  
        /// <param name="filesize">文件大小</param>
        /// <param name="targetUnit">转换单位类型</param>  
        /// <returns>实际单位大小</returns>  
        public static double ToFileFormat(long filesize, FileSizeUnit targetUnit = FileSizeUnit.MB)
        {
            double _tJSize = -1;
            // Divides by 1024 once per step: 8589934592 bytes to GB is 8589934592 / 1024³ = 8.0.
            switch (targetUnit)
            {
                case FileSizeUnit.KB:
                    _tJSize = filesize / 1024.0;
                    break;
                case FileSizeUnit.MB:
                    _tJSize = filesize / 1024.0 / 1024.0;
                    break;
                case FileSizeUnit.GB:
                    _tJSize = filesize / 1024.0 / 1024.0 / 1024.0;
                    break;
                case FileSizeUnit.TB:
                    _tJSize = filesize / 1024.0 / 1024.0 / 1024.0 / 1024.0;
                    break;
                case FileSizeUnit.PB:
                    _tJSize = filesize / 1024.0 / 1024.0 / 1024.0 / 1024.0 / 1024.0;
                    break;
                // Any other unit value returns the byte count unchanged as a double.
                default:
                    _tJSize = filesize;
                    break;
            }
            return _tJSize;
        }
        #endregion
    }
}
