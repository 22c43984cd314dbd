/*
 * One image entry in the data array of ShanMengSearchModel: URL, author, height, width, id and an
 * int isvideo.
 */
using System.Web;

namespace SearchPictureTool_WPF.Model
{
    public class Datum
    {
        public string url { get; set; }
        public string author_name { get; set; }
        public int h { get; set; }
        public int w { get; set; }
        public string id { get; set; }
        public int isvideo { get; set; }
    }
}
