/*
 * Maps a response whose entries each pair two images, w1 and w2, with an id and a type. Each image
 * carries its URLs, size and tag list.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class AssociationListModel
    {
        public int code { get; set; }
        public Datum[] data { get; set; }
        public object error_msg { get; set; }
    }

    /// <summary>
    /// Declared at namespace level, unlike the nested Datum classes of other models, which shadow
    /// it inside their own types.
    /// </summary>
    public class Datum
    {
        public int id { get; set; }
        public int type { get; set; }
        public W w1 { get; set; }
        public W w2 { get; set; }
    }

    public class W
    {
        public int id { get; set; }
        public string largeUrl { get; set; }
        public string thumbUrl { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public string tagList { get; set; }
    }
}
