/*
 * Manages collection tags, which are identified by their name (collect_tag) and soft-deleted
 * through an isdelete flag. The listing and the by-name lookup skip deleted tags, and lists come
 * newest-modified first. Its own upsert matches on the tag name, so deleting a tag rewrites the
 * existing row with isdelete set rather than removing it. Saving the same name again later revives
 * that row under its old _Id.
 */
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.DataBaseModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.Dao.DataBaseDao
{
    public class DBCollectTagDao : DBBaseDao<DBCollectTagModel>
    {
        /// <summary>
        /// 查询收藏内容列表
        /// </summary>
        /// <returns></returns>
        public async Task<ObservableCollection<DBCollectTagModel>> QueryCollectTagNotDeleteListAsync()
        {
            // Only tags with isdelete false, most recently modified first.
            return new ObservableCollection<DBCollectTagModel>(await App._Connection.Table<DBCollectTagModel>().Where(v => v.isdelete == false).OrderByDescending(p => p.modify_time).ToListAsync());
        }
        public async Task<DBCollectTagModel> QueryCollectTagByIdAsync(int _Id)
        {
            // Unlike the name lookup, this returns a tag even if it has been soft-deleted.
            var t = await App._Connection.Table<DBCollectTagModel>().Where(v => v._Id == _Id).ToListAsync();
            if (t.Count != 0)
            {
                return t[0];
            }
            else
            {
                return null;
            }
        }
        public async Task<DBCollectTagModel> QueryCollectTagByTagNameAsync(string collect_tag)
        {
            // Deleted rows are skipped, so a soft-deleted name returns null here even though its
            // row still exists.
            var t = await App._Connection.Table<DBCollectTagModel>().Where(v => v.collect_tag == collect_tag).Where(p => p.isdelete == false).ToListAsync();
            if (t.Count != 0)
            {
                return t[0];
            }
            else
            {
                return null;
            }
        }
        public async Task<bool> EditCollectTagAsync(int _Id, string tag)
        {
            // Only collect_tag changes. modify_time keeps its old value, so the tag's place in the
            // newest-first list stays the same.
            var t = await App._Connection.Table<DBCollectTagModel>().Where(v => v._Id.Equals(_Id)).ToListAsync();
            if (t.Count != 0)
            {
                t[0].collect_tag = tag;
                await App._Connection.UpdateAsync(t[0]);
                return true;
            }
            else
            {
                return false;
            }
        }

        public async Task<bool> DeleteCollectTagAsync(string tag)
        {
            // Soft delete: a fresh model carrying only the name and isdelete true goes to the
            // upsert, which takes over the existing row's _Id. The row's other columns are then
            // written from this new object.
            DBCollectTagModel dBCollectTagModel = new DBCollectTagModel()
            {
                collect_tag = tag,
                isdelete = true
            };
            // True for any non-negative id; -1 from a failed write gives false. If the name is not
            // stored yet, a new row already marked deleted is inserted and the result is still
            // true.
            return await UpdateOrInsertModelListDBAsync(dBCollectTagModel) >= 0;
        }
        /// <summary>
        /// 更新或插入并返回Id
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public async Task<int> UpdateOrInsertModelListDBAsync(DBCollectTagModel tag)
        {
            // Has the same signature as the base method, so it hides it. Calls through a
            // DBCollectTagDao reference match on collect_tag, while calls through a
            // DBBaseDao<DBCollectTagModel> reference still match on _Id.
            return await Task.Run(async () =>
            {
                try
                {
                    // The match ignores isdelete, so saving a name that was soft-deleted updates
                    // that row in place.
                    var result = await App._Connection.Table<DBCollectTagModel>().Where(v => v.collect_tag.Equals(tag.collect_tag)).ToListAsync();
                    tag.modify_time = DateTime.Now;
                    if (result.Count != 0)
                    {
                        tag._Id = result[0]._Id;/*id要继续用原来的，否则会新增*/
                        await App._Connection.UpdateAsync(tag);
                        // Unlike the base version, both branches return the row's _Id.
                        return tag._Id;
                    }
                    else
                    {
                        await App._Connection.InsertAsync(tag);/*先执行Insert进行数据填充，获取ID之后Id不为-1说明插入成功*/
                        return tag._Id;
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
