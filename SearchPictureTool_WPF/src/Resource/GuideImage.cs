/*
 * Supplies a version number and an ordered set of seven guide images loaded from application pack
 * URIs, all constructed once during static initialization.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace SearchPictureTool_WPF.Resource
{
    public class GuideImage
    {
        /// <summary>
        /// Public, writable static int starting at 1; nothing in this class reads or changes it.
        /// </summary>
        public static int GuideVersion = 1;
        public static ObservableCollection<BitmapImage> guideImageList = new ObservableCollection<BitmapImage>
        {
            new BitmapImage(new Uri("pack://application:,,,/Assets/guide/guide1.png")),
            new BitmapImage(new Uri("pack://application:,,,/Assets/guide/guide2.png")),
            new BitmapImage(new Uri("pack://application:,,,/Assets/guide/guide3.png")),
            new BitmapImage(new Uri("pack://application:,,,/Assets/guide/guide4.png")),
            new BitmapImage(new Uri("pack://application:,,,/Assets/guide/guide5.png")),
            new BitmapImage(new Uri("pack://application:,,,/Assets/guide/guide6.png")),
            new BitmapImage(new Uri("pack://application:,,,/Assets/guide/guide7.png"))
        };
    }
}
