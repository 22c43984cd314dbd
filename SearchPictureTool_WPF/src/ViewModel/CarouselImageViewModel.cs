/*
 * Carries one card or carousel slide for display, built from several unrelated content models:
 * recommendations, image articles, home-page entrance columns and feed items. Every constructor
 * maps its input onto the same few fields (source, title, content and, where present, route data),
 * so views can bind one shape. ImageUrl turns source into an image on each read, using
 * scrollWidth. Feed items also carry video, wallpaper size and original-image data, and get a
 * SearchResultListViewModel built from the same item.
 */
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.ApiModel;
using SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel;
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Util;
using System;
using System.Windows.Media;

namespace SearchPictureTool_WPF.ViewModel
{
    public class CarouselImageViewModel:BaseViewModel
    {
        /// <summary>
        /// source is the image address read by ImageUrl. Each constructor fills it from a different
        /// field of its input.
        /// </summary>
        public String source { get; set; }
        /// <summary>
        /// 主标题
        /// </summary>
        public String title { get; set; }
        /// <summary>
        /// 副标题
        /// </summary>
        public String realtitle { get; set; }
        public String content { get; set; }
        public String routeUrl { get; set; }

        /// <summary>
        /// 视频的相关信息
        /// </summary>
        public String videoUrl { get; set; }
        public bool isLive { get; set; } = false;

        /// <summary>
        /// 壁纸的ID信息
        /// 只有动态壁纸会用到
        /// </summary>
        public long id { get; set; } = 0;
        /// <summary>
        /// int类型的壁纸ID信息
        /// 只有动态壁纸会用到
        /// </summary>
        public int index { get; set; } = 0;

        /// <summary>
        /// 图片的原始地址的意思
        /// </summary>
        public String real_photo_path { get; set; }
        /// <summary>
        /// 图片的实际宽度
        /// </summary>
        public int photo_width { get; set; }
        /// <summary>
        /// 图片的实际高度
        /// </summary>
        public int photo_height { get; set; }

        /// <summary>
        /// 海报标题里面的icon
        /// </summary>
        public DrawingImage titleData { get; set; }

        /// <summary>
        /// 跳转类型
        /// </summary>
        public String routeType { get; set; }
        /// <summary>
        /// 跳转类型的参数
        /// </summary>
        public String routeArg { get; set; }
        /// <summary>
        /// 绑定的搜索结果列表类型
        /// </summary>
        public SearchResultListViewModel searchResultListViewModel { get; set; }

        /// <summary>
        /// Computed on every read and not cached, passing scrollWidth so a changed width applies on
        /// the next read. Nothing raises a change notification for it.
        /// </summary>
        public ImageSource ImageUrl => Util.Utils.GetImgBitmapImage(source, true, null, this.scrollWidth);
        public int scrollWidth { get;set; } = 250;


        /// <summary>
        /// 保留继续构造
        /// 不意味着任何事情
        /// 只是为了保险起见
        /// </summary>
        public CarouselImageViewModel(NewRecommendContentModel item) 
        {
            source = item.imageUrl;
            // title gets a fixed bracketed prefix for display while realtitle keeps the bare
            // title, e.g. "Sea" gives title "「热门推荐」Sea" and realtitle "Sea".
            title = "「热门推荐」" + item.title;
            realtitle = item.title;
            content = item.content;
        }

        /// <summary>
        /// 构造基础信息-海报推荐 模型
        /// </summary>
        public CarouselImageViewModel(RecommendCardModel item) 
        {
            source = item.imageUrl;
            title = "「热门推荐」" + item.title;
            realtitle = item.title;
            content = item.content;
        }
        /// <summary>
        /// 构造基础信息-精选图文 模型
        /// </summary>
        public CarouselImageViewModel(ImageArticleModel item) 
        {
            source = item.iamgeUrl;
            // TrimEnd('\n') strips only trailing newlines: "Sea\n\n" becomes "Sea", while a
            // trailing space or '\r' stays.
            title = item.title.TrimEnd('\n');
            content = item.content.TrimEnd('\n');
            routeUrl = item.routeUrl;
        }

        /// <summary>
        /// 构造福利-壁纸模型
        /// feedItem
        /// </summary>
        public CarouselImageViewModel(FeedItem item, string kind, int scrollWidth = 250)
        {
            this.id = item.id;
            this.scrollWidth = scrollWidth;
            // kind is compared exactly and case-sensitively. Any value other than "Live" or
            // "HotSearch" takes the wallpaper branch.
            if (kind == "Live")
            {
                source = item.coverUrl;
                title = item.title.TrimEnd('\n');
                // For live items the title doubles as the content.
                content = item.title.TrimEnd('\n');
                videoUrl = item.videoUrl ;
                this.isLive = true;
            }
            else if (kind == "HotSearch")
            {
                source = item.coverUrl;
                title = item.name + "海量图片赏析";
                // hotSearchWord wins when set. When it is null or empty the item name is used,
                // e.g. name "Cats" with no word gives realtitle "Cats".
                realtitle = string.IsNullOrEmpty(item.hotSearchWord) ? item.name : item.hotSearchWord;
                content = item.intro;
            }
            else
            {
                // Wallpapers show the thumbnail and keep the large image address and its real size
                // separately.
                source = item.thumbUrl;
                real_photo_path = item.largeUrl;

                photo_width = item.width;
                photo_height = item.height;

                // The guard covers a null or empty detailInfo, which leaves title empty.
                title = string.IsNullOrEmpty(item.detailInfo) ? string.Empty : item.detailInfo.TrimEnd('\n');
            }
            // Built for every kind, including live and hot-search items.
            this.searchResultListViewModel = new SearchResultListViewModel(item);
        }

        /// <summary>
        /// 构造首页-预制入口-五列 模型
        /// </summary>
        public CarouselImageViewModel(stsq_pc_home_entrance_configModel.Fivecolumn item)
        {
            // The entrance-column constructors are the only ones that set routeType and routeArg.
            source = item.bgUrl;
            title = item.title.TrimEnd('\n');
            content = item.desc.TrimEnd('\n');
            routeUrl = item.routeUrl;
            routeType = item.routeType;
            routeArg = item.routeArg;
        }

        /// <summary>
        /// 构造首页-预制入口-二列 模型
        /// </summary>
        public CarouselImageViewModel(stsq_pc_home_entrance_configModel.Twocolumn item)
        {
            source = item.bgUrl;
            title = item.title.TrimEnd('\n');
            content = item.desc.TrimEnd('\n');
            routeUrl = item.routeUrl;
            routeType = item.routeType;
            routeArg = item.routeArg;
        }

        public CarouselImageViewModel()
        {
        }
    }
}
