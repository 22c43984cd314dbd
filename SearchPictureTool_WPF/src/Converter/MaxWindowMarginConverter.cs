/*
 * Provides three stateless WPF binding converters that share no state. One derives a window margin
 * from where the primary screen's taskbar sits, one picks an angle or a resource from two
 * visibility values, and one computes an item height from a width or height.
 */
using System;

using System.Globalization;
using System.Windows.Forms;
using System.Windows.Data;

using System.Windows;

namespace SearchPictureTool_WPF.Converter
{
    public class MaxWindowMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A working area as wide as the screen means the taskbar is on the top or bottom edge,
            // and a working area starting at Y 0 puts it at the bottom. The bottom margin is then
            // the screen height minus the work-area height, so 1080 minus 1040 gives 40.
            if (Screen.PrimaryScreen.Bounds.Width == Screen.PrimaryScreen.WorkingArea.Width)
            {
                /*屏幕分辨率是否等于工作区域，正常不等于，一致时可能游戏或其他全屏*/
                if (Screen.PrimaryScreen.WorkingArea.Y == 0)
                {
                    /*任务栏可能在底部(下方没有边框)  1080/1080*/
                    return new Thickness(0, 0, 0, SystemParameters.PrimaryScreenHeight - SystemParameters.WorkArea.Height);
                }
            }
            if (Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.WorkingArea.Height)
            {
                // Full-height working area means a side taskbar, and X of 0 places it on the
                // right, so the right margin takes the width difference.
                if (Screen.PrimaryScreen.WorkingArea.X == 0)
                {
                    /*任务栏可能在右侧(右边没有边框)*/
                    return new Thickness(0, 0, SystemParameters.PrimaryScreenWidth - SystemParameters.WorkArea.Width, 0);
                }
            }
            if (Screen.PrimaryScreen.Bounds.Width == Screen.PrimaryScreen.WorkingArea.Width)
            {
                // Same width test as the first branch, but a positive Y means the working area is
                // pushed down by a top taskbar.
                if (Screen.PrimaryScreen.WorkingArea.Y > 0)
                {
                    /*任务栏可能在上方(上方没有边框)*/
                    return new Thickness(0, SystemParameters.PrimaryScreenHeight - SystemParameters.WorkArea.Height, 0, 0);
                }
            }
            if (Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.WorkingArea.Height)
            {
                if (Screen.PrimaryScreen.WorkingArea.X > 0)
                {
                    /*任务栏可能在左侧(左侧没有边框)*/
                    return new Thickness(SystemParameters.PrimaryScreenWidth - SystemParameters.WorkArea.Width, 0, 0, 0);
                }
            }
            // Reached when no branch above returned, giving a fixed 45-unit bottom margin.
            return new Thickness(0, 0, 0, 45);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotImplementedException();
            }
        }

        public class ImgListTabConverter : IMultiValueConverter
        {

            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // Either value equal to Visible gives 90, otherwise -90; comparing via ToString
                // also matches a Visibility enum value.
                if (parameter.ToString() == "Path")
                {
                    return values[0].ToString() == Visibility.Visible.ToString() ? 90 : 
                           values[1].ToString() == Visibility.Visible.ToString() ? 90 : -90;
                }
                else
                {
                    // Uses the same either-visible test as above to choose the retract resource
                    // over the open one.
                    return values[0].ToString() == Visibility.Visible.ToString() ? Util.Utils.GetResource("Image_Detail_Retract_List") :
                                   values[1].ToString() == Visibility.Visible.ToString() ? Util.Utils.GetResource("Image_Detail_Retract_List") : Util.Utils.GetResource("Image_Detail_Open_List");

                }


            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotImplementedException();
            }
        }

        public class LiveWallpaperItemHeightConverter : IMultiValueConverter
        {
            public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                try
                {
                        double ActualWidth = (double)value[0];//窗口宽
                        double ActualHeight = (double)value[1];//窗口高
                        double DataWidth = double.Parse(value[2].ToString());
                        double DataHeight = double.Parse(value[3].ToString());

                        double BG_Height = 0.56;//0.56

                        // A zero width falls back to the height, so width 1000 gives 560, and
                        // width 0 with height 800 gives 448.
                        double OK_Height = ActualWidth == 0 ? ActualHeight * BG_Height : ActualWidth * BG_Height;

                        return OK_Height;
                }
                catch (Exception)
                {
                    // A failed cast of the first two values or a failed parse of the last two
                    // makes the height 0.
                    return 0;
                }
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotImplementedException();
            }
        }
}
