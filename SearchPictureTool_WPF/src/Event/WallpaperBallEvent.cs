/*
 * Carries one on/off flag, isOn.
 */
namespace SearchPictureTool_WPF.Event
{
    public class WallpaperBallEvent
    {
        public bool isOn { get; set; }
    }
}
