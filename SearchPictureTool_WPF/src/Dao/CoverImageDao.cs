/*
 * Binds BaseDao to CoverImageModel, defaulting to the CoverImage table, with an optional
 * table-name override.
 */
using SearchPictureTool_WPF.Model.Bmob;

namespace SearchPictureTool_WPF.Dao
{
    public class CoverImageDao : BaseDao<CoverImageModel>
    {
        public CoverImageDao(string tableName)
        {
            this.tableName = tableName;
        }

        public CoverImageDao()
        {
            this.tableName = "CoverImage";
        }
    }
}
