/*
 * Binds BaseDao to SearchRankingModel, using the SearchRanking table unless a constructor supplies
 * another name.
 */
using SearchPictureTool_WPF.Model.Bmob;

namespace SearchPictureTool_WPF.Dao
{
    public class SearchRankingDao : BaseDao<SearchRankingModel>
    {
        public SearchRankingDao(string tableName)
        {
            this.tableName = tableName;
        }

        public SearchRankingDao()
        {
            this.tableName = "SearchRanking";
        }
    }
}
