/*
 * Binds BaseDao to NewRecommendContentModel, using the NewRecommendContent table unless a
 * constructor supplies another table name.
 */
using SearchPictureTool_WPF.Model.Bmob;

namespace SearchPictureTool_WPF.Dao
{
    public class NewRecommendContentDao : BaseDao<NewRecommendContentModel>
    {
        public NewRecommendContentDao(string tableName)
        {
            this.tableName = tableName;
        }

        public NewRecommendContentDao()
        {
            this.tableName = "NewRecommendContent";
        }
    }
}
