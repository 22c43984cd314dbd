/*
 * Carries one string, page, naming what the refresh targets.
 */
namespace SearchPictureTool_WPF.Event
{
    /// <summary>
    /// 刷新
    /// </summary>
    public class RefreshEvent
    {
        public string page { get; set; }
    }
}
