/*
 * Provides static lists for the donate and follow buttons: six donation amounts, and three follow
 * entries. Each follow entry has a localized name, an icon resource, a QR image path and a profile
 * link.
 */
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.ViewModel;
using System.Collections.Generic;

namespace SearchPictureTool_WPF.Resource
{
    /// <summary>
    /// Both lists are public static and mutable, so any change is seen by every user of the type.
    /// The follow entries call Utils resource lookups while the type is being initialized, so those
    /// resources must already be available when the type is first used. If a lookup throws at that
    /// point, the runtime reports it as a TypeInitializationException.
    /// </summary>
    public class DonateFollowList
    {
        /// <summary>
        /// 捐赠按钮对应的金额
        /// </summary>
        public static List<double> donatePriceList = new List<double>() { 2.33, 6.66, 10, 23.33, 66.66, 98 };
        /// <summary>
        /// 关注按钮对应的动态
        /// </summary>
        public static List<FollowListViewModel> followList = new List<FollowListViewModel>() {
            new FollowListViewModel() { name = Utils.GetResource("Follow_WeChat"),iconsource= Utils.GetDrawingImageResource("ic_svg_path_wechat_icon"),qrsource="../Assets/Follow/wechat.jpg",url="https://mp.weixin.qq.com/mp/profile_ext?action=home&__biz=EXAMPLEBIZ000#wechat_redirect" },
            new FollowListViewModel() { name = Utils.GetResource("Follow_BiliBili"),iconsource= Utils.GetDrawingImageResource("ic_svg_path_bilibili_icon"),qrsource="../Assets/Follow/bilibili.png",url="https://space.bilibili.com/000000000" },
            new FollowListViewModel() { name = Utils.GetResource("Follow_WeiBo"),iconsource= Utils.GetDrawingImageResource("ic_svg_path_weibo_icon"),qrsource="../Assets/Follow/weibo.jpg",url="https://weibo.com/u/0000000000" }
        };
    }
}
