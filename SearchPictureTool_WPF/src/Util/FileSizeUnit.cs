/*
 * Lists file size units in ascending order, B through PB, so their underlying values 0 to 5 follow
 * that order.
 */
namespace SearchPictureTool_WPF.Util
{
    /// <summary>
    /// 文件大小单位
    /// </summary>
    public enum FileSizeUnit
    {
        B,
        KB,
        MB,
        GB,
        TB,
        PB
    }
}
