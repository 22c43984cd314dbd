/*
 * Loads one decoded image for one slot of a result grid whose layout depends on how many search
 * results there are. The binding value is the result collection, and the numeric parameter both
 * checks the collection size and picks the item. Decode width shrinks as more images share the
 * view.
 */
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace SearchPictureTool_WPF.Converter
{
    public class AllSearchListImgConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            try
            {

                ObservableCollection<SearchResultListViewModel> sList = value as ObservableCollection<SearchResultListViewModel>;

                int count = sList.Count;

                // The tens digit of the parameter is the result count this slot belongs to, and
                // the ones digit is the item index; for example "31" shows sList[1] only when
                // exactly three results exist.
                int tempCount = int.Parse(parameter.ToString()) / 10;
                int index = int.Parse(parameter.ToString()) % 10;

                if (tempCount != count)
                {
                    return null;
                }


                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.UriSource = new Uri(sList[index].real_photo_path);
                bitmapImage.CacheOption = BitmapCacheOption.Default;
                bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                // Five or more results decode at 300 px wide, two to four at 400, and a single
                // result at 1000.
                if (count >= 5)
                {
                    bitmapImage.DecodePixelWidth = 300;
                }
                else if (count >= 2)
                {
                    bitmapImage.DecodePixelWidth = 400;
                }
                else
                {
                    bitmapImage.DecodePixelWidth = 1000;
                }

                bitmapImage.EndInit();

                return bitmapImage;
            }
            catch (Exception)
            {

                // A value of another type, a bad parameter, an out-of-range index or an invalid
                // path all end here with no image.
                return null;
            }
        }
        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
