/*
 * Declares a tab control that carries its own Visibility-typed dependency property, which defaults
 * to Visible, for tab items to bind to.
 */
using System.Windows;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.View
{
    public class ImageViewTabControl : TabControl
    {
        public Visibility TabItemVisibility
        {
            get { return (Visibility)GetValue(TabItemVisibilityProperty); }
            set { SetValue(TabItemVisibilityProperty, value); }
        }

        /// <summary>
        /// Registered under the name "TabItemVisibility" so that XAML bindings and styles can find
        /// it.
        /// </summary>
        public static readonly DependencyProperty TabItemVisibilityProperty =
            DependencyProperty.Register("TabItemVisibility", typeof(Visibility), typeof(ImageViewTabControl), new PropertyMetadata(Visibility.Visible));
    }
}
