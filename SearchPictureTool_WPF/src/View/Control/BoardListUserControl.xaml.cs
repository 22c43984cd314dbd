/*
 * Shows a list of boards and forwards its scroll viewer's activity to the host: ScrollChanged and
 * PreviewMouseWheel on the inner list are re-raised as the bubbling
 * UC_ImgListScrollViewer_ScrollChanged and UC_ImgListScrollViewer_PreviewMouseWheel routed events,
 * with the inner element as Source. Clicking a board cover finds the BoardViewModel whose _Id
 * equals the panel's Tag in BoardListItemsSource and navigates the enclosing navigation host to a
 * BoardDetailPage for it.
 */
using SearchPictureTool_WPF.View.Control;
using SearchPictureTool_WPF.ViewModel;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// BoardListUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class BoardListUserControl : System.Windows.Controls.UserControl
    {
        public static readonly RoutedEvent scrollChangedEvent = EventManager.RegisterRoutedEvent(
          "UC_ImgListScrollViewer_ScrollChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(BoardListUserControl));

        public event RoutedEventHandler UC_ImgListScrollViewer_ScrollChanged
        {
            add { AddHandler(scrollChangedEvent, value); }
            remove { RemoveHandler(scrollChangedEvent, value); }
        }
        public static readonly RoutedEvent previewMouseWheelEvent = EventManager.RegisterRoutedEvent(
          "UC_ImgListScrollViewer_PreviewMouseWheel", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(BoardListUserControl));

        public event RoutedEventHandler UC_ImgListScrollViewer_PreviewMouseWheel
        {
            add { AddHandler(previewMouseWheelEvent, value); }
            remove { RemoveHandler(previewMouseWheelEvent, value); }
        }

        public static readonly DependencyProperty SVPanningModeProperty =
         DependencyProperty.Register("SVPanningMode", typeof(PanningMode), typeof(BoardListUserControl), new PropertyMetadata(PanningMode.Both));
        public PanningMode SVPanningMode
        {
            get { return (PanningMode)GetValue(SVPanningModeProperty); }
            set { SetValue(SVPanningModeProperty, value); }
        }

        public BoardListUserControl()
        {
            InitializeComponent();
        }
        public static readonly DependencyProperty BoardListItemsSourceProperty =
           DependencyProperty.Register("BoardListItemsSource", typeof(IEnumerable), typeof(BoardListUserControl), new PropertyMetadata(""));

        public IEnumerable BoardListItemsSource
        {
            get { return (IEnumerable)GetValue(BoardListItemsSourceProperty); }
            set { SetValue(BoardListItemsSourceProperty, value); }
        }


        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void collectItemImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The panel's Tag must hold the board id as a boxed int; this unboxing cast sits
            // outside the try block, so any other Tag value throws here.
            int board_id = (int)((sender as HandyControl.Controls.SimplePanel).Tag);
            try
            {
                // First throws when no board carries that id, and the empty catch then leaves the
                // click with no effect; the same happens if the source is not an
                // ObservableCollection of BoardViewModel or no navigation service is found.
                var result = (BoardListItemsSource as System.Collections.ObjectModel.ObservableCollection<BoardViewModel>).ToList().Where(v => v._Id == board_id).ToList().First();
                NavigationService.GetNavigationService(this).Navigate(new BoardDetailPage(result));
            }
            catch (System.Exception)
            { }
        }
        /// <summary>
        /// The wheel delta, such as 120 for one notch up or -120 for one down, is stored in the
        /// sender's Tag because the plain RoutedEventArgs raised next cannot carry it, so it
        /// travels with the event Source.
        /// </summary>
        private void imgListScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            (sender as System.Windows.Controls.ItemsControl).Tag = e.Delta;
            RoutedEventArgs newEventArgs = new RoutedEventArgs(
          BoardListUserControl.previewMouseWheelEvent, sender);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Re-raised as plain RoutedEventArgs, so the offsets and extents of the change are not
        /// passed on and stay readable only from the Source element.
        /// </summary>
        private void imgListScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(
            BoardListUserControl.scrollChangedEvent, sender);
            RaiseEvent(newEventArgs);
        }
    }
}
