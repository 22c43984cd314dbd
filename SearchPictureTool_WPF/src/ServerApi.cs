using SearchPictureTool_WPF.Util;

namespace SearchPictureTool_WPF
{
    /// <summary>
    /// 服务器接口地址
    /// 都建在服务器基础地址(设置项 ServerBaseUrl，以 / 结尾)之上，改这个设置就换服务器
    /// {n} 是调用处 string.Format 填入的参数
    /// </summary>
    public class ServerApi
    {
        private string BaseUrl => SettingHelper.Get<string>("ServerBaseUrl", "http://www.picturesearch.example/");

        #region 通用
        /// <summary>
        /// 远程配置 config_key
        /// </summary>
        public string QUERY_CONFIG_API => BaseUrl + "api/config/query";

        /// <summary>
        /// 服务器时间戳(毫秒)
        /// </summary>
        public string TIMESTAMP_API => BaseUrl + "api/common/timestamp";

        /// <summary>
        /// 检查更新 {0}数字版本号
        /// </summary>
        public string CHECKUPDATE_API => BaseUrl + "api/common/checkUpdate?version_code={0}";

        /// <summary>
        /// 请求方的公网IP(纯文本)
        /// </summary>
        public string REALIP_API => BaseUrl + "api/common/realIp";

        /// <summary>
        /// 图片地址 {0}存储的key
        /// </summary>
        public string IMAGE_API => BaseUrl + "files/{0}";

        /// <summary>
        /// 上传图片
        /// </summary>
        public string UPLOADIMAGEFILE_API => BaseUrl + "api/upload/imageFile";

        /// <summary>
        /// 意见反馈
        /// </summary>
        public string FEEDBACK_ADD_API => BaseUrl + "api/feedback/add";

        /// <summary>
        /// 首页弹窗
        /// </summary>
        public string DIALOG_API => BaseUrl + "api/pc/dialog";
        #endregion

        #region 图片和壁纸
        /// <summary>
        /// 热门搜索词
        /// </summary>
        public string SEARCH_HOTWORD_LIST_API => BaseUrl + "api/search/hotwordList";

        /// <summary>
        /// 电脑壁纸 size_type sort_type page page_size
        /// </summary>
        public string PCSCREEN_API => BaseUrl + "api/image/pcScreen";

        /// <summary>
        /// 电脑壁纸主题 search_word page page_size
        /// </summary>
        public string PCSCREEN2_API => BaseUrl + "api/image/pcScreenV2";

        /// <summary>
        /// 通用图片列表 table_type sort_type page page_size [search_word]
        /// </summary>
        public string COMMONLIST_API => BaseUrl + "api/image/commonList";

        /// <summary>
        /// 分类图片 category page page_size
        /// </summary>
        public string QUERYBYCATEGORY_API => BaseUrl + "api/image/queryByCategory";

        /// <summary>
        /// 关联图片(成对) {0}association_type {1}sort_type {2}page {3}page_size
        /// </summary>
        public string ASSOCIATIONLIST_API => BaseUrl + "api/image/associationList?association_type={0}&sort_type={1}&page={2}&page_size={3}";

        /// <summary>
        /// 随机壁纸(JSON请求体)
        /// </summary>
        public string RANDOMWALLPAPER_API => BaseUrl + "api/image/randomWallpaper";

        /// <summary>
        /// 首页推荐 page_size
        /// </summary>
        public string PCFEEDLIST_API => BaseUrl + "api/pc/feedList";

        /// <summary>
        /// 首页热门搜索换一换
        /// </summary>
        public string PCEXCHANGE_API => BaseUrl + "api/pc/exchange";

        /// <summary>
        /// 动态壁纸列表 sort_type page version_code search_word|tag type
        /// </summary>
        public string LIVEWPLIST_API => BaseUrl + "api/livewp/list";

        /// <summary>
        /// 动态壁纸热度 lp_id action_type
        /// </summary>
        public string LIVEWPACTION_API => BaseUrl + "api/livewp/action";
        #endregion

        #region 用户
        public string LOGIN_API => BaseUrl + "api/user/login";

        public string REGISTER_API => BaseUrl + "api/user/register";

        public string RESETPASSWORD_API => BaseUrl + "api/user/resetPassword";

        public string SMSCODE_API => BaseUrl + "api/user/smsCode";

        public string UPDATE_TOKEN_API => BaseUrl + "api/user/updateToken";

        public string UPDATE_INFO_API => BaseUrl + "api/user/updateInfo";

        public string MODIFY_PHONE_API => BaseUrl + "api/user/modifyPhone";

        public string MODIFY_PASSWORD_API => BaseUrl + "api/user/modifyPassword";

        /// <summary>
        /// 验证码图片(JSON请求体)
        /// </summary>
        public string CAPTCHA_REFRESH_API => BaseUrl + "api/captcha/refresh";

        /// <summary>
        /// 校验验证码(JSON请求体)
        /// </summary>
        public string CAPTCHA_VALID_API => BaseUrl + "api/captcha/valid";
        #endregion

        #region 会员和赞赏
        public string VIPCHECK_API => BaseUrl + "api/vip/check";

        public string VIPRECEIVE_API => BaseUrl + "api/vip/receive";

        /// <summary>
        /// 赞赏下单 amount(分) user_name message
        /// </summary>
        public string DEVOTE_PAY_API => BaseUrl + "api/devote/pay";

        /// <summary>
        /// 赞赏支付结果 out_trade_no
        /// </summary>
        public string DEVOTE_PAY_RESULT_API => BaseUrl + "api/devote/payResult";

        public string DEVOTE_LIST_API => BaseUrl + "api/devote/list";
        #endregion
    }
}
