/*
 * Plain enum of resource kinds. The values follow declaration order, so IMAGE is 0.
 */
namespace DesktopWidget_WPF.Resource
{
    /// <summary>
    /// 互动桌面资源的类型；LOCALRESOURCE 是本机的资源，不用下载
    /// </summary>
    public enum AttachmentKind
    {
        IMAGE,
        AUDIO,
        VIDEO,
        PDF,
        DOC,
        TEXT,
        XLS,
        PPT,
        WEB,
        EXE,
        OTHER,
        LOCALRESOURCE,
    }
}
