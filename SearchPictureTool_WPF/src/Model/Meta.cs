using System.Web;

namespace SearchPictureTool_WPF.Model
{
    /// <summary>
    /// Status code and message block of a response, used by ShanMengSearchModel.
    /// </summary>
    public class Meta
    {
        public int status { get; set; }
        public string msg { get; set; }
    }
}
