/*
 * Creates a full-size bitmap for a search result item and notifies its view model once the image
 * has finished downloading.
 */
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace SearchPictureTool_WPF.Converter
{
    public class ImgListImageBitmapImageConverter : IValueConverter
    {
        public object Convert(object values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values == null) { return null; }
                // If value is not a SearchResultListViewModel, vm is null; reading its path then
                // throws and the catch returns null.
                SearchResultListViewModel vm = values as SearchResultListViewModel;
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.UriSource = new Uri(vm.real_photo_path.ToString());
                bitmapImage.CacheOption = BitmapCacheOption.Default;
                bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                // Runs the view model's Method after the download completes.
                bitmapImage.DownloadCompleted += (s, e) => vm.Method();
                bitmapImage.EndInit();

                return bitmapImage;
            }
            catch (Exception)
            {

                return null;
            }

        }
        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
