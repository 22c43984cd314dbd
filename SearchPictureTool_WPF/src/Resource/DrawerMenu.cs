/*
 * Defines two static, ordered drawer menu collections. Each DrawerListViewModel entry pairs an
 * icon and a localized title, both looked up once during static initialization rather than on each
 * display, with a DrawerItemType; entries that open a page also carry subTypeName, and WebViewPage
 * entries add routeUrl and sometimes routeArg. Because both are ObservableCollection instances,
 * adding or removing entries at runtime raises change notifications to anything bound to them.
 */
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View;
using SearchPictureTool_WPF.ViewModel;
using System.Collections.ObjectModel;

namespace SearchPictureTool_WPF.Resource
{
    /// <summary>
    /// Only static fields; the collections are public and not readonly, so code may replace them,
    /// and replacing a field does not affect code that already holds the previous collection.
    /// </summary>
    public class DrawerMenu
    {
        /// <summary>
        /// Entries appear in the order written here. Two Group entries carry only a title, with no
        /// icon, page or route, and split the list into three runs. Six entries use routeUrl
        /// "ImageFeature": five differ only by routeArg, the last sends none. Each routeArg begins
        /// with "&amp;feature=", so it only forms a valid query when placed after an existing
        /// parameter. The title key Public_More_Subject appears twice, on the first Group entry and
        /// on the ImageFeature entry.
        /// </summary>
        public static ObservableCollection<DrawerListViewModel> drawerMenuList = new ObservableCollection<DrawerListViewModel>()
        {
            new DrawerListViewModel{
                // Home, like Donate, AppQA and FeedBack, has an icon but no subTypeName, so
                // handling for these cannot rely on a page name. Where subTypeName is set it comes
                // from nameof, so it equals the page class's simple name, for example
                // nameof(WebViewPage) gives "WebViewPage", and follows a rename of that class.
                // GetIcon and GetResource run here once; their results are stored in the entry.
                icon = Utils.GetIcon("ic_svg_path_home"),
                title = Utils.GetResource("Public_Home_Page"),
                type = DrawerItemType.Home,
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_live_wallpaper"),
                title = Utils.GetResource("Public_Live_Wallpaper"),
                type = DrawerItemType.LiveWallpaper,
                subTypeName = nameof(LiveWallpaperPage),
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_wallpaper"),
                title = Utils.GetResource("Public_Desktop_Wallpaper"),
                type = DrawerItemType.DesktopWallpaper,
                subTypeName = nameof(WebViewPage),
                routeUrl = "ImageFeature",
                routeArg = "&feature=电脑壁纸",
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_phone_wallpaper"),
                title = Utils.GetResource("Public_Phone_Wallpaper"),
                type = DrawerItemType.PhoneWallpaper,
                subTypeName = nameof(WebViewPage),
                routeUrl = "ImageFeature",
                routeArg = "&feature=手机壁纸"
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_timing"),
                title = Utils.GetResource("Public_Timing_Wallpaper"),
                type = DrawerItemType.TimingWallpaper,
                subTypeName = nameof(TimingWallpaperPage),
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_saver"),
                title = Utils.GetResource("Public_Desktop_Widget"),
                type = DrawerItemType.DesktopWidget,
                subTypeName = nameof(DesktopWidgetPage),
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_ai_draw"),
                title = Utils.GetResource("Public_AI_Draw"),
                type = DrawerItemType.AIDraw ,
                subTypeName = nameof(WebViewPage),
                routeUrl= "AIDraw",
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_small_plugin_ai"),
                title = Utils.GetResource("Public_SmallPlugin_AI"),
                type = DrawerItemType.SmallPlugin,
                subTypeName = nameof(WebViewPage),
                routeUrl ="SmallPlugin"
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_user_center"),
                title = Utils.GetResource("Public_My_Pic"),
                type = DrawerItemType.UserCenter,
                subTypeName = nameof(UserCenterPage),
            },
            new DrawerListViewModel{
                title = Utils.GetResource("Public_More_Subject"),
                type = DrawerItemType.Group,
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_avatar"),
                title = Utils.GetResource("Public_Avatar"),
                type = DrawerItemType.Avatar,
                subTypeName = nameof(WebViewPage),
                routeUrl = "ImageFeature",
                routeArg = "&feature=头像专题"
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_emoticon"),
                title = Utils.GetResource("Public_Emoticon"),
                type = DrawerItemType.Emoticon,
                subTypeName = nameof(WebViewPage),
                routeUrl = "ImageFeature",
                routeArg = "&feature=表情专题"
            },
             new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_overseas"),
                title = Utils.GetResource("Public_Overseas"),
                type = DrawerItemType.Overseas,
                subTypeName = nameof(WebViewPage),
                routeUrl = "ImageFeature",
                routeArg = "&feature=海外专题"
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_resource"),
                title = Utils.GetResource("Public_Resource_Subject"),
                type = DrawerItemType.Goods,
                subTypeName = nameof(WebViewPage),
                routeUrl = "Goods"
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_imagefeature"),
                title = Utils.GetResource("Public_More_Subject"),
                type = DrawerItemType.ImageFeature,
                subTypeName = nameof(WebViewPage),
                routeUrl = "ImageFeature"
            },
            new DrawerListViewModel{
                title = Utils.GetResource("Public_Other_Subject"),
                type = DrawerItemType.Group,
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_camera2"),
                title = Utils.GetResource("Search_By_Image"),
                type = DrawerItemType.SearchByImage,
                subTypeName = nameof(WebViewPage),
                routeUrl = "SearchByImage"
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_settting"),
                title = Utils.GetResource("Setting_Dialog_Title1"),
                type = DrawerItemType.Setting,
                subTypeName = nameof(SettingPage),
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_light_site"),
                title = Utils.GetResource("Public_LightSite"),
                type = DrawerItemType.LightSite,
                subTypeName = nameof(WebViewPage),
                routeUrl = "LightSite",
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_like1"),
                title = Utils.GetResource("Donate_Support"),
                type = DrawerItemType.Donate
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_app_qa"),
                title = Utils.GetResource("QA"),
                type = DrawerItemType.AppQA
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_feedback"),
                title = Utils.GetResource("Setting_Feedback"),
                type = DrawerItemType.FeedBack
            }
        };

        /// <summary>
        /// Secondary menu, shown below the main list. UserCenter shows up in both lists.
        /// </summary>
        public static ObservableCollection<DrawerListViewModel> drawer2MenuList = new ObservableCollection<DrawerListViewModel>()
        {
            new DrawerListViewModel{
                // ActiveVIP and Share have no subTypeName. This UserCenter entry targets the same
                // page as the main list's but uses title key Public_UserCenter instead of
                // Public_My_Pic, so the two can show different text.
                icon = Utils.GetIcon("ic_svg_path_active_vip"),
                title = Utils.GetResource("Public_Active_VIP"),
                type = DrawerItemType.ActiveVIP
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_user_center"),
                title = Utils.GetResource("Public_UserCenter"),
                type = DrawerItemType.UserCenter,
                subTypeName = nameof(UserCenterPage),
            },
            new DrawerListViewModel{
                icon = Utils.GetIcon("ic_svg_path_share"),
                title = Utils.GetResource("Public_Share"),
                type = DrawerItemType.Share
            }
        };
    }
}
