/*
 * Stores download records keyed by download_path: a lookup by path, and an upsert that reuses the
 * existing row's _Id when the path is already stored.
 */
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.DataBaseModel;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.Dao.DataBaseDao
{
    public class DBDownloadDao : DBBaseDao<DBDownloadModel>
    {
        /// <summary>
        /// 根据路径查询表中数据
        /// </summary>
        /// <param name="photo_path"></param>
        /// <returns></returns>
        public static async Task<DBDownloadModel> QueryImageListDBByPhotoPathAsync(string photo_path)
        {
            // Returns the first row with that path, or null. There is no try here, so query errors
            // reach the caller.
            var download_path_t = await App._Connection.Table<DBDownloadModel>().Where(v => v.download_path.Equals(photo_path)).ToListAsync();
            if (download_path_t.Count > 0)
            {
                return download_path_t[0];
            }
            return null;
        }

        /// <summary>
        /// 增加或更新下载数据
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public async Task<int> UpdateOrInsertModelListDBAsync(DBDownloadModel image)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    // Rows are matched on download_path rather than _Id, so downloading the same
                    // path again refreshes its row and modify_time instead of adding a new one.
                    var i = await App._Connection.Table<DBDownloadModel>().Where(v => v.download_path.Equals(image.download_path)).ToListAsync();
                    image.modify_time = DateTime.Now;
                    if (i.Count != 0)
                    {
                        image._Id = i[0]._Id;/*id要继续用原来的，否则会新增*/
                        // The update branch returns UpdateAsync's row count, while the insert
                        // branch returns the new _Id. Refreshing one existing row therefore yields
                        // 1.
                        return await App._Connection.UpdateAsync(image);
                    }
                    else
                    {
                        await App._Connection.InsertAsync(image);/*先执行Insert进行数据填充，获取ID之后Id不为-1说明插入成功*/
                        return image._Id;
                    }
                }
                catch (Exception)
                {
                    return -1;
                }
            });
        }
    }
}
