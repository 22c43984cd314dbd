using System.Web;

namespace SearchPictureTool_WPF.Model
{
    /// <summary>
    /// One display device's name and whether it is checked in a selection.
    /// </summary>
    public class Monitor
    {
        public string DeviceName { get; set; }

        public bool Checked { get; set; }
    }
}
