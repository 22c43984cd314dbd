/*
 * Maps a response with a code, an error_msg of any type and one Data record holding an image, a
 * link, a title, a description and a key.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class HomeDialogModel
    {
        public int code { get; set; }
        public Data data { get; set; }
        public object error_msg { get; set; }
    }

    /// <summary>
    /// Declared at namespace level, so nested Data classes in other models shadow it inside those
    /// types.
    /// </summary>
    public class Data
    {
        /// <summary>
        /// 广告图片
        /// </summary>
        public string imageUrl { get; set; }
        /// <summary>
        /// 落地页面链接
        /// </summary>
        public string targetUrl { get; set; }
        public string title { get; set; }
        public string desc { get; set; }
        /// <summary>
        /// 当同时在线多个广告时，唯一标识每个广告
        /// </summary>
        public string key { get; set; }
    }
}
