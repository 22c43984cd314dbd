/*
 * Carries a keyword, which its only constructor requires.
 */
namespace SearchPictureTool_WPF.Event
{
    public class SearchEvent
    {
        public string keyword { get; set; }
        public SearchEvent(string keyword)
        {
            this.keyword = keyword;
        }
    }
}
