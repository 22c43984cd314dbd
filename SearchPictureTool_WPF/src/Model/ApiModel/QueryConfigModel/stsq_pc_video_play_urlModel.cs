/*
 * Holds a single url string; the class is internal to its assembly.
 */
namespace SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel
{
    internal class stsq_pc_video_play_urlModel
    {
        public string url {  get; set; }
    }
}
