/*
 * Binds BaseDao to UserActionImageModel, using the UserActionImage table unless a constructor
 * supplies another name.
 */
using SearchPictureTool_WPF.Model.Bmob;

namespace SearchPictureTool_WPF.Dao
{
    public class UserActionImageDao : BaseDao<UserActionImageModel>
    {
        public UserActionImageDao(string tableName)
        {
            this.tableName = tableName;
        }

        public UserActionImageDao()
        {
            this.tableName = "UserActionImage";
        }
    }
}
