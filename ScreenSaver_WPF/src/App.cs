/*
 * Starts the screen saver process and picks its mode from the first command-line argument.
 * Full-screen mode opens one maximized MainWindow per screen. Preview mode hosts a ClockSaverPage
 * as a child of the window handle passed in, and exits when that child is destroyed. Any other
 * argument, or none at all, shuts the process down at once.
 */
using ScreenSaver_WPF.Savers;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;

namespace ScreenSaver_WPF
{
    /// <summary>
    /// 屏保程序（SCR.exe / SCR.scr）的入口。参数不分大小写，也可写成 /c:1234：
    /// /s 全屏显示（每个屏幕一个 MainWindow）；/t 主程序的“预览”，同 /s；
    /// /p HWND 在系统屏保设置的预览小窗口里显示时钟；/c 或无参数为设置，设置在主程序里，直接退出
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// 当前时间戳（Utils.GetNowTimeStamp 写入）
        /// </summary>
        public static long appTimeStamp = 0;

        private const int WS_CHILD = 0x40000000;
        private const int WS_VISIBLE = 0x10000000;

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

        [DllImport("user32.dll")]
        private static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

        [STAThread]
        public static void Main()
        {
            new App().Run();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // No argument is treated as /c. Lowercasing and splitting on ':' turns "/P:1234" into
            // ["/p", "1234"], so arg[0] is the switch and arg[1] any inline value.
            string[] arg = (e.Args.Length > 0 ? e.Args[0] : "/c").ToLower().Split(':');
            switch (arg[0])
            {
                case "/s":
                case "/t":
                    foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
                    {
                        // Left and Top are set before Show so the window opens on that screen;
                        // maximizing after Show then fills that screen.
                        MainWindow window = new MainWindow { Left = screen.Bounds.Left, Top = screen.Bounds.Top };
                        window.Show();
                        window.WindowState = WindowState.Maximized;
                    }
                    break;
                case "/p":
                    // The handle is taken from after the colon when present, and otherwise from
                    // the second argument, as in "/p 1234".
                    IntPtr parent = new IntPtr(long.Parse(arg.Length > 1 ? arg[1] : e.Args[1]));
                    // The child window gets the size of the parent's client area, so the clock
                    // fills the preview box.
                    GetClientRect(parent, out RECT rect);
                    HwndSource source = new HwndSource(new HwndSourceParameters("SCR")
                    {
                        ParentWindow = parent,
                        WindowStyle = WS_CHILD | WS_VISIBLE,
                        Width = rect.Right - rect.Left,
                        Height = rect.Bottom - rect.Top
                    });
                    source.RootVisual = new Frame { Content = new ClockSaverPage(true), Background = Brushes.Black };
                    // 预览窗口关闭时子窗口随之销毁，程序退出
                    source.Disposed += (sender, ev) => Shutdown();
                    break;
                default:
                    Shutdown();
                    break;
            }
        }
    }
}
