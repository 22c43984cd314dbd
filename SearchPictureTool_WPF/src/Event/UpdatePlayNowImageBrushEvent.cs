/*
 * Carries one playlist view model whose image brush should update.
 */
namespace SearchPictureTool_WPF.Event
{
    public class UpdatePlayNowImageBrushEvent
    {
        public SearchPictureTool_WPF.ViewModel.PlayListViewModel playListViewModel { get; set; }
    }
}
