/*
 * Holds one logo wallpaper entry: its id, title, detail text, width and height, a size figure, a
 * loaded thumbnail image and the large image address.
 */
using System.Windows.Media;

namespace SearchPictureTool_WPF.ViewModel
{
    /// <summary>
    /// Logo壁纸项，SearchResultListViewModel 可由它构造
    /// </summary>
    public class LogoWallpaperViewModel : BaseViewModel
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string DetailInfo { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Size { get; set; }
        public ImageSource ThumbUrlBI { get; set; }
        public string LargeUrl { get; set; }
    }
}
