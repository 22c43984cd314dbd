using SearchPictureTool_WPF.Resource;

namespace SearchPictureTool_WPF.ViewModel
{
    /// <summary>
    /// 侧边菜单项：subTypeName 为要打开的页面类名，WebViewPage 的 routeUrl 为网页种类，routeArg 为附加参数
    /// </summary>
    public class DrawerListViewModel : BaseViewModel
    {
        /// <summary>
        /// 图标路径数据（Geometry 字符串）
        /// </summary>
        public string icon { get; set; }
        public string title { get; set; }
        public DrawerItemType type { get; set; }
        public string subTypeName { get; set; }
        public string routeUrl { get; set; }
        public string routeArg { get; set; }
    }
}
