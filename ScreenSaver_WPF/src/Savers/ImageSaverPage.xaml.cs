/*
 * Shows images through an ImageViewModel created with the page, and registers the page with the
 * default SimpleEventBus when it is constructed. On Page_Loaded the view model becomes imageGrid's
 * data context and fetches an image. The two MainWindow callbacks forward change requests to
 * GetImage and download requests to DownloadImage.
 */
using ScreenSaver_WPF.Util;
using System.Windows;
using System.Windows.Controls;

namespace ScreenSaver_WPF.Savers
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    /// <summary>
    /// ImageSaverPage.xaml 的交互逻辑
    /// </summary>
    public partial class ImageSaverPage : Page, MainWindow.ChangeSaverCallback ,MainWindow.DownloadImageCallback
    {
        private int countR = 1;
        private int pageR;
        private EventBus.SimpleEventBus eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();
        ViewModel.ImageViewModel imageViewModel = new ViewModel.ImageViewModel();
        public ImageSaverPage()
        {
            InitializeComponent();
            eventBus.Register(this);
        }

        public void onChange()
        {    
            imageViewModel.GetImage();
        }

        public void onDownload()
        {
            imageViewModel.DownloadImage();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            imageGrid.DataContext = imageViewModel;
            imageViewModel.GetImage();
        }
    }
}
