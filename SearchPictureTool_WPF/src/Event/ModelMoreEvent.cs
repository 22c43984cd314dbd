using SearchPictureTool_WPF.Util;

namespace SearchPictureTool_WPF.Event
{
    /// <summary>
    /// 模块更多事件
    /// </summary>
    public class ModelMoreEvent
    {
        /// <summary>
        /// more 类型
        /// </summary>
        public string kind { get; set; }
        /// <summary>
        /// 百变动态壁纸 - 我的动态 初始化展示 什么类型
        /// </summary>
        public string initItemType { get; set; }
        /// <summary>
        /// Sets the kind along with the initial item type.
        /// </summary>
        public ModelMoreEvent(string kind, string itemType)
        {
            this.kind = kind;
            this.initItemType = itemType;
        }
        /// <summary>
        /// Leaves initItemType null.
        /// </summary>
        public ModelMoreEvent(string kind)
        {
            this.kind = kind;
        }
    }
}
