/*
 * A horizontal image carousel that shows one page at a time, where a page is as wide as the
 * control. A System.Timers.Timer ticks every 5 s and moves the shared index forward, wrapping back
 * to the start, by setting imgIndexControl.SelectedIndex. The selection-changed handler then reads
 * the index back and animates the ScrollViewer to index × ActualWidth. The left and right buttons
 * step the index with clamping, not wrapping. Hovering over the images pauses the timer and shows
 * the arrows. The ScrollViewer inside imgItemsControl is looked up lazily and cached, because it
 * may not exist until the template is applied.
 */
using EventBus;
using HandyControl.Data;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// CarouselHorizontalUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class CarouselHorizontalUserControl : System.Windows.Controls.UserControl
    {
        private double oldWidth = 0.0;
        /// <summary>
        /// Filled only when the CLR setter of ListItemsSource runs. WPF bindings and direct
        /// SetValue calls skip that setter, and any value that is not this collection type leaves
        /// the field null.
        /// </summary>
        private ObservableCollection<CarouselImageViewModel> carouselImageViewModelList;
        /// <summary>
        /// The zero-based current page, shared by the timer, the arrow buttons, the selection
        /// handler and the resize handler.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Fires on a thread-pool thread, which is why its handler marshals onto the UI dispatcher.
        /// </summary>
        private Timer aTimer;
        /// <summary>
        /// Cached on the first successful lookup and never refreshed afterwards.
        /// </summary>
        private ScrollViewer scrollViewer;

        private readonly SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        public static readonly RoutedEvent itemMouseLeftButtonUp =
            EventManager.RegisterRoutedEvent("UC_Grid_MouseLeftButtonUp", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                typeof(CarouselHorizontalUserControl));

        /// <summary>
        /// The default is an empty string, which passes the IEnumerable type check because string
        /// is enumerable.
        /// </summary>
        public static readonly DependencyProperty HotCarouseListUserControlProperty =
            DependencyProperty.Register("ListItemsSource",
                typeof(IEnumerable), typeof(CarouselHorizontalUserControl), new PropertyMetadata(""));

        public static readonly DependencyProperty SearchBarVisibilityProperty =
            DependencyProperty.Register("SearchBarVisibility",
           typeof(Visibility), typeof(CarouselHorizontalUserControl), new PropertyMetadata(Visibility.Visible));

        public event RoutedEventHandler UC_Grid_MouseLeftButtonUp
        {
            add
            {
                this.AddHandler(itemMouseLeftButtonUp, value);
            }
            remove
            {
                this.RemoveHandler(itemMouseLeftButtonUp, value);
            }
        }
        public IEnumerable ListItemsSource
        {
            get { return (IEnumerable)this.GetValue(HotCarouseListUserControlProperty); }
            set
            {
                this.SetValue(HotCarouseListUserControlProperty, value);
                carouselImageViewModelList = value as ObservableCollection<CarouselImageViewModel>;
            }
        }

        public Visibility SearchBarVisibility
        {
            get { return (Visibility)this.GetValue(SearchBarVisibilityProperty); }
            set
            {
                this.SetValue(SearchBarVisibilityProperty, value);
            }
        }

        public CarouselHorizontalUserControl()
        {
            InitializeComponent();
            eventBus.Register(this);
            this.aTimer = new System.Timers.Timer();
            this.aTimer.Elapsed += OnTimedEvent;
            // 5000 ms, so pages advance every five seconds while the pointer is outside the
            // images.
            this.aTimer.Interval = 5000;
            this.aTimer.Enabled = true;
            this.aTimer.Start();
            // This can find nothing, since the visual tree is not built yet; the timer, scroll and
            // selection handlers retry the lookup.
            GetScrollViewer();
        }

        private void OnTimedEvent(Object sender, ElapsedEventArgs e)
        {
            Utils.RunOnUIThread(this.Dispatcher, () =>
            {
                GetScrollViewer();
                if (scrollViewer != null)
                {
                    // Wraps at the end: with 4 items, index 1 becomes 2 and index 3 becomes 0.
                    // With no items, Count - 1 is -1, so the index is set to 0.
                    index = index < (imgItemsControl.Items.Count - 1) ? index + 1 : 0;
                    // The actual scrolling happens in imgIndexControl_SelectionChanged, which this
                    // assignment triggers.
                    imgIndexControl.SelectedIndex = index;
                }

            });
        }

        private void GetScrollViewer()
        {
            if (scrollViewer == null)
            {
                scrollViewer = imgItemsControl.FindVisualChild<ScrollViewer>();
            }
        }

        /// <summary>
        /// The animation targets the ScrollAnimationBehavior attached property rather than
        /// ScrollViewer.HorizontalOffset, because HorizontalOffset is read-only and cannot be
        /// animated directly.
        /// </summary>
        private void ScrollToHorizontalOffsetAnimation(double to)
        {
            if (scrollViewer == null) { return; }
            //滚动
            DoubleAnimation scrollAnimation = new DoubleAnimation();
            // The animation lasts 0.1 s and spends its last 70 % of that time slowing down.
            scrollAnimation.Duration = TimeSpan.FromSeconds(0.1d);
            scrollAnimation.DecelerationRatio = 0.7;
            // Starting from the live offset keeps the motion continuous, even if an earlier
            // animation or a resize has moved the view.
            scrollAnimation.From = scrollViewer.HorizontalOffset;
            scrollAnimation.To = to;
            Storyboard horizontalScrollViewer = new Storyboard();
            horizontalScrollViewer.Children.Add(scrollAnimation);
            Storyboard.SetTarget(scrollAnimation, scrollViewer);
            Storyboard.SetTargetProperty(scrollAnimation, new PropertyPath(ScrollAnimationBehavior.HorizontalOffsetProperty));
            horizontalScrollViewer.Begin();
        }

        /// <summary>
        /// The first hover only locates the ScrollViewer. Later hovers parse the Grid's Tag as an
        /// integer, so Tag "2" scrolls to vertical offset 2. int.Parse throws if the Tag is not
        /// integer text.
        /// </summary>
        private void titleGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            aTimer.Stop();
            if (scrollViewer == null)
            {
                scrollViewer = imgItemsControl.FindVisualChild<ScrollViewer>();
            }
            else
            {
                int index = int.Parse((sender as Grid).Tag.ToString());
                scrollViewer.ScrollToVerticalOffset(index);
            }
        }

        private void titleGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            aTimer.Start();
        }

        /// <summary>
        /// The clicked Grid is passed as the source, so handlers of UC_Grid_MouseLeftButtonUp can
        /// tell which item was chosen.
        /// </summary>
        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(CarouselHorizontalUserControl.itemMouseLeftButtonUp, sender);
            this.RaiseEvent(args);
        }

        /// <summary>
        /// 禁用scrollviewer鼠标滚轮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the preview event handled stops the ScrollViewer from scrolling by wheel, so
            // pages change only through the timer, the arrows or the index control.
            e.Handled = true;
        }

        private void imgItemsControl_MouseEnter(object sender, MouseEventArgs e)
        {
            // Auto-advance pauses while the pointer is over the images.
            aTimer.Stop();
            leftButton.Visibility = Visibility.Visible;
            rightButton.Visibility = Visibility.Visible;
        }

        private void imgItemsControl_MouseLeave(object sender, MouseEventArgs e)
        {
            aTimer.Start();
            // Hidden keeps the buttons' layout space, so the images do not shift when the arrows
            // disappear.
            leftButton.Visibility = Visibility.Hidden;
            rightButton.Visibility = Visibility.Hidden;
        }

        private void leftButton_Click(object sender, RoutedEventArgs e)
        {
            // Clamps at the first page instead of wrapping: index 0 stays 0.
            index = index > 0 ? index - 1 : 0;
            imgIndexControl.SelectedIndex = index;
        }

        private void rightButton_Click(object sender, RoutedEventArgs e)
        {
            // Clamps at the last page: with 4 items, index 3 stays 3. With no items the index
            // becomes -1.
            index = index < (imgItemsControl.Items.Count - 1) ? index + 1 : imgItemsControl.Items.Count - 1;
            imgIndexControl.SelectedIndex = index;
        }

        private void scrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {

            GetScrollViewer();
            if (scrollViewer != null)
            {
                // The button state is derived from the offset. With width 800 and 4 items, offset
                // 0 disables left, offset 2400 disables right, and any offset in between enables
                // both. The comparisons use exact equality, so the offset must land precisely on
                // these values.
                if (scrollViewer.HorizontalOffset == 0)
                {
                    leftButton.IsEnabled = false;
                    rightButton.IsEnabled = true;
                }
                else if (scrollViewer.HorizontalOffset == (imgItemsControl.Items.Count - 1) * userControl.ActualWidth)
                {
                    leftButton.IsEnabled = true;
                    rightButton.IsEnabled = false;
                }
                else
                {
                    leftButton.IsEnabled = true;
                    rightButton.IsEnabled = true;
                }
                // This check runs last, so an empty list disables both buttons whatever the offset
                // tests decided.
                if (imgItemsControl.Items.Count == 0)
                {
                    leftButton.IsEnabled = false;
                    rightButton.IsEnabled = false;

                }
            }
        }

        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (scrollViewer != null)
            {
                // Keeps the current page aligned after a resize, jumping without animation. For
                // example, index 2 with a new width of 600 gives offset 1200.
                scrollViewer.ScrollToHorizontalOffset(this.index * userControl.ActualWidth);
            }
        }



        private void searchBar_SearchStarted(object sender, FunctionEventArgs<string> e)
        {

        }

        private void imgIndexControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index control is the source of truth here, so a click on it and a timer tick
            // both end in this handler. For example, index 3 at width 800 animates to 2400.
            index = imgIndexControl.SelectedIndex;
            GetScrollViewer();
            ScrollToHorizontalOffsetAnimation(userControl.ActualWidth * index);
        }
    }
}
