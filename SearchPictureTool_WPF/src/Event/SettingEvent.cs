/*
 * An empty class; only its type carries meaning when it is passed.
 */
using System.Windows;

namespace SearchPictureTool_WPF.Event
{
    public class SettingEvent
    {
    }
}
