/*
 * Row for the search ranking list. One constructor takes a ranking record with its keyword and
 * count, the other a hot-word datum with its keyword and hot flag; each leaves the other source's
 * field at its default.
 */
using static SearchPictureTool_WPF.Model.ApiModel.SearchHotwordModel;
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Util;

namespace SearchPictureTool_WPF.ViewModel
{
    public class SearchRankingViewModel : BaseViewModel
    {
        public string keyword { get; set; }
        public int searchCount { get; set; }
        public bool isHot { get; set; }
        public SearchRankingViewModel(SearchRankingModel item)
        {
            keyword = item.searchTip;
            searchCount = item.searchCount;
        }
        public SearchRankingViewModel(Datum item)
        {
            keyword = item.word;
            isHot = item.isHot;
           
        }
        /// <summary>
        /// Parameterless constructor leaves the keyword null, the count 0 and isHot false.
        /// </summary>
        public SearchRankingViewModel()
        {

        }
    }
}
