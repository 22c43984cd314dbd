/*
 * Turns a bound image path or URL into a bitmap decoded at a small fixed width for board
 * thumbnails.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace SearchPictureTool_WPF.Converter
{
    public class BoardImgListImageBitmapImageConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // An empty string returns no image. A null value throws on ToString and is caught
                // below, also giving null.
                if (string.IsNullOrEmpty(value.ToString())) { return null; }
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.UriSource = new Uri(value.ToString());
                bitmapImage.CacheOption = BitmapCacheOption.Default;
                bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                // Setting only the width keeps the aspect ratio and limits the memory each
                // thumbnail uses.
                bitmapImage.DecodePixelWidth = 270;
                bitmapImage.EndInit();

                return bitmapImage;
            }
            catch (Exception)
            {

                // Invalid URIs end here.
                return null;
            }

        }
        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
