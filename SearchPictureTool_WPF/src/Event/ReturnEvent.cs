/*
 * Wraps one ReturnType value from the Resource namespace.
 */
using SearchPictureTool_WPF.Resource;

namespace SearchPictureTool_WPF.Event
{
    public class ReturnEvent
    {
        public SearchPictureTool_WPF.Resource.ReturnType returnType { get; set; }
    }
}
