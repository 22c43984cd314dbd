/*
 * Binds BaseDao to PhoneWrapperModel, defaulting to the PhoneWrapper table, while the other
 * constructor accepts any table name.
 */
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Util;

namespace SearchPictureTool_WPF.Dao
{
    public class PhoneWrapperDao : BaseDao<PhoneWrapperModel>
    {

        public PhoneWrapperDao(string tableName)
        {
            this.tableName = tableName;
        }

        public PhoneWrapperDao()
        {
            this.tableName = "PhoneWrapper";
        }
    }
}
