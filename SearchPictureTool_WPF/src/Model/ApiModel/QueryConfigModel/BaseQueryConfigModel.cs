/*
 * Holds a code, an error_msg of any type and data as one string.
 */
namespace SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel
{
    public class BaseQueryConfigModel
    {
        public int code { get; set; }
        public string data { get; set; }
        public object error_msg { get; set; }

    }
}
