/*
 * A manual test window for the wallpaper engine. Start clears the options and shows a wallpaper
 * from the text box or a chosen file. It then sets each screen to pause when an app is maximized.
 * Stop closes the wallpaper on all selected screens.
 */
using Giantapp.LiveWallpaper.Engine;
using System.Windows;

namespace LiveWallpaper_Core_2
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        private List<Monitor> monitorsVM = [];

        public MainWindow()
        {
            InitializeComponent();

            WallpaperApi.Initlize(this.Dispatcher);

            // Every screen starts Checked, so Start and Stop act on all screens.
            monitorsVM = System.Windows.Forms.Screen.AllScreens.Select(m => { return new Monitor() { DeviceName = m.DeviceName, Checked = true }; }).ToList();
        }

        private async void start_Click(object sender, RoutedEventArgs e)
        {
            LiveWallpaperOptions newOption = new LiveWallpaperOptions();
            newOption.AppMaximizedEffectAllScreen = false;
            newOption.ScreenOptions = [];
            WallpaperApi.SetOptions(newOption);

            // Text in the box takes priority; an empty box opens a file dialog instead.
            if (!string.IsNullOrEmpty(this.urlTextBox.Text))
            {
                var displayScreen = monitorsVM.Where(m => m.Checked).Select(m => m.DeviceName).ToArray();
                await WallpaperApi.ShowWallpaper(this.urlTextBox.Text, displayScreen);
            }
            else
            {
                using System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
                //对话框初始显示的目录
                dialog.InitialDirectory = "WallpaperSamples";
                //对话框中使用的文件类型过滤器
                dialog.Filter = "All files (*.*)|*.*";
                //获取用户是否选中文件
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    //获取选中的文件路径
                    var displayScreen = monitorsVM.Where(m => m.Checked).Select(m => m.DeviceName).ToArray();
                    await WallpaperApi.ShowWallpaper(dialog.FileName, displayScreen);
                }
            }

            // These per-screen options are applied even if the dialog was cancelled and nothing
            // was shown.
            newOption = new LiveWallpaperOptions
            {
                AppMaximizedEffectAllScreen = false,
                ScreenOptions = []
            };
            foreach (var item in monitorsVM)
            {
                // Example: with two screens, ScreenOptions holds two entries, each set to Pause.
                newOption.ScreenOptions.Add(new ScreenOption() { Screen = item.DeviceName, WhenAppMaximized = ScreenOption.ActionWhenMaximized.Pause });
            }
            WallpaperApi.SetOptions(newOption);
        }

        private void stop_Click(object sender, RoutedEventArgs e)
        {
            var displayScreen = monitorsVM.Where(m => m.Checked).Select(m => m.DeviceName).ToArray();
            // The close task is discarded, so the click handler returns without waiting for it.
            _ = WallpaperApi.CloseWallpaper(displayScreen);
        }
    }
}
