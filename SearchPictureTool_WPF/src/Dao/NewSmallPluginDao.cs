/*
 * Binds BaseDao to NewSmallPluginModel, using the NewSmallPlugin table unless a constructor
 * supplies another name.
 */
using SearchPictureTool_WPF.Model.Bmob;

namespace SearchPictureTool_WPF.Dao
{
    public class NewSmallPluginDao : BaseDao<NewSmallPluginModel>
    {
        public NewSmallPluginDao(string tableName)
        {
            this.tableName = tableName;
        }

        public NewSmallPluginDao()
        {
            this.tableName = "NewSmallPlugin";
        }
    }
}
