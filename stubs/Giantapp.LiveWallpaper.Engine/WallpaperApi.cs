// Stand-in for the live wallpaper engine (Giantapp.LiveWallpaper.Engine), which no registry serves.
// The engine is a renderer and is not rebuilt: this stand-in only records the options in force,
// answers Ok for an existing file or an http(s) address and an error result for a missing one, and
// renders nothing. Written from the calls of LiveWallpaper_Core_2 and SearchPictureTool_WPF.
using System.Windows.Threading;

namespace Giantapp.LiveWallpaper.Engine
{
    public static class WallpaperApi
    {
        private static LiveWallpaperOptions options;

        public static void Initlize(Dispatcher dispatcher)
        {
        }

        public static void SetOptions(LiveWallpaperOptions options)
        {
            WallpaperApi.options = options;
        }

        public static Task<BaseApiResult<WallpaperModel>> ShowWallpaper(string path, params string[] screens)
        {
            bool isUrl = Uri.TryCreate(path, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
            if (!isUrl && !System.IO.File.Exists(path))
            {
                return Task.FromResult(new BaseApiResult<WallpaperModel>
                {
                    Ok = false,
                    Error = BaseApiResult<WallpaperModel>.ErrorType.FileNotFound,
                    ErrorString = nameof(BaseApiResult<WallpaperModel>.ErrorType.FileNotFound),
                    Message = path
                });
            }
            return Task.FromResult(new BaseApiResult<WallpaperModel> { Ok = true });
        }

        public static Task CloseWallpaper(params string[] screens)
        {
            return Task.CompletedTask;
        }
    }

    public class LiveWallpaperOptions
    {
        public bool AppMaximizedEffectAllScreen { get; set; }
        public string AudioScreen { get; set; }
        public int AudioVolume { get; set; }
        public bool AutoRestartWhenExplorerCrash { get; set; }
        public List<ScreenOption> ScreenOptions { get; set; } = new List<ScreenOption>();
    }

    public class ScreenOption
    {
        /// <summary>Same order as SearchPictureTool_WPF's Model.ScreenOption, which sends it as a number.</summary>
        public enum ActionWhenMaximized
        {
            Pause,
            Stop,
            Play
        }

        public string Screen { get; set; }
        public ActionWhenMaximized WhenAppMaximized { get; set; }
    }

    /// <summary>Named by LiveWallpaper_Core_2's UnhandledExceptionWindow; no caller reads its members.</summary>
    public class WallpaperModel
    {
    }

    public class BaseApiResult<T>
    {
        public enum ErrorType
        {
            None,
            FileNotFound
        }

        public bool Ok { get; set; }
        public ErrorType Error { get; set; }
        public string ErrorString { get; set; }
        public string Message { get; set; }
    }
}
