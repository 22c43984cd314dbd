/*
 * Response of a search by image: status and info, then data holding the matched items, the query,
 * entity, total and maxEnd.
 */
using System.Web;

namespace SearchPictureTool_WPF.Model.SearchByImageModel
{
    public class SearchByImageSoGouModel
    {
        public class Data
        {
            public Item[] items { get; set; }
            public string query { get; set; }
            public string entity { get; set; }
            public string totalItems { get; set; }
            /// <summary>
            /// maxEnd is the only numeric field in data; totalItems is a string.
            /// </summary>
            public int maxEnd { get; set; }
        }

        /// <summary>
        /// Every item field is a string, including width, height and size.
        /// </summary>
        public class Item
        {
            public string markedTitle { get; set; }
            public string conetent { get; set; }
            public string width { get; set; }
            public string height { get; set; }
            public string thumbUrl { get; set; }
            public string pic_url { get; set; }
            public string ori_pic_url { get; set; }
            public string size { get; set; }
            public string page_url { get; set; }
            public string mf_id { get; set; }
        }

        public int status { get; set; }
        public string info { get; set; }
        public Data data { get; set; }
    }
}
