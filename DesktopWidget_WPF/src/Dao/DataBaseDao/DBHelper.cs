/*
 * Opens the widget's own SQLite file, creates its tables, and keeps the connection in a static
 * property that every DAO reads. Until CreateDbAsync has succeeded, DAO calls fail on the missing
 * connection and return their empty or failure values.
 */
using DesktopWidget_WPF.Model.DataBaseModel;
using DesktopWidget_WPF.Util;
using SQLite;
using System;
using System.IO;
using System.Threading.Tasks;

namespace DesktopWidget_WPF.Dao.DataBaseDao
{
    /// <summary>
    /// 创建小组件的数据库（与主程序的数据库分开）
    /// </summary>
    public class DBHelper
    {
        /// <summary>
        /// Null until the first open gets past creating the connection, and replaced by each later
        /// successful call.
        /// </summary>
        public static SQLiteAsyncConnection _Connection { get; set; }

        /// <summary>
        /// 在程序数据目录下打开 DesktopWidget.db 并建表
        /// </summary>
        public static async Task<bool> CreateDbAsync()
        {
            return await CreateDbAsync(Path.Combine(DesktopWidgetSettingHelper.LocalDataPath, "DesktopWidget.db"));
        }

        /// <summary>
        /// 打开指定的数据库文件并建表；CreateTableAsync 会补上缺少的表和列
        /// </summary>
        public static async Task<bool> CreateDbAsync(string dbFilePath)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    // The folder must exist before SQLite can create the file. CreateDirectory
                    // does nothing when the folder is already there.
                    Directory.CreateDirectory(Path.GetDirectoryName(dbFilePath));
                    // false: DateTime values are stored as text, as in the main program's database.
                    _Connection = new SQLiteAsyncConnection(dbFilePath, false);
                    await _Connection.CreateTableAsync<DBCountDownModel>();
                    await _Connection.CreateTableAsync<DBPeoModel>();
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
