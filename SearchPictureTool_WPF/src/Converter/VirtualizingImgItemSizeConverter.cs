/*
 * Sizes waterfall image items from the container width: it picks a column count, then returns
 * either the item width or that width times a scale factor.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SearchPictureTool_WPF.Converter
{
    public class VirtualizingImgItemSizeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                //虚拟容器的宽度
                double wrapPanelImgWidth = (double)values[0] - 40;

                //列数
                int mColumns = 1;

                // The scale comes from the optional second binding value; when that value is
                // missing or unset, the scale is 1.
                double scale = values.Length == 1 ? 1 : (values[1] == DependencyProperty.UnsetValue ? 1 : (double)values[1]);
                //根据最小宽度来计算应该放置多少列
                if (Util.SettingHelper.WaterfallColumnsIndex == 0)
                {
                    // In automatic mode, wide containers use 320 px per column and narrower ones
                    // 230 px. For 1420 the width is 1380, giving 4 columns.
                    mColumns = (int)(wrapPanelImgWidth / (wrapPanelImgWidth >= 1380 ? 320 : 230));
                }
                else
                {
                    mColumns = Util.SettingHelper.WaterfallColumnsIndex;
                }

                // Continuing the example: 1380 / 4 − 11 = 334 px per item.
                double imgWidth = wrapPanelImgWidth / mColumns - 11;

                if (parameter.ToString() == "Width")
                {
                    return imgWidth;
                }
                else
                {
                    return imgWidth * scale;
                }
            }
            catch (Exception)
            {

                // Any failure, such as a non-double width, falls back to 230.
                return 230;
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
