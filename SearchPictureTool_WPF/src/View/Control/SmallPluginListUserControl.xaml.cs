using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// SmallPluginListUserControl.xaml 的交互逻辑
    /// 轻站点/小插件/搜图网站列表（H5SiteViewModel）
    /// </summary>
    public partial class SmallPluginListUserControl : System.Windows.Controls.UserControl
    {
        public static readonly RoutedEvent scrollChangedEvent = EventManager.RegisterRoutedEvent(
          "UC_ListScrollViewer_ScrollChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SmallPluginListUserControl));

        public event RoutedEventHandler UC_ListScrollViewer_ScrollChanged
        {
            add { AddHandler(scrollChangedEvent, value); }
            remove { RemoveHandler(scrollChangedEvent, value); }
        }
        /// <summary>
        /// A plain RoutedEventArgs carries no wheel Delta. Handlers only get the ScrollViewer as
        /// Source.
        /// </summary>
        public static readonly RoutedEvent previewMouseWheelEvent = EventManager.RegisterRoutedEvent(
          "UC_ListScrollViewer_PreviewMouseWheel", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SmallPluginListUserControl));

        public event RoutedEventHandler UC_ListScrollViewer_PreviewMouseWheel
        {
            add { AddHandler(previewMouseWheelEvent, value); }
            remove { RemoveHandler(previewMouseWheelEvent, value); }
        }

        /// <summary>
        /// 列表项被单击，sender为列表项Grid（Tag为RouteUrl），交给宿主页面处理
        /// </summary>
        public event MouseButtonEventHandler UC_SiteListItemGrid_MouseLeftButtonDown;

        /// <summary>
        /// The default is null, so ListItemsSource is null until it is set or bound.
        /// </summary>
        public static readonly DependencyProperty ListItemsSourceProperty =
           DependencyProperty.Register("ListItemsSource", typeof(IEnumerable), typeof(SmallPluginListUserControl), new PropertyMetadata(null));

        public IEnumerable ListItemsSource
        {
            get { return (IEnumerable)GetValue(ListItemsSourceProperty); }
            set { SetValue(ListItemsSourceProperty, value); }
        }

        /// <summary>
        /// 搜图结果页传入的图片本地地址，选中搜图网站时用这张图片搜索
        /// </summary>
        public string FilePath { get; set; }

        public SmallPluginListUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 列表项被单击：宿主页面订阅了UC_SiteListItemGrid_MouseLeftButtonDown时交给页面；
        /// 否则网页站点用浏览器打开，本地搜图插件用FilePath的图片进入搜图结果页
        /// </summary>
        private void siteListItemGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (UC_SiteListItemGrid_MouseLeftButtonDown != null)
            {
                UC_SiteListItemGrid_MouseLeftButtonDown(sender, e);
                return;
            }
            // The Grid's Tag must hold the RouteUrl. First throws when no H5SiteViewModel in
            // ListItemsSource has it, and with duplicates the first match wins.
            string routeUrl = (sender as Grid).Tag.ToString();
            H5SiteViewModel cm = ListItemsSource.OfType<H5SiteViewModel>().First(x => x.RouteUrl == routeUrl);
            // Any RouteType other than "native" is treated as a web link.
            if (cm.RouteType != "native")
            {
                Uri routeUri;
                // 只打开http/https的绝对地址
                if (Uri.TryCreate(routeUrl, UriKind.Absolute, out routeUri)
                    && (routeUri.Scheme == Uri.UriSchemeHttp || routeUri.Scheme == Uri.UriSchemeHttps))
                {
                    System.Diagnostics.Process.Start(routeUri.AbsoluteUri);
                }
            }
            else if (cm.PluginGroup == "SearchByImage" && System.IO.File.Exists(FilePath))
            {
                // GetNavigationService returns null when the control is not inside a navigation
                // host, and the ?. then skips navigation. Other native items, and a missing
                // FilePath file, do nothing.
                NavigationService.GetNavigationService(this)?.Navigate(new SearchImageResultPage(FilePath, cm.RouteUrl));
            }
        }

        /// <summary>
        /// 以内部ScrollViewer为源重新发出，页面从e.OriginalSource取得ScrollViewer
        /// </summary>
        private void listScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(SmallPluginListUserControl.previewMouseWheelEvent, sender));
        }

        private void listScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Re-raised with the inner ScrollViewer as Source. Handlers read the offsets from it.
            RaiseEvent(new RoutedEventArgs(SmallPluginListUserControl.scrollChangedEvent, sender));
        }
    }
}
