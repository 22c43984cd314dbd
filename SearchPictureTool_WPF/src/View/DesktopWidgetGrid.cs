using System.Windows;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// Grid with a double HeaderBorderOpacity dependency property, default 0.0, so styles and
    /// animations can target it.
    /// </summary>
    public class DesktopWidgetGrid : Grid
    {
        public double HeaderBorderOpacity
        {
            get { return (double)GetValue(HeaderBorderOpacityProperty); }
            set { SetValue(HeaderBorderOpacityProperty, value); }
        }

        // Using a DependencyProperty as the backing store for HeaderBorderOpacity.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HeaderBorderOpacityProperty =
            DependencyProperty.Register("HeaderBorderOpacity", typeof(double), typeof(DesktopWidgetGrid), new PropertyMetadata(0.0));
    }
}
