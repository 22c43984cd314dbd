/*
 * Plain data holder for one kind option in an image source list, exposing the stored image URL as
 * a loaded image.
 */
using HandyControl.Tools.Extension;
using SearchPictureTool_WPF.Util;
using System.Windows.Media;

namespace SearchPictureTool_WPF.ViewModel
{
    /**设置图源图集Kind**/
    public class SourceListKindViewModel
    {
        public string kindName { get; set; }

        public string type { get; set; }

        public string zoom { get; set; }

        public int hd { get; set; }

        public int latest { get; set; }

        public string imageUrl { get; set; }

        /// <summary>
        /// Builds a new image from imageUrl on every read, passing true and 180, and keeps nothing,
        /// so each binding evaluation loads the image again.
        /// </summary>
        public ImageSource ImageUrl
        {
            get
            {
                return Utils.GetImgBitmapImage(imageUrl, true, null, 180);
            }
        }
    }
}
