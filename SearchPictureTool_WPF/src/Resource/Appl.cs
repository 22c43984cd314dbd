/*
 * Static flags and settings: IsUWP, IsNomalVip and IsServerDebug call Utils or read
 * App.isServerDebug on every read, with nothing cached, while ISP and duitang_cdn_Prefix are
 * settable auto-properties with no logic.
 */
using SearchPictureTool_WPF.Util;
using static SearchPictureTool_WPF.Util.SettingHelper;

namespace SearchPictureTool_WPF.Resource
{
    public class Appl
    {
        /// <summary>
        /// 当前是否是在UWP环境下
        /// </summary>
        public static bool IsUWP => Utils.IsRunningAsUWP();

        /// <summary>
        /// 普通VIP登录是否成功
        /// </summary>
        public static bool IsNomalVip => Utils.NomalCheckVip();

        /// <summary>
        /// 是否服务器更新包
        /// </summary>
        public static bool IsServerDebug => App.isServerDebug;

        public static string ISP { get; set; }

        public static bool duitang_cdn_Prefix { get; set; }
    }
}
