/*
 * Installs and switches a screensaver for the current user. Init copies SCR.exe from the program
 * folder, or from a sibling ScreenSaver_WPF folder, into FolderPath.SCR as both SCR.scr and
 * SCR.exe, refreshing them when MD5 hashes differ. It then stores their short paths in static
 * fields and copies PrivilegesHelper.exe the same way. SetScreenSaveOn and SetScreenSaveOff write
 * the Control Panel\desktop values and notify Windows through SystemParametersInfo. When
 * Appl.IsUWP is true and the helper exists, they also launch the helper elevated.
 * PreviewScreenSave and SetScreenSaveOn read the short paths Init stores, so Init has to finish
 * first.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using SearchPictureTool_WPF.Resource;
using ScreenSaver_WPF.Util;
using System.Windows;

namespace SearchPictureTool_WPF.Util
{
    public class ScreenSaveUtils
    {
        #region 路径
        /// <summary>
        /// 屏保程序的位置
        /// </summary>
        public static string ScrProgramPath = FolderPath.SCR + @"\SCR.scr";
        /// <summary>
        /// SCR.scr and SCR.exe hold the same bytes from one source; the .scr copy is registered as
        /// the screensaver and the .exe copy is launched for preview.
        /// </summary>
        public static string ScrProgramEXEPath = FolderPath.SCR + @"\SCR.exe";

        /// <summary>
        /// 权限程序的位置
        /// </summary>
        public static string PrivilegesHelperProgramPath = FolderPath.SCR + @"\PrivilegesHelper.exe";

        /// <summary>
        /// 屏保程序短路径
        /// </summary>
        public static string ScrProgramShortPath = string.Empty;

        /// <summary>
        /// 屏保程序EXE短路径
        /// </summary>
        public static string ScrProgramEXEShortPath = string.Empty;

        /// <summary>
        /// 屏保源程序路径
        /// </summary>
        public static string ScrSourceProgramPath;
        #endregion

        /// <summary>
        /// 设置用的常数
        /// </summary>
        private const int MAX_PATH = 255; //缓冲区长度
        private const int SPI_SETSCREENSAVEACTIVE = 17; //激活屏幕保护，设为FALSE为禁止
        private const int SPI_SETSCREENSAVETIMEOUT = 15; //设置屏保时间
        private const int SPIF_SENDWININICHANGE = 0x0002;
        private const int SPIF_UPDATEINIFILE = 0x01;
        /// <summary>
        /// SPIF_SENDCHANGE equals SPIF_SENDWININICHANGE; OR-ing it with SPIF_UPDATEINIFILE both
        /// saves the setting and broadcasts the change.
        /// </summary>
        private const int SPIF_SENDCHANGE = SPIF_SENDWININICHANGE;


        #region API

        /// <summary>
        /// Returns the length of the result; GetShortPath ignores it.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, EntryPoint = "GetShortPathName")]
        public static extern int GetShortPathName(
            [MarshalAs(UnmanagedType.LPTStr)]    string path,
            [MarshalAs(UnmanagedType.LPTStr)]    StringBuilder shortPath,
            int shortPathLength
        );

        /// <summary>
        /// 设置/获取系统参数
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SystemParametersInfo", CharSet = CharSet.Auto)]
        static extern bool SystemParametersInfo(
            int uAction,
            int uParam,
            ref int lpvParam,
            int flags
        );

        /// <summary>
        /// 设置/获取系统参数
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo", CharSet = CharSet.Auto)]
        static extern bool SystemParametersInfo(
            int uAction,
            int uParam,
            ref bool lpvParam,
            int flags
        );

        /// <summary>
        /// This overload carries the timeout, where the value travels in uiParam and the pointer
        /// argument is unused by the caller's intent.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo")]
        public static extern bool SystemParametersInfo(int uiAction, int uiParam, IntPtr pvParam, int fWinIni);

        /// <summary>
        /// Sends the specified message to a window or windows. It sends the message and returns without waiting for the corresponding window to process the message.
        /// </summary>
        /// <param name="hWnd">The window whose window procedure will receive the message. </param>
        /// <param name="Msg">The message to be sent.</param>
        /// <param name="wParam">Additional message-specific information.</param>
        /// <param name="lParam">Additional message-specific information.</param>
        /// <returns>true if success or false.</returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SendNotifyMessage(IntPtr hWnd, uint Msg, UIntPtr wParam, IntPtr lParam);
        #endregion

        /// <summary>
        /// 初始化屏保程序
        /// </summary>
        public async static Task<bool> Init()
        {
            try
            {
                // A false result means neither an installed copy nor a source copy was found.
                if (CheckAndCopyScrProgram())
                {
                    await Task.Delay(200);//否则短名无效
                    ScrProgramShortPath = GetShortPath(ScrProgramPath);
                    ScrProgramEXEShortPath = GetShortPath(ScrProgramEXEPath);
                    // Only an empty .scr short path fails Init; an empty .exe short path instead
                    // makes PreviewScreenSave return false later.
                    if (string.IsNullOrEmpty(ScrProgramShortPath))
                        return false;

                    // An exception while copying the helper reaches the catch, so Init reports
                    // false even though the screensaver files are already in place.
                    CheckAndCopyPrivilegesHelperProgram();

                    return true;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 检测并复制权限修改程序
        /// </summary>
        private static void CheckAndCopyPrivilegesHelperProgram()
        {
            string exePath = AppDomain.CurrentDomain.BaseDirectory;
            string PrivilegesHelperProgramSourcePath = Path.Combine(exePath, "PrivilegesHelper.exe");
            // 如果程序在subFolder中，需要向上回溯，否则读取不到
            if (!File.Exists(PrivilegesHelperProgramSourcePath))
            {
                // BaseDirectory normally ends with a separator, so the concatenation steps up one
                // level, for example bin\ plus ../PrivilegesHelper becomes
                // bin\../PrivilegesHelper\PrivilegesHelper.exe.
                PrivilegesHelperProgramSourcePath = Path.Combine(exePath + "../PrivilegesHelper", "PrivilegesHelper.exe");
            }
            if (File.Exists(PrivilegesHelperProgramPath))
            {
                if (File.Exists(PrivilegesHelperProgramSourcePath))//原程序不存在不更新
                {
                    string originalFileHashCode = Utils.GetMD5HashCodeFromFile(PrivilegesHelperProgramPath);
                    string newFileHashCode = Utils.GetMD5HashCodeFromFile(PrivilegesHelperProgramSourcePath);
                    // The helper is copied only when its hash differs. A missing source leaves any
                    // installed copy untouched. If neither exists, nothing happens, and the
                    // SetScreenSave methods then skip the helper.
                    if (originalFileHashCode != newFileHashCode)
                    {
                        File.Copy(PrivilegesHelperProgramSourcePath, PrivilegesHelperProgramPath, true);
                    }
                }
            }
            else
            {
                if (File.Exists(PrivilegesHelperProgramSourcePath))
                {
                    File.Copy(PrivilegesHelperProgramSourcePath, PrivilegesHelperProgramPath, true);
                }
            }
        }

        /// <summary>
        /// 检测并复制屏保程序
        /// </summary>
        public static bool CheckAndCopyScrProgram()
        {
            string exePath = AppDomain.CurrentDomain.BaseDirectory;
            ScrSourceProgramPath = Path.Combine(exePath, "SCR.exe");
            // 如果程序在subFolder中，需要向上回溯，否则读取不到
            if (!File.Exists(ScrSourceProgramPath))
            {
                ScrSourceProgramPath = Path.Combine(exePath + "../ScreenSaver_WPF", "SCR.exe");
            }

            // Installed copy present: keep it if no source exists, otherwise refresh it when
            // hashes differ, returning true either way. Installed copy absent: copy if a source
            // exists, else return false.
            if (File.Exists(ScrProgramPath))
            {
                if (!File.Exists(ScrSourceProgramPath))
                {
                    //原程序不存在不更新
                    return true;
                }

                //判断文件是否有更新
                string originalFileHashCode = Utils.GetMD5HashCodeFromFile(ScrProgramPath);
                string newFileHashCode = Utils.GetMD5HashCodeFromFile(ScrSourceProgramPath);
                // Only the .scr hash is compared; the .exe is rewritten from the same source
                // alongside it.
                if (originalFileHashCode != newFileHashCode)
                {
                    File.Copy(ScrSourceProgramPath, ScrProgramPath, true);
                    File.Copy(ScrSourceProgramPath, ScrProgramEXEPath, true);
                }
                return true;
            }
            else
            {
                if (!File.Exists(ScrSourceProgramPath))
                {
                    return false;
                }

                File.Copy(ScrSourceProgramPath, ScrProgramPath, true);
                File.Copy(ScrSourceProgramPath, ScrProgramEXEPath, true);
                return true;
            }
        }

        /// <summary>
        /// 获取短路径
        /// </summary>
        private static string GetShortPath(string path)
        {
            StringBuilder shortPath = new StringBuilder(MAX_PATH);
            // Callers learn of failure only from the string, and treat an empty result as failure.
            GetShortPathName(path, shortPath, MAX_PATH);
            return shortPath.ToString();
        }

        /// <summary>
        /// 屏幕预览
        /// </summary>
        public static bool PreviewScreenSave()
        {
            // AppName and the server address are set before starting so the screensaver uses this
            // app's name and server.
            SaversSettingHelper.AppName = Utils.GetResource("Public_AppName");
            SaversSettingHelper.Set("ServerAddress", SettingHelper.Get<string>("ServerBaseUrl", "http://www.picturesearch.example/"));
            if (string.IsNullOrEmpty(ScrProgramEXEShortPath))
            {
                return false;
            }

            // The short path names the same file, so File.Exists works on it.
            if (!File.Exists(ScrProgramEXEShortPath))
            {
                return false;
            }
            // Start does not wait for the screensaver; true means only that it was launched.
            Process.Start(ScrProgramEXEShortPath, "/t");
            return true;
        }

        /// <summary>
        /// 开启屏保
        /// </summary>
        public static bool SetScreenSaveOn(int time, bool showToast = true)
        {
            try
            {
                SaversSettingHelper.AppName = Utils.GetResource("Public_AppName");
                SaversSettingHelper.Set("ServerAddress", SettingHelper.Get<string>("ServerBaseUrl", "http://www.picturesearch.example/"));
                // prilegesprocessnotexit ends up true when the helper file exists and false when
                // it is missing.
                bool prilegesprocessnotexit = true;
                if (!File.Exists(PrivilegesHelperProgramPath))
                {
                    prilegesprocessnotexit = false;
                }
                // OpenSubKey returns null for a missing key, and the following call then throws
                // into the catch, giving false.
                RegistryKey RegistryKey1 = Registry.CurrentUser.OpenSubKey("Control Panel", true);
                RegistryKey1 = RegistryKey1.OpenSubKey("desktop", true);
                RegistryKey1.SetValue("SCRNSAVE.EXE", ScrProgramShortPath);
                // Minutes become seconds stored as a string, for example time 5 gives "300".
                RegistryKey1.SetValue("ScreenSaveTimeOut", (time * 60).ToString());
                RegistryKey1.SetValue("ScreenSaveActive", "1");//激活屏保 0为不启动
                //更新系统配置
                int temp = 0;
                // uParam 1 turns the screensaver on; the ref argument is only a placeholder.
                SystemParametersInfo(SPI_SETSCREENSAVEACTIVE, 1, ref temp, SPIF_SENDCHANGE);
                SystemParametersInfo(SPI_SETSCREENSAVETIMEOUT, time * 60, (IntPtr)(time * 60), SPIF_SENDCHANGE | SPIF_UPDATEINIFILE);
                // When Appl.IsUWP is true and the helper exists, the helper is run elevated with
                // arguments such as "SetScreenSaveOn 5 <short path>". Errors from Start, such as a
                // declined elevation prompt, are swallowed, so the method still returns true.
                if (Appl.IsUWP && prilegesprocessnotexit)
                {
                    ProcessStartInfo start = new ProcessStartInfo();
                    start.UseShellExecute = true;
                    start.FileName = PrivilegesHelperProgramPath;
                    start.Verb = "runas";
                    start.Arguments = "SetScreenSaveOn " + time.ToString() + " " + ScrProgramShortPath;
                    try
                    {
                        Process.Start(start);
                    }
                    catch {}
                }
                else
                {
                    // The toast and true result follow whether or not the read-back matches; only
                    // a missing value, whose null ToString throws, turns the result into false.
                    if (RegistryKey1.GetValue("SCRNSAVE.EXE").ToString() == ScrProgramShortPath && RegistryKey1.GetValue("ScreenSaveTimeOut").ToString() == (time * 60).ToString() && RegistryKey1.GetValue("ScreenSaveActive").ToString() == "1")
                    {
                        if (showToast)
                            Utils.SendToast("屏保已开启，无操作后" + time + "分钟后启动");
                        return true;
                    }
                }
                if (showToast)
                    Utils.SendToast("屏保已开启，无操作后" + time + "分钟后启动");
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// 关闭屏保
        /// </summary>
        public static bool SetScreenSaveOff(bool showToast = true)
        {
            try
            {
                RegistryKey RegistryKey1 = Registry.CurrentUser.OpenSubKey("Control Panel", true);
                RegistryKey1 = RegistryKey1.OpenSubKey("desktop", true);
                bool prilegesprocessnotexit = true;
                if (!File.Exists(PrivilegesHelperProgramPath))
                {
                    prilegesprocessnotexit = false;
                }
                // Only ScreenSaveActive changes; SCRNSAVE.EXE and the timeout stay as
                // SetScreenSaveOn left them.
                RegistryKey1.SetValue("ScreenSaveActive", "0");
                //更新系统配置               
                int temp = 0;
                // uParam 0 turns the screensaver off. Without SPIF_UPDATEINIFILE, the registry
                // write above is what persists the change.
                SystemParametersInfo(SPI_SETSCREENSAVEACTIVE, 0, ref temp, SPIF_SENDCHANGE);
                if (Appl.IsUWP && prilegesprocessnotexit)
                {
                    ProcessStartInfo start = new ProcessStartInfo();
                    start.UseShellExecute = true;
                    start.FileName = PrivilegesHelperProgramPath;
                    start.Verb = "runas";
                    // The helper gets no extra arguments here, since turning off needs no timeout
                    // or path.
                    start.Arguments = "SetScreenSaveOff";
                    try
                    {
                        Process.Start(start);
                    }
                    catch { }
                }
                else
                {
                    // As with turning on, a matching or non-matching value leads to the same toast
                    // and true; only a missing value throws and gives false.
                    if (RegistryKey1.GetValue("ScreenSaveActive").ToString() == "0")
                    {
                        if (showToast)
                            Utils.SendToast("屏保已关闭");
                        return true;
                    }
                }
                if (showToast)
                    Utils.SendToast("屏保已关闭");
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }
    }
}
