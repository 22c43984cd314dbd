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
        /// fileID is computed each time. It is the MD5 of internetfilePath when that has non-blank
        /// text, otherwise the MD5 of filePath.
        /// </summary>
        public String fileID
        {
            get {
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
            // Setting fileID only stores the value in dbfileID. The getter never returns that
            // stored value.
            set {
                dbfileID = value;
            }
        }

        /// <summary>
        /// Holds whatever was assigned to fileID. Read it to get a stored ID rather than the
        /// recomputed one.
        /// </summary>
        public string dbfileID { get; set; }

        public string entryPoint { get; set; }
    }
}
