/*
 * Wraps a list of source kinds in a horizontally scrolling control with bindable items, selected
 * index and divider margin. When the selection changes, it turns the list off and raises its own
 * bubbling routed event. It then animates the inner ScrollViewer so that the selected item sits
 * near the middle, and turns the list back on after one second. The ScrollViewer is looked up
 * once, on first use, and kept in a field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// SourceKindListViewUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class SourceKindListViewUserControl : UserControl
    {
        public static readonly DependencyProperty SourceListUserControlProperty = DependencyProperty.Register(
            "SourceList", typeof(IEnumerable), typeof(SourceKindListViewUserControl), new PropertyMetadata());

        public IEnumerable SourceList
        {
            set { SetValue(SourceListUserControlProperty, value); }
            get { return (IEnumerable)GetValue(SourceListUserControlProperty); }
        }

        public static readonly DependencyProperty ListSelectedIndexUserControlProperty = DependencyProperty.Register(
            "ListSelectedIndex", typeof(int), typeof(SourceKindListViewUserControl), new PropertyMetadata(default(int)));

        public int ListSelectedIndex
        {
            set { SetValue(ListSelectedIndexUserControlProperty, value); }
            get { return (int)GetValue(ListSelectedIndexUserControlProperty); }
        }

        public static readonly DependencyProperty DividerMarginProperty = DependencyProperty.Register(
            "DividerMargin", typeof(Thickness), typeof(SourceKindListViewUserControl), new PropertyMetadata(new Thickness(0)));

        /// <summary>
        /// Bubbling, so ancestors of this control can handle the selection change as well as direct
        /// subscribers.
        /// </summary>
        public static readonly RoutedEvent sourceKindListViewSelectionChangedEvent = EventManager.RegisterRoutedEvent("UC_SourceKindListViewSelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SourceKindListViewUserControl));

        // 声明CLR响应事件
        public event RoutedEventHandler UC_SourceKindListViewSelectionChanged
        {
            add { this.AddHandler(sourceKindListViewSelectionChangedEvent, value); }
            remove { this.RemoveHandler(sourceKindListViewSelectionChangedEvent, value); }
        }
        public Thickness DividerMargin
        {
            get { return (Thickness)GetValue(DividerMarginProperty); }
            set { SetValue(DividerMarginProperty, value); }
        }

        public SourceKindListViewUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stays null until GetScrollViewer finds a ScrollViewer inside sourceKindListView.
        /// </summary>
        ScrollViewer scrollViewer;

        private void HorizontalScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scroll = sender as ScrollViewer;
            // A positive delta (wheel turned up) scrolls one line left. A zero or negative delta
            // scrolls one line right.
            if (e.Delta > 0) scroll.LineLeft();
            else scroll.LineRight();
        }

        private async void sourceKindListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Turning the list off blocks further clicks while the scroll animation runs and the
            // one-second wait lasts.
            sourceKindListView.IsEnabled = false;

            // Uses the inner ListView as the source of the event, not this control.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(sourceKindListViewSelectionChangedEvent, sender);
            RaiseEvent(newEventArgs);

            // The cast applies to ActualWidth before dividing. For example, a width of 850 gives
            // 850/100=8, then 8/2=4, so selected index 7 scrolls to offset 7-4-1=2. Indexes that
            // would give a negative offset are clamped to 0.
            int v = (int)sourceKindListView.ActualWidth / 100 / 2;
            ScrollToHorizontalOffsetAnimation(sourceKindListView.SelectedIndex - v - 1 >= 0 ? sourceKindListView.SelectedIndex - v - 1 : 0);

            // The handler returns control to the UI at the await. The list is turned back on after
            // one second even if the animation finished sooner.
            await Task.Delay(1000);
            sourceKindListView.IsEnabled = true;
        }

        private void GetScrollViewer()
        {
            if (scrollViewer == null)
            {
                scrollViewer = Util.Utils.FindVisualChild<ScrollViewer>(sourceKindListView);
            }
        }

        private void ScrollToHorizontalOffsetAnimation(double to)
        {
            GetScrollViewer();

            // If no ScrollViewer has been found yet, for example before the template is applied,
            // the scroll is skipped. The field stays null, so the next call looks again.
            if (scrollViewer == null) return;

            DoubleAnimation da = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(0.2), // 动画时长
                DecelerationRatio = 0.7,
                From = scrollViewer.HorizontalOffset,
                To = to // 目的位置
            };

            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(da);
            Storyboard.SetTarget(da, scrollViewer); // 对指定元素执行动画
            // ScrollViewer.HorizontalOffset is read-only, so the animation targets this attached
            // property instead.
            Storyboard.SetTargetProperty(da, new PropertyPath(Util.ScrollAnimationBehavior.HorizontalOffsetProperty)); // 执行动画的属性

            storyboard.Begin();
        }
    }
}
