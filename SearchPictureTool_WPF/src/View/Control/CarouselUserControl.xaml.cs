/*
 * A vertical image carousel whose visual base type and layout come from the XAML half of this
 * partial class. A System.Timers.Timer ticks every 5 s. On the UI thread, each tick moves the
 * ScrollViewer inside imgItemsControl one unit down and wraps back to 0 after the last item.
 * Hovering over the images or a title grid pauses the timer, and leaving resumes it. A title hover
 * also scrolls straight to the position stored in that grid's Tag. Item clicks are re-raised as
 * the bubbling UC_Grid_MouseLeftButtonUp routed event.
 */
using EventBus;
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
    public partial class CarouselUserControl 
    {
        /// <summary>
        /// Filled only by the CLR setter of ListItemsSource; nothing in this class reads it.
        /// </summary>
        private ObservableCollection<CarouselImageViewModel> carouselImageViewModelList;
        /// <summary>
        /// Ticks arrive on a thread-pool thread, so each tick is marshalled to the Dispatcher.
        /// </summary>
        private Timer aTimer;
        /// <summary>
        /// Found lazily, on the first tick or title hover, once the template has produced it.
        /// </summary>
        private ScrollViewer scrollViewer;

        public static readonly RoutedEvent itemMouseLeftButtonUp =
            EventManager.RegisterRoutedEvent("UC_Grid_MouseLeftButtonUp", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                typeof(CarouselUserControl));

        public static readonly DependencyProperty HotCarouseListUserControlProperty =
            DependencyProperty.Register("ListItemsSource",
                typeof(IEnumerable), typeof(CarouselUserControl), new PropertyMetadata(""));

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
                this.carouselImageViewModelList = value as ObservableCollection<CarouselImageViewModel>;
            }
        }

        public CarouselUserControl()
        {
            InitializeComponent();
            this.aTimer = new System.Timers.Timer();
            this.aTimer.Elapsed += OnTimedEvent;
            // The timer runs from construction, with the first tick after 5 s.
            this.aTimer.Interval = 5000;
            this.aTimer.Enabled = true;
            this.aTimer.Start();
        }

        private void OnTimedEvent(Object sender, ElapsedEventArgs e)
        {
            Utils.RunOnUIThread(this.Dispatcher, () =>
            {
                // A tick that finds no cached viewer only looks it up, so scrolling starts on a
                // later tick.
                if (scrollViewer == null)
                {
                    scrollViewer = imgItemsControl.FindVisualChild<ScrollViewer>();
                }
                else
                {
                    // The offset is treated as an item position. With 3 items, offset 1 becomes 2
                    // and offset 2 becomes 0.
                    var currentIndex = scrollViewer.VerticalOffset;
                    scrollViewer.ScrollToVerticalOffset(currentIndex >= (imgItemsControl.Items.Count-1)
                        ? 0 :
                        currentIndex + 1);
                }
                
            });
        }

        private void titleGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            aTimer.Stop();
            if (scrollViewer == null)
            {
                scrollViewer = imgItemsControl.FindVisualChild<ScrollViewer>();
            }
            else
            {
                // The Tag must hold integer text, or int.Parse throws. Tag "1" scrolls to vertical
                // offset 1.
                int index = int.Parse((sender as Grid).Tag.ToString());
                scrollViewer.ScrollToVerticalOffset(index);
            }
        }

        private void titleGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            aTimer.Start();
        }

        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(CarouselUserControl.itemMouseLeftButtonUp, sender);
            this.RaiseEvent(args);
        }

        /// <summary>
        /// 禁用scrollviewer鼠标滚轮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Handling the preview event blocks wheel scrolling, so only the timer and title
            // hovers move the view.
            e.Handled = true;
        }

        private void imgItemsControl_MouseEnter(object sender, MouseEventArgs e)
        {
            // Pauses auto-advance while the pointer is over the images; the matching MouseLeave
            // restarts it.
            aTimer.Stop();
        }

        private void imgItemsControl_MouseLeave(object sender, MouseEventArgs e)
        {
            aTimer.Start();
        }
    }
}
