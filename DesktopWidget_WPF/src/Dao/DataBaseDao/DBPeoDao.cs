/*
 * Queries person-image records on the shared connection. It returns the used ones for display in
 * the order they were added, and all of them newest first, page by page. On failure it returns an
 * empty list, so callers cannot tell an error from having no data.
 */
using DesktopWidget_WPF.Model.DataBaseModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DesktopWidget_WPF.Dao.DataBaseDao
{
    public class DBPeoDao : DBBaseDao<DBPeoModel>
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
                    // skip is the number already loaded. For example, skip 30 with take 30 returns
                    // the 31st to 60th newest records.
                    return await DBHelper._Connection.Table<DBPeoModel>().OrderByDescending(v => v._Id).Skip(skip).Take(take).ToListAsync();
                }
                catch (Exception)
                {
                    return new List<DBPeoModel>();
                }
            });
        }
    }
}
