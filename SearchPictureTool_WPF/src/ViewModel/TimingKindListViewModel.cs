namespace SearchPictureTool_WPF.ViewModel
{
    /**定时壁纸的种类、来源、主题、标签选项**/
    public class TimingKindListViewModel
    {
        public string Title { get; set; }

        /// <summary>
        /// 是否会员选项，列表里显示VIP标记
        /// </summary>
        public bool IsVip { get; set; }

        public double FontSize { get; set; } = 12;

        /// <summary>
        /// 选项图片（标签的第一张收藏图），IsShowImage 为 true 时显示
        /// </summary>
        public string imageUrl { get; set; }

        public bool IsShowImage { get; set; }
    }
}
