/*
 * Carries one image-collect database model whose collect state changed.
 */
namespace SearchPictureTool_WPF.Event
{
    public class PlayListItemCollectChangeEvent
    {
        public SearchPictureTool_WPF.Model.DataBaseModel.DBImageCollectModel dBImageCollectModel { get; set; }
    }
}
