/*
 * Gathers static helpers for the screen saver: running work on a dispatcher, searching the WPF
 * visual tree, checking the network and the time, downloading and converting images, formatting
 * sizes, and reading resources, enum descriptions and user environment variables. The class keeps
 * no fields; the one outside value it sets is App.appTimeStamp, written by GetNowTimeStamp.
 * Timestamps count milliseconds since the Unix epoch, and TimeStampToDateTime accepts seconds,
 * milliseconds or 100-nanosecond ticks, telling them apart by digit count. MD5, GetBase64FromImage
 * and Image2JPG catch exceptions and return an empty string, while IsNetworkAvailable turns a
 * failed connectivity query into true.
 */
using Microsoft.WindowsAPICodePack.Net;
using ScreenSaver_WPF.General;
using ScreenSaver_WPF.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;


namespace ScreenSaver_WPF.Util
{
    /// <summary>
    /// Every member is static, so callers use the class without creating an instance.
    /// </summary>
    public class Utils
    {
        //开启另外一个线程执行,action 线程要执行的方法
        public static void RunOnUIThread(Dispatcher dispatcher, Action action)
        {
            // Each call starts a new thread, which calls Invoke and blocks only itself until the
            // action has run on the dispatcher's thread; the caller returns at once without
            // waiting for the action.
            Thread thread = new Thread(() =>
            {
                dispatcher.Invoke(DispatcherPriority.Normal, action);
            });
            thread.Start();
        }
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        /// <summary>
        /// 获得Guid
        /// </summary>
        /// <returns></returns>
        public static string GetGuid()
            {
                // Format "N" gives 32 hex digits without hyphens, and dropping the first 8 leaves
                // a 24-character string.
                string guid = Guid.NewGuid().ToString("N").Substring(8);
                return guid;
            }

        // 用api函数找到窗口
        [DllImportAttribute("user32.dll")]
        public static extern IntPtr FindWindow(string ClassName, string WindwosName);


        // 取得窗口焦点
        [DllImportAttribute("user32")]
        public static extern int SetForegroundWindow(IntPtr hwnd);

        /// <summary>  
        /// 获取当前应用程序的包full name  
        /// </summary>  
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        public static extern int GetCurrentPackageFullName(ref UInt32 packageFullNameLength, System.Text.StringBuilder packageFullName);


        //字符转MD5
        public static string MD5(string str)
        {

            try
            {
                var md5 = new MD5CryptoServiceProvider();
                var bytValue = System.Text.Encoding.UTF8.GetBytes(str);
                var bytHash = md5.ComputeHash(bytValue);
                md5.Clear();
                var sTemp = "";
                // Each of the 16 hash bytes becomes two uppercase hex digits, with PadLeft turning
                // byte 10 from "A" into "0A", so the result has 32 characters.
                for (var i = 0; i < bytHash.Length; i++)
                {
                    sTemp += bytHash[i].ToString("X").PadLeft(2, '0');
                }
                str = sTemp.ToUpper();
            }
            catch (Exception e)
            {
                // Hashing any string, even an empty one, yields 32 characters, so an empty result
                // here means the hash failed; a message box is shown first.
                str = string.Empty;
                MessageBox.Show(e.Message);
            }
            return str;
        }

        /// <summary>
        /// 获得文件大小
        /// </summary>
        /// <param name="sFullName"></param>
        /// <returns></returns>
        public static long GetFileSize(string sFullName)
        {
            long nFileLen = 0;
            // A missing file yields 0, the same value an empty file gives.
            if (File.Exists(sFullName))
            {
                nFileLen = new FileInfo(sFullName).Length;
            }
            return nFileLen;
        }
        /// <summary>
        /// 根据Key 找相对应的Resource
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static SolidColorBrush FindColorInResource(string key)
        {
            // The as cast gives null when the key resolves to something other than a
            // SolidColorBrush, and a missing key makes FindResource throw.
            return Application.Current.FindResource(key) as SolidColorBrush;
        }

        /// <summary>
        /// 是否有网络
        /// </summary>
        /// <returns></returns>
        public static bool IsNetworkAvailable()
        {
            // The adapter-level check runs first, so with no usable interface the result is false
            // without querying the Network List Manager.
            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                return false;

            try
            {
                return CheckNet(); // 调用一下网络看看是否是有效的
            }
            catch (Exception e)
            {
                // A throwing connectivity query comes after the adapter check has passed, so the
                // network is then reported as available.
                return true;
            }
        }



        private static bool CheckNet()
        {
            return CheckNetCollection();
        }


