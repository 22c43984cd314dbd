/*
 * Carries a single isShow flag for showing or hiding.
 */
namespace SearchPictureTool_WPF.Event
{
    public class GuideEvent
    {
        public bool isShow { get; set; }
    }
}
