/*
 * Carries a widget type string and a view model typed object, as public fields rather than
 * properties.
 */
namespace SearchPictureTool_WPF.Event
{
    public class CloseDesktopWidgetEvent
    {
        public string WidgetType;
        public object vm;
    }
}