        public static bool CheckNetCollection()
        {
            // Keeps only networks in the connected state that also report internet access, and
            // returns true when at least one remains.
            NetworkCollection networks = NetworkListManager.GetNetworks(NetworkConnectivityLevels.Connected);
            List<Network> networkLists = networks.Where(p => p.IsConnectedToInternet).ToList();
            return networkLists.Count > 0;
        }

        /// <summary>
        /// 查找VisualChild
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            if (obj != null)
            {
                // The search is depth-first and pre-order: each child is tested before its own
                // descendants, so a match deep inside one child's subtree wins over later
                // siblings. The result is null when obj is null or nothing matches.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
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
        /// 查找是否是包含在弹出框中
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool FindVisualParentPopup(DependencyObject obj)
        {
            bool IsPopup = false;

            if (obj != null)
            {

                DependencyObject child = VisualTreeHelper.GetParent(obj);

                // The parent's ToString text is compared with the PopupRoot type name, and obj
                // itself is never tested. Reaching the top, where GetParent returns null, ends the
                // recursion with false.
                if (child != null && child.ToString() == "System.Windows.Controls.Primitives.PopupRoot")
                {
                    return true;
                }
                else
                {
                    IsPopup = FindVisualParentPopup(child);
                }
            }
            return IsPopup;
        }

        /// <summary>
        /// 格式化图片大小
        /// </summary>
        /// <param name="photo_size"></param>
        /// <returns></returns>
        public static string GetImgSize(int photo_size)
        {
            string size;
            // Values below 1024 are shown as bytes. The KB/MB cut-off is 1024*1000 = 1,024,000,
            // and MB divides by that same number, so 2048 gives "2.00KB" and 1,500,000 gives
            // "1.46MB".
            if (photo_size < 1024)
            {
                size = photo_size.ToString() + "B";
            }
            else if (photo_size < 1024 * 1000)
            {
                size = (photo_size / 1024.0000).ToString("f2") + "KB";
            }
            else
            {
                size = (photo_size / (1024 * 1000.00)).ToString("f2") + "MB";
            }
            return size;
        }

        /// <summary>
        /// 获取本地当前时间戳
        /// </summary>
        /// <returns></returns>
        public static long GetLocalNowTimeStamp()
        {
            // The epoch date has unspecified kind, which ToLocalTime treats as UTC. It is
            // therefore shifted to local clock time, and subtracting it from the local
            // DateTime.Now gives milliseconds since the Unix epoch.
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            //用当前时间 - 时间原点 = 总耗时
            long timestamp = (long)(DateTime.Now - startTime).TotalMilliseconds;
            return timestamp;
        }
        public static long GetHeaderCalculateTimestamp()
        {
            long nowTimeStamp = GetLocalNowTimeStamp();
            // Keeps the whole seconds and replaces the millisecond part with (seconds XOR 334) mod
            // 1000. For example, 1000 seconds gives 1000 XOR 334 = 678, so the result is
            // 1,000,678.
            long _nowTimeStamp = nowTimeStamp / 1000;
            return _nowTimeStamp * 1000 + ((_nowTimeStamp ^ 334) % 1000);
        }

        public static async Task<long> GetNowTimeStamp()
        {
            // A server value of zero or below is treated as unavailable, and the local millisecond
            // timestamp is used instead; either way the value is stored in App.appTimeStamp before
            // it is returned.
            long nowTimeStamp = await Communicator.GetTimeStamp();
            if (nowTimeStamp <= 0)
            {
                DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                //用当前时间 - 时间原点 = 总耗时
                long localTimestamp = (long)(DateTime.Now - startTime).TotalMilliseconds;
                App.appTimeStamp = localTimestamp;
                return localTimestamp;
            }

            App.appTimeStamp = nowTimeStamp;
            return nowTimeStamp;
        }

        /// <summary>
        /// 将时间戳转换为时间
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static DateTime TimeStampToDateTime(string timeStamp)
        {
            DateTime dateTimeStart = new DateTime(1970, 1, 1);
            // Widens the string to 100-nanosecond ticks. 17 characters are used as they are, 13
            // characters (milliseconds) get four zeros, and any other length is read as seconds
            // and gets seven; for example, "1000" becomes 10,000,000,000 ticks, 1000 seconds after
            // the epoch. Non-digit text makes long.Parse throw.
            long lTime = long.Parse(timeStamp.Length == 17 ? timeStamp : (timeStamp + (timeStamp.Length == 13 ? "0000" : "0000000")));
            TimeSpan toNow = new TimeSpan(lTime);

            // The start date has unspecified kind, so ToLocalTime treats the sum as UTC and
            // returns it as local time.
            return dateTimeStart.Add(toNow).ToLocalTime();
        }

        /// <summary>
        /// 将时间戳转换为时间
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static DateTime TimeStampToDateTime(long timeStamp)
        {
            // Goes through the string form so the digit-count rules above apply, which means a
            // 10-digit seconds value and a 13-digit milliseconds value both convert.
            return TimeStampToDateTime(timeStamp.ToString());
        }

        /// <summary>
        /// 格式化标题
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        public static string FormatTitle(string title)
        {
            // Removes tags made only of word characters with an optional leading slash, such as
            // "<b>", "</b>" and "<>". A tag with spaces or attributes, like "<a href=x>", does not
            // match and stays in the title.
            string pattern = "</{0,1}\\w*>";
            title = Regex.Replace(title, pattern, "");
            return title;
        }

        /// <summary>
        /// 获得图片
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public static string GetResource(string strId)
        {
            // Returns the ToString text of whatever the key resolves to; a missing key makes
            // FindResource throw.
            return Application.Current.FindResource(strId).ToString();
        }

        public static DrawingImage GetDrawingImageResource(string strId)
        {
            // The direct cast throws if the resource is not a DrawingImage.
            return (DrawingImage)Application.Current.FindResource(strId);
        }
        /// <summary>
        /// 缓存大小变换器
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public static string CacheSizeConverter(long size)
        {
            // Uses binary steps of 1024 at every level, so 1536 gives "1.50KB" and 3,221,225,472
            // gives "3.00GB".
            if (size < 1024)//1024
            {
                return size.ToString() + "B";
            }
            else if (size < 1048576)//1024*1024
            {
                return (size / 1024.0000).ToString("f2") + "KB";
            }
            else if (size < 1073741824)//1024*1024*1024
            {
                return (size / 1048576.00).ToString("f2") + "MB";
            }
            else
            {
                return (size / 1073741824.00).ToString("f2") + "GB";
            }
        }

        /// <summary>
        /// 下载图片
        /// </summary>
        /// <param name="Url"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap GetPicture(string Url)
        {
            WebRequest httpReq;      //Http请求  
            WebResponse httpRes;     //Http响应  
            // GetResponse blocks until the server answers and throws a WebException on failure, so
            // the whole download is synchronous on the calling thread.
            httpReq = WebRequest.Create(Url);//实例化Http请求  
            httpRes = httpReq.GetResponse();
            // The image needs its stream for as long as it lives, so a copy is returned.
            using (Stream responseStream = httpRes.GetResponseStream())
            using (System.Drawing.Image image = System.Drawing.Image.FromStream(responseStream))
            {
                return new System.Drawing.Bitmap(image);
            }
        }

        /// <summary>
        /// 获取ICON
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string GetIcon(string index)
        {
            // The resource is expected to be a Path, and the ToString text of its Data geometry is
            // returned. Any other resource type makes the as cast give null, and the member access
            // then throws.
            return (Application.Current.FindResource(index) as System.Windows.Shapes.Path).Data.ToString();
        }

        /// <summary>
        /// 通过图片路径获取文件名
        /// </summary>
        /// <param name="real_photo_path"></param>
        /// <param name="IsGIF"></param>
        /// <returns></returns>
        public static string GetFileName(string real_photo_path, bool IsGIF)
        {
            string[] path_arr = real_photo_path.Replace("%2F", "/").Replace("%3F", "?").Split('&').First().Split('?').First().Split('/');
            string fileName = path_arr.Last();
            // Only a name with no dot at all gets an extension: ".gif" when IsGIF is set, ".jpg"
            // otherwise.
            if (fileName.IndexOf('.') == -1)
            {
                fileName = fileName + (IsGIF ? ".gif" : ".jpg");
            }
            return fileName;
        }



        /// <summary>
        /// 将BitmapSource 转成 Bitmap
        /// </summary>
        /// <param name="imageSource"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap ConvertImageSourceToBitmap(ImageSource imageSource)
        {
            // The cast requires a BitmapSource, so another ImageSource, such as a DrawingImage,
            // throws InvalidCastException.
            var originalBitmap = new FormatConvertedBitmap((BitmapSource)imageSource, PixelFormats.Pbgra32, null, 0);
            //Image size of "Format32bppPArgb" doesn't match raw data size Exception.
            //http://stackoverflow.com/questions/15612667/image-size-of-format32bpppargb-doesnt-match-raw-data-size-exception 
            var bitmap = new Bitmap(originalBitmap.PixelWidth, originalBitmap.PixelHeight,
                System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            var bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            // The source is converted to Pbgra32 above, the layout of Format32bppPArgb, so
            // Int32Rect.Empty copies the whole image straight into the locked buffer of
            // Height*Stride bytes. UnlockBits must run before the bitmap is used.
            originalBitmap.CopyPixels(Int32Rect.Empty, bitmapData.Scan0, bitmapData.Height * bitmapData.Stride, bitmapData.Stride);
            bitmap.UnlockBits(bitmapData);
            return bitmap;
        }
        /// <summary>
        ///  图片转为32位base64字符串
        /// </summary>
        /// <param name="imagefile"></param>
        /// <returns></returns>
        public static string GetBase64FromImage(string imagefile)
        {
            string strbaser64 = "";
            try
            {
                using Bitmap bmp = new Bitmap(imagefile);
                MemoryStream ms = new MemoryStream();
                // The image is always re-encoded as JPEG, whatever the file's own format, and the
                // whole stream is read back into one array before Base64 encoding.
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                byte[] arr = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(arr, 0, (int)ms.Length);
                ms.Close();
                strbaser64 = Convert.ToBase64String(arr);
            }
            catch (Exception e)
            {
            }
            // Any failure, such as a missing or unreadable file, leaves the result as an empty
            // string.
            return strbaser64;
        }

        /// <summary>
        /// 将其他格式图片转为Jpg格式。 如：bmp，tiff，gif，png，jpga，jpeg
        /// </summary>
        /// <param name="sFile_FullPath">源文件完整地址</param>
        /// <returns>转为Jpg新图片地址</returns>
        public static string Image2JPG(string sFile_FullPath)
        {
            try
            {
                using System.Drawing.Image myOriginalImage = System.Drawing.Image.FromFile(sFile_FullPath);
                // Every '.' in the file name is removed before ".jpg" is appended, so "C:\a.1\b.png"
                // becomes "C:\a.1\bpng.jpg".
                string sFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(sFile_FullPath), System.IO.Path.GetFileName(sFile_FullPath).Replace(".", "")) + ".jpg";
                // The new bitmap takes the source's size and resolution, so drawing unscaled at
                // the origin covers it exactly. Filling with white first gives transparent areas a
                // white background, since JPEG stores no alpha.
                using (System.Drawing.Bitmap myNewBitmap = new System.Drawing.Bitmap(myOriginalImage.Width, myOriginalImage.Height))
                {
                    myNewBitmap.SetResolution(myOriginalImage.HorizontalResolution, myOriginalImage.VerticalResolution);
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(myNewBitmap))
                    {
                        g.Clear(System.Drawing.Color.White);
                        g.DrawImageUnscaled(myOriginalImage, 0, 0);
                    }
                    myNewBitmap.Save(sFilePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    return sFilePath;
                }
            }
            catch (Exception e)
            {
                // Any failure returns an empty string instead of a path.
                return string.Empty;
            }
        }

        /// <summary> 
        /// 获取枚举类子项描述信息 
        /// </summary> 
        /// <param name="enumType">枚举类子项描述信息</param> 
        public static Dictionary<string, string> GetEnumDescriptionDict(Type enumType)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            // GetFields also returns the enum's instance field that holds the underlying value,
            // and its type is not an enum; the IsEnum check skips it, keeping only the named
            // members.
            FieldInfo[] fields = enumType.GetFields();
            foreach (var field in fields)
            {
                if (!field.FieldType.IsEnum)
                    continue;
                var arr = field.GetCustomAttributes(typeof(DescriptionAttribute), false).ToList();
                // Every member must carry a DescriptionAttribute, because one without it leaves
                // arr empty and arr[0] throws. Keys are member names and values are the
                // description texts.
                dict.Add(field.Name, ((DescriptionAttribute)arr[0]).Description);
            }
            return dict;
        }

        /// <summary>
        /// 获得调试环境
        /// </summary>
        /// <returns></returns>
        public static bool GetDebugEnvironment()
        {
            // Reads the user-level variable STSQ and returns true only when it is set and equals
            // "DEBUG" ignoring case, so "debug" and "Debug" also count.
            if (Environment.GetEnvironmentVariable("STSQ", EnvironmentVariableTarget.User) == null)
            {
                return false;
            }
            else if (Environment.GetEnvironmentVariable("STSQ", EnvironmentVariableTarget.User).ToUpper() == "DEBUG")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取域名
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetDevDomain(string key)
        {
            // Reads the key from the user-level environment only; when it is not set the caller
            // gets an empty string, never null.
            if (Environment.GetEnvironmentVariable(key, EnvironmentVariableTarget.User) != null)
            {
                return Environment.GetEnvironmentVariable(key, EnvironmentVariableTarget.User);
            }
            else { return string.Empty; }

        }
    }
}
