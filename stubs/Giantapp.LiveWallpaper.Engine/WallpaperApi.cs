// Stand-in for the live wallpaper engine (Giantapp.LiveWallpaper.Engine), which no registry serves.
// The engine is a renderer and is not rebuilt: this stand-in only records which wallpaper is shown
// on which screen and the options in force, answers Ok for an existing file or an http(s) address
// and an error result for a missing one, and renders nothing. Written from the calls of 001 and 003.
using System.Collections.Concurrent;
using System.Windows.Threading;

namespace Giantapp.LiveWallpaper.Engine
{
    public static class WallpaperApi
    {
        private static readonly ConcurrentDictionary<string, string> shown = new ConcurrentDictionary<string, string>();

        public static Dispatcher UIDispatcher { get; private set; }

        public static LiveWallpaperOptions Options { get; private set; } = new LiveWallpaperOptions();

        /// <summary>Wallpaper path or address shown per screen name.</summary>
        public static IReadOnlyDictionary<string, string> Shown => shown;

        public static void Initlize(Dispatcher dispatcher)
        {
            UIDispatcher = dispatcher;
        }

        public static void SetOptions(LiveWallpaperOptions options)
        {
            Options = options ?? new LiveWallpaperOptions();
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
            foreach (var screen in screens)
            {
                shown[screen] = path;
            }
            return Task.FromResult(new BaseApiResult<WallpaperModel>
            {
                Ok = true,
                Data = new WallpaperModel { Path = path, Screens = screens }
            });
        }

        public static Task CloseWallpaper(params string[] screens)
        {
            foreach (var screen in screens)
            {
                shown.TryRemove(screen, out _);
            }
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
        /// <summary>Same order as 003's Model.ScreenOption, which sends it as a number.</summary>
        public enum ActionWhenMaximized
        {
            Pause,
            Stop,
            Play
        }

        public string Screen { get; set; }
        public ActionWhenMaximized WhenAppMaximized { get; set; }
    }

    public class WallpaperModel
    {
        public string Path { get; set; }
        public string[] Screens { get; set; }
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
        public T Data { get; set; }
    }
}
