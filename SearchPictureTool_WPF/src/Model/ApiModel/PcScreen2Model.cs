/*
 * Maps a single screen item rather than a full response: there is no code or error_msg, only an
 * item_type number and a Content record. Content carries the same image fields as
 * PcScreenModel.Datum plus an isOperation flag, but has no createTime or updateTime.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class PcScreen2Model
    {
        public Content content { get; set; }
        public int item_type { get; set; }

        public class Content
        {
            public bool isOperation { get; set; }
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
            /// tags and category are typed object here, so they take whatever JSON value arrives,
            /// while title, detailInfo and source are strings.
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
        }
    }
}
