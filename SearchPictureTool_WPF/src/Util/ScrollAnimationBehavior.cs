using System.Windows;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.Util
{
    /// <summary>
    /// 滚动动画附加属性
    /// ScrollViewer的VerticalOffset/HorizontalOffset是只读的，不能做动画；
    /// 动画作用于这两个附加属性，值改变时把ScrollViewer滚动到该位置
    /// </summary>
    public static class ScrollAnimationBehavior
    {
        public static readonly DependencyProperty VerticalOffsetProperty =
            DependencyProperty.RegisterAttached("VerticalOffset", typeof(double), typeof(ScrollAnimationBehavior),
                new UIPropertyMetadata(0.0, OnVerticalOffsetChanged));

        public static readonly DependencyProperty HorizontalOffsetProperty =
            DependencyProperty.RegisterAttached("HorizontalOffset", typeof(double), typeof(ScrollAnimationBehavior),
                new UIPropertyMetadata(0.0, OnHorizontalOffsetChanged));

        private static void OnVerticalOffsetChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            (target as ScrollViewer)?.ScrollToVerticalOffset((double)e.NewValue);
        }

        private static void OnHorizontalOffsetChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            (target as ScrollViewer)?.ScrollToHorizontalOffset((double)e.NewValue);
        }
    }
}
