/*
 * Binds BaseDao to ImageArticleModel, targeting the ImageArticle table unless another name is
 * passed.
 */
using SearchPictureTool_WPF.Model.Bmob;

namespace SearchPictureTool_WPF.Dao
{
    public class ImageArticleDao : BaseDao<ImageArticleModel>
    {
        public ImageArticleDao(string tableName)
        {
            this.tableName = tableName;
        }

        public ImageArticleDao()
        {
            this.tableName = "ImageArticle";
        }
    }
}
