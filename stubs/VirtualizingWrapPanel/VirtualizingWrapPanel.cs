// Stand-in for the VirtualizingWrapPanel library (WpfToolkit.Controls), which no registry serves.
// Written from the program's XAML: VirtualizingWrapPanel is an items panel that wraps its items into
// rows (a plain WrapPanel: it makes every item's container and does not virtualize), and
// VirtualizingItemsControl is an ItemsControl that lays its items out on that panel inside a
// ScrollViewer.
using System.Windows;
using System.Windows.Controls;

namespace WpfToolkit.Controls
{
    public class VirtualizingWrapPanel : WrapPanel
    {
    }

    public class VirtualizingItemsControl : ItemsControl
    {
        private static readonly ItemsPanelTemplate WrapPanelTemplate =
            new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingWrapPanel)));

        private static readonly ControlTemplate ScrollingTemplate = CreateScrollingTemplate();

        static VirtualizingItemsControl()
        {
            WrapPanelTemplate.Seal();
            // Its own key, for which no theme has a style, so the defaults below are not replaced
            // by the theme's ItemsControl template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VirtualizingItemsControl), new FrameworkPropertyMetadata(typeof(VirtualizingItemsControl)));
            ItemsPanelProperty.OverrideMetadata(typeof(VirtualizingItemsControl), new FrameworkPropertyMetadata(WrapPanelTemplate));
            TemplateProperty.OverrideMetadata(typeof(VirtualizingItemsControl), new FrameworkPropertyMetadata(ScrollingTemplate));
        }

        private static ControlTemplate CreateScrollingTemplate()
        {
            var scrollViewer = new FrameworkElementFactory(typeof(ScrollViewer));
            scrollViewer.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
            scrollViewer.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            scrollViewer.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            var template = new ControlTemplate(typeof(VirtualizingItemsControl)) { VisualTree = scrollViewer };
            template.Seal();
            return template;
        }
    }
}
