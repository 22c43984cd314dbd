/*
 * Binds BaseDao to DynamicVideobModel, defaulting to the DynamicVideob table, with an optional
 * other table name.
 */
using SearchPictureTool_WPF.Model.Bmob;

namespace SearchPictureTool_WPF.Dao
{
    public class DynamicVideobDao : BaseDao<DynamicVideobModel>
    {
        public DynamicVideobDao(string tableName)
        {
            this.tableName = tableName;
        }

        public DynamicVideobDao()
        {
            this.tableName = "DynamicVideob";
        }
    }
}
