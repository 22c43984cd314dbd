/*
 * Search response built from the top-level Meta, Datum and Pagination types, plus the keyword and
 * untyped hot keywords.
 */
using System.Web;

namespace SearchPictureTool_WPF.Model
{
    public class ShanMengSearchModel
    {
        public Meta meta { get; set; }
        public string keyword { get; set; }
        public object[] hotkeywords { get; set; }
        public Datum[] data { get; set; }
        public Pagination pagination { get; set; }
    }
}
