/*
 * Database record tying an image id and message to a download_path string.
 */
namespace SearchPictureTool_WPF.Model.DataBaseModel
{
    public class DBDownloadModel:BaseModel
    {
        public string img_msg { get; set; }

        public string img_id { get; set; }

        public string download_path { get; set; }
    }
}
