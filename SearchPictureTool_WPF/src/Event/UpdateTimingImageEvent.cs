namespace SearchPictureTool_WPF.Event
{
    /// <summary>
    /// 更新轮播图事件 来源哪里
    /// </summary>
    public class UpdateTimingImageEvent
    {
        public string source { get; set; }
    }
}
