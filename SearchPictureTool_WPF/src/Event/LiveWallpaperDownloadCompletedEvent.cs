/*
 * Carries a single live wallpaper list view model for the finished download.
 */
namespace SearchPictureTool_WPF.Event
{
    public class LiveWallpaperDownloadCompletedEvent
    {
        public SearchPictureTool_WPF.ViewModel.LiveWallpaperListViewModel liveWallpaperItem { get; set; }
    }
}
