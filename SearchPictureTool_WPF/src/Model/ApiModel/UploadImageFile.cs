/*
 * Holds an image URL and an upload platform type as strings.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class UploadImageFile
    {
        public string imageUrl { get; set; }
        public string uploadPlatformType { get; set; }
    }
}
