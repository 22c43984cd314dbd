/*
 * Carries one live wallpaper list view model to preview.
 */
namespace SearchPictureTool_WPF.Event
{
    public class PreviewLiveWallpaperEvent
    {
        public SearchPictureTool_WPF.ViewModel.LiveWallpaperListViewModel liveWallpaperListViewModel { get; set; }
    }
}
