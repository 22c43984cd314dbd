/*
 * Turns a plugin or site record from one of three model types into a bindable tile. The
 * constructors copy the same fields and trim the name. When the introduction is empty they
 * substitute a localized "no introduction" resource. Two of the constructors also load the icon
 * image. The visibility and AllowDrop properties are computed from the stored flags and route
 * fields each time they are read. Their setters ignore the assigned value and only raise a change
 * notification. The NewSmallPluginModel constructor rewrites two internal image-search routes into
 * web routes.
 */
using HandyControl.Tools.Extension;
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Util;
using System.Windows.Media;

namespace SearchPictureTool_WPF.ViewModel
{
    public class H5SiteViewModel:BaseViewModel
    {
        public string name { get; set; }

        public string routeUrl { get; set; }

        public string iconUrl { get; set; }

        public string routeType { get; set; }

        public string introduce { get; set; }

        public string pluginGroup { get; set; }

        /// <summary>
        /// Only the LightSiteModel and NewSmallPluginModel constructors fill this, so tiles built
        /// from SmallPluginModel have no icon image.
        /// </summary>
        public ImageSource iconUrlImageSource { get; set; }

        public bool hotPlugin { get; set; }

        public bool vipPlugin { get; set; }

        /// <summary>
        /// Explicit override for H5IconVisibility; only the NewSmallPluginModel constructor sets
        /// it, and only for the two rewritten search routes.
        /// </summary>
        public string h5IconVisibility { get; set; }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string RouteUrl
        {
            get { return routeUrl; }
            set { routeUrl = value; }
        }

        public string IconUrl
        {
            get { return iconUrl; }
            set { iconUrl = value; }
        }

        public string RouteType
        {
            get { return routeType; }
            set { routeType = value; }
        }

        public string Introduce
        {
            get { return introduce; }
            set { introduce = value; }
        }

        public string PluginGroup
        {
            get { return pluginGroup; }
            set { pluginGroup = value; }
        }

        public ImageSource IconUrlImageSource
        {
            get { return iconUrlImageSource; }
            set { iconUrlImageSource = value; }
        }

        public string VipVisibility
        {
            // Returns WPF visibility names as strings: vipPlugin true gives "Visible", false gives
            // "Collapsed".
            get { return vipPlugin ? "Visible" : "Collapsed"; }
            set { OnPropertyChanged("VipVisibility"); }
        }

        public string HotVisibility
        {
            get
            {
                // The VIP badge wins over the hot badge: vip=true with hot=true gives "Collapsed"
                // here, while vip=false with hot=true gives "Visible".
                if (vipPlugin)
                {
                    return "Collapsed";
                }
                return hotPlugin ? "Visible" : "Collapsed";
            }
            set { OnPropertyChanged("HotVisibility"); }
        }

        public string H5IconVisibility
        {
            get
            {
                // Without an explicit override, the H5 icon is shown for any routeType other than
                // "native", null included; an override such as "Visible" is returned as is.
                if (string.IsNullOrWhiteSpace(h5IconVisibility))
                {
                    return routeType != "native" ? "Visible" : "Collapsed";
                }
                return h5IconVisibility;
            }
            set { OnPropertyChanged("H5IconVisibility"); }
        }

        public bool AllowDrop
        {
            // Dropping is enabled only for native routes in the SearchByImage group, so an h5
            // route in that group still gives false.
            get { return routeType == "native" && pluginGroup == "SearchByImage"; }
            set { OnPropertyChanged("AllowDrop"); }
        }

        public H5SiteViewModel(LightSiteModel lightSite)
        {
            // Trim is called on the name, so the record's name must not be null.
            name = lightSite.name.Trim();
            routeUrl = lightSite.routeUrl;
            iconUrl = lightSite.iconUrl;
            routeType = lightSite.routeType;
            // Null or empty introductions are replaced by the localized Public_No_Introduce
            // resource text.
            introduce = string.IsNullOrEmpty(lightSite.introduce) ? Utils.GetResource("Public_No_Introduce") : lightSite.introduce;
            pluginGroup = lightSite.pluginGroup;
            vipPlugin = lightSite.vipPlugin;
            hotPlugin = lightSite.hotPlugin;
            // The icon is loaded once here and stored, so later changes to IconUrl do not reload
            // the image.
            iconUrlImageSource = Utils.GetImgBitmapImage(lightSite.iconUrl, false, null, 270);
        }

        public H5SiteViewModel(SmallPluginModel smallPlugin)
        {
            name = smallPlugin.name.Trim();
            routeUrl = smallPlugin.routeUrl;
            iconUrl = smallPlugin.iconUrl;
            routeType = smallPlugin.routeType;
            introduce = string.IsNullOrEmpty(smallPlugin.introduce) ? Utils.GetResource("Public_No_Introduce") : smallPlugin.introduce;
            pluginGroup = smallPlugin.pluginGroup;
            vipPlugin = smallPlugin.vipPlugin;
            hotPlugin = smallPlugin.hotPlugin;
        }

        public H5SiteViewModel(NewSmallPluginModel smallPlugin)
        {
            name = smallPlugin.name.Trim();
            routeUrl = smallPlugin.routeUrl;
            iconUrl = smallPlugin.iconUrl;
            routeType = smallPlugin.routeType;
            introduce = string.IsNullOrEmpty(smallPlugin.introduce) ? Utils.GetResource("Public_No_Introduce") : smallPlugin.introduce;
            pluginGroup = smallPlugin.pluginGroup;
            vipPlugin = smallPlugin.vipPlugin;
            hotPlugin = smallPlugin.hotPlugin;
            iconUrlImageSource = Utils.GetImgBitmapImage(smallPlugin.iconUrl, true, null, 270);

            // Two internal image-search routes are rewritten into h5 routes that open an external
            // web page, with the H5 icon forced visible; the early return keeps the first match
            // from reaching the second check.
            if (routeUrl == "searchByImage/google")
            {
                h5IconVisibility = "Visible";
                routeType = "h5";
                routeUrl = "https://www.google.com.ua/imghp?hl=zh-CN&tab=wi&ogbl";
                return;
            }
            if (routeUrl == "searchByImage/newBaidu")
            {
                h5IconVisibility = "Visible";
                routeType = "h5";
                routeUrl = "https://graph.baidu.com/pcpage/index?tpl_from=pc";
            }
        }
    }
}
