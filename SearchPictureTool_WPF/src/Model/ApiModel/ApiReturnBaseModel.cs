/*
 * Holds a code and data as a single string, with no error field.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class ApiReturnBaseModel
    {
        public int code { get; set; }
        public string data { get; set; }
    }
}
