/*
 * Shared save logic for the record DAOs. It stamps modify_time, tries an update, and falls back to
 * an insert on DBHelper's connection. The connection must already have been opened by
 * CreateDbAsync.
 */
using DesktopWidget_WPF.Model.DataBaseModel;
using System;
using System.Threading.Tasks;

namespace DesktopWidget_WPF.Dao.DataBaseDao
{
    public class DBBaseDao<T> where T : BaseModel, new()
    {
        /// <summary>
        /// 有这个 _Id 的记录就更新，否则插入；返回记录的 _Id，失败返回 -1
        /// </summary>
        public async Task<int> UpdateOrInsertModelListDBAsync(T model)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    model.modify_time = DateTime.Now;
                    // The update runs only for an existing key. If it touches no row (say _Id 7
                    // was deleted), the code falls through to insert, and the returned _Id is
                    // whatever the insert left on the object.
                    if (model._Id > 0 && await DBHelper._Connection.UpdateAsync(model) > 0)
                    {
                        return model._Id;
                    }
                    await DBHelper._Connection.InsertAsync(model);
                    return model._Id;
                }
                catch (Exception)
                {
                    return -1;
                }
            });
        }
    }
}
