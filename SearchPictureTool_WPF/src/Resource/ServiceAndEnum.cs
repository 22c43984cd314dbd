using System.ComponentModel;
using System.ServiceModel;

namespace SearchPictureTool_WPF.Resource
{
    /// <summary>
    /// Normal is zero, which makes it the default value of an unset ReturnType.
    /// </summary>
    public enum ReturnType
    {
        /// <summary>
        /// 正常
        /// </summary>
        Normal,

        /// <summary>
        /// 未安装webview2组件
        /// </summary>
        Webview2NotInstall
    }

    /// <summary>
    /// Members are Chinese identifiers and take default values from zero in declaration order, so
    /// inserting one shifts every later value.
    /// </summary>
    public enum SentenceType
    {
        随机推荐,
        动画,
        网易云,
        毒鸡汤,
        舔狗日记,
        土味情话,
        爱情,
        哲学,
        游戏,
        文学,
        影视,
        诗词,
        来自网络,
        励志
    }

    /// <summary>
    /// HuaBan and DuiTang carry a Description text, while Other has none, so any code that reads
    /// the Description attribute must handle Other without one.
    /// </summary>
    public enum SearchType
    {
        Other,

        [Description("花瓣单页")]
        HuaBan,
        [Description("堆糖单页")]
        DuiTang,

        [Description("历史记录")]
        History
    }

    /// <summary>
    /// Values count up from zero in declaration order, so new categories should be appended at the
    /// end to keep stored numbers meaningful.
    /// </summary>
    public enum TouXiangType
    {
        最新,
        热门,
        漫头,
        情侣头像,
        二次元头像,
        动漫头像,
        五黑头像,
        团头,
        男头,
        女头,
        唯美头像,
        气质头像,
        小清新头像,
        简约头像,
        背影头像,
        欧美头像,
        黑白头像,
    }


    /// <summary>
    /// Member names are written as lowercase keys with underscores, so renaming a member changes
    /// the key text and breaks any lookup done by name.
    /// </summary>
    public enum QueryConfigKey
    {
        ///<summary>
        ///壁纸敏感词列表
        /// </summary>
        stsq_wallpaper_sensitive_words_list,

        ///<summary>
        ///工具版权说明
        ///</summary>
        stsq_image_copy_right_notice_pc,

        ///<summary>
        ///pc视频播放页面播放地址
        /// </summary>
        stsq_pc_video_play_url,

        ///<summary>
        ///pc视频播放页面播放地址(含收藏页面)
        /// </summary>
        stsq_pc_video_play_with_collect_url,

        ///<summary>
        ///pc电脑壁纸分类信息
        /// </summary>
        stsq_web_computer_wallpaper_category_infos,

        ///<summary>
        ///手机壁纸分类信息
        /// </summary>
        stsq_web_phone_wallpaper_category_infos,

        /// <summary>
        /// pc壁纸页主题配置
        /// </summary>
        stsq_pc_wallpaper_theme_config,

        /// <summary>
        /// pc端首页入口配置
        /// </summary>
        stsq_pc_home_entrance_config,

        /// <summary>
        /// pc端视频分类列表
        /// </summary>
        stsq_pc_video_category_list_config,

        /// <summary>
        /// 堆糖cdn域名前缀，提高加载速度
        /// </summary>
        duitang_cdn_Prefix,

        /// <summary>
        /// 文字壁纸主题配置
        /// </summary>
        stsq_pc_words_theme_config,

        /// <summary>
        /// 头像屏保主题配置
        /// </summary>
        stsq_pc_screen_safe_theme_config,

        /// <summary>
        /// 售后联系微信
        /// </summary>
        zalterix_help_wechat_number,

        /// <summary>
        /// 资源使用检查模式(值：all全使用，launch启动时随机抽取，close暂关闭)
        /// </summary>
        stsq_pc_store_check_mode,

        /// <summary>
        /// 桌面ExeApp配置,用于附加功能中展示相关应用版本与地址
        /// </summary>
        stsq_pc_desktop_exe_config,

        /// <summary>
        /// 花瓣上传的cookie列表,用于上传图片到花瓣
        /// </summary>
        web_huaban_upload_cookie_list
    }
}
