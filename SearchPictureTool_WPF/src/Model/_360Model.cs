namespace SearchPictureTool_WPF.Model
{
    /// <summary>
    /// 360图片搜索列表的返回
    /// </summary>
    public class _360Model
    {
        /// <summary>
        /// Null when the reply has no list key.
        /// </summary>
        public List[] list { get; set; }

        /// <summary>
        /// width和height是字符串,使用前需转换
        /// </summary>
        public class List
        {
            public string id { get; set; }
            public string title { get; set; }
            /// <summary>
            /// The reply sends width and height as text, and the text may not be a number, so
            /// parsing them can fail.
            /// </summary>
            public string width { get; set; }
            public string height { get; set; }
            public string thumb { get; set; }
            public string img { get; set; }
        }
    }
}
