/*
 * Generic data access over the shared App._Connection SQLite connection for any BaseModel table,
 * keyed by the model's _Id column. Each method builds a sqlite-net table query and materialises it
 * with ToListAsync. List results are wrapped in an ObservableCollection so they can be bound
 * directly. Derived DAOs reuse these reads and add table-specific lookups; several declare their
 * own UpdateOrInsertModelListDBAsync that matches rows on a different column. Every method assumes
 * DBHelper.CreateDbAsync has already assigned App._Connection and created the table.
 */
using SearchPictureTool_WPF.Model;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.Dao.DataBaseDao
{
    /// <summary>
    /// The new() constraint is what sqlite-net's Table&lt;T&gt; requires so it can build row
    /// objects from query results.
    /// </summary>
    public class DBBaseDao<T> where T : BaseModel, new()
    {
        /// <summary>
        /// LINQ查询数据库，按照排序表达式升序
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <param name="orderExpr"></param>
        /// <returns></returns>
        public static async Task<ObservableCollection<T>> GetModelListDBAsync<TKey>(Expression<Func<T, TKey>> orderExpr = null)
        {
            // With the default orderExpr of null the rows come back unordered.
            return await Task.Run(async () =>
            {
                // TKey cannot be inferred when orderExpr is omitted, so callers must name it
                // explicitly, e.g. GetModelListDBAsync<int>().
                return new ObservableCollection<T>(await (orderExpr == null ? App._Connection.Table<T>() : App._Connection.Table<T>().OrderBy(orderExpr)).ToListAsync());
            });
        }
        /// <summary>
        /// 在读取全部数据的情况下，LINQ查询数据库
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <param name="orderExpr"></param>
        /// <returns></returns>
        public async Task<ObservableCollection<T>> GetModelListAllDBAsync<TKey>(Expression<Func<T, TKey>> orderExpr = null)
        {
            return await Task.Run(async () =>
            {
                // Same query as the static GetModelListDBAsync, but reached through an instance,
                // so a derived DAO object can call it.
                return new ObservableCollection<T>(await (orderExpr == null ? App._Connection.Table<T>() : App._Connection.Table<T>().OrderBy(orderExpr)).ToListAsync());
            });
        }
        /// <summary>
        /// 根据ID查询记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<T> QueryModelListDBByIdAsync(int id)
        {
            return await Task.Run(async () =>
            {
                // Yields the first row whose _Id matches, or null when none does.
                var t = await App._Connection.Table<T>().Where(v => v._Id.Equals(id)).ToListAsync();
                if (t.Count != 0)
                {
                    return t[0];
                }
                return null;
            });
        }
        /// <summary>
        /// 更新或插入并返回结果
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public async Task<int> UpdateOrInsertModelListDBAsync(T t)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    // Existence is decided by _Id, so a model whose _Id is not yet in the table is
                    // inserted. modify_time is stamped on the caller's own object before either
                    // write.
                    var result = await App._Connection.Table<T>().Where(v => v._Id.Equals(t._Id)).ToListAsync();
                    t.modify_time = DateTime.Now;
                    if (result.Count != 0)
                    {
                        // On update the result is UpdateAsync's affected row count (1 for one
                        // matched row), not the _Id, so a positive value means something different
                        // in each branch.
                        return await App._Connection.UpdateAsync(t);
                    }
                    else
                    {
                        await App._Connection.InsertAsync(t);
                        /*先执行Insert进行数据填充，获取ID之后Id不为-1说明插入成功，返回内容为t._Id*/
                        return t._Id;
                    }
                }
                catch (Exception)
                {
                    // Any exception from the lookup or the write becomes -1, which callers treat
                    // as failure.
                    return -1;
                }
            });
        }
        /// <summary>
        /// 根据ID删除记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<bool> DeleteModelListDBAsync(int id)
        {
            return await Task.Run(async () =>
            {
                // The lookup sits outside the try, so a query failure propagates to the caller. An
                // empty result makes result[0] throw inside the try, which yields false.
                var result = await App._Connection.Table<T>().Where(v => v._Id.Equals(id)).ToListAsync();
                try
                {
                    await App._Connection.DeleteAsync(result[0]);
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
