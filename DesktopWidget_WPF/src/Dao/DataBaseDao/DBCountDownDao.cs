/*
 * Reads and deletes countdown records through the shared DBHelper connection, each call on a
 * worker task. Any exception becomes an empty result or false, so callers never see the failure
 * itself. Both queries order by _Id, so records come back in the order they were added.
 */
using DesktopWidget_WPF.Model.DataBaseModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace DesktopWidget_WPF.Dao.DataBaseDao
{
    public class DBCountDownDao : DBBaseDao<DBCountDownModel>
    {
        /// <summary>
        /// 全部倒数日，按添加顺序；读取失败时返回空列表
        /// </summary>
        public async Task<List<DBCountDownModel>> GetModelListDBAsync()
        {
            return await Task.Run(async () =>
            {
                try
                {
                    return await DBHelper._Connection.Table<DBCountDownModel>().OrderBy(v => v._Id).ToListAsync();
                }
                catch (Exception)
                {
                    return new List<DBCountDownModel>();
                }
            });
        }

        /// <summary>
        /// 要显示在桌面上的倒数日（IsEnable）
        /// </summary>
        public async Task<ObservableCollection<DBCountDownModel>> QueryOnCountDownListAsync()
        {
            return await Task.Run(async () =>
            {
                try
                {
                    // Only records with IsEnable set are returned. They are wrapped in an
                    // ObservableCollection so a bound view reacts to later Add or Remove calls on
                    // it.
                    var query = await DBHelper._Connection.Table<DBCountDownModel>().Where(v => v.IsEnable == true).OrderBy(v => v._Id).ToListAsync();
                    return new ObservableCollection<DBCountDownModel>(query);
                }
                catch (Exception)
                {
                    return new ObservableCollection<DBCountDownModel>();
                }
            });
        }

        /// <summary>
        /// 删除成功返回 true
        /// </summary>
        public async Task<bool> DeleteModelListDBAsync(int id)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    // DeleteAsync returns the number of rows removed, so an id with no record
                    // gives 0 and therefore false.
                    return await DBHelper._Connection.DeleteAsync<DBCountDownModel>(id) > 0;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }
    }
}
