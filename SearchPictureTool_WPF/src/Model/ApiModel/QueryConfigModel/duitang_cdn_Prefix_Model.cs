namespace SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel
{
    // duitang_cdn_Prefix 配置
    public class duitang_cdn_Prefix_Model
    {
        /// <summary>
        /// 匹配命中时的替换策略，false 替换 为 空，true不匹配，在文本末尾添加 qupu300x300
        /// </summary>
        public bool replace { get; set; } 
    }
}
