// Stand-in for HandyControl's panels (the HandyControl library, which no registry serves). Written
// from the program's XAML and calls: SimplePanel lays every child over its whole area.
using System;
using System.Windows;
using System.Windows.Controls;

namespace HandyControl.Controls
{
    public class SimplePanel : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            var size = new Size();
            foreach (UIElement child in InternalChildren)
            {
                if (child == null) continue;
                child.Measure(availableSize);
                size.Width = Math.Max(size.Width, child.DesiredSize.Width);
                size.Height = Math.Max(size.Height, child.DesiredSize.Height);
            }
            return size;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in InternalChildren)
            {
                child?.Arrange(new Rect(finalSize));
            }
            return finalSize;
        }
    }
}
