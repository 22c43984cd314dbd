/*
 * Maps a live-wallpaper list response: a code and an array of entries holding video and cover
 * URLs, size, tags, heat and a VIP flag.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class LiveWpListModel
    {
        public int code { get; set; }
        public Datum[] data { get; set; }

        public class Datum
        {
            public int id { get; set; }
            public int width { get; set; }
            public int height { get; set; }
            public string videoUrl { get; set; }
            public string thumbVideoUrl { get; set; }
            public string coverUrl { get; set; }
            public int reportCount { get; set; }
            public bool isVip { get; set; }
            public string tags { get; set; }
            public int heat { get; set; }
            public int type { get; set; }
            /// <summary>
            /// Starts as an empty string, so an entry sent without a title keeps it empty rather
            /// than null.
            /// </summary>
            public string title { get; set; } = string.Empty;
        }
    }
}
