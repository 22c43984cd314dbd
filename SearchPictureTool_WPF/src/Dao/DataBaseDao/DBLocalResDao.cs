/*
 * Queries locally saved resources from App._Connection. The IMAGE and LIVE lists are filtered by
 * localResType and sorted most recently modified first. A single resource is fetched or deleted by
 * its fileID. No method here catches exceptions, so database errors reach the caller.
 */
using cn.bmob.exception;
using Microsoft.Web.WebView2.Core;
using Microsoft.WindowsAPICodePack.Dialogs;
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.Dao.DataBaseDao
{
    public class DBLocalResDao : DBBaseDao<DBLocalResModel>
    {
        /// <summary>
        /// Returns a new collection holding only IMAGE rows; edits to it are not saved.
        /// </summary>
        public async Task<ObservableCollection<DBLocalResModel>> QueryAllImageAsync()
        {
            List<DBLocalResModel> query = await App._Connection.Table<DBLocalResModel>().
                Where(v => v.localResType == LocalResType.IMAGE)
                .OrderByDescending(p => p.modify_time)
                .ToListAsync();

            return new ObservableCollection<DBLocalResModel>(query);
        }

        /// <summary>
        /// Same as QueryAllImageAsync but for LIVE rows.
        /// </summary>
        public async Task<ObservableCollection<DBLocalResModel>> QueryAllLiveAsync()
        {
            List<DBLocalResModel> query = await App._Connection.Table<DBLocalResModel>()
                .Where(v => v.localResType == LocalResType.LIVE)
                .OrderByDescending(p => p.modify_time)
                .ToListAsync();

            return new ObservableCollection<DBLocalResModel>(query);
        }

        public async Task<DBLocalResModel> QueryResByFileID(string fileID)
        {
            // Returns null when App._Connection is unset, instead of failing on the query below.
            if (App._Connection == null)
            {
                return null;
            }
                
            List<DBLocalResModel> query = await App._Connection.Table<DBLocalResModel>().Where(v => v.fileID == fileID).ToListAsync();
            if (query.Count != 0)
            {
                return query[0];
            }
            return null;
        }

        /// <summary>
        /// Removes only the first row with this fileID. Returns true when a row was found and
        /// deleted, false when none matched.
        /// </summary>
        public async Task<bool> DeleteResByFileID(string fileID)
        {
            List<DBLocalResModel> query = await App._Connection.Table<DBLocalResModel>().Where(v => v.fileID == fileID).ToListAsync();
            if (query.Count != 0)
            {
                await App._Connection.DeleteAsync(query[0]);
                return true;
            }
            return false;
        }
    }

    

}
