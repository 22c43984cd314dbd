/*
 * Serializable shape of an image search reply: status, info, and data holding result items and
 * hint words.
 */
using Newtonsoft.Json;
using System;

namespace SearchPictureTool_WPF.Model
{
    [Serializable]
    public class SoGouModel
    {
        public class Data
        {
            public Item[] items { get; set; }
            public string[] hintWords { get; set; }
        }

        /// <summary>
        /// Each item has three picture URLs (oriPicUrl, picUrl, thumbUrl) plus link and wapLink;
        /// gifpic is an int and size is a long.
        /// </summary>
        public class Item
        {
            public string author { get; set; }
            public string title { get; set; }
            public int gifpic { get; set; }
            public int height { get; set; }
            public int width { get; set; }
            public string link { get; set; }
            public string url { get; set; }
            public long size { get; set; }
            public string wapLink { get; set; }
            public string oriPicUrl { get; set; }
            public string picUrl { get; set; }
            public string thumbUrl { get; set; }
            public string mf_id { get; set; }
        }

        public int status { get; set; }
        public string info { get; set; }
        public Data data { get; set; }
    }
}
