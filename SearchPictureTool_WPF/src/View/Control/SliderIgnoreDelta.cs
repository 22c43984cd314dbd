namespace SearchPictureTool_WPF.View.Control
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// 拖动滑块时不发出每一步的 ValueChanged，松开后以拖动前后的值发出一次；点击和键盘改值照常发出
    /// </summary>
    public class SliderIgnoreDelta : Slider
    {
        /// <summary>
        /// True only between thumb drag start and drag completion. While it is set, ValueChanged is
        /// not raised.
        /// </summary>
        private bool isDragging = false;
        private double dragStartValue;

        protected override void OnThumbDragStarted(DragStartedEventArgs e)
        {
            isDragging = true;
            dragStartValue = Value;
            base.OnThumbDragStarted(e);
        }

        protected override void OnThumbDragCompleted(DragCompletedEventArgs e)
        {
            // base runs while isDragging is still true, so value changes made during it stay
            // suppressed.
            base.OnThumbDragCompleted(e);
            isDragging = false;
            // A drag that ends where it began raises nothing.
            if (Value != dragStartValue)
            {
                // A drag from 2 to 7 raises one ValueChanged with old value 2 and new value 7.
                base.OnValueChanged(dragStartValue, Value);
            }
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            if (!isDragging)
            {
                base.OnValueChanged(oldValue, newValue);
            }
        }
    }
}
