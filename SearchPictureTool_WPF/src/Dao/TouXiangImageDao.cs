/*
 * Binds BaseDao to TouXiangImageModel, using the TouXiangImage table unless a constructor supplies
 * another name.
 */
using SearchPictureTool_WPF.Model.Bmob;

namespace SearchPictureTool_WPF.Dao
{
    public class TouXiangImageDao : BaseDao<TouXiangImageModel>
    {
        public TouXiangImageDao(string tableName)
        {
            this.tableName = tableName;
        }

        public TouXiangImageDao()
        {
            this.tableName = "TouXiangImage";
        }
    }
}
