/*
 * Response shape for an image search whose results sit at data.hit.imgInfo.item. Each item holds
 * several image URLs, its size, site and title. Sizes and hit totals arrive as strings, while the
 * top-level status and code are numeric.
 */
namespace SearchPictureTool_WPF.Model
{
    public class QuarkImageModel
    {
        public class Data
        {
            public class Hit
            {
                public class ImageInfo
                {
                    /// <summary>
                    /// height and width are strings, so any size maths must parse them first.
                    /// </summary>
                    public class Item
                    {
                        public string img { get; set; }
                        public string bigPicUrl { get; set; }
                        public string imgUrl { get; set; }
                        public string bigPicCache { get; set; }
                        public string height { get; set; }
                        public string width { get; set; }
                        public string site { get; set; }
                        public string title { get; set; }
                    }

                    public string collectTotal { get; set; }
                    public Item[] item { get; set; }
                }

                public string POSITION { get; set; }
                public string start { get; set; }
                public string keyword { get; set; }
                public string pn { get; set; }
                public ImageInfo imgInfo { get; set; }
            }

            /// <summary>
            /// hit is a single object, not an array; the result list is the item array inside its
            /// imgInfo.
            /// </summary>
            public Hit hit { get; set; }
            public string numhits { get; set; }
            public string totalhits { get; set; }
            public string actualhits { get; set; }
        }

        public int status { get; set; }
        /// <summary>
        /// code is a long, unlike the int status beside it.
        /// </summary>
        public long code { get; set; }
        public string msg { get; set; }
        public Data data { get; set; }
    }

}
