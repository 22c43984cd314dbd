/*
 * Enums that name UI destinations and content categories. Several use Chinese member names, so
 * ToString returns those names. Members take implicit values from 0 in declaration order, so
 * inserting or reordering a member shifts the number of every member after it.
 */
namespace SearchPictureTool_WPF.Resource
{
    #region 自定义类

    /// <summary>
    /// Group is 0, Home is 1 and Vip is last. Code that switches on these names is unaffected by
    /// renumbering, but a stored or cast number would point to a different entry.
    /// </summary>
    public enum DrawerItemType
    {
        //---------组-----------//
        Group,
        //---------首页-----------//
        Home,
        //---------视频壁纸-----------//
        LiveWallpaper,
        //---------桌面壁纸-----------//
        DesktopWallpaper,
        //---------手机壁纸-----------//
        PhoneWallpaper,
        //---------定时壁纸-----------//
        TimingWallpaper,
        //---------桌面小插件-----------//
        DesktopWidget,
        //---------桌面时钟-----------//
        DesktopClock,
        //---------封面-----------//
        Cover,
        //---------头像-----------//
        Avatar,
        //---------表情包-----------//
        Emoticon,
        //---------海外解锁-----------//
        Overseas,
        //---------图文编辑-----------//
        Imagetext,
        //---------有趣杂图-----------//
        Funny,
        //---------祈愿轻站-----------//
        LightSite,
        //---------小插件集-----------//
        SmallPlugin,
        //---------超级会员-----------//
        ActiveVIP,
        //---------个人中心-----------//
        UserCenter,
        Share,
        Download,
        Collect,
        Design,
        SearchByImage,
        //---------请作者喝咖啡-----------//
        Donate,
        Setting,
        History,
        Goods,

        Login,

        ImageFeature,
        ToolLibrary,
        RecognizePicture,
        AIDraw,
        AppDownload,
        AppQA,
        FeedBack,
        ImageSearch,
        Vip
    }

    /// <summary>
    /// WebViewPage kinds that are no drawer entries.
    /// </summary>
    public enum WebViewType
    {
        VideoPreview,
        ModifyAvatar
    }
    #endregion

    #region 首页 - 基础分类模型

    /// <summary>
    /// BaseModelType puts 最新 first (0), while LiveWallpaperType puts 热门 first (0), so casting 0
    /// from one enum to the other changes the name.
    /// </summary>
    public enum BaseModelType
    {
        最新,
        热门,
        最热,
        更新
    }

    #endregion

    #region 视频壁纸

    public enum LiveWallpaperType
    {
        热门,
        最新,
        最热
    }
    /// <summary>
    /// The first three members repeat LiveWallpaperType in the same order, so values 0 to 2 keep
    /// their names when cast between the two enums; 本地 adds value 3.
    /// </summary>
    public enum LiveWallpaperTypeWithLocal
    {
        热门,
        最新,
        最热,
        本地
    }

    #endregion

    #region 可插入媒介类型
    public enum AttachmentKind
    {
        IMAGE,
        AUDIO,
        VIDEO,
        PDF,
        DOC,
        TEXT,
        XLS,
        PPT,
        WEB,
        EXE,
        OTHER,
    }
    #endregion

    #region 文章和资料分类
    public enum ArticleType
    {
        热门,
        P站画师,
        P站特辑,
        P站周榜,
        P站月榜,
        P站精选,
        手机壁纸,
        番剧,
        头像,
        表情包
    }
    #endregion

    #region 表情包作用
    public enum BiaoQingBaoType
    {
        最新,
        热门,
        萌萌表情包,
        沙雕表情包,
        二次元表情,
        萌娃表情,
        王者荣耀表情包,
        原神表情包,
        熊猫头,
        金馆长,
        奥特曼表情包,
        搞笑表情包,
    }
    #endregion

    public enum FunnyType
    {
        搞笑GIF,
        煎蛋无聊图
    }

    public enum ImageHistoryType
    {
        View,
        Wallpaper
    }

    /// <summary>
    /// CollectKind and CollectType are separate enums whose numbers do not line up: CollectKind has
    /// four members and CollectType has two.
    /// </summary>
    public enum CollectKind
    {
        STATIC,
        LIVE,
        PLAYLIST,
        OTHER
    }

    public enum CollectType
    {
        图片,
        图集
    }

    /// <summary>
    /// 资源类型
    /// </summary>
    public enum LocalResType
    {
        IMAGE,
        LIVE
    }
    /// <summary>
    /// 搜索时间筛选：OldSix 只要六个月以前的
    /// </summary>
    public enum FilterSearchTimeKinds
    {
        /// <summary>
        /// With OldSix as its only member, default(FilterSearchTimeKinds) is OldSix, so an unset
        /// field already selects it.
        /// </summary>
        OldSix
    }

    public enum Platform
    {
        PC,
        移动
    }
}
