// Stand-in for HandyControl's panels (the HandyControl library, which no registry serves). Written
// from the program's XAML and calls: SimplePanel lays every child over its whole area;
// WaterfallPanel lays its children out in Groups columns of equal width, each child going into the
// column that is shortest at that moment.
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

    public class WaterfallPanel : Panel
    {
        public static readonly DependencyProperty GroupsProperty = DependencyProperty.Register(
            "Groups", typeof(int), typeof(WaterfallPanel),
            new FrameworkPropertyMetadata(2, FrameworkPropertyMetadataOptions.AffectsMeasure), v => (int)v >= 1);

        public int Groups
        {
            get => (int)GetValue(GroupsProperty);
            set => SetValue(GroupsProperty, value);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            double columnWidth;
            if (double.IsInfinity(availableSize.Width))
            {
                columnWidth = 0;
                foreach (UIElement child in InternalChildren)
                {
                    if (child == null) continue;
                    child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    columnWidth = Math.Max(columnWidth, child.DesiredSize.Width);
                }
            }
            else
            {
                columnWidth = availableSize.Width / Groups;
            }

            var heights = new double[Groups];
            foreach (UIElement child in InternalChildren)
            {
                if (child == null) continue;
                child.Measure(new Size(columnWidth, double.PositiveInfinity));
                heights[Shortest(heights)] += child.DesiredSize.Height;
            }

            double height = 0;
            foreach (double h in heights) height = Math.Max(height, h);
            return new Size(double.IsInfinity(availableSize.Width) ? columnWidth * Groups : availableSize.Width, height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double columnWidth = finalSize.Width / Groups;
            var heights = new double[Groups];
            foreach (UIElement child in InternalChildren)
            {
                if (child == null) continue;
                int column = Shortest(heights);
                child.Arrange(new Rect(column * columnWidth, heights[column], columnWidth, child.DesiredSize.Height));
                heights[column] += child.DesiredSize.Height;
            }
            return finalSize;
        }

        private static int Shortest(double[] heights)
        {
            int index = 0;
            for (int i = 1; i < heights.Length; i++)
            {
                if (heights[i] < heights[index]) index = i;
            }
            return index;
        }
    }
}
