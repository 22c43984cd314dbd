/*
 * Database record for a collected item, created empty or from a search result, a play-list entry
 * or a local resource. The play-list constructor copies the entry's ids, path and online flag. The
 * local-resource constructor marks the record as a collected local play-list item and keeps
 * separate file and thumbnail paths. Of the lv_ fields, the local-resource constructor sets only
 * lv_isInternetRes, and it sets it to false.
 */
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.ViewModel;

namespace SearchPictureTool_WPF.Model.DataBaseModel
{
    public class DBImageCollectModel : BaseModel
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

        public bool iscollect { get; set; }

        public int collect_tag_id { get; set; }

        public string item_type { get; set; }

        public bool is_local_res { get; set; }

        public string local_thumbnail { get; set; }

        public string local_filePath { get; set; }

        public bool lv_isInternetRes { get; set; }

        public string lv_internetfilePath { get; set; }

        public string lv_fileID { get; set; }

        public string lv_filePath { get; set; }

        public string lv_fileName { get; set; }

        public string lv_thumbnailPath { get; set; }

        public LocalResType localResType { get; set; }

        public DBImageCollectModel()
        {
        }

        public DBImageCollectModel(SearchResultListViewModel image)
        {
        }

        public DBImageCollectModel(PlayListViewModel image)
        {
            img_id = image.Img_id;
            photo_path = image.Photo_path;
            item_type = image.Item_type;
            lv_internetfilePath = image.lv_internetfilePath;
            lv_isInternetRes = image.lv_isInternetRes;
            lv_fileID = image.lv_fileID;
            img_msg = image.Title;

            // lv_fileName is copied from Title only for internet entries; for any other entry it
            // stays null.
            if (this.lv_isInternetRes)
            { 
                lv_fileName = image.Title;
            }
        }

        public DBImageCollectModel(LocalResViewModel image)
        {
            // Every local resource is tagged PLAYLIST and marked collected, whatever its kind;
            // localResType still records whether it is an image or a live file.
            item_type = CollectKind.PLAYLIST.ToString();
            lv_isInternetRes = false;
            // photo_path and local_thumbnail both receive the thumbnail path, while local_filePath
            // holds the file itself.
            photo_path = image.ThumbnailPath;
            local_filePath = image.FilePath;
            local_thumbnail = image.ThumbnailPath;
            img_msg = image.FileName;
            // The resource's FileID becomes img_id, which ties this record to the local resource
            // entry with that id.
            img_id = image.FileID;
            iscollect = true;
            // Every record built here gets the play-list tag id, so a lookup on it finds them all.
            collect_tag_id = DBImageCollectDao.PlayListTagId; 
            is_local_res = true;
            localResType = image.LocalResType;
        }
    }
}
