/*
 * Carries an on/off flag and an elapsed value stored as a long.
 */
namespace SearchPictureTool_WPF.Event
{
    public class AutoChangeWallpaperEvent
    {
        public bool isOn { get; set; }
        public long elapsed { get; set; }
    }
}
