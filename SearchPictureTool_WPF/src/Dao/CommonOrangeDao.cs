/*
 * Binds BaseDao to CommonOrangeModel, targeting the CommonOrange table unless given another table
 * name.
 */
using SearchPictureTool_WPF.Model.Bmob;

namespace SearchPictureTool_WPF.Dao
{
    public class CommonOrangeDao : BaseDao<CommonOrangeModel>
    {
        public CommonOrangeDao(string tableName)
        {
            this.tableName = tableName;
        }

        public CommonOrangeDao()
        {
            this.tableName = "CommonOrange";
        }
    }
}
