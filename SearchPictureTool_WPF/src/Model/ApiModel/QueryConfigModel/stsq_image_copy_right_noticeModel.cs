/*
 * Describes a notice switched by the open flag, with a key, a title, body content and a
 * positiveText string.
 */
namespace SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel
{
    public class stsq_image_copy_right_noticeModel
    {
        public bool open { get; set; }
        public string key { get; set; }
        public string title { get; set; }
        public string content { get; set; }
        public string positiveText { get; set; }
    }
}
