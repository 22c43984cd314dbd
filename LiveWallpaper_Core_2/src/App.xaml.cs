/*
 * Starts the wallpaper host and picks its mode from the command-line arguments. With one argument,
 * that argument is shown as a wallpaper on every screen, and a 20-second timer shuts the app down
 * once neither of two named processes is running. The arguments "admin main" open MainWindow
 * instead, and anything else shuts the app down. In every case PipeRead then waits on the local
 * pipe "LiveWallpaper_Core", where "close" shuts the app down and any other text replaces the
 * options. OnExit closes the wallpaper on the screens recorded in monitorsVM at startup.
 */
using Giantapp.LiveWallpaper.Engine;
using Newtonsoft.Json;
using System.Diagnostics;
using System.IO.Pipes;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Threading;

namespace LiveWallpaper_Core_2
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        protected override async void OnStartup(StartupEventArgs e)
        {
            WallpaperApi.Initlize(this.Dispatcher);

            // Every screen is marked Checked, so each displayScreen array built from this list
            // names all screens; OnExit reuses the same list.
            monitorsVM = System.Windows.Forms.Screen.AllScreens.Select(m => { return new Monitor() { DeviceName = m.DeviceName, Checked = true }; }).ToList();
            // Options begin with an empty ScreenOptions list until a pipe message supplies
            // replacements.
            WallpaperApi.SetOptions(new LiveWallpaperOptions() { ScreenOptions = [] });
            if (e.Args.Length == 1)
            {
                try
                {
                    var displayScreen = monitorsVM.Where(m => m.Checked).Select(m => m.DeviceName).ToArray();
                    var showResult = await WallpaperApi.ShowWallpaper(e.Args[0], displayScreen);
                    // A failed result does not stop the app: the error window shows the result,
                    // the path and the screens, and the timer below still starts.
                    if (!showResult.Ok)
                    {
                        UnhandledExceptionWindow unhandledExceptionWindow = new UnhandledExceptionWindow(showResult, e.Args[0], displayScreen);
                        unhandledExceptionWindow.Show();
                    }
                }
                catch (System.Exception ex)
                {
                    // The message joins the error text, the argument and the stack trace, and the
                    // app then shuts down.
                    MessageBox.Show(ex.Message + " " + e.Args[0] + ex.StackTrace, "动态壁纸->error");
                    this.Shutdown();
                }

                if (_timer == null)
                {
                    // 20000 ms means the process check runs every 20 seconds.
                    _timer = new System.Timers.Timer(20000);
                }
                _timer.Elapsed += Timer_Elapsed;
                _timer.Start();
            }
            else if (e.Args.Length == 2 && e.Args[0] == "admin" && e.Args[1] == "main")
            {
                MainWindow mainWindow = new MainWindow();
                mainWindow.Show();
            }
            else
            {
                this.Shutdown();
            }
            PipeRead();
        }

        private static System.Timers.Timer _timer;
        private List<Monitor> monitorsVM = [];

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so Shutdown is sent to the
        /// UI thread through RunOnUIThread.
        /// </summary>
        private void Timer_Elapsed(object? sender, ElapsedEventArgs e)
        {
            Process[] processes1 = Process.GetProcessesByName("SearchPictureTool");//大小眼动态壁纸专用
            Process[] processes2 = Process.GetProcessesByName("VitalityWallpaper");//小游戏壁纸专用
            // Shutdown happens only when both lookups return zero processes.
            if (processes1.Length == 0 && processes2.Length == 0)
            {
                RunOnUIThread(this.Dispatcher, () =>
                {
                    Shutdown(0);
                });
            }
        }

        /// <summary>
        /// Each call handles one connection: connect, read one message, close, then call itself to
        /// wait for the next connection. Because it is async void, the recursive call returns at
        /// its first await.
        /// </summary>
        public async void PipeRead()
        {
            NamedPipeClientStream pipeRead = new NamedPipeClientStream(".", "LiveWallpaper_Core", PipeDirection.InOut, PipeOptions.None);
            await pipeRead.ConnectAsync();//Connect to the server
            var buffer = new byte[65535];
            // Only the first Read is decoded, up to 65535 bytes, and bytes limits decoding to what
            // was received.
            var bytes = pipeRead.Read(buffer, 0, buffer.Length);
            var readMessage = Encoding.UTF8.GetString(buffer, 0, bytes);
            if (readMessage == "close")
            {
                this.Shutdown();
            }
            else
            {
                try
                {
                    // Text that fails to deserialize is dropped by the empty catch, and the
                    // previous options stay in force.
                    LiveWallpaperOptions newOption = JsonConvert.DeserializeObject<LiveWallpaperOptions>(readMessage);
                    WallpaperApi.SetOptions(newOption);
                }
                catch (System.Exception)
                {
                }
            }
            pipeRead.Close();//Close the pipe
            PipeRead();//读信息
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Uses the same Checked screens as startup, which is all screens.
            var displayScreen = monitorsVM.Where(m => m.Checked).Select(m => m.DeviceName).ToArray();
            var closeTask = WallpaperApi.CloseWallpaper(displayScreen);
            // Pushing a DispatcherFrame keeps the UI thread processing messages until the
            // continuation sets Continue to false, so OnExit returns only after closeTask
            // finishes.
            var frame = new DispatcherFrame();
            closeTask.ContinueWith(_ => frame.Continue = false);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// 在UI线程上执行操作。
        /// </summary>
        /// <param name="dispatcher">UI线程的Dispatcher实例。</param>
        /// <param name="action">需要执行的操作</param>
        public static void RunOnUIThread(Dispatcher dispatcher, Action action)
        {
            Thread thread = new Thread(() =>
            {
                dispatcher.Invoke(DispatcherPriority.Normal, action);
            });
            thread.Start();
        }
    }

    /// <summary>
    /// One screen's device name and whether it is selected; only selected screens go into
    /// displayScreen arrays.
    /// </summary>
    internal class Monitor
    {
        public string DeviceName { get; set; }
        public bool Checked { get; set; }
    }
}
