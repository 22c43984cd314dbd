using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.ViewModel;
using System;

namespace SearchPictureTool_WPF.Model.DataBaseModel
{
    public class DBLiveWallpaperModel : BaseModel
    {
        public string filePath { get; set; }

        public string fileName { get; set; }

        public string fileGUID { get; set; }

        public string type { get; set; }

        public string thumbnailPath { get; set; }

        /// <summary>
        /// Thumbnail size is kept as doubles, matching WPF layout units.
        /// </summary>
        public double thumbnailWidth { get; set; }

        public double thumbnailHeight { get; set; }

        public bool isInternetRes { get; set; }

        public string internetfilePath { get; set; }

        /// <summary>
        /// fileID is the id stored in dbfileID when one was set; otherwise it is computed: the MD5
        /// of internetfilePath when that has non-blank text, otherwise the MD5 of filePath.
        /// </summary>
        public String fileID
        {
            get {
                if (!String.IsNullOrWhiteSpace(dbfileID))
                {
                    return dbfileID;
                }
                // A whitespace-only internetfilePath counts as absent, so the local path is hashed
                // instead.
                if (!String.IsNullOrWhiteSpace(internetfilePath))
                {
                    return Util.Utils.MD5(internetfilePath);
                }
                else
                {
                    return Util.Utils.MD5(filePath);
                }
            }
            // Setting fileID stores the value in dbfileID, which the getter then returns.
            set {
                dbfileID = value;
            }
        }

        /// <summary>
        /// Holds the id assigned to fileID; the getter returns it when it is set.
        /// </summary>
        public string dbfileID { get; set; }

        public string entryPoint { get; set; }
    }
}
