/*
 * Describes feed responses in two shapes. PcFeedListModel holds data as an array of arrays of
 * FeedItem, grouping items, while PcExchangeModel holds a flat FeedItem array. FeedItem gathers
 * the fields of every kind of entry in one class: video fields such as videoUrl and coverUrl,
 * image fields such as largeUrl and thumbUrl, and the text fields noted below.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class PcFeedListModel
    {
        public int code { get; set; }
        public FeedItem[][] data { get; set; }
        public object error_msg { get; set; }

    }

    public class PcExchangeModel
    {
        public int code { get; set; }
        public FeedItem[] data { get; set; }
        public object error_msg { get; set; }
    }

    public class FeedItem
    {
        /// <summary>
        /// id is a long here, while the other image models in this namespace use int ids.
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// Defaults to an empty string, so a response that omits title leaves it empty rather than
        /// null.
        /// </summary>
        public string title { get; set; } = string.Empty;
        public int width { get; set; }
        public int height { get; set; }
        public string videoUrl { get; set; }
        public string thumbVideoUrl { get; set; }
        public string coverUrl { get; set; }
        public int reportCount { get; set; }
        public string tags { get; set; }
        public int heat { get; set; }
        public int type { get; set; }
        public bool isVip { get; set; }
        public string tagList { get; set; }
        public int isLargeScale { get; set; }
        public int sizeType { get; set; }
        public int sceneType { get; set; }
        public string detailInfo { get; set; }
        public object category { get; set; }
        public string source { get; set; }
        public object createAuthor { get; set; }
        public object uploadAuthor { get; set; }
        public object copyrightInfo { get; set; }
        public int likeCount { get; set; }
        public int collectCount { get; set; }
        public int commentCount { get; set; }
        public string largeUrl { get; set; }
        public string thumbUrl { get; set; }
        // 资讯 文本
        public string content { get; set; }
        // 热门搜素词
        public string hotSearchWord { get; set; }
        // 用户
        public string name { get; set; }
        // 用户简介
        public string intro { get; set; }
    }

}
