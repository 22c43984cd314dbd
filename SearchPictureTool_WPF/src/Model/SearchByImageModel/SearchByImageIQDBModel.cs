/*
 * One match from an image search: its image source, similarity and source, all as strings.
 */
namespace SearchPictureTool_WPF.Model.SearchByImageModel
{
    public class SearchByImageIQDBModel
    {
        public string imgsrc { get; set; }
        public string similarity { get; set; }
        public string source { get; set; }
    }
}
