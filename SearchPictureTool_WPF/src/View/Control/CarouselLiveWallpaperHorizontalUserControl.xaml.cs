/*
 * Builds a horizontal image carousel: slides in imgItemsControl scrolled by an inner ScrollViewer,
 * an index selector imgIndexControl, left and right buttons, and a timer that advances every 5
 * seconds. The field index holds the current slide. The timer and the arrow buttons update it and
 * then set imgIndexControl.SelectedIndex, whose SelectionChanged handler animates the scroll to
 * index times the control's ActualWidth, so each slide is taken to be one control-width wide.
 * Mouse enter and leave pause and resume the timer and play scale storyboards. Clicks on items or
 * the play button are re-raised as the bubbling UC_Grid_MouseLeftButtonUp event. The ScrollViewer
 * is searched for lazily, because it exists only after the template is built.
 */
namespace SearchPictureTool_WPF.View.Control
{
    using EventBus;
    using HandyControl.Data;
    using SearchPictureTool_WPF.Util;
    using SearchPictureTool_WPF.ViewModel;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using static SearchPictureTool_WPF.Util.Utils;

    /// <summary>
    /// CarouselLiveWallpaperHorizontalUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class CarouselLiveWallpaperHorizontalUserControl : UserControl
    {
        /// <summary>
        /// 定义了该控件的身份标识，即一个路由事件，注意RoutedEvent的IDE智能代码提示并不会自动生成这个
        /// </summary>
         public static readonly RoutedEvent itemMouseLeftButtonUp =
             EventManager.RegisterRoutedEvent("UC_Grid_MouseLeftButtonUp", RoutingStrategy.Bubble,
                                              typeof(RoutedEventHandler), typeof(CarouselLiveWallpaperHorizontalUserControl));

        /// <summary>
        /// This CLR wrapper lets XAML and code attach handlers to the routed event by name.
        /// </summary>
        public event RoutedEventHandler UC_Grid_MouseLeftButtonUp
        {
            add { this.AddHandler(itemMouseLeftButtonUp, value); }
            remove { this.RemoveHandler(itemMouseLeftButtonUp, value); }
        }

        double oldWidth = 0;

        /// <summary>
        /// Holds the current slide position, shared by the timer, the arrow buttons, the selector
        /// and the resize handler.
        /// </summary>
        int index = 0;

        /// <summary>
        /// Assigned only by the ListItemsSource setter, and only when the value is an
        /// ObservableCollection&lt;CarouselImageViewModel&gt;; any other value leaves it null.
        /// </summary>
        ObservableCollection<CarouselImageViewModel> carouselImageViewModelList;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why OnTimedEvent
        /// hops to the UI thread.
        /// </summary>
        System.Timers.Timer aTimer;
        ScrollViewer scrollViewer;

        Storyboard onMouseEnterImageScaleStoryboard;
        Storyboard onMouseLeaveImageScaleStoryboard;

        public CarouselLiveWallpaperHorizontalUserControl()
        {
            InitializeComponent();
            eventBus.Register(this);

            aTimer = new System.Timers.Timer();
            aTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);

            // The interval is 5000 milliseconds, so the carousel advances one slide every 5
            // seconds while the timer runs.
            aTimer.Interval = 5000;
            aTimer.Enabled = true;
            aTimer.Start();

            // FindResource throws if either storyboard key is missing from the resources reachable
            // from userControl.
            onMouseEnterImageScaleStoryboard = (Storyboard)userControl.FindResource("OnMouseEnterImageScaleStoryboard");
            onMouseLeaveImageScaleStoryboard = (Storyboard)userControl.FindResource("OnMouseLeaveImageScaleStoryboard");

            // Here, during construction, the visual tree may not exist yet, so scrollViewer can
            // still be null. The timer, scroll and selection handlers call GetScrollViewer again.
            GetScrollViewer();
        }
        private EventBus.SimpleEventBus eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();

        /// <summary>
        /// 绑定属性
        /// </summary>
        public static readonly DependencyProperty HotCarouseListUserControlProperty
            = DependencyProperty.Register("ListItemsSource", typeof(System.Collections.IEnumerable), typeof(CarouselLiveWallpaperHorizontalUserControl), new PropertyMetadata(""));

        public IEnumerable ListItemsSource
        {
            get { return (IEnumerable)GetValue(HotCarouseListUserControlProperty); }
            set
            {
                SetValue(HotCarouseListUserControlProperty, value);
                // Runs only when the property is set from code. A binding writes the dependency
                // property directly and does not reach this line.
                carouselImageViewModelList = value as ObservableCollection<CarouselImageViewModel>;
            }
        }

        public static readonly DependencyProperty SearchBarVisibilityProperty
            = DependencyProperty.Register("SearchBarVisibility", typeof(Visibility), typeof(CarouselLiveWallpaperHorizontalUserControl), new PropertyMetadata(Visibility.Visible));

