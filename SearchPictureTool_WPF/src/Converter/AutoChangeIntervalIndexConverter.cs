/*
 * Maps a wallpaper-change interval in seconds to a list index and back, using two tables chosen by
 * the binding parameter. The "PlayList" table reserves index 0 for "off", reading the shared
 * auto-change setting in Convert and clearing it in ConvertBack. Every other parameter uses the
 * same intervals shifted down by one index.
 */
using EventBus;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Util;
using System;
using System.Windows.Data;

namespace SearchPictureTool_WPF.Converter
{
    public class AutoChangeIntervalIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // For every parameter, value must be a boxed int, or the cast throws.
            if (parameter.ToString() == "PlayList")
            {
                // When auto-change is off, the list shows index 0 whatever interval is stored.
                if (SettingHelper.AutoChangeWallpaper == false)
                {
                    return 0;
                }
                else
                {
                    // 60, 300 and 600 all land on index 1, and ConvertBack turns index 1 into 600.
                    // So a stored 300 becomes 600 once the list writes back.
                    switch ((int)value)
                    {
                        case 60:
                            return 1;
                        case 300:
                            return 1;
                        case 600:
                            return 1;
                        case 1800:
                            return 2;
                        case 3600:
                            return 3;
                        case 7200:
                            return 4;
                        case 21600:
                            return 5;
                        default:
                            return 1;
                    }
                }

            }
            else
            {
                // Same intervals without the "off" entry; 60, 300, 600 and unknown values all map
                // to index 0, which converts back to 600.
                switch ((int)value)
                {
                    case 60:
                        return 0;
                    case 300:
                        return 0;
                    case 600:
                        return 0;
                    case 1800:
                        return 1;
                    case 3600:
                        return 2;
                    case 7200:
                        return 3;
                    case 21600:
                        return 4;
                    default:
                        return 0;
                }
            }


        }

        /// <summary>
        /// Turns a list index back into seconds, the reverse of Convert's tables.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter.ToString() == "PlayList")
            {
                switch ((int)value)
                {
                    case 0:
                        // Picking index 0 turns auto-change off as a side effect, before the
                        // binding stores anything.
                        SettingHelper.AutoChangeWallpaper = false;

                        // Broadcasts the new off state together with the unchanged interval.
                        EventBus.SimpleEventBus.GetDefaultEventBus().Post(new AutoChangeWallpaperEvent() { isOn = SettingHelper.AutoChangeWallpaper, elapsed = SettingHelper.AutoChangeInterval }, TimeSpan.Zero);

                        // Returns the stored interval, so turning auto-change off leaves the
                        // interval setting as it was.
                        return SettingHelper.AutoChangeInterval;
                    case 1:
                        return 600;
                    case 2:
                        return 1800;
                    case 3:
                        return 3600;
                    case 4:
                        return 7200;
                    case 5:
                        return 21600;
                    default:
                        // An index outside the table yields 0 seconds.
                        return 0;
                }
            }
            else
            {
                switch ((int)value)
                {
                    case 0:
                        return 600;
                    case 1:
                        return 1800;
                    case 2:
                        return 3600;
                    case 3:
                        return 7200;
                    case 4:
                        return 21600;
                    default:
                        return 0;
                }
            }
        }
    }
}
