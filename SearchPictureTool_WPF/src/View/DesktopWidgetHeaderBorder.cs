using System.Windows;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// Border with a double HeaderMoveOpacity dependency property, default 0.0, that styles such as
    /// DesktopWidgetHeaderBorderStyle_2 and _3 can set or animate.
    /// </summary>
    public class DesktopWidgetHeaderBorder : Border
    {
        public double HeaderMoveOpacity
        {
            get { return (double)GetValue(HeaderMoveOpacityProperty); }
            set { SetValue(HeaderMoveOpacityProperty, value); }
        }

        // Using a DependencyProperty as the backing store for HeaderMoveOpacity.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HeaderMoveOpacityProperty =
            DependencyProperty.Register("HeaderMoveOpacity", typeof(double), typeof(DesktopWidgetHeaderBorder), new PropertyMetadata(0.0));
    }
}
