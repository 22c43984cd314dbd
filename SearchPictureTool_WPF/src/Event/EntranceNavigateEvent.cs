/*
 * Carries a single carousel image view model for navigation.
 */
namespace SearchPictureTool_WPF.Event
{
    public class EntranceNavigateEvent
    {
        public SearchPictureTool_WPF.ViewModel.CarouselImageViewModel carouselImageViewModel { get; set; }
    }
}
