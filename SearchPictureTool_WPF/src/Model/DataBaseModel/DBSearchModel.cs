/*
 * Database record of one search keyword.
 */
namespace SearchPictureTool_WPF.Model.DataBaseModel
{
    public class DBSearchModel : BaseModel
    {
        public string keyword { get; set; }
    }
}
