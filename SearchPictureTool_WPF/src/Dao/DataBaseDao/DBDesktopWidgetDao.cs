/*
 * Keeps desktop widget settings in the local database. Rows are matched by WidgetType alone, or by
 * WidgetType plus ContentID. Lookups run on Task.Run and return the first match, or null when
 * nothing matches or the query throws. InsertOrUpdateWidgetAsync picks its match key from the
 * model's ContentID and stamps modify_time before saving.
 */
using cn.bmob.exception;
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.Dao.DataBaseDao
{
    public class DBDesktopWidgetDao : DBBaseDao<DBDesktopWidgetModel>
    {
        /// <summary>
        /// Matches on WidgetType only, so with several content rows of one type it returns
        /// whichever comes first.
        /// </summary>
        public async Task<DBDesktopWidgetModel> GetDesktopWidgetInfo(string WidgetType)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    var query = await App._Connection.Table<DBDesktopWidgetModel>()
                        .Where(v => v.WidgetType.Equals(WidgetType))
                        .ToListAsync();

                    if (query.Count != 0)
                    {
                        return query[0];
                    }
                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            });
        }

        /// <summary>
        /// Narrows the match to one WidgetType and ContentID pair; null if none or on error.
        /// </summary>
        public async Task<DBDesktopWidgetModel> GetDesktopWidgetInfo(string WidgetType,int ContentID)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    var query = await App._Connection.Table<DBDesktopWidgetModel>()
                        .Where(v => v.WidgetType.Equals(WidgetType)&&v.ContentID==ContentID)
                        .ToListAsync();

                    if (query.Count != 0)
                    {
                        return query[0];
                    }
                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            });
        }

        /// <summary>
        /// Upserts a widget. The return value differs by branch: the UpdateAsync result on a match,
        /// the new _Id on insert, and -1 on any exception.
        /// </summary>
        public async Task<int> InsertOrUpdateWidgetAsync(DBDesktopWidgetModel dBDesktopWidgetModel)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    List<DBDesktopWidgetModel> query;
                    // ContentID -1 matches by type alone. For example, a type-only save overwrites
                    // the first stored row of that type, whatever its ContentID. With ContentID 5,
                    // only a row with the same type and 5 matches.
                    if (dBDesktopWidgetModel.ContentID == -1)
                    {
                        query = await App._Connection.Table<DBDesktopWidgetModel>()
                        .Where(v => v.WidgetType.Equals(dBDesktopWidgetModel.WidgetType))
                        .ToListAsync();
                    }
                    else
                    {
                        query = await App._Connection.Table<DBDesktopWidgetModel>()
                        .Where(v => v.WidgetType.Equals(dBDesktopWidgetModel.WidgetType) && v.ContentID.Equals(dBDesktopWidgetModel.ContentID))
                        .ToListAsync();
                    }
                    dBDesktopWidgetModel.modify_time = DateTime.Now;
                    if (query.Count != 0)
                    {
                        // Taking the stored _Id makes UpdateAsync replace the matched row rather
                        // than add a duplicate.
                        dBDesktopWidgetModel._Id = query[0]._Id;
                        return await App._Connection.UpdateAsync(dBDesktopWidgetModel);
                    }
                    else
                    {
                        await App._Connection.InsertAsync(dBDesktopWidgetModel);
                        return dBDesktopWidgetModel._Id;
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
