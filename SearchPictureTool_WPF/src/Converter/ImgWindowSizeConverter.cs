/*
 * Turns a bound image size into a window size for the picture viewer. Each converter parses the
 * value's text as a double and clamps it between a fixed minimum and 90% of the work area. Min is
 * applied last, so on a small work area the 90% cap wins over the minimum. ConvertBack throws, so
 * only one-way binding works.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SearchPictureTool_WPF.Converter
{
    /// <summary>
    /// 看图窗口宽度：图片宽度，限制在 400 到工作区宽度的 90% 之间
    /// </summary>
    public class ImgWindowWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value whose text is not a number throws here.
            double width = double.Parse(value.ToString());
            // On a work area 1920 wide the cap is 1728: an image 2560 wide gives 1728, and one 200
            // wide gives 400.
            return Math.Min(Math.Max(width, 400d), SystemParameters.WorkArea.Width * 0.9);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// 看图窗口高度：图片高度，限制在 300 到工作区高度的 90% 之间
    /// </summary>
    public class ImgWindowHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double height = double.Parse(value.ToString());
            // On a work area 1040 high the cap is 936: an image 120 high is raised to 300, and one
            // 1200 high drops to 936.
            return Math.Min(Math.Max(height, 300d), SystemParameters.WorkArea.Height * 0.9);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
