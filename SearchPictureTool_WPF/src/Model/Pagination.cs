using System.Web;

namespace SearchPictureTool_WPF.Model
{
    /// <summary>
    /// Paging block of a response: total count and total pages, plus the current count and offset.
    /// </summary>
    public class Pagination
    {
        public int totalCount { get; set; }
        public int totalPage { get; set; }
        public int count { get; set; }
        public int offset { get; set; }
    }
}
