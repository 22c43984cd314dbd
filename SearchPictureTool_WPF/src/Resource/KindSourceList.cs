/*
 * Defines, as static field initializers, the observable collections for search sources, their
 * sub-kinds and color filters, and the tabs of the settings, history and user-center screens.
 * Private sub-kind lists are built first and then stored by reference in the public source lists.
 * C# runs static initializers in textual order, so moving a source list above a list it embeds
 * would leave that slot null. Labels from Utils.GetResource and colors from
 * Utils.FindColorInResource are read once, when the class is first used, and an exception thrown
 * there surfaces as a TypeInitializationException.
 */
using System.Collections.ObjectModel;
using System.Windows;
using SearchPictureTool_WPF.Util;

namespace SearchPictureTool_WPF.Resource
{
    /// <summary>
    /// Every member is static, so every view bound to one of these collections shares the same
    /// instances; the first list, mainKindSourceList, sets only sourceName on its ten entries.
    /// </summary>
    public class KindSourceList
    {
        /// <summary>
        /// 搜索源列表
        /// </summary>
        public static ObservableCollection<ViewModel.SourceListViewModel> mainKindSourceList = new()
        {
            new() { sourceName = "推荐" },
            new() { sourceName = "二次元" },
            new() { sourceName = "插画" },
            new() { sourceName = "古风" },
            new() { sourceName = "文艺" },
            new() { sourceName = "摄影" },
            new() { sourceName = "旅行" },
            new() { sourceName = "明星" },
            new() { sourceName = "美女" },
            new() { sourceName = "萌宠" },
        };

        /// <summary>
        /// Caiji sub-kinds; being private, this list is reached from outside only as the kindList
        /// of the caiji entry in searchSourceList, which holds this same collection.
        /// </summary>
        private static ObservableCollection<ViewModel.SourceListKindViewModel> caijiKindList = new()
        {
            new() { kindName = "综合", type = "all" },
            new() { kindName = "最新", type = "created_at" },
            new() { kindName = "热门", type = "" },
            new() { kindName = "匹配度", type = "relative" },
        };

        /// <summary>
        /// Baidu sub-kinds; the type strings do not match the entries' indexes, e.g. index 1
        /// carries 3, so the type must be read from the entry.
        /// </summary>
        private static ObservableCollection<ViewModel.SourceListKindViewModel> baiduKindList = new()
        {
            new() { kindName = "全部", type = "0" },
            new() { kindName = "高清", type = "3" },
            new() { kindName = "超清", type = "9" },
        };

        /// <summary>
        /// The leading underscore is needed because an identifier cannot start with a digit. A kind
        /// is the pair of zoom and type: the first two entries share type 0 and differ only in
        /// zoom, while the third keeps zoom 0 with type d.
        /// </summary>
        private static ObservableCollection<ViewModel.SourceListKindViewModel> _360KindList = new()
        {
            new() { kindName = "全部", zoom = "0", type = "0" },
            new() { kindName = "高清", zoom = "1", type = "0" },
            new() { kindName = "动态", zoom = "0", type = "d" },
        };

        /// <summary>
        /// Entries carry a display name only, with no type value or flag.
        /// </summary>
        private static ObservableCollection<ViewModel.SourceListKindViewModel> PIXIVKindList = new()
        {
            new() { kindName = "全部" },
            new() { kindName = "热门" },
            new() { kindName = "往期" },
        };

        /// <summary>
        /// Quark kinds use integer flags instead of a type string: the first entry sets neither
        /// flag, the second only hd, and the third only latest.
        /// </summary>
        private static ObservableCollection<ViewModel.SourceListKindViewModel> QuarkKindList = new()
        {
            new() { kindName = "全部" },
            new() { kindName = "高清", hd = 1 },
            new() { kindName = "最新", latest = 1 },
        };

        /// <summary>
        /// Kinds for the download tab of userCenterTypeList.
        /// </summary>
        private static ObservableCollection<ViewModel.SourceListKindViewModel> localWallpaperKindList = new()
        {
            new() { kindName = "全部壁纸", type ="all"},
            new() { kindName = "静态壁纸", type ="static"},
            new() { kindName = "动态壁纸", type ="live"},
        };

        /// <summary>
        /// Kinds for the collect tab; its live entry is a separate object from the live entry in
        /// localWallpaperKindList.
        /// </summary>
        private static ObservableCollection<ViewModel.SourceListKindViewModel> myCollectKindList = new()
        {
            new() { kindName = "图片", type ="image"},
            new() { kindName = "动态壁纸", type ="live"},
            new() { kindName = "图集", type ="board"},
        };

        /// <summary>
        /// Type values 0 to 3 follow display order, so in this list an entry's index and its type
        /// text match.
        /// </summary>
        public static ObservableCollection<ViewModel.SourceListKindViewModel> computerWallpaperKindList = new()
        {
            new() { kindName = "热门", type ="0"},
            new() { kindName = "最新", type ="1"},
            new() { kindName = "最热", type ="2"},
            new() { kindName = "随机", type ="3"},
        };

