using System.Windows;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// LocalUserResListUserControl.xaml 的交互逻辑
    /// 本地资源列表，DataContext为LocalResPageViewModel，显示LocalResDisplayList（添加按钮与LocalResViewModel）
    /// </summary>
    public partial class LocalUserResListUserControl : System.Windows.Controls.UserControl
    {
        public static readonly RoutedEvent scrollChangedEvent = EventManager.RegisterRoutedEvent(
          "UC_ImgListScrollViewer_ScrollChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(LocalUserResListUserControl));

        public event RoutedEventHandler UC_ImgListScrollViewer_ScrollChanged
        {
            add { AddHandler(scrollChangedEvent, value); }
            remove { RemoveHandler(scrollChangedEvent, value); }
        }

        public LocalUserResListUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Re-raised with the inner ScrollViewer as Source. The ScrollChangedEventArgs offsets are
        /// not passed on, so handlers read them from the ScrollViewer itself.
        /// </summary>
        private void resListScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(LocalUserResListUserControl.scrollChangedEvent, sender));
        }
    }
}
