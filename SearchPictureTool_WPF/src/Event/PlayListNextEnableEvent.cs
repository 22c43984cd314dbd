/*
 * Carries one flag, IsNextEnable, for the next control.
 */
namespace SearchPictureTool_WPF.Event
{
    public class PlayListNextEnableEvent
    {
        public bool IsNextEnable {  get; set; }
    }
}
