/*
 * Carries a single flag saying whether the wallpaper is collected.
 */
namespace SearchPictureTool_WPF.Event
{
    public class CollectWallpaperEvent
    {
        public bool isCollect { get; set; }
    }
}
