/*
 * Binds BaseDao to LightSiteModel, targeting the LightSite table unless another name is passed.
 */
using SearchPictureTool_WPF.Model.Bmob;

namespace SearchPictureTool_WPF.Dao
{
    public class LightSiteDao : BaseDao<LightSiteModel>
    {
        public LightSiteDao(string tableName)
        {
            this.tableName = tableName;
        }

        public LightSiteDao()
        {
            this.tableName = "LightSite";
        }
    }
}
