/*
 * Stores live wallpaper records, read newest-modified first in pages, or singly by file GUID, file
 * ID or internet file path. The single-row lookups return the first match or null, and they turn
 * query errors into null. A record found by its internet path can later have its fileID filled in.
 */
using SearchPictureTool_WPF.Model.DataBaseModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.Dao.DataBaseDao
{
    public class DBLiveWallpaperDao : DBBaseDao<DBLiveWallpaperModel>
    {
        /// <summary>
        /// 跳跃查询
        /// </summary>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <returns></returns>
        public static async Task<ObservableCollection<DBLiveWallpaperModel>> QueryLiveWallpaperListDBWithLimitAsync(int skip, int take)
        {
            // Unlike the lookups below this has no try, so query errors reach the caller. For
            // example, skip 0 and take 20 return the 20 newest rows.
            return new ObservableCollection<DBLiveWallpaperModel>(await App._Connection.Table<DBLiveWallpaperModel>().OrderByDescending(p => p.modify_time).Skip(skip).Take(take).ToListAsync());
        }
        /// <summary>
        /// 根据文件GUID查询数据
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static async Task<DBLiveWallpaperModel> QueryLiveWallpaperListDBByGuidAsync(string guid)
        {
            try
            {
                // Null covers both an unknown GUID and a failed query, so callers cannot tell the
                // two apart.
                var t = await App._Connection.Table<DBLiveWallpaperModel>().Where(p => p.fileGUID == guid).ToListAsync();
                if (t.Count != 0)
                {
                    return t[0];
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 根据文件ID查询数据
        /// </summary>
        /// <param name="fileid"></param>
        /// <returns></returns>
        public static async Task<DBLiveWallpaperModel> QueryLiveWallpaperListDBByFileIDAsync(string fileid)
        {
            try
            {
                var t = await App._Connection.Table<DBLiveWallpaperModel>().Where(p => p.fileID == fileid).ToListAsync();
                if (t.Count != 0)
                {
                    return t[0];
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 通过文件绝对路径查询数据
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static async Task<DBLiveWallpaperModel> QueryLiveWallpaperListDBByInternetfilePathAsync(string uri)
        {
            try
            {
                var t = await App._Connection.Table<DBLiveWallpaperModel>().Where(p => p.internetfilePath == uri).ToListAsync();
                if (t.Count != 0)
                {
                    return t[0];
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<int> UpdateLiveWallpaperFileidByInternetfilePathAsync(string uri, string fileid)
        {
            try
            {
                // Only the first row with that path gets the new fileID.
                var t = await App._Connection.Table<DBLiveWallpaperModel>().Where(p => p.internetfilePath == uri).ToListAsync();
                if (t.Count != 0)
                {
                    t[0].fileID = fileid;
                    // Result codes: UpdateAsync's row count when a row was found, 0 when no row
                    // has that path, -1 on error.
                    return await App._Connection.UpdateAsync(t[0]);
                }
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
