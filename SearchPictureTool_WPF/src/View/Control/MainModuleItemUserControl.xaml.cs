/*
 * Code-behind for one module row on the main view: a horizontally scrolling strip of result images
 * with a "more" panel. The constructor registers the control on the default SimpleEventBus.
 * Vertical mouse-wheel input becomes horizontal scrolling. A clicked image, found by the id in its
 * grid's Tag, opens in an ImageViewWindow. Clicking the "more" panel posts a ModelMoreEvent
 * carrying that panel's Tag and ModuleName. ModuleKind, ModuleName, ModulePathData and
 * ListItemsSource are dependency properties set by the parent.
 */
using EventBus;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// MainModuleItemUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class MainModuleItemUserControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Obtained once per control; both the registration in the constructor and the post in
        /// moreStackPanel_MouseLeftButtonUp use this bus.
        /// </summary>
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        #region 自定义属性ModuleKindProperty

        public static readonly DependencyProperty ModuleKindProperty =
            DependencyProperty.Register("ModuleKind", typeof(string), typeof(MainModuleItemUserControl), new PropertyMetadata(""));

        public string ModuleKind
        {
            get { return (string)this.GetValue(ModuleKindProperty); }
            set { this.SetValue(ModuleKindProperty, value); }
        }

        #endregion

        #region 自定义属性ModuleNameProperty

        public static readonly DependencyProperty ModuleNameProperty =
            DependencyProperty.Register("ModuleName", typeof(string), typeof(MainModuleItemUserControl), new PropertyMetadata(""));

        public string ModuleName
        {
            get { return (string)this.GetValue(ModuleNameProperty); }
            set { this.SetValue(ModuleNameProperty, value); }
        }

        #endregion

        #region 自定义属性ModulePathData

        public static readonly DependencyProperty ModulePathDataProperty =
            DependencyProperty.Register("ModulePathData", typeof(string), typeof(MainModuleItemUserControl), new PropertyMetadata(""));

        public string ModulePathData
        {
            get { return (string)this.GetValue(ModulePathDataProperty); }
            set { this.SetValue(ModulePathDataProperty, value); }
        }

        #endregion

        #region 自定义属性ImgListUserControlProperty

        /// <summary>
        /// Same registered name and type as ImgListUserControl.ListItemsSource; the click handler
        /// below requires an ObservableCollection&lt;SearchResultListViewModel&gt;.
        /// </summary>
        public static readonly DependencyProperty ImgListUserControlProperty =
            DependencyProperty.Register("ListItemsSource", typeof(IEnumerable), typeof(MainModuleItemUserControl), new PropertyMetadata(""));

        public IEnumerable ListItemsSource
        {
            get { return (IEnumerable)this.GetValue(ImgListUserControlProperty); }
            set { this.SetValue(ImgListUserControlProperty, value); }
        }

        #endregion

        public MainModuleItemUserControl()
        {
            InitializeComponent();
            eventBus.Register(this);
        }

        /// <summary>
        /// 鼠标滚轮横向滚动列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgListScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = sender as ScrollViewer;
            // Delta is positive when the wheel turns away from the user, which scrolls left; zero
            // or negative Delta scrolls right. Each event moves three lines whatever the size of
            // Delta, so one notch of 120 and a larger Delta both call LineLeft three times.
            if (e.Delta > 0)
            {
                // 向上滚动  
                scrollViewer.LineLeft();
                scrollViewer.LineLeft();
                scrollViewer.LineLeft();
            }
            else
            {
                // 向下滚动  
                scrollViewer.LineRight();
                scrollViewer.LineRight();
                scrollViewer.LineRight();
            }

            // Marking the preview event handled also stops the ScrollViewer's own vertical wheel
            // scrolling, leaving only the horizontal movement above.
            e.Handled = true; // 阻止滚动事件的冒泡  
        }

        /// <summary>
        /// 点击查看图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgListItemGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            /// sender取父控件作为参数，更加通用因为有些方法只能获取ItemsControl，获取不到ScrollViewer，此时就会空指针异常
            string img_id = (sender as Grid).Tag.ToString();

            // Same lookup as in ImgListUserControl: a different collection type or a missing id
            // throws, and the first of duplicate ids wins.
            var img = (ListItemsSource as System.Collections.ObjectModel.ObservableCollection<SearchResultListViewModel>).Where(v => v.img_id == img_id).ToList().First();
            ImageViewWindow imageViewWindow = new ImageViewWindow(img, "model");
            imageViewWindow.Show();
        }

        private void moreStackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ModelMoreEvent modelMoreEvent = new ModelMoreEvent(moreStackPanel.Tag.ToString(), ModuleName);
            // TimeSpan.Zero is passed as the delay argument of Post. The Tag is read from the
            // named moreStackPanel field rather than from sender, so it must be set on that panel
            // or ToString throws on null.
            eventBus.Post(modelMoreEvent, TimeSpan.Zero);
        }
    }
}
