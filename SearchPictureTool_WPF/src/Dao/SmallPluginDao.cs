/*
 * Binds BaseDao to SmallPluginModel, defaulting to the SmallPlugin table, while the other
 * constructor accepts any table name.
 */
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Util;

namespace SearchPictureTool_WPF.Dao
{
    public class SmallPluginDao : BaseDao<SmallPluginModel>
    {
        public SmallPluginDao(string tableName)
        {
            this.tableName = tableName;
        }

        public SmallPluginDao()
        {
            this.tableName = "SmallPlugin";
        }
    }
}
