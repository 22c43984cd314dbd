/*
 * Database record of an image kept in history, with its id, message, album details, pixel size,
 * byte size and path. imageHistoryType says which kind of history the record belongs to.
 */
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.ViewModel;

namespace SearchPictureTool_WPF.Model.DataBaseModel
{
    public class DBImageHistoryModel : BaseModel
    {
        public string img_msg { get; set; }

        public string img_id { get; set; }

        public string album_id { get; set; }

        public string album_name { get; set; }

        public int album_count { get; set; }

        public int photo_width { get; set; }

        public int photo_height { get; set; }

        public int photo_size { get; set; }

        public string photo_path { get; set; }

        public ImageHistoryType imageHistoryType { get; set; }

        public DBImageHistoryModel()
        {

        }

        public DBImageHistoryModel(SearchResultListViewModel image)
        {
         
        }
    }
}
