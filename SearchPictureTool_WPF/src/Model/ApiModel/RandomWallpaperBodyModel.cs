/*
 * Carries a size type, a page size, a tags array and three integer flags: horizontalScreen,
 * isOperation and isLargeScale. The flags are sent as numbers rather than booleans.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    // 随机图片 请求体
    public class RandomWallpaperBodyModel
    {
        public int sizeType { get; set; }
        public int pageSize { get; set; }
        public string[] tags { get; set; }
        public int horizontalScreen { get; set; }
        public int isOperation { get; set; }
        public int isLargeScale { get; set; }
    }
}
