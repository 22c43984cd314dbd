/*
 * Shows grouped search results and turns user actions into outside notifications: a click on the
 * more button is re-raised as the bubbling UC_MoreClick routed event, and a click on a result
 * image is matched back to its view model and posted on the default event bus as an
 * ImageDetailEvent tagged "AllImageList". The image handler expects AllListItemsSource to be an
 * ObservableCollection of AllSearchResultListViewModel groups, each holding a List of
 * SearchResultListViewModel entries.
 */
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// AllTypeSearchUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class AllTypeSearchUserControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Bubbling routed event registered under the name UC_MoreClick, so a parent element can
        /// handle it in XAML without a reference to the inner button.
        /// </summary>
        public static readonly RoutedEvent moreClickEvent = EventManager.RegisterRoutedEvent("UC_MoreClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AllTypeSearchUserControl));
        public event RoutedEventHandler UC_MoreClick
        {
            add { AddHandler(moreClickEvent, value); }
            remove { RemoveHandler(moreClickEvent, value); }
        }

        public static readonly DependencyProperty SVPanningModeProperty =
         DependencyProperty.Register("SVPanningMode", typeof(PanningMode), typeof(AllTypeSearchUserControl), new PropertyMetadata(PanningMode.Both));
        public PanningMode SVPanningMode
        {
            get { return (PanningMode)GetValue(SVPanningModeProperty); }
            set { SetValue(SVPanningModeProperty, value); }
        }

        public AllTypeSearchUserControl()
        {
            InitializeComponent();
        }
        public static readonly DependencyProperty AllListItemsSourceProperty =
         DependencyProperty.Register("AllListItemsSource", typeof(IEnumerable), typeof(AllTypeSearchUserControl), new PropertyMetadata(""));

        public IEnumerable AllListItemsSource
        {
            get { return (IEnumerable)GetValue(AllListItemsSourceProperty); }
            set { SetValue(AllListItemsSourceProperty, value); }
        }

        private EventBus.SimpleEventBus eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();


        private void moreButton_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button becomes the Source of the new event.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(
            AllTypeSearchUserControl.moreClickEvent, sender);
            RaiseEvent(newEventArgs);
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string real_photo_path = (sender as System.Windows.Controls.Image).Source.ToString();

            foreach (AllSearchResultListViewModel searchResult in (AllListItemsSource as System.Collections.ObjectModel.ObservableCollection<AllSearchResultListViewModel>))
            {
                // Stored paths are compared after turning each %3A back into a colon, so a path
                // stored with %3A where the image Source has a colon still counts as equal.
                List<SearchResultListViewModel> searchResults = searchResult.List.Where(v => v.real_photo_path.Replace("%3A", ":") == real_photo_path).ToList();
                // Posts once for every group that holds a match, using the first match in that
                // group; groups with no match post nothing.
                if (searchResults != null && searchResults.Count >= 1)
                {
                    eventBus.Post(new ImageDetailEvent(null, "AllImageList", searchResults[0]), TimeSpan.Zero);
                }
            }
        }
    }
}
