namespace SearchPictureTool_WPF.Model.JsbridgeModel
{
    /// <summary>
    /// 网页传来的一张图片
    /// </summary>
    public class ImageFeatureItemModel
    {
        public int id { get; set; }
        public string detailInfo { get; set; }
        /// <summary>
        /// Width and height are ints here, while _360Model keeps them as strings.
        /// </summary>
        public int width { get; set; }
        public int height { get; set; }
        public string largeUrl { get; set; }
        public string thumbUrl { get; set; }
    }
}
