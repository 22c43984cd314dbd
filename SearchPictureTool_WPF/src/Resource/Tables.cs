/*
 * String constants whose values equal their own identifiers through nameof, so renaming an
 * identifier changes the string every user of it receives; any stored or remote data keyed by the
 * old text would then no longer match.
 */
namespace SearchPictureTool_WPF.Resource
{
    public class Tables
    {
        public const string ComputerImage = nameof(ComputerImage);

        /// <summary>
        /// 客户端壁纸推荐图
        /// </summary>
        public const string NewRecommendContent = nameof(NewRecommendContent);

        /// <summary>
        /// 客户端壁纸推荐图的卡片
        /// </summary>
        public const string RecommendCard = nameof(RecommendCard);

        /// <summary>
        /// 桌面+电子相册封面
        /// </summary>
        public const string Cover = nameof(Cover);

        /// <summary>
        /// 桌面+电子相册封面合在一起
        /// </summary>
        public const string CoverImage = nameof(CoverImage);
        /// <summary>
        /// The undocumented constants follow the same rule; for example VipOpenPrice holds
        /// "VipOpenPrice".
        /// </summary>
        public const string CommonOrange = nameof(CommonOrange);
        public const string VipOpenPrice = nameof(VipOpenPrice);
        public const string TouXiangImage = nameof(TouXiangImage);
        public const string BiaoQingBaoImage = nameof(BiaoQingBaoImage);
        public const string SmallPlugin = nameof(SmallPlugin);
        /// <summary>
        /// NewSmallPlugin and SmallPlugin, like NewLightSite and LightSite, are separate strings;
        /// neither pair shares a value.
        /// </summary>
        public const string NewSmallPlugin = nameof(NewSmallPlugin);
        public const string LightSite = nameof(LightSite);
        public const string NewLightSite = nameof(NewLightSite);
        public const string ImageArticle = nameof(ImageArticle);

        /// <summary>
        /// 用户使用排行榜
        /// </summary>
        public const string UserActionImage = nameof(UserActionImage);

        /// <summary>
        /// 搜索排行榜
        /// </summary>
        public const string SearchRanking = nameof(SearchRanking);

        /// <summary>
        /// 壁纸排序映射表
        /// </summary>
        public const string PhoneWrapper = nameof(PhoneWrapper);

        /// <summary>
        /// 用户提交问题反馈
        /// </summary>
        public const string Feedback = nameof(Feedback);

        /// <summary>
        /// 动态视频
        /// </summary>
        public const string DynamicVideob = nameof(DynamicVideob);
    }
}
