/*
 * Upload reply whose data carries the image key; this Data is the namespace's own class, not the
 * Data in the outer Model namespace.
 */
namespace SearchPictureTool_WPF.Model.SearchByImageModel
{
    public class SearchByImage360UploadModel
    {
        public string errorCode { get; set; }
        public string errorMsg { get; set; }
        public Data data { get; set; }
    }

    public class Data
    {
        public string imagekey { get; set; }
    }
}
