/*
 * Carries a kind and a title. Its only constructor requires both, so it has no parameterless form.
 */
namespace SearchPictureTool_WPF.Event
{
    /// <summary>
    /// 去H5 网址
    /// </summary>
    public class H5SiteMoreEvent
    {
        public string kind {  get; set; }
        public string title { get; set; }
        public H5SiteMoreEvent(string kind,string title)
        {
            this.kind = kind;
            this.title = title;
        }
    }
}
