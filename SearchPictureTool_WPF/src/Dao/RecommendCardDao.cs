/*
 * Binds BaseDao to RecommendCardModel, defaulting to the RecommendCard table, while the other
 * constructor accepts any table name.
 */
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Util;

namespace SearchPictureTool_WPF.Dao
{
    public class RecommendCardDao : BaseDao<RecommendCardModel>
    {
        public RecommendCardDao(string tableName)
        {
            this.tableName = tableName;
        }

        public RecommendCardDao()
        {
            this.tableName = "RecommendCard";
        }
    }
}
