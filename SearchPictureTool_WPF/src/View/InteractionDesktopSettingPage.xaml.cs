/*
 * Settings page for the interactive desktop, with its bindings served by the shared
 * Resource.Constants.interactionDesktopSettingViewModel. The constructor registers the page on the
 * default event bus, sets that view model as the page's DataContext and then calls its Init.
 * ImgRatio is a dependency property that stores an image aspect ratio.
 */
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View.DesktopWidget;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// InteractionDesktopSettingPage.xaml 的交互逻辑
    /// </summary>
    public partial class InteractionDesktopSettingPage : Page
    {

        public double ImgRatio
        {
            get => (double)GetValue(ImgRatioUserControlProperty);
            set => SetValue(ImgRatioUserControlProperty, value);
        }

        /// <summary>
        /// The default of 9 / 16d is 0.5625; the d suffix makes this double division, since 9 / 16
        /// in integers would give 0.
        /// </summary>
        public static readonly DependencyProperty ImgRatioUserControlProperty = DependencyProperty.Register(
            nameof(ImgRatio),
            typeof(double),
            typeof(InteractionDesktopSettingPage),
            new PropertyMetadata(9 / 16d)
        );

        EventBus.SimpleEventBus eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();

        public InteractionDesktopSettingPage()
        {
            InitializeComponent();
            eventBus.Register(this);
            // The view model is shared through Resource.Constants, so every instance of this page
            // binds to the same object.
            page.DataContext = Resource.Constants.interactionDesktopSettingViewModel;
            Resource.Constants.interactionDesktopSettingViewModel.Init();
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }
    }
}
