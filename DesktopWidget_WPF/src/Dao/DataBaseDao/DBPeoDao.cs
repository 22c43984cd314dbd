using DesktopWidget_WPF.Model.DataBaseModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DesktopWidget_WPF.Dao.DataBaseDao
{
    public class DBPeoDao
    {
        /// <summary>
        /// 正在使用的人物，按添加顺序；读取失败时返回空列表
        /// </summary>
        public async Task<List<DBPeoModel>> GetAllUsedListDBAsync()
        {
            return await Task.Run(async () =>
            {
                try
                {
                    return await DBHelper._Connection.Table<DBPeoModel>().Where(v => v.IsUsed == true).OrderBy(v => v._Id).ToListAsync();
                }
                catch (Exception)
                {
                    return new List<DBPeoModel>();
                }
            });
        }

        /// <summary>
        /// 分页读取全部人物，新添加的在前
        /// </summary>
        public async Task<List<DBPeoModel>> GetModelListDBAsync(int skip, int take)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    return await DBHelper._Connection.Table<DBPeoModel>().OrderByDescending(v => v._Id).Skip(skip).Take(take).ToListAsync();
                }
                catch (Exception)
                {
                    return new List<DBPeoModel>();
                }
            });
        }

        /// <summary>
        /// 有这个 _Id 的记录就更新，否则插入；返回记录的 _Id，失败返回 -1
        /// </summary>
        public async Task<int> UpdateOrInsertModelListDBAsync(DBPeoModel model)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    model.modify_time = DateTime.Now;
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
