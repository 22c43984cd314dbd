/*
 * Computes an item's height from its width so the image keeps its original aspect ratio.
 */
using System;
using System.Windows.Data;

namespace SearchPictureTool_WPF.Converter
{
    public class ImgItemHeightConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] must be a boxed double; the other two values are parsed from their text.
            double itemWidth = (double)value[0];
            double pre_width = double.Parse(value[1].ToString());
            double pre_height = double.Parse(value[2].ToString());

            double imgWidth_height_radio = 1;

            //根据图片的宽高比来确定item应该放置多大的图片
            if (pre_width != 0 && pre_height != 0)
            {
                // For a 400×600 image and an item 200 wide, the ratio is 1.5 and the height is
                // 300. If either dimension is 0, the ratio stays 1 and the item is square.
                imgWidth_height_radio = pre_height / pre_width;
            }

            return itemWidth * imgWidth_height_radio;

        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
