namespace SearchPictureTool_WPF.Model.SearchByImageModel
{
    /// <summary>
    /// 必应以图搜图的返回,相似图片在visuallySimilarImages中
    /// </summary>
    public class SearchByImageBingModel
    {
        /// <summary>
        /// Newtonsoft leaves this null when the reply has no visuallySimilarImages key, so check it
        /// before iterating.
        /// </summary>
        public Visuallysimilarimage[] visuallySimilarImages { get; set; }

        public class Visuallysimilarimage
        {
            public string imageId { get; set; }
            public string name { get; set; }
            public int width { get; set; }
            public int height { get; set; }
            public string thumbnailUrl { get; set; }
            public string contentUrl { get; set; }
        }
    }
}
