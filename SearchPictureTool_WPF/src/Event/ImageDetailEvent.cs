/*
 * Describes which image detail to open and the list it belongs to. The three filled constructors
 * always set the list and a source label. Each names the shown item a different way: by id, by the
 * item itself, or by index, and leaves the other two unset.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace SearchPictureTool_WPF.Event
{
    /// <summary>
    /// 详情图
    /// </summary>
    public class ImageDetailEvent
    {
        public ObservableCollection<SearchPictureTool_WPF.ViewModel.SearchResultListViewModel> searchItemList { get; set; }
        public SearchPictureTool_WPF.ViewModel.SearchResultListViewModel searchItem { get; set; }
        /// <summary>
        /// 当前展示的 详情id
        /// </summary>
        public string displayItemId { get; set; }
        /// <summary>
        /// Defaults to -1, so it stays -1 unless the index constructor sets it; -1 therefore means
        /// no index was given.
        /// </summary>
        public int displayItemIndex { get; set; } = -1;
        /// <summary>
        /// 来源 哪一类（热门、近期、我的 etc)
        /// </summary>
        public string source { get; set; }

        public ImageDetailEvent(ObservableCollection<SearchPictureTool_WPF.ViewModel.SearchResultListViewModel> searchItemList,string source,string displayItenId)
        {
            this.searchItemList = searchItemList;
            this.source = source;
            this.displayItemId = displayItenId;
        }

        public ImageDetailEvent(ObservableCollection<SearchPictureTool_WPF.ViewModel.SearchResultListViewModel> searchItemList, string source, SearchPictureTool_WPF.ViewModel.SearchResultListViewModel searchItem)
        {
            this.searchItemList = searchItemList;
            this.source = source;
            this.searchItem = searchItem;
        }

        public ImageDetailEvent(ObservableCollection<SearchPictureTool_WPF.ViewModel.SearchResultListViewModel> searchItemList, string source, int displayItemIndex)
        {
            this.searchItemList = searchItemList;
            this.source = source;
            this.displayItemIndex = displayItemIndex;
        }

        /// <summary>
        /// Leaves every member at its default: the list, item, id and source stay null and the
        /// index stays -1.
        /// </summary>
        public ImageDetailEvent()
        {
        }
    }
}
