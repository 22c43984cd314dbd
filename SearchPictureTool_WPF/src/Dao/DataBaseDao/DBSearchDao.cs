/*
 * Stores search keyword history, one row per keyword. Saving a keyword either refreshes its
 * modify_time or inserts it. QueryHistoryAsync returns the most recently used keywords, newest
 * first. Single keywords can also be looked up or deleted.
 */
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.DataBaseModel;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.Dao.DataBaseDao
{
    public class DBSearchDao : DBBaseDao<DBSearchModel>
    {
        /// <summary>
        /// 根据关键词查询表中数据
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public static async Task<DBSearchModel> QueryImageListDBByPhotoPathAsync(string keyword)
        {
            // Despite the method name, this matches the keyword column and returns the first match
            // or null.
            var t = await App._Connection.Table<DBSearchModel>().Where(v => v.keyword.Equals(keyword)).ToListAsync();
            if (t.Count > 0)
            {
                return t[0];
            }
            return null;
        }

        /// <summary>
        /// 更新搜索记录
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public async Task<int> UpdateOrInsertModelListDBAsync(string keyword)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    var result = await App._Connection.Table<DBSearchModel>().Where(v => v.keyword.Equals(keyword)).ToListAsync();
                    if (result.Count != 0)
                    {
                        // A fresh object replaces the stored row, carrying over only _Id and
                        // keyword plus a new modify_time. Any other DBSearchModel column is
                        // written from this object.
                        DBSearchModel dBSearchModel = new DBSearchModel()
                        {
                            _Id = result[0]._Id,/*id要继续用原来的，否则会新增*/
                            keyword = result[0].keyword,
                            modify_time = DateTime.Now
                        };
                        return await App._Connection.UpdateAsync(dBSearchModel);
                    }
                    else
                    {
                        DBSearchModel dBSearchModel = new DBSearchModel()
                        {
                            keyword = keyword,
                            modify_time = DateTime.Now
                        };
                        await App._Connection.InsertAsync(dBSearchModel);
                        // The insert branch returns 1, not the new _Id, so a successful call
                        // yields 1 either way and -1 only on error.
                        return 1;
                    }
                }
                catch (Exception)
                {
                    return -1;
                }
            });
        }
        /// <summary>
        /// 查询历史搜索记录
        /// </summary>
        /// <param name="take"></param>
        /// <returns></returns>
        public static async Task<ObservableCollection<DBSearchModel>> QueryHistoryAsync(int take = 50)
        {
            // The default take of 50 caps the list at the 50 most recently used keywords.
            return new ObservableCollection<DBSearchModel>(await App._Connection.Table<DBSearchModel>().OrderByDescending(v => v.modify_time).Take(take).ToListAsync());
        }
        /// <summary>
        /// 删除历史记录
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public async Task<int> DeleteHistoryKeywordAsync(string keyword)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    // With no matching keyword, result[0] throws inside the try and the method
                    // returns -1. Otherwise it returns DeleteAsync's deleted row count.
                    var result = await App._Connection.Table<DBSearchModel>().Where(v => v.keyword.Equals(keyword)).ToListAsync();
                    return await App._Connection.DeleteAsync(result[0]);
                }
                catch (Exception)
                {
                    return -1;
                }
            });
        }
    }
}
