/*
 * Sets up and clears the app's on-disk storage. CreateDbAsync must run before any DAO is used. It
 * falls back to the common application data folder when the configured temp folder is blank or
 * missing, then creates the working directories. It opens the SQLite file under FolderPath.Main
 * into App._Connection, creates the tables and seeds a default collection tag. ClearCacheAsync
 * deletes and recreates the temp and live-wallpaper folders and empties the download and
 * live-wallpaper tables. Both methods report failure as false instead of throwing.
 */
using HandyControl.Controls;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SQLite;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace SearchPictureTool_WPF.Dao.DataBaseDao
{
    /// <summary>
    /// 创建数据库
    /// </summary>
    public class DBHelper
    {
        /// <summary>
        /// 初始化表
        /// </summary>
        public static async Task<bool> CreateDbAsync()
        {
            return await Task.Run(async () =>
            {
                try
                {
                    // A blank or no longer existing configured folder is replaced with the
                    // machine-wide common application data folder.
                    if (String.IsNullOrWhiteSpace(SettingHelper.TempFolderPath) || !Directory.Exists(SettingHelper.TempFolderPath))
                    {
                        SettingHelper.TempFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).ToString();
                    }
                    // Each existence check only skips a redundant call: CreateDirectory also
                    // creates any missing parent folders and does nothing for a folder that
                    // already exists.
                    if (!Directory.Exists(FolderPath.Main))//判断根目录是否存在
                    {
                        Directory.CreateDirectory(FolderPath.Main);
                    }
                    if (!Directory.Exists(FolderPath.WebViewCache))//判断网页缓存目录是否存在
                    {
                        Directory.CreateDirectory(FolderPath.WebViewCache);
                    }
                    if (!Directory.Exists(FolderPath.Temp))//判断缓存目录是否存在
                    {
                        Directory.CreateDirectory(FolderPath.Temp);
                    }
                    if (!Directory.Exists(FolderPath.TempEmotion))//判断拉取表情包目录是否存在
                    {
                        Directory.CreateDirectory(FolderPath.TempEmotion);
                    }
                    if (!Directory.Exists(FolderPath.Thumbnail))//判断缩略图缓存目录是否存在
                    {
                        Directory.CreateDirectory(FolderPath.Thumbnail);
                    }
                    if (!Directory.Exists(FolderPath.LiveWallpaperCache))//判断动态壁纸缓存目录是否存在
                    {
                        Directory.CreateDirectory(FolderPath.LiveWallpaperCache);
                    }
                    if (!Directory.Exists(FolderPath.SCR))//判断屏保目录是否存在
                    {
                        Directory.CreateDirectory(FolderPath.SCR);
                    }
                    // The connection must exist before any table is created. The second argument
                    // false is sqlite-net's storeDateTimeAsTicks flag, so DateTime columns such as
                    // modify_time are stored as text rather than ticks.
                    App._Connection = new SQLiteAsyncConnection(Path.Combine(FolderPath.Main, "SearchPicureTool.db"), false);
                    // CreateTableAsync creates a missing table and adds new columns to an existing
                    // one, so running it on each call keeps the schema in step with the models.
                    await App._Connection.CreateTableAsync<DBImageCollectModel>();
                    await App._Connection.CreateTableAsync<DBDownloadModel>();
                    await App._Connection.CreateTableAsync<DBSearchModel>();
                    await App._Connection.CreateTableAsync<DBCollectTagModel>();
                    await App._Connection.CreateTableAsync<DBLiveWallpaperModel>();
                    await App._Connection.CreateTableAsync<DBImageHistoryModel>();
                    await App._Connection.CreateTableAsync<DBBoardCollectModel>();
                    await App._Connection.CreateTableAsync<Model.JsbridgeModel.LoginSuccessfulModel>();
                    await App._Connection.CreateTableAsync<DBNewDownloadModel>();
                    await App._Connection.CreateTableAsync<DBDesktopWidgetModel>();

                    await App._Connection.CreateTableAsync<DBLocalResModel>();
                    // InitData is awaited, so the default tag is seeded before success is reported,
                    // and seeding errors are caught by this try.
                    await InitData();
                    // Reached only when every folder, table and the seeding step succeeded.
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        public static DBLocalResDao _DBLocalResDao = new DBLocalResDao();
        /// <summary>
        /// 初始化数据
        /// </summary>
        private static async Task InitData()
        {
            // A default tag is seeded only when no live (non-deleted) tag exists, so a user who
            // deletes every tag gets the default back the next time CreateDbAsync runs.
            DBCollectTagDao dBCollectTagDao = new DBCollectTagDao();
            var dBCollectTagModelList = await dBCollectTagDao.QueryCollectTagNotDeleteListAsync();
            if (dBCollectTagModelList.Count == 0)
            {
                // The upsert matches by name, so an existing soft-deleted default tag is revived
                // with its old _Id. If the write fails, QuickCollectId becomes -1.
                SettingHelper.QuickCollectId = await dBCollectTagDao.UpdateOrInsertModelListDBAsync(new DBCollectTagModel()
                {
                    isdelete = false,
                    collect_tag = Utils.GetResource("Public_Default")
                });
                SettingHelper.QuickCollectTag = Utils.GetResource("Public_Default");
            }
        }
        /// <summary>
        /// 清除缓存
        /// 删除Temp目录
        /// 清空动态壁纸缓存目录
        /// 清除下载、动态壁纸数据库记录
        /// 缩略图不管，也别清除底部收藏栏数据库
        /// </summary>
        public static async Task<bool> ClearCacheAsync()
        {
            return await Task.Run(async () =>
            {
                try
                {
                    // Directory.Delete throws if the folder is missing. That exception lands in
                    // the catch, and the database cleanup below is skipped.
                    Directory.Delete(FolderPath.Temp, true);
                    Directory.Delete(FolderPath.LiveWallpaperCache, true);
                    Directory.CreateDirectory(FolderPath.Temp);
                    Directory.CreateDirectory(FolderPath.LiveWallpaperCache);
                    // A new connection object replaces App._Connection before the deletes and
                    // points at the same file CreateDbAsync opened.
                    App._Connection = new SQLiteAsyncConnection(Path.Combine(FolderPath.Main, "SearchPicureTool.db"), false);
                    // QueryAsync is used to run a plain DELETE statement; the list it returns is
                    // empty and ignored.
                    await App._Connection.QueryAsync<DBDownloadModel>($"delete from DBDownloadModel");
                    await App._Connection.QueryAsync<DBLiveWallpaperModel>($"delete from DBLiveWallpaperModel");
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }
    }
}
