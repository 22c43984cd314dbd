/*
 * Carries a keyword, which its only constructor requires; same shape as SearchEvent.
 */
namespace SearchPictureTool_WPF.Event
{
    public class SearchKeywordEvent
    {
        public string keyword { get; set; }
        public SearchKeywordEvent(string keyword)
        {
            this.keyword = keyword;
        }
    }
}
