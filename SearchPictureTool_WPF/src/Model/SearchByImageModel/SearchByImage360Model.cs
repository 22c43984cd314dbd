/*
 * Result page of a search by image: an array of matching entries plus lastindex, count, total,
 * untyped tags, and an error number with its message.
 */
using System.Collections.Generic;

namespace SearchPictureTool_WPF.Model.SearchByImageModel
{
    public class SearchByImage360Model
    {
        /// <summary>
        /// Each entry carries several image sources (src, originalSrc, qhimgSrc, smallSrc,
        /// downUrl); width, height and the small sizes are ints, but the original sizes are
        /// strings.
        /// </summary>
        public class List
        {
            public string rdate { get; set; }
            public string id { get; set; }
            public string color { get; set; }
            public string src { get; set; }
            public string date { get; set; }
            public string dsptime { get; set; }
            public int index { get; set; }
            public int width { get; set; }
            public int height { get; set; }
            public string title { get; set; }
            public string link { get; set; }
            public string desc { get; set; }
            public string originalWidth { get; set; }
            public string originalHeight { get; set; }
            public string originalSrc { get; set; }
            public string qhimgSrc { get; set; }
            public int smallWidth { get; set; }
            public int smallHeight { get; set; }
            public string smallSrc { get; set; }
            public string downUrl { get; set; }
            public string copr { get; set; }
            public string imgkey { get; set; }
        }

        public int lastindex { get; set; }
        public int count { get; set; }
        public List[] list { get; set; }
        public int total { get; set; }
        /// <summary>
        /// tags is untyped, so each element is read as a plain object.
        /// </summary>
        public object[] tags { get; set; }
        public int errno { get; set; }
        public string msg { get; set; }
    }
}
