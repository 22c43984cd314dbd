/*
 * Carries toast text and an icon geometry. PageTitle starts as an empty string rather than null.
 */
using System.Windows.Media;

namespace SearchPictureTool_WPF.Event
{
    public class ToastEvent
    {
        public string PageTitle { get; set; } = string.Empty;//在哪个页面才会触发
        public string ToastText { get; set; }
        public Geometry ToastIconData { get; set; }
    }
}
