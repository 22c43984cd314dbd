/*
 * Binds BaseDao to FeedbackModel, using the Feedback table unless given another name.
 */
using SearchPictureTool_WPF.Model.Bmob;

namespace SearchPictureTool_WPF.Dao
{
    public class FeedbackDao : BaseDao<FeedbackModel>
    {
        public FeedbackDao(string tableName)
        {
            this.tableName = tableName;
        }

        public FeedbackDao()
        {
            this.tableName = "Feedback";
        }
    }
}
