/*
 * Bmob-backed record linking a picture's id and message to its download path.
 */
using Bmob.Model;

namespace SearchPictureTool_WPF.Model.DataBaseModel {
    public class DBDownloadModel : BmobModel {
        public string img_msg { get; set; }
        public string img_id { get; set; }
        public string download_path { get; set; }
    }
}
