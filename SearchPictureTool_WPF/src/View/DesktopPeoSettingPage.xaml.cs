/*
 * Hosts a scrollable list whose data comes from one shared view model, asking it for more items
 * when the user scrolls or wheels near the bottom. Both scroll handlers return at once while the
 * view model's isLoad flag is true. The list button loads the used data before opening the popup.
 */
using System.Windows;
using System.Windows.Controls;
using EventBus;
using SearchPictureTool_WPF.Util;

namespace SearchPictureTool_WPF.View
{
    /*
     * 桌面注水页面
     */
    public partial class DesktopPeoSettingPage : Page
    {
#pragma warning disable CS0436
        /// <summary>
        /// Registered under the name ImgRatio with a default of 1, so it reads 1 until XAML or code
        /// sets it.
        /// </summary>
        public static readonly DependencyProperty ImgRatioUserControlProperty = DependencyProperty.Register(
          nameof(ImgRatio), typeof(double), typeof(DesktopPeoSettingPage), new PropertyMetadata(1d));
        public double ImgRatio
        {
            get => (double)GetValue(ImgRatioUserControlProperty);
            set
            {
                SetValue(ImgRatioUserControlProperty, value);
            }
        }

        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        public DesktopPeoSettingPage()
        {
            this.InitializeComponent();

            // Registers this page with the default bus taken when the field was initialized.
            eventBus.Register(this);

            // The view model is a static field on Constants, so every instance of this page binds
            // to the same object, and Init runs again on each construction.
            page.DataContext = DesktopWidget_WPF.Resource.Constants.desktopPeoSettingPageViewModel;
            DesktopWidget_WPF.Resource.Constants.desktopPeoSettingPageViewModel.Init();
        }


        /// <summary>
        /// 滚动改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (DesktopWidget_WPF.Resource.Constants.desktopPeoSettingPageViewModel.isLoad == true)
            {
                return;
            }

            ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
            if (scrollViewer == null)
            {
                // When the event comes from an ItemsControl, its inner ScrollViewer is looked up
                // in the visual tree.
                scrollViewer = Utils.FindVisualChild<ScrollViewer>(e.OriginalSource as ItemsControl);
            }

            var currentVerticalOffset = scrollViewer.VerticalOffset;
            var maxVerticalOffset = scrollViewer.ScrollableHeight;
            // Loads once the remaining distance is within App.loadingHeight. At the exact bottom,
            // for example ScrollableHeight 1000 and offset 1000, the offsets are equal and this
            // check does not load.
            if (maxVerticalOffset - currentVerticalOffset <= App.loadingHeight && maxVerticalOffset != currentVerticalOffset)
            {
                DesktopWidget_WPF.Resource.Constants.desktopPeoSettingPageViewModel.LoadData();
            }
        }

        /// <summary>
        /// 执行鼠标滚轮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollViewer_PreviewMouseWheel(object sender, RoutedEventArgs e)
        {
            if (DesktopWidget_WPF.Resource.Constants.desktopPeoSettingPageViewModel.isLoad == true)
            {
                return;
            }

            // The wheel's original source is the element under the mouse, so the ScrollViewer the
            // handler sits on is taken from sender.
            ScrollViewer scrollViewer = sender as ScrollViewer;
            if (scrollViewer == null)
            {
                scrollViewer = Utils.FindVisualChild<ScrollViewer>(e.OriginalSource as ItemsControl);
            }

            // Loads only when the offset equals ScrollableHeight. This covers the exact-bottom
            // case that the ScrollChanged handler leaves out.
            if (scrollViewer.ScrollableHeight == scrollViewer.VerticalOffset)
            {
                DesktopWidget_WPF.Resource.Constants.desktopPeoSettingPageViewModel.LoadData();
            }

            return;
        }

        /// <summary>
        /// 列表按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listButton_Click(object sender, RoutedEventArgs e)
        {
            // Loads the used data first so the popup shows it when it opens.
            DesktopWidget_WPF.Resource.Constants.desktopPeoSettingPageViewModel.LoadUsedData();
            listPopup.IsOpen = true;
        }
    }
}
