/*
 * Binds BaseDao to VipOpenPriceModel, defaulting to the VipOpenPrice table, with an optional
 * table-name override.
 */
using SearchPictureTool_WPF.Model.Bmob;

namespace SearchPictureTool_WPF.Dao
{
    public class VipOpenPriceDao : BaseDao<VipOpenPriceModel>
    {
        public VipOpenPriceDao(string tableName)
        {
            this.tableName = tableName;
        }

        public VipOpenPriceDao()
        {
            this.tableName = "VipOpenPrice";
        }
    }
}
