/*
 * Holds a theme entry as a name and an image URL.
 */
namespace SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel
{
    public class SaverThemeConfigModel
    {
        public string name { get; set; }
        public string imageUrl { get; set; }
    }
}
