/*
 * Maps a response with a code, a string data value and an error_msg of any type.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class VipReceiveModel
    {
        public int code { get; set; }
        public string data { get; set; }
        public object error_msg { get; set; }
    }
}
