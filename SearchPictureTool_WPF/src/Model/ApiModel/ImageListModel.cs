/*
 * Maps an image-list response: a code, an error_msg of any type and an array of Datum image
 * records. In each record six members are typed object, so they hold whatever value the JSON gives
 * and must be converted before use as text or numbers.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class ImageListModel
    {
        public int code { get; set; }
        public Datum[] data { get; set; }
        public object error_msg { get; set; }
        public class Datum
        {
            public string tagList { get; set; }
            /// <summary>
            /// isLargeScale is an int, not a bool, so the value is kept as a number.
            /// </summary>
            public int isLargeScale { get; set; }
            public int id { get; set; }
            public int type { get; set; }
            public int sizeType { get; set; }
            public int sceneType { get; set; }
            public int width { get; set; }
            public int height { get; set; }
            public int size { get; set; }
            public object title { get; set; }
            public object detailInfo { get; set; }
            public string tags { get; set; }
            public string category { get; set; }
            public object source { get; set; }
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
