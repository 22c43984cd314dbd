/*
 * Keeps download history in the local database, one row per img_id. The static query methods page
 * through rows, most recently modified first. The upsert stamps modify_time, so a repeated
 * download moves the image back to the front. Removal deletes the first row with the given img_id.
 */
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.Dao.DataBaseDao
{
    public class DBNewDownloadDao : DBBaseDao<DBNewDownloadModel>
    {
        /// <summary>
        /// Pages over all rows in modify_time order. For example, skip 20 and take 20 yield the
        /// 21st to 40th most recent rows, in a new collection.
        /// </summary>
        public static async Task<ObservableCollection<DBNewDownloadModel>> QueryAllAsync(int skip, int take)
        {
            List<DBNewDownloadModel> query = await App._Connection.Table<DBNewDownloadModel>()
                .OrderByDescending(p => p.modify_time)
                .Skip(skip).Take(take)
                .ToListAsync();

            return new ObservableCollection<DBNewDownloadModel>(query);
        }

        /// <summary>
        /// Same paging, applied after keeping rows whose item_type equals type exactly.
        /// </summary>
        public static async Task<ObservableCollection<DBNewDownloadModel>> QueryByItemTypeAsync(string type, int skip, int take)
        {
            List<DBNewDownloadModel> query = await App._Connection.Table<DBNewDownloadModel>()
                .Where(p => p.item_type.Equals(type))
                .OrderByDescending(p => p.modify_time)
                .Skip(skip).Take(take)
                .ToListAsync();

            return new ObservableCollection<DBNewDownloadModel>(query);
        }

        /// <summary>
        /// Upserts by img_id. On a match it returns the UpdateAsync result, otherwise the new _Id;
        /// -1 on exception.
        /// </summary>
        public async Task<int> UpdateOrInsertModelListDBAsync(DBNewDownloadModel image)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    var query = await App._Connection.Table<DBNewDownloadModel>().Where(v => v.img_id.Equals(image.img_id)).ToListAsync();
                    // Stamping before the branch moves an existing image to the top of
                    // QueryAllAsync as well.
                    image.modify_time = DateTime.Now;
                    if (query.Count != 0)
                    {
                        image._Id = query[0]._Id;
                        return await App._Connection.UpdateAsync(image);
                    }
                    else
                    {
                        await App._Connection.InsertAsync(image);
                        return image._Id;
                    }
                }

                catch (Exception)
                {
                    return -1;
                }
            });
        }

        /// <summary>
        /// Returns the DeleteAsync result; -1 for both no matching img_id and an exception.
        /// </summary>
        public static async Task<int> RemoveByImgidModelListDBAsync(string img_id)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    var query = await App._Connection.Table<DBNewDownloadModel>().Where(v => v.img_id.Equals(img_id)).ToListAsync();
                    if (query.Count != 0)
                    {
                        return await App._Connection.DeleteAsync(query[0]);
                    }
                    return -1;
                }

                catch (Exception)
                {
                    return -1;
                }
            });
        }

    }
}
