/*
 * Maps a response listing search words, each with a flag marking whether it is hot.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class SearchHotwordModel
    {
        public int code { get; set; }
        public Datum[] data { get; set; }
        public class Datum
        {
            public string word { get; set; }
            public bool isHot { get; set; }
        }
    }
}
