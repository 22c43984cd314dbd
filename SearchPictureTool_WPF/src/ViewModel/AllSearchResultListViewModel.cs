/*
 * View model for one titled group of search results. Title and List raise PropertyChanged through
 * BaseViewModel when assigned, so bound views refresh when either is replaced; type is a plain
 * property and raises no notification.
 */
using EventBus;
using SearchPictureTool_WPF.View;
using SearchPictureTool_WPF.View.Control;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SearchPictureTool_WPF.ViewModel
{
    public class AllSearchResultListViewModel : BaseViewModel
    {
        public string type { get; set; }

        private string title { get; set; }

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        private ObservableCollection<SearchResultListViewModel> list { get; set; }

        public ObservableCollection<SearchResultListViewModel> List
        {
            get { return list; }
            set
            {
                // Only replacing the whole collection is reported here; additions and removals are
                // reported by the ObservableCollection itself.
                list = value;
                OnPropertyChanged("List");
            }
        }
    }
}
