using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace SearchPictureTool_WPF.Util
{
    /// <summary>
    /// 窗口相关的Win32调用(桌面挂件用)
    /// </summary>
    public class Win32WindowHelper
    {
        /// <summary>
        /// EnumWindows的回调,返回false停止枚举
        /// </summary>
        public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WS_EX_APPWINDOW = 0x00040000;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindowEx(IntPtr hWndParent, IntPtr hWndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll")]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// 不在Alt+Tab和任务栏中显示(工具窗口样式)
        /// </summary>
        public static void HideAltTab(WindowInteropHelper helper)
        {
            // Handle is zero until the HWND exists, so call this after the window's source is
            // created. Reading the current value first keeps the other extended styles.
            int exStyle = GetWindowLong(helper.Handle, GWL_EXSTYLE);
            // Both changes are needed: WS_EX_APPWINDOW forces a taskbar button even on a tool
            // window.
            SetWindowLong(helper.Handle, GWL_EXSTYLE, (exStyle | WS_EX_TOOLWINDOW) & ~WS_EX_APPWINDOW);
        }

        /// <summary>
        /// 把窗口放到桌面上,与桌面图标同层(显示桌面时也不隐藏)
        /// 桌面图标(SHELLDLL_DefView)在Progman下,动态壁纸运行后可能在某个WorkerW下
        /// </summary>
        public static void SetAsDesktopChild(WindowInteropHelper helper)
        {
            IntPtr desktop = IntPtr.Zero;
            // The callback runs only during this synchronous call. The first top-level window with
            // a SHELLDLL_DefView child wins, and returning false stops the walk.
            EnumWindows((hWnd, lParam) =>
            {
                if (FindWindowEx(hWnd, IntPtr.Zero, "SHELLDLL_DefView", null) != IntPtr.Zero)
                {
                    desktop = hWnd;
                    return false;
                }
                return true;
            }, IntPtr.Zero);
            // If no window hosts the icon view, fall back to Progman.
            if (desktop == IntPtr.Zero)
            {
                desktop = FindWindow("Progman", null);
            }
            SetParent(helper.Handle, desktop);
        }
    }
}
