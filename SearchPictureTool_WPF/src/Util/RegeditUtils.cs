/*
 * Adds, checks and removes a right-click entry on the desktop background whose command runs this
 * program with -DesktopChangeWallpaper. The check reads the registry directly. Adding and removing
 * run reg.exe through a hidden cmd.exe launched with the runas verb, so their true result means
 * only that the process started, not that the key changed.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;

namespace SearchPictureTool_WPF.Util
{
    public class RegeditUtils
    {
        /// <summary>
        /// 桌面右键菜单是否存在
        /// </summary>
        public static bool IsDesktopMenuExit()
        {
            // GetValue yields null when the key is absent, and an empty default value is treated
            // the same way, so only a non-empty command counts as present.
            if (string.IsNullOrEmpty((string)Registry.GetValue(@"HKEY_CLASSES_ROOT\DesktopBackground\Shell\SearchPictureTool\command", "", null)))
            {
                return false;
            }
            return true;
        }

        public static bool CreateDesktopMenu()
        {
            try
            {
                // The default value of the command subkey is the command line Explorer runs when
                // the entry is clicked: this running program, quoted, with -DesktopChangeWallpaper.
                string arguments = "reg add HKEY_CLASSES_ROOT\\DesktopBackground\\Shell\\SearchPictureTool\\command /t REG_SZ /d \"\\\"" + Process.GetCurrentProcess().MainModule.FileName + "\\\" -DesktopChangeWallpaper\"";
                Process process = new Process();
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    WorkingDirectory = "C:\\Windows\\System32",
                    FileName = "cmd.exe",
                    Verb = "runas",
                    Arguments = "/c " + arguments
                };
                process.StartInfo = startInfo;
                // Start does not wait for reg to finish; only an exception while launching makes
                // the method return false.
                process.Start();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool RemoveDesktopMenu()
        {
            try
            {
                // /f deletes the whole SearchPictureTool key, command subkey included, without
                // asking for confirmation.
                string arguments = "reg delete HKEY_CLASSES_ROOT\\DesktopBackground\\Shell\\SearchPictureTool /f";
                Process process = new Process();
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    WorkingDirectory = "C:\\Windows\\System32",
                    FileName = "cmd.exe",
                    Verb = "runas",
                    Arguments = "/c " + arguments
                };
                process.StartInfo = startInfo;
                process.Start();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