        public Visibility SearchBarVisibility
        {
            get { return (Visibility)GetValue(SearchBarVisibilityProperty); }
            set
            {
                SetValue(SearchBarVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Touches controls only through the Dispatcher. It advances only after the ScrollViewer
        /// has been found, and the scroll itself happens in imgIndexControl_SelectionChanged.
        /// </summary>
        private void OnTimedEvent(Object sender, System.Timers.ElapsedEventArgs e)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                GetScrollViewer();
                if (scrollViewer != null)
                {
                    // Wraps around at the end. With 4 items, index 3 becomes 0, and any other
                    // index goes up by one.
                    index = index < imgItemsControl.Items.Count - 1 ? index + 1 : 0;
                    imgIndexControl.SelectedIndex = index;

                }
            }));
        }

        /// <summary>
        /// Caches the first ScrollViewer found under imgItemsControl. Once it is found, the tree is
        /// not searched again.
        /// </summary>
        private void GetScrollViewer()
        {
            if (scrollViewer == null)
            {
                scrollViewer = SearchPictureTool_WPF.Util.Utils.FindVisualChild<ScrollViewer>(imgItemsControl);
            }
        }

        /// <summary>
        /// HorizontalOffset on ScrollViewer is read-only and cannot be animated, so the animation
        /// targets the attached ScrollAnimationBehavior.HorizontalOffsetProperty instead. It runs
        /// from the current offset to the target over 0.1 seconds and slows down for its last 70%.
        /// </summary>
        private void ScrollToHorizontalOffsetAnimation(double to)
        {
            // If the ScrollViewer has not been found yet, the selection change produces no scroll.
            if (scrollViewer == null) return;
            DoubleAnimation myDoubleAnimation = new DoubleAnimation
            {
                //创建一个持续时间
                Duration = TimeSpan.FromSeconds(0.1),
                //创建动画结束时的减速比率
                DecelerationRatio = 0.7,
                //创建从哪开始动画
                From = scrollViewer.HorizontalOffset,
                //创建动画的结束值
                To = to,
            };
            //创建一个故事版
            Storyboard myStoryboard = new Storyboard();
            //将动画添加到故事版中
            myStoryboard.Children.Add(myDoubleAnimation);
            //将myDoubleAnimation对象和scrollViewer对象绑定
            Storyboard.SetTarget(myDoubleAnimation, scrollViewer);
            //将动画作用于scrollViewer的水平偏移附加属性
            Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath(ScrollAnimationBehavior.HorizontalOffsetProperty));
            myStoryboard.Begin();

        }

        /// <summary>
        /// Pauses autoplay while the pointer is over a title grid. On the first call it may only
        /// locate the ScrollViewer and return. Tag must hold an integer's text: int.Parse throws
        /// otherwise, and a null Tag fails on ToString. The parsed number is used as a vertical
        /// offset.
        /// </summary>
        private void titleGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            aTimer.Stop();
            if (scrollViewer == null)
            {
                scrollViewer = SearchPictureTool_WPF.Util.Utils.FindVisualChild<ScrollViewer>(imgItemsControl);
                return;
            }
            int i = int.Parse((sender as Grid).Tag.ToString());
            scrollViewer.ScrollToVerticalOffset(i);
        }

        private void titleGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restarting a stopped System.Timers.Timer begins a fresh 5-second interval.
            aTimer.Start();
        }

        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The clicked grid becomes the event's source, so ancestor handlers can tell which
            // item was clicked.
            RoutedEventArgs args = new RoutedEventArgs(itemMouseLeftButtonUp, sender);//传入路由事件的ID，控件发起人

            RaiseEvent(args);//激发路由事件
        }

        private void playButton_Click(object sender, RoutedEventArgs e)
        {
            // Raises the same event as an item click, so listeners can tell the two apart only by
            // the source.
            RoutedEventArgs args = new RoutedEventArgs(itemMouseLeftButtonUp, sender);//传入路由事件的ID，控件发起人

            RaiseEvent(args);//激发路由事件
        }

        private void scrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {

            // Marking the preview wheel event handled keeps the mouse wheel from scrolling the
            // carousel, so slides change only through the timer, the buttons or the selector.
            e.Handled = true;

        }

        private void imgItemsControl_MouseEnter(object sender, MouseEventArgs e)
        {
            aTimer.Stop();
            // Passing controlGrid as the containing element lets the storyboard resolve its
            // targets by name inside that grid.
            onMouseEnterImageScaleStoryboard.Begin(controlGrid);
        }

        private async void imgItemsControl_MouseLeave(object sender, MouseEventArgs e)
        {
            aTimer.Start();
            onMouseLeaveImageScaleStoryboard.Begin(controlGrid);
        }

        private void leftButton_Click(object sender, RoutedEventArgs e)
        {
            // Clamps at 0 instead of wrapping as the timer does, so pressing left on the first
            // slide keeps index at 0.
            index = index > 0 ? index - 1 : 0;
            imgIndexControl.SelectedIndex = index;
        }

        private void rightButton_Click(object sender, RoutedEventArgs e)
        {
            // Clamps at the last item. With no items, Count - 1 is -1, so index becomes -1, which
            // clears the selector's selection.
            index = index < imgItemsControl.Items.Count - 1 ? index + 1 : imgItemsControl.Items.Count - 1;
            imgIndexControl.SelectedIndex = index;
        }

        /// <summary>
        /// Enables the arrows from the scroll position. An offset of 0 disables left. An offset
        /// exactly equal to (Count - 1) * ActualWidth disables right, for example 1600 with 3 items
        /// and a width of 800. Any other offset enables both.
        /// </summary>
        private void scrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            GetScrollViewer();
            if (scrollViewer == null) return;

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
            // This check comes after the offset checks so that an empty list overrides them and
            // disables both buttons.
            if (imgItemsControl.Items.Count == 0)
            {
                leftButton.IsEnabled = false;
                rightButton.IsEnabled = false;
            }
        }

        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (scrollViewer != null)
            {
                // Jumps without animation to the current slide at the new width, so the slide
                // stays aligned after a resize.
                scrollViewer.ScrollToHorizontalOffset(index * userControl.ActualWidth);
            }
        }

        private void searchBar_SearchStarted(object sender, FunctionEventArgs<string> e)
        {
        }

        private void imgIndexControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            index = imgIndexControl.SelectedIndex;
            GetScrollViewer();
            // This is the only place where index becomes a scroll position. For example, index 2
            // at width 800 animates to offset 1600.
            ScrollToHorizontalOffsetAnimation((userControl.ActualWidth * index));
        }
    }
}
