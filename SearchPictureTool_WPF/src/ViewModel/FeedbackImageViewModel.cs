/*
 * Describes one attachment in the feedback form: its id, path, filename, type and an optional
 * loaded image, plus the hover overlay visibility that the view binds.
 */
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View;
using System.Windows;
using System.Windows.Media.Imaging;

namespace SearchPictureTool_WPF.ViewModel
{
    public class FeedbackImageViewModel : BaseViewModel
    {

        public int id { get; set; }

        public string path { get; set; }

        public string filename { get; set; }
        /// <summary>
        /// ExcessImgList = {*.jpeg,*.jpg,*.png,*.bmp,*.gif}
        /// FiftyMBVideo
        /// </summary>
        public string itemType { get; set; }

        public BitmapImage image { get; set; } = null;

        public string selectImgHoverVisibility { get; set; }
        public string SelectImgHoverVisibility
        {
            get
            {
                // An unset value reads as "Collapsed", so the overlay stays hidden until another
                // visibility string is set.
                if (string.IsNullOrEmpty(this.selectImgHoverVisibility))
                {
                    return "Collapsed";
                }
                else
                {
                    return this.selectImgHoverVisibility;
                }
            }
            set
            {
                this.selectImgHoverVisibility = value;
                OnPropertyChanged("SelectImgHoverVisibility");
            }
        }


    }
}
