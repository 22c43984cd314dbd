/*
 * Panel that lays children out as a waterfall: equal-width columns, with each child placed in the
 * currently shortest column. MeasureOverride and ArrangeOverride derive the column count the same
 * way: SettingHelper.WaterfallColumnsIndex when non-zero, otherwise width divided by ItemWidth,
 * with 0 replaced by 2. Both walk the children in the same order with the same shortest-column
 * rule, so arrange places children where measure summed their heights. The Columns property holds
 * a value, but the layout code here never reads it.
 */
using SearchPictureTool_WPF.Util;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.View.Control
{
    public class WaterfallItemsControl : Panel
    {

        #region ItemWidth
        /// <summary>
        /// Only decides the column count when the count follows the width; each child actually gets
        /// the full width divided by the column count, so 1250 over 4 columns gives children 312.5
        /// wide.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty =
 DependencyProperty.Register(nameof(ItemWidth), typeof(double), typeof(WaterfallItemsControl),
     new PropertyMetadata(300.0));

        public double ItemWidth
        {
            get { return (double)this.GetValue(ItemWidthProperty); }
            set { this.SetValue(ItemWidthProperty, value); }
        }
        #endregion

        #region Columns
        public static readonly DependencyProperty ColumnsProperty =
DependencyProperty.Register(nameof(Columns), typeof(int), typeof(WaterfallItemsControl),
    new PropertyMetadata(4));

        public int Columns
        {
            get { return (int)this.GetValue(ColumnsProperty); }
            set { this.SetValue(ColumnsProperty, value); }
        }

        #endregion

        #region 其他

        protected override Size MeasureOverride(Size availableSize)
        {
            // 获取要显示的列数
            int columns = 0;

            // 根据WaterfallColumnsIndex的值，决定是使用设置中的列数还是重新计算列数
            if (SettingHelper.WaterfallColumnsIndex == 0)
            {
                // With WaterfallColumnsIndex 0 the count follows the width. For example,
                // an available width of 1250 and ItemWidth 300 give 4 columns.
                var width = double.IsInfinity(availableSize.Width) ? ActualWidth : availableSize.Width;
                columns = (int)(width / ItemWidth); // 根据ItemWidth值计算列数
            }
            else
            {
                columns = SettingHelper.WaterfallColumnsIndex;
            }

            // A width narrower than one ItemWidth truncates to 0 columns; falling back to 2 keeps
            // the divisions below off zero. For example, 250 / 300 gives 0, so two 125-wide
            // columns are used.
            columns = columns == 0 ? 2 : columns;


            // 创建一个数组，用于存储每一列的高度
            KeyValuePair<double, int>[] columnHeights = new KeyValuePair<double, int>[columns];

            // 初始化每一列的高度为0
            foreach (int i in Enumerable.Range(0, columns))
            {
                columnHeights[i] = new KeyValuePair<double, int>(0, i);
            }

            // 计算每个子元素的宽度
            var childWidth = availableSize.Width / columns;
            // Infinite height lets each child report its natural height at the given column width.
            var childSize = new Size(childWidth, double.PositiveInfinity);

            // 遍历所有子元素
            foreach (UIElement child in this.Children)
            {
                // 测量子元素的大小
                child.Measure(childSize);

                // 获取子元素的大小
                var desiredSize = child.DesiredSize;
                var childHeight = desiredSize.Height;

                // 找到高度最短的列
                var minHeightColumn = columnHeights[0];
                int minHeightColumnIndex = 0;
                // Entry 0 is the shortest column because of the sort. The scan moves to an entry
                // with a lower column number if its height is less than 3 above the current pick,
                // so near-equal columns fill from the left. For example, sorted entries (0, column
                // 2) and (1, column 0) pick column 0.
                for (int i = 0; i < columnHeights.Length; i++)
                {
                    // 3可以防止1像素的差别导致瀑布流效果无效
                    if (columnHeights[i].Value < minHeightColumn.Value && columnHeights[i].Key - minHeightColumn.Key < 3)
                    {
                        minHeightColumn = columnHeights[i];
                        minHeightColumnIndex = i;
                    }
                }

                // 将当前子元素放入该列
                columnHeights[minHeightColumnIndex] = new KeyValuePair<double, int>(minHeightColumn.Key + childHeight, minHeightColumn.Value);
                // OrderBy is a stable sort, so columns of equal height keep their previous
                // relative order.
                columnHeights = columnHeights.OrderBy(p => p.Key).ToArray();
            }

            // 返回测量后的大小
            return new Size(availableSize.Width, columnHeights.Last().Key);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            int columns = 0;

            // 根据WaterfallColumnsIndex的值，决定是使用设置中的列数还是重新计算列数
            if (SettingHelper.WaterfallColumnsIndex == 0)
            {
                // Uses the final width, so the count matches measure only when this width gives
                // the same result as the one measured with.
                columns = (int)(finalSize.Width / ItemWidth); // 根据ItemWidth值计算列数
            }
            else
            {
                columns = SettingHelper.WaterfallColumnsIndex;
            }
            
            columns = columns == 0 ? 2 : columns;

            // 创建一个数组，用于存储每一列的高度
            KeyValuePair<double, int>[] columnHeights = new KeyValuePair<double, int>[columns];

            // 计算每个子元素的宽度
            var childWidth = finalSize.Width / columns;

            var columnLefts = new double[columns];

            // 初始化每一列的高度为0
            foreach (int i in Enumerable.Range(0, columns))
            {
                columnHeights[i] = new KeyValuePair<double, int>(0, i);
                // Columns sit side by side at multiples of the child width; a final width of 1200
                // with 4 columns gives lefts 0, 300, 600 and 900.
                columnLefts[i] = i * childWidth;
            }

            // 遍历所有子元素
            foreach (UIElement child in this.Children)
            {
                // 获取子元素的大小
                var desiredSize = child.DesiredSize;
                var childHeight = desiredSize.Height;

                // 找到高度最短的列
                var minHeightColumn = columnHeights[0];
                int minHeightColumnIndex = 0;
                for (int i = 0; i < columnHeights.Length; i++)
                {
                    // 3可以防止1像素的差别导致瀑布流效果无效
                    if (columnHeights[i].Value < minHeightColumn.Value && columnHeights[i].Key - minHeightColumn.Key < 3)
                    {
                        minHeightColumn = columnHeights[i];
                        minHeightColumnIndex = i;
                    }
                }

                // 计算当前子元素的位置
                var top = minHeightColumn.Key; ;
                var columnIndex = minHeightColumn.Value;
                // The left edge comes from the column number (Value), not the array position,
                // because the sorted array no longer follows column order.
                var point = new Point(columnLefts[columnIndex], top);

                // 将子元素放置在容器中
                child.Arrange(new Rect(point, new Size(childWidth, desiredSize.Height)));

                // 将当前子元素放入该列
                columnHeights[minHeightColumnIndex] = new KeyValuePair<double, int>(top + childHeight, minHeightColumn.Value);
                columnHeights = columnHeights.OrderBy(p => p.Key).ToArray();
            }

            // 返回最终的大小
            return finalSize;
        }

        #endregion
    }
}
