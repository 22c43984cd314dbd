/*
 * Binds BaseDao to BiaoQingBaoImageModel, using the BiaoQingBaoImage table unless a constructor
 * supplies another name.
 */
using SearchPictureTool_WPF.Model.Bmob;

namespace SearchPictureTool_WPF.Dao
{
    public class BiaoQingBaoImageDao : BaseDao<BiaoQingBaoImageModel>
    {
        public BiaoQingBaoImageDao(string tableName)
        {
            this.tableName = tableName;
        }

        public BiaoQingBaoImageDao()
        {
            this.tableName = "BiaoQingBaoImage";
        }
    }
}
