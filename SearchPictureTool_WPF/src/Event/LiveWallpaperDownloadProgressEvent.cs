/*
 * Carries one integer progress value in updateProgress.
 */
namespace SearchPictureTool_WPF.Event
{
    public class LiveWallpaperDownloadProgressEvent
    {
        public int updateProgress { get; set; }
    }
}
