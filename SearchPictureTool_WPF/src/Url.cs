using SearchPictureTool_WPF.Util;

namespace SearchPictureTool_WPF
{
    /// <summary>
    /// 网页地址
    /// 都建在服务器基础地址(设置项 ServerBaseUrl，以 / 结尾)之上，改这个设置就换服务器
    /// {n} 是调用处 string.Format 填入的参数
    /// </summary>
    public class Url
    {
        private string BaseUrl => SettingHelper.Get<string>("ServerBaseUrl", "http://www.picturesearch.example/");

        /// <summary>
        /// 网址导航 {0}主题色
        /// </summary>
        public string siteNavigation_URL => BaseUrl + "web/siteNavigation?color={0}";

        /// <summary>
        /// 网页登录
        /// </summary>
        public string login_URL => BaseUrl + "web/login";

        /// <summary>
        /// 视频预览 {0}视频地址 {1}是否已收藏
        /// </summary>
        public string videoPreview_URL => BaseUrl + "web/videoPreview?videoUrl={0}&isCollected={1}";

        /// <summary>
        /// 修改头像
        /// </summary>
        public string pcModifyAvatar_URL => BaseUrl + "web/modifyAvatar";

        /// <summary>
        /// 会员开通 {0}主题色
        /// </summary>
        public string pcVip_URL => BaseUrl + "web/vip?color={0}";

        /// <summary>
        /// 好物推荐
        /// </summary>
        public string goods_URL => BaseUrl + "web/goods";

        /// <summary>
        /// 图片专题 {0}背景色 {1}主题色 {2}分割线色，调用处在后面接 &amp;feature=
        /// </summary>
        public string ImageFeature_URL => BaseUrl + "web/imageFeature?background={0}&primary={1}&line={2}";

        /// <summary>
        /// 图片专题(指定专题) {0}背景色 {1}主题色 {2}分割线色 {3}专题 {4}分类
        /// </summary>
        public string ImageFeatureWithFeature_URL => BaseUrl + "web/imageFeature?background={0}&primary={1}&line={2}&feature={3}&category={4}";

        /// <summary>
        /// 识图，调用处在后面接 &amp;url=
        /// </summary>
        public string RecognizePicture_URL => BaseUrl + "web/recognizePicture?platform=pc";

        /// <summary>
        /// 工具库
        /// </summary>
        public string ToolLibrary_URL => BaseUrl + "web/toolLibrary";

        /// <summary>
        /// AI绘画
        /// </summary>
        public string AIDraw_URL => BaseUrl + "web/aiDraw";

        /// <summary>
        /// 图片搜索 {0}搜索词 {1}背景色 {2}选中文字色 {3}选中背景色 {4}分割线色
        /// </summary>
        public string imageSearch_URL => BaseUrl + "web/imageSearch?word={0}&background={1}&text={2}&selected={3}&line={4}";
    }
}