        /// <summary>
        /// Separate instances with the same type values as computerWallpaperKindList; only the
        /// label for type 3 differs.
        /// </summary>
        public static ObservableCollection<ViewModel.SourceListKindViewModel> phoneWallpaperKindList = new()
        {
            new() { kindName = "热门", type ="0"},
            new() { kindName = "最新", type ="1"},
            new() { kindName = "最热", type ="2"},
            new() { kindName = "发现", type ="3"},
        };

        /// <summary>
        /// Fourteen entries that set kindName only, so a chosen entry can be told apart only by its
        /// name or its index.
        /// </summary>
        public static ObservableCollection<ViewModel.SourceListKindViewModel> sentenceTypeList = new()
        {
            new() { kindName = "随机推荐" },
            new() { kindName = "动画" },
            new() { kindName = "网易云" },
            new() { kindName = "毒鸡汤" },
            new() { kindName = "舔狗日记" },
            new() { kindName = "土味情话" },
            new() { kindName = "爱情" },
            new() { kindName = "哲学" },
            new() { kindName = "游戏" },
            new() { kindName = "文学" },
            new() { kindName = "影视" },
            new() { kindName = "诗词" },
            new() { kindName = "来自网络" },
            new() { kindName = "励志" },
        };

        /// <summary>
        /// Labels are localized while the types stay fixed, so a change in label text leaves the
        /// types view and wallpaper unchanged.
        /// </summary>
        private static ObservableCollection<ViewModel.SourceListKindViewModel> viewHistoryKindList = new()
        {
            new() { kindName = Utils.GetResource("History_View_History"), type = "view" },
            new() { kindName = Utils.GetResource("History_Wallpaper_History"), type = "wallpaper" },
        };

        /// <summary>
        /// Tabs for local items, typed localimage and locallive.
        /// </summary>
        private static ObservableCollection<ViewModel.SourceListKindViewModel> userLocalKindList = new()
        {
            new() { kindName = Utils.GetResource("User_Local_Image"), type = "localimage" },
            new() { kindName = Utils.GetResource("User_Local_Live"), type = "locallive" },
        };

        /// <summary>
        /// Sogou color filters. The first entry stands for all colors: it sets no color, hides its
        /// swatch with the string Collapsed and uses mood 0. Each other entry sets a color found by
        /// resource key, shows its swatch and has a distinct mood from 1 to 11, not in display
        /// order, so the mood must be read from the entry, e.g. the red entry at index 1 carries 5.
        /// </summary>
        private static ObservableCollection<ViewModel.SourceListColorKindViewModel> sogouColorKindList = new()
        {
            new() { colorName = Utils.GetResource("All_Color"), colorVisibility = "Collapsed",mood = 0 },
            new() { colorName = Utils.GetResource("String_Color_Red"), color = Utils.FindColorInResource("choose_color_red"),colorVisibility = "Visible",mood = 5 },
            new() { colorName = Utils.GetResource("String_Color_Orange"), color = Utils.FindColorInResource("choose_color_orange"), colorVisibility = "Visible",mood = 10 },
            new() { colorName = Utils.GetResource("String_Color_Yellow"), color = Utils.FindColorInResource("choose_color_yellow"), colorVisibility = "Visible",mood = 7 },
            new() { colorName = Utils.GetResource("String_Color_Green"), color = Utils.FindColorInResource("choose_color_green"), colorVisibility = "Visible",mood = 4 },
            new() { colorName = Utils.GetResource("String_Color_Blue"), color = Utils.FindColorInResource("choose_color_blue"),colorVisibility = "Visible",mood = 9 },
            new() { colorName = Utils.GetResource("String_Color_Navy_Blue"), color = Utils.FindColorInResource("choose_color_navy_Blue"), colorVisibility = "Visible",mood = 3 },
            new() { colorName = Utils.GetResource("String_Color_Purple"), color = Utils.FindColorInResource("choose_color_purple"), colorVisibility = "Visible",mood = 6 },
            new() { colorName = Utils.GetResource("String_Color_Pink"), color = Utils.FindColorInResource("choose_color_pink"), colorVisibility = "Visible",mood = 11 },
            new() { colorName = Utils.GetResource("String_Color_White"), color = Utils.FindColorInResource("choose_color_white"),colorVisibility = "Visible",mood = 8 },
            new() { colorName = Utils.GetResource("String_Color_Grey"), color = Utils.FindColorInResource("choose_color_grey"),colorVisibility = "Visible",mood = 1 },
            new() { colorName = Utils.GetResource("String_Color_Black"), color = Utils.FindColorInResource("choose_color_black"),colorVisibility = "Visible",mood = 2 },
        };

