/*
 * Binds BaseDao to CoverModel, using the Cover table unless another name is passed.
 */
using SearchPictureTool_WPF.Model.Bmob;

namespace SearchPictureTool_WPF.Dao
{
    public class CoverDao : BaseDao<CoverModel>
    {
        public CoverDao(string tableName)
        {
            this.tableName = tableName;
        }

        public CoverDao()
        {
            this.tableName = "Cover";
        }
    }
}
