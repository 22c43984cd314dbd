/*
 * An empty class; only its type carries meaning when it is passed.
 */
namespace SearchPictureTool_WPF.Event
{
    public class WebClickVipBtnEvent
    {
    }
}
