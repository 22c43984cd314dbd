/*
 * Defines three static color lists, each built once during static initialization by looking up
 * named entries through Utils.FindColorInResource. themeList pairs a localized name, a fill color,
 * a text color and a themeName for each theme. The two clock lists hold colors only and line up
 * index by index except at position zero.
 */
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.ViewModel;
using System.Collections.ObjectModel;

namespace SearchPictureTool_WPF.Resource
{
    /// <summary>
    /// Fields are public, writable ObservableCollection instances, so items can be added or removed
    /// at runtime with change notification to anything bound to them.
    /// </summary>
    public class ThemeConstants
    {
        /// <summary>
        /// Six themes in display order. The blue entry's themeName is "Default", not "Blue", so
        /// code that matches names must use these exact strings. colorVisibility is the string
        /// "Visible" from Constants, not a Visibility value.
        /// </summary>
        public static ObservableCollection<ThemeViewModel> themeList = new ObservableCollection<ThemeViewModel>()
        {
            new ThemeViewModel(){
                // color and textColor read the same resource key for every theme except White,
                // which reads theme_white_text for its text, giving it a text color that can
                // differ from its fill.
                colorName = Utils.GetResource("Theme_Color_Blue"),
                color = Utils.FindColorInResource("theme_blue"),
                textColor = Utils.FindColorInResource("theme_blue"),
                colorVisibility = Constants.Visible,
                themeName = "Default"
            },
             new ThemeViewModel(){
                colorName = Utils.GetResource("Theme_Color_Pink"),
                color = Utils.FindColorInResource("theme_pink"),
                textColor = Utils.FindColorInResource("theme_pink"),
                colorVisibility = Constants.Visible,
                themeName = "Pink"
            },
             new ThemeViewModel(){
                colorName = Utils.GetResource("Theme_Color_Green"),
                color = Utils.FindColorInResource("theme_green"),
                textColor = Utils.FindColorInResource("theme_green"),
                colorVisibility = Constants.Visible,
                themeName = "Green"
            },
            new ThemeViewModel(){
                colorName = Utils.GetResource("Theme_Color_Black"),
                color = Utils.FindColorInResource("theme_black"),
                textColor = Utils.FindColorInResource("theme_black"),
                colorVisibility = Constants.Visible,
                themeName = "Black"
            },
            new ThemeViewModel(){
                colorName = Utils.GetResource("Theme_Color_Yellow"),
                color = Utils.FindColorInResource("theme_yellow"),
                textColor = Utils.FindColorInResource("theme_yellow"),
                colorVisibility = Constants.Visible,
                themeName = "Yellow"
            },
             new ThemeViewModel(){
                colorName = Utils.GetResource("Theme_Color_White"),
                color = Utils.FindColorInResource("theme_white"),
                textColor = Utils.FindColorInResource("theme_white_text"),
                colorVisibility = Constants.Visible,
                themeName = "White"
            }
        };

        /// <summary>
        /// 壁纸时钟样式（图二）
        /// </summary>
        public static ObservableCollection<ThemeViewModel> saverClockThemeList = new ObservableCollection<ThemeViewModel>()
        {
            new ThemeViewModel(){
                // Seven clock colors in this order: white, black, yellow, blue, red, green,
                // purple.
                color = Utils.FindColorInResource("saver_clock_color_white"),
            },
             new ThemeViewModel(){
                color = Utils.FindColorInResource("saver_clock_color_black"),
            },
             new ThemeViewModel(){
                color = Utils.FindColorInResource("saver_clock_color_yellow"),
            },
            new ThemeViewModel(){
                color = Utils.FindColorInResource("saver_clock_color_blue"),
            },
            new ThemeViewModel(){
                color = Utils.FindColorInResource("saver_clock_color_red"),
            },
             new ThemeViewModel(){
                color = Utils.FindColorInResource("saver_clock_color_green"),
            },
             new ThemeViewModel(){
                color = Utils.FindColorInResource("saver_clock_color_purple"),
            }
        };

        public static ObservableCollection<ThemeViewModel> saverClockBackGroundList = new ObservableCollection<ThemeViewModel>()
        {
            new ThemeViewModel(){
                // Index 0 is transparent with no color set, where the clock list has white;
                // indices 1 to 6 use the same keys in both lists, for example index 3 is blue in
                // each.
                isTransparent=true
            },
            new ThemeViewModel(){
                color = Utils.FindColorInResource("saver_clock_color_black"),
            },
             new ThemeViewModel(){
                color = Utils.FindColorInResource("saver_clock_color_yellow"),
            },
            new ThemeViewModel(){
                color = Utils.FindColorInResource("saver_clock_color_blue"),
            },
            new ThemeViewModel(){
                color = Utils.FindColorInResource("saver_clock_color_red"),
            },
             new ThemeViewModel(){
                color = Utils.FindColorInResource("saver_clock_color_green"),
            },
             new ThemeViewModel(){
                color = Utils.FindColorInResource("saver_clock_color_purple"),
            }
        };
    }
}
