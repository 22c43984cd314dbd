/*
 * Stores viewing history in DBImageHistoryModel rows, each identified by the pair of history type
 * and photo_path. Reads filter by type and page results newest-modified first, optionally limited
 * to one calendar day. The upsert refreshes the timestamp of an existing pair instead of adding a
 * duplicate, and a whole type can be cleared with one DELETE. All members are static and query
 * DBImageHistoryModel directly, whatever type argument the base class is given.
 */
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.DataBaseModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.Dao.DataBaseDao
{
    public class DBImageHistoryDao : DBBaseDao<DBImageCollectModel>
    {
        /// <summary>
        /// 根据类型和路径查询表中数据
        /// </summary>
        /// <param name="imageHistoryType"></param>
        /// <param name="photo_path"></param>
        /// <returns></returns>
        public static async Task<ObservableCollection<DBImageHistoryModel>> QueryImageHistoryListDBByTypeAndPhotoPathAsync(Resource.ImageHistoryType imageHistoryType, string photo_path)
        {
            try
            {
                // Errors yield null rather than an empty collection, so callers must handle both.
                return new ObservableCollection<DBImageHistoryModel>(await App._Connection.Table<DBImageHistoryModel>().Where(v => v.imageHistoryType.Equals(imageHistoryType)).Where(v=>v.photo_path.Equals(photo_path)).ToListAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 根据类型查询表中第skip个-skip+take数据
        /// </summary>
        /// <param name="imageHistoryType"></param>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <returns></returns>
        public static async Task<ObservableCollection<DBImageHistoryModel>> QueryImageHistoryListDBByTypeAsync(Resource.ImageHistoryType imageHistoryType, int skip = 0, int take = 40)
        {
            // Paging example: skip 40 and take 40 return the 41st to 80th newest rows of that
            // type. An empty collection means there are no more rows.
            return new ObservableCollection<DBImageHistoryModel>(await App._Connection.Table<DBImageHistoryModel>().Where(v => v.imageHistoryType.Equals(imageHistoryType)).OrderByDescending(p => p.modify_time).Skip(skip).Take(take).ToListAsync());
        }
        /// <summary>
        /// 根据类型和日期查询数据库
        /// </summary>
        /// <param name="imageHistoryType"></param>
        /// <param name="date"></param>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <returns></returns>
        public static async Task<ObservableCollection<DBImageHistoryModel>> QueryImageHistoryListDBByTypeAndDateAsync(Resource.ImageHistoryType imageHistoryType, DateTime? date, int skip = 0, int take = 40)
        {
            // The date filter runs in the query before paging, so skip and take count only rows
            // on that date.
            if (date == null)
            {
                // With no date, this falls back to the undated type query with the same paging.
                ObservableCollection<DBImageHistoryModel> ImageHistoryList = await QueryImageHistoryListDBByTypeAsync(imageHistoryType, skip, take);
                return ImageHistoryList;
            }
            // For a date at 15:30 on some day, dayStart is that day's 00:00 and dayEnd the next
            // day's 00:00. The half-open range keeps every time on that day and excludes the
            // following midnight.
            DateTime dayStart = date.Value.Date;
            DateTime dayEnd = dayStart.AddDays(1);
            return new ObservableCollection<DBImageHistoryModel>(await App._Connection.Table<DBImageHistoryModel>().Where(v => v.imageHistoryType.Equals(imageHistoryType)).Where(v => v.modify_time >= dayStart && v.modify_time < dayEnd).OrderByDescending(p => p.modify_time).Skip(skip).Take(take).ToListAsync());
        }
        /// <summary>
        /// 增加近查看、本地历史查看数据
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public static async Task<int> UpdateOrInsertModelListDBAsync(DBImageHistoryModel image)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    // Type plus path identifies a history entry, so viewing the same image again
                    // moves it to the top of the newest-first lists by refreshing modify_time.
                    List<DBImageHistoryModel> ImageHistoryModel = await App._Connection.Table<DBImageHistoryModel>().Where(v => v.imageHistoryType.Equals(image.imageHistoryType)).Where(v => v.photo_path.Equals(image.photo_path)).ToListAsync();
                    image.modify_time = DateTime.Now;
                    if (ImageHistoryModel.Count != 0)
                    {
                        image._Id = ImageHistoryModel[0]._Id;/*id要继续用原来的，否则会新增*/
                        // The update branch returns UpdateAsync's row count; the insert branch
                        // returns the new _Id.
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
        /// <summary>
        /// 删除某类型
        /// </summary>
        /// <param name="imageHistoryType"></param>
        /// <returns></returns>
        public static async Task<int> DeleteImageHistoryByTypeAsync(Resource.ImageHistoryType imageHistoryType)
        {
            try
            {
                // The enum is written into the SQL as its integer value, which is how sqlite-net
                // stores enum columns by default.
                await App._Connection.QueryAsync<DBImageHistoryModel>($"delete from DBImageHistoryModel where imageHistoryType={(int)imageHistoryType}");
                // Returns 1 however many rows were removed, including none.
                return 1;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
