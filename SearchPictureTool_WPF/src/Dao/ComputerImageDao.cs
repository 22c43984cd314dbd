/*
 * Binds BaseDao to ComputerImageModel, with the ComputerImage table as default and an overridable
 * table name.
 */
using SearchPictureTool_WPF.Model.Bmob;

namespace SearchPictureTool_WPF.Dao
{
    public class ComputerImageDao : BaseDao<ComputerImageModel>
    {

        public ComputerImageDao(string tableName)
        {
            this.tableName = tableName;
        }

        public ComputerImageDao()
        {
            this.tableName = "ComputerImage";
        }
    }
}
