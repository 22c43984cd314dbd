/*
 * Database record for a download, built from a live wallpaper, a search result or a play-list
 * entry. The wallpaper constructor fills the lv_ fields and tags the item LIVE. The other two fill
 * the image fields and tag it STATIC.
 */
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.ViewModel;

namespace SearchPictureTool_WPF.Model.DataBaseModel
{
    public class DBNewDownloadModel:BaseModel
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


        public string item_type { get; set; }

        public bool lv_isInternetRes { get; set; }

        public string lv_internetfilePath { get; set; }

        public string lv_fileID { get; set; }

        public string lv_filePath { get; set; }

        public string lv_fileName { get; set; }

        public string lv_thumbnailPath { get; set; }

        public string download_path { get; set; }

        public DBNewDownloadModel()
        {

        }

        public DBNewDownloadModel(DBLiveWallpaperModel item)
        {
            lv_fileName = item.fileName;
            // download_path is set only here, from the wallpaper's filePath; the other
            // constructors leave it null.
            download_path= item.filePath;
            photo_path = item.thumbnailPath;
            lv_isInternetRes = item.isInternetRes;
            lv_internetfilePath = item.internetfilePath;
            // Both ids receive fileID, which is the stored dbfileID or, when that is blank, an MD5
            // of the internet path or of the local path.
            lv_fileID = img_id = item.fileID;

            item_type = CollectKind.LIVE.ToString();
        }

        public DBNewDownloadModel(SearchResultListViewModel item)
        {
            img_msg = item.img_msg;
            img_id = item.img_id;
            album_id = item.album_id;
            album_name = item.album_name;
            album_count = item.album_count;
            photo_width = item.photo_width;
            photo_height = item.photo_height;
            photo_size = item.photo_size;
            photo_path = item.real_photo_path;

            item_type = CollectKind.STATIC.ToString();
        }

        public DBNewDownloadModel(PlayListViewModel item)
        {
            // Only the title, id and photo path are copied; album and size fields keep their
            // defaults of null or 0.
            img_msg = item.Title;
            img_id = item.Img_id;
            photo_path = item.Photo_path;

            item_type = CollectKind.STATIC.ToString();
        }
    }
}
