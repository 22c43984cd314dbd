/*
 * Holds the neighbours of the current image: next_Image and previous_Image, each a result view
 * model that stays null until set.
 */
namespace SearchPictureTool_WPF.Event
{
    public class AdjacentImageEvent
    {
        /// <summary>
        /// 下一个
        /// </summary>
        public SearchPictureTool_WPF.ViewModel.SearchResultListViewModel next_Image { get; set; }
        /// <summary>
        /// 上一个
        /// </summary>
        public SearchPictureTool_WPF.ViewModel.SearchResultListViewModel previous_Image{ get; set; }

    }
}