        /// <summary>
        /// isKind is true on five entries: caiji, baidu, 360 and quark attach a kindList, but sogou
        /// attaches a colorList instead, so isKind alone does not mean kindList is set; entries
        /// with isKind false attach neither list.
        /// </summary>
        public static ObservableCollection<ViewModel.SourceListViewModel> searchSourceList = new()
        {
            new() { sourceName = "全部", type = "all", isKind = false },
            new() { sourceName = "采集", type = "caiji", isKind = true, kindList = caijiKindList },
            new() { sourceName = "堆糖", type = "duitang", isKind = false },
            new() { sourceName = "精选特辑", type = "jinxuanteji", isKind = false },
            new() { sourceName = "图集", type = "tuji", isKind = false },
            new() { sourceName = "搜狗", type = "sogou", isKind = true , colorList = sogouColorKindList},
            new() { sourceName = "配图", type = "peitu", isKind = false },
            new() { sourceName = "微博", type = "weibo", isKind = false },
            new() { sourceName = "百度", type = "baidu", isKind = true, kindList = baiduKindList },
            new() { sourceName = "360", type = "360", isKind = true, kindList = _360KindList },
            new() { sourceName = "必应", type = "bing", isKind = false },
            new() { sourceName = "夸克", type = "quark", isKind = true, kindList = QuarkKindList },
        };

        /// <summary>
        /// The first five types share the prefix searchByImage/ and set isKind to false; the last
        /// entry, typed Other, leaves isKind at its default.
        /// </summary>
        public static ObservableCollection<ViewModel.SourceListViewModel> searchByImageSourceList = new()
        {
            new() { sourceName = "搜狗", type = "searchByImage/sogou", isKind = false },
            new() { sourceName = "360", type = "searchByImage/360", isKind = false },
            new() { sourceName = "微软", type = "searchByImage/bing", isKind = false },
            new() { sourceName = "Iqdb", type = "searchByImage/iqdb", isKind = false },
            new() { sourceName = "Google", type = "searchByImage/google", isKind = false },
            new() { sourceName = "更多识图", type = "Other" },
        };
        
        /// <summary>
        /// Types are unique only within one list: wallpaper and about also appear in
        /// settingSourceList_V2.
        /// </summary>
        public static ObservableCollection<ViewModel.SourceListViewModel> settingSourceList = new()
        {
            new() { sourceName = Utils.GetResource("Public_General"), type = "general", isKind = false },
            new() { sourceName = Utils.GetResource("Public_Wallpaper"), type = "wallpaper", isKind = false },
            new() { sourceName = Utils.GetResource("Public_Shortcut"), type = "shortcut", isKind = false },
            new() { sourceName = Utils.GetResource("Public_About_STSQ"), type = "about", isKind = false },
        };
        
        /// <summary>
        /// Three tabs, typed base, wallpaper and about.
        /// </summary>
        public static ObservableCollection<ViewModel.SourceListViewModel> settingSourceList_V2 = new()
        {
            new() { sourceName = Utils.GetResource("Setting_Base_Setting"), type = "base", isKind = false },
            new() { sourceName = Utils.GetResource("Setting_Wallpaper_Setting"), type = "wallpaper", isKind = false },
            new() { sourceName = Utils.GetResource("Setting_About_Setting"), type = "about", isKind = false },
        };
        
        public static ObservableCollection<ViewModel.SourceListViewModel> SaverSettingSourceList = new()
        {
            new() { sourceName = Utils.GetResource("Saver_Setting"), type = "saver", isKind = false },
            new() { sourceName = Utils.GetResource("Saver_Clock_Setting"), type = "clock", isKind = false },
        };
        
        /// <summary>
        /// general here is also a type in settingSourceList.
        /// </summary>
        public static ObservableCollection<ViewModel.SourceListViewModel> RestSettingSourceList = new()
        {
            new() { sourceName = Utils.GetResource("Rest_General_Setting"), type = "general", isKind = false },
            new() { sourceName = Utils.GetResource("Rest_Rest_Setting"), type = "rest", isKind = false },
        };

        /// <summary>
        /// Uses the same resource keys and types as viewHistoryKindList, but builds separate
        /// SourceListViewModel objects, so the two lists share no items.
        /// </summary>
        public static ObservableCollection<ViewModel.SourceListViewModel> historyTypeList = new()
        {
            new() { sourceName = Utils.GetResource("History_View_History"), type = "view", isKind = false },
            new() { sourceName = Utils.GetResource("History_Wallpaper_History"), type = "wallpaper", isKind = false },
        };

        public static ObservableCollection<ViewModel.SourceListViewModel> myInfoTypeList = new()
        {
            new() { sourceName = Utils.GetResource("User_My_Info"), type = "info", isKind = false },
            new() { sourceName = Utils.GetResource("User_Account_Security"), type = "security", isKind = false },
        };

        /// <summary>
        /// Each of the four tabs sets isKind and embeds a private kind list by reference, so edits
        /// to those items show here too; those lists must stay declared above this field so they
        /// are filled before it.
        /// </summary>
        public static ObservableCollection<ViewModel.SourceListViewModel> userCenterTypeList = new()
        {
            new() { sourceName = Utils.GetResource("Public_My_Download"), type = "local", isKind = true, kindList = localWallpaperKindList },
            new() { sourceName = Utils.GetResource("Public_My_Collect"), type = "collect",isKind = true, kindList = myCollectKindList },
            new() { sourceName = Utils.GetResource("History_View_History"), type = "history",isKind = true, kindList = viewHistoryKindList },
            new() { sourceName = Utils.GetResource("User_Local_Manager"), type = "userlocal",isKind = true, kindList = userLocalKindList },
        };
    }
}
