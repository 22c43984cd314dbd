/*
 * Holds a download progress value and a visibility string for a progress bar; an unset visibility
 * reads as Collapsed.
 */
using EventBus;
using SearchPictureTool_WPF.Event;

namespace SearchPictureTool_WPF.ViewModel
{
    public class ProgressBarViewModel : BaseViewModel
    {
        private int downloadProgressPercentage { get; set; } = 0;

        public int DownloadProgressPercentage
        {
            get { return downloadProgressPercentage; }
            set { downloadProgressPercentage = value; OnPropertyChanged("DownloadProgressPercentage"); }
        }

        private string progressBarVisibility { get; set; }

        public string ProgressBarVisibility
        {
            get
            {
                if (progressBarVisibility == null)
                {
                    return "Collapsed";
                }
                return progressBarVisibility;
            }
            set { progressBarVisibility = value; OnPropertyChanged("ProgressBarVisibility"); }
        }
        /// <summary>
        /// Resets both backing fields directly, so no change notifications are raised and bound
        /// views keep their old values until a property is next set.
        /// </summary>
        internal void Init()
        {
            downloadProgressPercentage = 0;
            progressBarVisibility = "Collapsed";
        }
    }
}
