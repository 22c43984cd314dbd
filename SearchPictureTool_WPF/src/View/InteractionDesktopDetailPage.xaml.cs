/*
 * Page showing the details of one InteractionDesktopViewModel. The whole page binds to the shared
 * Constants.interactionDesktopSettingViewModel, while the title and detail grid bind to the single
 * item passed in. InitBinding also resets the description scroll and animates the horizontal item
 * strip so it slides to this item's position in InteractionList. The slide needs the strip's inner
 * ScrollViewer from the visual tree, so it is retried once after Loaded if the template is not
 * ready yet.
 */
using HandyControl.Controls;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Resource;
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xaml;
using static HandyControl.Tools.Interop.InteropValues;
using System.Windows.Media.TextFormatting;
using SearchPictureTool_WPF.ViewModel;
using HandyControl.Data;
using ScrollViewer = System.Windows.Controls.ScrollViewer;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// InteractionDesktopDetailPage.xaml 的交互逻辑
    /// </summary>
    public partial class InteractionDesktopDetailPage : Page
    {
        /// <summary>
        /// The dependency property is registered under the name "ImgRatio" with a default of
        /// 0.5625, which is 9/16.
        /// </summary>
        public static readonly DependencyProperty ImgRatioUserControlProperty =
            DependencyProperty.Register("ImgRatio", typeof(double), typeof(InteractionDesktopDetailPage), new PropertyMetadata(0.5625));

        public double ImgRatio
        {
            get
            {
                return (double)GetValue(ImgRatioUserControlProperty);
            }
            set
            {
                SetValue(ImgRatioUserControlProperty, value);
            }
        }

        #region View Model

        public InteractionDesktopViewModel vmInteractionDesktopViewModel;

        #endregion

        #region Private Members

        private ScrollViewer scrollViewer;

        #endregion

        public InteractionDesktopDetailPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only this constructor sets the view model and binds; the parameterless one leaves
        /// vmInteractionDesktopViewModel null.
        /// </summary>
        public InteractionDesktopDetailPage(InteractionDesktopViewModel interactionDesktopViewModel)
        {
            InitializeComponent();
            this.vmInteractionDesktopViewModel = interactionDesktopViewModel;
            InitBinding();
        }

        private void GetScrollViewer()
        {
            if (scrollViewer == null)
            {
                scrollViewer = interactionItemsControl.FindVisualChild<ScrollViewer>();
            }
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        public void InitBinding()
        {
            this.page.DataContext = Constants.interactionDesktopSettingViewModel;
            this.titleTextBlock.DataContext = this.vmInteractionDesktopViewModel;
            this.detailGrid.DataContext = this.vmInteractionDesktopViewModel;

            descScrollViewer.ScrollToTop();
            // The inner ScrollViewer is found once in the visual tree and cached; if the template
            // is not built yet the slide is run again once the page has loaded.
            GetScrollViewer();
            if (scrollViewer == null)
            {
                // The handler unsubscribes itself before calling InitBinding, so the retry runs at
                // most once. If the page is already loaded and no ScrollViewer exists, the method
                // returns with no slide.
                if (!IsLoaded)
                {
                    RoutedEventHandler onLoaded = null;
                    onLoaded = (s, e) => { Loaded -= onLoaded; InitBinding(); };
                    Loaded += onLoaded;
                }
                return;
            }

            DoubleAnimation doubleAnimation = new DoubleAnimation();
            doubleAnimation.Duration = TimeSpan.FromSeconds(0.1);
            doubleAnimation.DecelerationRatio = 0.7;
            doubleAnimation.From = scrollViewer.HorizontalOffset;
            // Each item advances the offset by 200 + 32 = 232, so the item at index 3 targets 696.
            // An item not in the list gives IndexOf -1, so the target is -232.
            doubleAnimation.To = Constants.interactionDesktopSettingViewModel.InteractionList.IndexOf(vmInteractionDesktopViewModel) * (200 + 32);
            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(doubleAnimation);
            Storyboard.SetTarget(doubleAnimation, scrollViewer);
            // ScrollViewer.HorizontalOffset is read-only, so the animation targets the attached
            // ScrollAnimationBehavior.HorizontalOffsetProperty instead.
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath(ScrollAnimationBehavior.HorizontalOffsetProperty));
            storyboard.Begin();
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = sender as ScrollViewer;
            // A positive Delta steps the strip left; a zero or negative Delta steps it right.
            if (e.Delta > 0)
            {
                scrollViewer.LineLeft();
            }
            else
            {
                scrollViewer.LineRight();
            }
        }
    }
}
