/*
 * Database record of a desktop widget: X and Y position as doubles, a lock flag, a type string and
 * an integer content id.
 */
namespace SearchPictureTool_WPF.Model.DataBaseModel
{
    public class DBDesktopWidgetModel : BaseModel
    {
        public double X { get; set; }

        public double Y { get; set; }

        public bool IsLock { get; set; }

        public string WidgetType { get; set; }

        public int ContentID { get; set; }
    }
}
