/*
 * Checkbox entry for one report reason. Every set of IsChecked increments the click counter on the
 * shared ReportKindList.reportKindViewModel instance rather than on this item.
 */
using SearchPictureTool_WPF.Resource;

namespace SearchPictureTool_WPF.ViewModel
{
    public class ReportKindViewModel : BaseViewModel
    {
        public int reportCheckBoxClickCount { get; set; }
        public string reportKind { get; set; }
        public bool isChecked { get; set; }
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                // The counter grows on every set, even when the same value is assigned again.
                // Listeners watch the property change, not the count itself.
                ReportKindList.reportKindViewModel.ReportCheckBoxClickCount++;
                this.OnPropertyChanged("IsChecked");
            }
        }

        public int ReportCheckBoxClickCount
        {
            get
            {
                return reportCheckBoxClickCount;
            }
            set
            {
                reportCheckBoxClickCount = value;
                this.OnPropertyChanged("ReportCheckBoxClickCount");
            }
        }
        public ReportKindViewModel()
        {

        }
    }
}
