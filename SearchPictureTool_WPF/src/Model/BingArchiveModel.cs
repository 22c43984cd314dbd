/*
 * Holds image entries whose imageurl joins a fixed site root with each entry's relative url.
 */
namespace SearchPictureTool_WPF.Model
{
    public class BingArchiveModel
    {
        public Image[] images { get; set; }

        public class Image
        {
            public string url { get; set; }
            public string imageurl
            {
                get => "https://cn.bing.com/" + url;
            }
        }
    }
}
