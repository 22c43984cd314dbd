/*
 * Response for a hot-image list with a meta status, image entries and pagination, each declared as
 * a nested type.
 */
using System.Web;

namespace SearchPictureTool_WPF.Model
{
    public class ShanMengHotModel
    {
        public class Meta
        {
            public int status { get; set; }
            public string msg { get; set; }
        }

        public class Pagination
        {
            public int totalCount { get; set; }
            public int totalPage { get; set; }
            public int count { get; set; }
            public int offset { get; set; }
        }

        /// <summary>
        /// Inside this class the nested Meta, Pagination and Datum hide the top-level types of the
        /// same names; this Datum uses uniqid and imgurl instead of id and url.
        /// </summary>
        public class Datum
        {
            public string uniqid { get; set; }
            public string author_name { get; set; }
            public string imgurl { get; set; }
            public int width { get; set; }
            public int height { get; set; }
        }

        public Meta meta { get; set; }
        public Datum[] data { get; set; }
        public Pagination pagination { get; set; }
    }
}
