/*
 * Counts seconds of active use on a one-second DispatcherTimer and opens a RestWindow when the
 * count reaches the configured interval. Each tick checks, in order: whether a rest window is
 * open, whether the user has been idle long enough to pause, and whether a whitelisted process is
 * in front. The window's Closed handler clears restWindow so counting resumes. StartMonitor,
 * StopMonitor and ChangeProperty reset the count to zero.
 */
using DesktopWidget_WPF.View.Rest;
using DesktopWidget_WPF.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Threading;

namespace DesktopWidget_WPF.Util
{
    /// <summary>
    /// 使用时长监测：每秒累计一次连续使用的时间，达到短休息间隔（RestWorkShortTimeMinute）后弹出休息窗口。
    /// 开启“5分钟无操作时暂停计时”时，键盘鼠标闲置满5分钟就不再累计；
    /// 白名单进程在前台时推迟提醒，直到它离开前台。
    /// </summary>
    public class UsageMonitorHelper
    {
        /// <summary>
        /// Sequential layout matches the native struct. cbSize must be filled in before the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct LASTINPUTINFO
        {
            public uint cbSize;
            public uint dwTime;
        }

        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        private const int PauseIdleSeconds = 5 * 60;

        private DispatcherTimer timer;

        /// <summary>
        /// 连续使用的秒数
        /// </summary>
        private int usedSeconds = 0;

        private bool isPauseMonitor = false;

        private RestWindow restWindow;

        /// <summary>
        /// 开始监测（在 UI 线程调用）
        /// </summary>
        public void StartMonitor()
        {
            // The timer and its Tick handler are created once, so repeated StartMonitor calls
            // don't attach the handler twice.
            if (timer == null)
            {
                timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
                timer.Tick += Timer_Tick;
            }
            // The pause flag is reread from settings on each start, which overrides any earlier
            // EnablePauseMonitor or DisablePauseMonitor call.
            isPauseMonitor = DesktopWidgetSettingHelper.RestIs5MinPause;
            usedSeconds = 0;
            timer.Start();
        }

        /// <summary>
        /// 停止监测
        /// </summary>
        public void StopMonitor()
        {
            timer?.Stop();
            usedSeconds = 0;
        }

        /// <summary>
        /// 闲置5分钟后暂停计时
        /// </summary>
        public void EnablePauseMonitor()
        {
            isPauseMonitor = true;
        }

        public void DisablePauseMonitor()
        {
            isPauseMonitor = false;
        }

        /// <summary>
        /// 设置改变后从零开始按新的间隔计时（间隔每次计时都从设置里读取）
        /// </summary>
        public void ChangeProperty()
        {
            usedSeconds = 0;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // 休息窗口开着时不计时
            if (restWindow != null)
            {
                return;
            }
            // An idle tick leaves usedSeconds unchanged, so use before and after a break of 300
            // seconds or more adds up.
            if (isPauseMonitor && GetIdleSeconds() >= PauseIdleSeconds)
            {
                return;
            }
            usedSeconds++;
            // With the default of 20 minutes, the window opens on the 1200th counted tick. While a
            // whitelisted process is in front, the count keeps rising and the check repeats on
            // every tick, so the window opens on the first tick after that process leaves the
            // front.
            if (usedSeconds < DesktopWidgetSettingHelper.RestWorkShortTimeMinute * 60 || IsWhiteProcessInFront())
            {
                return;
            }
            usedSeconds = 0;
            restWindow = new RestWindow(RestViewModel.RestType.Front, false, string.Empty);
            // Clearing the field on close is what lets Timer_Tick count again.
            restWindow.Closed += (s, args) => restWindow = null;
            restWindow.Show();
        }

        /// <summary>
        /// 距离最后一次键盘鼠标输入的秒数
        /// </summary>
        private static uint GetIdleSeconds()
        {
            LASTINPUTINFO lastInputInfo = new LASTINPUTINFO();
            lastInputInfo.cbSize = (uint)Marshal.SizeOf(lastInputInfo);
            if (!GetLastInputInfo(ref lastInputInfo))
            {
                return 0;
            }
            // Both values are milliseconds since startup, and unsigned subtraction keeps the
            // difference right across a TickCount wrap. For example, 65000 minus 5000 is 60000 ms,
            // giving 60 seconds.
            return ((uint)Environment.TickCount - lastInputInfo.dwTime) / 1000;
        }

        /// <summary>
        /// 前台窗口的进程是否在白名单里（进程名不区分大小写，可带 .exe）
        /// </summary>
        private static bool IsWhiteProcessInFront()
        {
            try
            {
                List<string> whiteList = JsonConvert.DeserializeObject<List<string>>(DesktopWidgetSettingHelper.RestWhiteProcessListUser);
                if (whiteList == null || whiteList.Count == 0)
                {
                    return false;
                }
                GetWindowThreadProcessId(GetForegroundWindow(), out uint processId);
                string processName = Process.GetProcessById((int)processId).ProcessName;
                // For example, entries "Foo.EXE" and "foo" both match a process named foo. An
                // unparsable list or a process that has already exited counts as not whitelisted.
                return whiteList.Any(p => string.Equals(p.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ? p.Substring(0, p.Length - 4) : p, processName, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
