/*
 * Hosts an image list and forwards two events from its inner ScrollViewer, scroll changes and
 * preview mouse-wheel input, out of the control as bubbling routed events. The hosting view can
 * react to them without reaching into the control's visual tree. The forwarded arguments carry
 * only the viewer as source, not offsets or wheel delta, so handlers that need those values must
 * read them from the sender. Items are supplied through the bindable ListItemsSource dependency
 * property.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// 测试图片列表用户控件
    /// </summary>
    public partial class VirtualizingTestImgListUserControl : System.Windows.Controls.UserControl
    {

        #region 图片滚动路由事件


        /// <summary>
        /// Registered as a bubbling event, so ancestors can attach handlers by the name
        /// UC_ImgListScrollViewer_ScrollChanged.
        /// </summary>
        public static readonly RoutedEvent scrollChangedEvent =
                      EventManager.RegisterRoutedEvent(
                                         "UC_ImgListScrollViewer_ScrollChanged",
                                         RoutingStrategy.Bubble,
                                         typeof(RoutedEventHandler), typeof(VirtualizingTestImgListUserControl));

        //当列表滚动时，触发下面的事件
        public event RoutedEventHandler UC_ImgListScrollViewer_ScrollChanged
        {
            add { AddHandler(scrollChangedEvent, value); }
            remove { RemoveHandler(scrollChangedEvent, value); }
        }

        /// <summary>
        /// Despite the Preview prefix in its name, this event bubbles rather than tunnels; it is
        /// raised from the inner viewer's preview-wheel handler.
        /// </summary>
        public static readonly RoutedEvent previewMouseWheelEvent =
                      EventManager.RegisterRoutedEvent(
                                         "UC_ImgListScrollViewer_PreviewMouseWheel",
                                         RoutingStrategy.Bubble,
                                         typeof(RoutedEventHandler), typeof(VirtualizingTestImgListUserControl));

        //当鼠标滚轮滚动时，触发下面的事件
        public event RoutedEventHandler UC_ImgListScrollViewer_PreviewMouseWheel
        {
            add { AddHandler(previewMouseWheelEvent, value); }
            remove { RemoveHandler(previewMouseWheelEvent, value); }
        }
        
        #endregion

        #region 图片路径列表
        /// <summary>
        /// The accessors only wrap GetValue and SetValue, because XAML bindings set the dependency
        /// property directly and skip these accessors.
        /// </summary>
        public IEnumerable ListItemsSource
        {
            //数据获取
            get
            {
                return (IEnumerable)GetValue(ImgListUserControlProperty);
            }
            //数据设置
            set
            {
                SetValue(ImgListUserControlProperty, value);
            }
        }

        /// <summary>
        /// 图片路径
        /// </summary>
        public static readonly DependencyProperty ImgListUserControlProperty
           = DependencyProperty.Register("ListItemsSource", typeof(IEnumerable), typeof(VirtualizingTestImgListUserControl), new PropertyMetadata(""));

        #endregion

        public VirtualizingTestImgListUserControl()
        {
            InitializeComponent();
        }

        
        #region 鼠标滚轮的路由事件
        /// <summary>
        /// 鼠标滚轮事件被触发的路由事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgListScrollViewer_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // The new arguments leave the wheel event unhandled, so the inner ScrollViewer still
            // scrolls after this event is raised.
            RoutedEventArgs args = new RoutedEventArgs(previewMouseWheelEvent, sender);

            RaiseEvent(args);
        }

        /// <summary>
        /// 鼠标滚轮滚动事件被触发的路由事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgListScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Raised for every ScrollChanged, including extent and viewport changes, because no
            // property of e is checked before forwarding.
            RoutedEventArgs args = new RoutedEventArgs(scrollChangedEvent, sender);

            RaiseEvent(args);
        }
        #endregion
    }
}
