/*
 * Holds an array of image feature items and turns them into search-result view models in an
 * observable list.
 */
using SearchPictureTool_WPF.ViewModel;
using System.Collections.ObjectModel;

namespace SearchPictureTool_WPF.Model.JsbridgeModel
{
    public class ImageFeatureListModel
    {
        public ImageFeatureItemModel[] list { get; set; }

        public int index { get; set; }

        public ObservableCollection<SearchResultListViewModel> itemList { get; set; } = new ObservableCollection<SearchResultListViewModel>();

        /// <summary>
        /// Each call appends one view model per entry without clearing itemList, so a second call
        /// duplicates them; a null list throws on the foreach.
        /// </summary>
        public void GetItemList()
        {
            foreach (var item in list)
            {
                itemList.Add(new SearchResultListViewModel(item, true));
            }
        }
    }
}
