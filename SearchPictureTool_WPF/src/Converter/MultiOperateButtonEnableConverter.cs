using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace SearchPictureTool_WPF.Converter
{
    /// <summary>
    /// 列表中有勾选的图片时多选操作按钮才可用
    /// </summary>
    public class MultiOperateButtonEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null, an empty list or a collection of another element type all give false, so the
            // buttons stay disabled.
            return value is IEnumerable<SearchResultListViewModel> list && list.Any(p => p.Isselect);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
