using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SearchPictureTool_WPF.Converter
{
    /// <summary>
    /// 列表项数转空列表提示的可见性：没有项时显示，有项时隐藏
    /// </summary>
    public class LoadImageVisibilityFromItemCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only an int of exactly 0 shows the hint. Null or any non-int value collapses it, as
            // a nonzero count does.
            return value is int count && count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
