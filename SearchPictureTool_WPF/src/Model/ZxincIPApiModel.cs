/*
 * Holds an IP-lookup reply as an integer code wrapping one data object. That object holds the
 * address, location text, version strings and two counts.
 */
namespace SearchPictureTool_WPF.Model
{
    public class ZxincIPApiModel
    {
        public int code { get; set; }
        public ZxincData data { get; set; }
    }
    public class ZxincData
    {
        public string myip { get; set; }
        public string location { get; set; }
        public string country { get; set; }
        public string local { get; set; }
        public string ver4 { get; set; }
        public string ver6 { get; set; }
        /// <summary>
        /// count4 and count6 are plain ints; their meaning is not shown here.
        /// </summary>
        public int count4 { get; set; }
        public int count6 { get; set; }
    }
}
