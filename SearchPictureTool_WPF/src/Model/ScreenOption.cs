/*
 * Holds a chosen screen name and one of three actions for when the app is maximized.
 */
namespace SearchPictureTool_WPF.Model
{
    public class ScreenOption
    {
        public enum ActionWhenMaximized
        {
            Pause,
            Stop,
            Play
        }
        //app最大化时的动作
        public ActionWhenMaximized WhenAppMaximized { get; set; }
        //当前屏幕
        public string Screen { get; set; }
    }
}
