/*
 * Code-behind for an image list control that re-raises three events of its inner parts as bubbling
 * routed events on the control itself: the scroll viewer's ScrollChanged and PreviewMouseWheel,
 * and the source-kind list's SelectionChanged. An enclosing view can therefore react to them
 * without reaching into the control's template. ListItemsSource and ImgRatio are dependency
 * properties for binding. Clicking an item finds its view model in ListItemsSource by the id
 * stored in the item grid's Tag and opens it in a new ImageViewWindow. A failed image load makes
 * the failure overlay next to that image visible.
 */
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View.Control;
using SearchPictureTool_WPF.ViewModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// ImgListUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class ImgListUserControl : UserControl
    {
        #region 自定义事件UC_ImgListScrollViewer_ScrollChanged

        /// <summary>
        /// Registered with Bubble routing, so a handler on any ancestor of this control receives
        /// the event; the add and remove accessors below pass subscriptions to AddHandler and
        /// RemoveHandler.
        /// </summary>
        public static readonly RoutedEvent scrollChangedEvent = EventManager.RegisterRoutedEvent("UC_ImgListScrollViewer_ScrollChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ImgListUserControl));

        public event RoutedEventHandler UC_ImgListScrollViewer_ScrollChanged
        {
            add
            {
                this.AddHandler(scrollChangedEvent, value);
            }
            remove
            {
                this.RemoveHandler(scrollChangedEvent, value);
            }
        }

        /// <summary>
        /// ImgListScrollViewer滚动改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgListScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // 此处需要设计路由事件
            RoutedEventArgs newEventArgs = new RoutedEventArgs(ImgListUserControl.scrollChangedEvent, sender);
            // The new args carry only the routed event and the inner scroll viewer as Source;
            // offsets and extents from ScrollChangedEventArgs are not copied, so handlers must
            // read them from the source.
            RaiseEvent(newEventArgs);
        }

        #endregion

        #region 自定义事件UC_ImgListScrollViewer_PreviewMouseWheel

        public static readonly RoutedEvent previewMouseWheel = EventManager.RegisterRoutedEvent("UC_ImgListScrollViewer_PreviewMouseWheel", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ImgListUserControl));

        public event RoutedEventHandler UC_ImgListScrollViewer_PreviewMouseWheel
        {
            add
            {
                this.AddHandler(previewMouseWheel, value);
            }
            remove
            {
                this.RemoveHandler(previewMouseWheel, value);
            }
        }

        /// <summary>
        /// ImgListScrollViewer鼠标滚轮滚动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgListScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // 此处需要设计路由事件
            RoutedEventArgs newEventArgs = new RoutedEventArgs(ImgListUserControl.previewMouseWheel, sender);
            // e.Handled is left unset, so the inner scroll viewer still does its own wheel
            // scrolling after the event is forwarded; the wheel Delta is not passed on.
            RaiseEvent(newEventArgs);
        }

        #endregion

        #region 自定义属性ImgListUserControlProperty

        /// <summary>
        /// Backs ListItemsSource; the click handler below requires the value to be an
        /// ObservableCollection&lt;SearchResultListViewModel&gt;.
        /// </summary>
        public static readonly DependencyProperty ImgListUserControlProperty =
            DependencyProperty.Register("ListItemsSource", typeof(IEnumerable), typeof(ImgListUserControl), new PropertyMetadata(""));

        public IEnumerable ListItemsSource
        {
            get { return (IEnumerable)this.GetValue(ImgListUserControlProperty); }
            set { this.SetValue(ImgListUserControlProperty, value); }
        }

        #endregion

        #region 自定义属性ImgRatioUserControlProperty

        /// <summary>
        /// ImgRatio is only stored and exposed for binding; nothing in this class reads it.
        /// </summary>
        public static readonly DependencyProperty ImgRatioUserControlProperty =
            DependencyProperty.Register("ImgRatio", typeof(string), typeof(ImgListUserControl), new PropertyMetadata(""));

        public string ImgRatio
        {
            get { return (string)this.GetValue(ImgRatioUserControlProperty); }
            set { this.SetValue(ImgRatioUserControlProperty, value); }
        }

        #endregion
        #region 构造函数内容

        public ImgListUserControl()
        {
            InitializeComponent();
        }



        #endregion

        #region 事件处理

        /// <summary>
        /// 点击查看图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgListItemGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            /// sender取父控件作为参数，更加通用因为有些方法只能获取ItemsControl，获取不到ScrollViewer，此时就会空指针异常
            string img_id = (sender as Grid).Tag.ToString();

            // If the cast fails it yields null and the Where call throws; First throws when no
            // item has this id; with duplicate ids the first match in collection order is opened.
            var img = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where(v => v.img_id == img_id).ToList().First();
            // The string argument differs per caller: MainModuleItemUserControl makes the same
            // call with "model".
            ImageViewWindow imageViewWindow = new ImageViewWindow(img, "ImageListold");
            imageViewWindow.Show();
        }

        /// <summary>
        /// 切换图片服务器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sourceKindListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Raised when the selected image server changes; the added and removed items in
            // SelectionChangedEventArgs are dropped, so handlers read the selection from the
            // source list.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(ImgListUserControl.sourceKindListViewSelectionChanged, sender);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Assumes the image sits directly in a Grid whose second child is an
        /// ImageFailedUserControl; the overlay is only made visible here, never hidden again.
        /// </summary>
        private void imgImage_ImageFailed(object sender, System.Windows.ExceptionRoutedEventArgs e)
        {
            (((sender as Image).Parent as Grid).Children[1] as ImageFailedUserControl).Visibility = Visibility.Visible;
        }

        #endregion

        #region 自定义事件UC_SourceKindListViewSelectionChanged

        /// <summary>
        /// 切换图片服务器
        /// </summary>
        public static readonly RoutedEvent sourceKindListViewSelectionChanged = EventManager.RegisterRoutedEvent("UC_SourceKindListViewSelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ImgListUserControl));

        /// <summary>
        /// 切换图片服务器
        /// </summary>
        public event RoutedEventHandler UC_SourceKindListViewSelectionChanged
        {
            add
            {
                this.AddHandler(sourceKindListViewSelectionChanged, value);
            }
            remove
            {
                this.RemoveHandler(sourceKindListViewSelectionChanged, value);
            }
        }

        #endregion
    }
}
