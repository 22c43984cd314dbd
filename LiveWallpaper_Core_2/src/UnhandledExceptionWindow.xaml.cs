/*
 * Shows the wallpaper path, the error fields from a failed ShowWallpaper result, and the target
 * screens.
 */
using System.Windows;
using System.Windows.Controls;
using Giantapp.LiveWallpaper.Engine;

namespace LiveWallpaper_Core_2
{
    /// <summary>
    /// UnhandledExceptionWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UnhandledExceptionWindow : Window
    {
        public UnhandledExceptionWindow(BaseApiResult<WallpaperModel> showResult, string path, string[] displayScreen)
        {
            InitializeComponent();
            pathTB.Text = path;
            // Writes Error, ErrorString and Message on three lines separated by CRLF.
            errorTB.Text = $"ErrorType->{showResult.Error}\r\nErrorString->{showResult.ErrorString}\r\nMessage->{showResult.Message}";
            // Screen names are joined with commas, for example "A,B".
            screenTB.Text = string.Join(',', displayScreen);
        }
    }
}
