/*
 * Maps a screen-image list response: a code, an error_msg of any type and an array of Datum
 * records with URLs, size, counts and tag data.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class PcScreenModel
    {
        public int code { get; set; }
        public Datum[] data { get; set; }
        public object error_msg { get; set; }
        public class Datum
        {
            public string tagList { get; set; }
            public int isLargeScale { get; set; }
            public int id { get; set; }
            public int type { get; set; }
            public int sizeType { get; set; }
            public int sceneType { get; set; }
            public int width { get; set; }
            public int height { get; set; }
            public int size { get; set; }
            public string title { get; set; }
            public string detailInfo { get; set; }
            /// <summary>
            /// tags and category are object-typed, so any JSON shape is kept as is, whereas
            /// ImageListModel types the same two names as string.
            /// </summary>
            public object tags { get; set; }
            public object category { get; set; }
            public string source { get; set; }
            public object createAuthor { get; set; }
            public object uploadAuthor { get; set; }
            public object copyrightInfo { get; set; }
            public int likeCount { get; set; }
            public int collectCount { get; set; }
            public int commentCount { get; set; }
            public int heat { get; set; }
            public int reportCount { get; set; }
            public string largeUrl { get; set; }
            public string thumbUrl { get; set; }
            /// <summary>
            /// createTime and updateTime are long, wide enough for values above 2,147,483,647.
            /// </summary>
            public long createTime { get; set; }
            public long updateTime { get; set; }
        }
    }
}
