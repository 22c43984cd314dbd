/*
 * Stores collected boards in the local database through the shared App._Connection, one row per
 * boardid. Deletion is soft: a row gets isdelete set and a fresh modify_time. The NotDelete
 * queries skip such rows, while QueryBoardCollectByBoardIdAsync still returns them.
 * UpdateOrInsertModelListDBAsync upserts by boardid, so saving a soft-deleted board again
 * overwrites the stored row with the caller's field values.
 */
using SearchPictureTool_WPF.Model.DataBaseModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.Dao.DataBaseDao
{
    public class DBBoardCollectDao : DBBaseDao<DBBoardCollectModel>
    {
        /// <summary>
        /// Returns live rows, most recently modified first, as a new collection; changing the
        /// collection does not write to the database.
        /// </summary>
        public async Task<ObservableCollection<DBBoardCollectModel>> QueryBoardCollectNotDeleteListAsync()
        {
            List<DBBoardCollectModel> query = await App._Connection.Table<DBBoardCollectModel>().
                Where(v => v.isdelete == false)
                .OrderByDescending(p => p.modify_time)
                .ToListAsync();

            return new ObservableCollection<DBBoardCollectModel>(query);
        }

        /// <summary>
        /// Marks only the first row with this boardid. Returns true when a row was found and false
        /// when none matched.
        /// </summary>
        public async Task<bool> DeleteBoardCollectAsync(int boardid)
        {
            var query = await App._Connection.Table<DBBoardCollectModel>()
                .Where(v => v.boardid == boardid)
                .ToListAsync();
            if (query.Count != 0)
            {
                query[0].modify_time = DateTime.Now;
                query[0].isdelete = true;
                await App._Connection.UpdateAsync(query[0]);
                return query[0]._Id >= 0;
            }
            return false;
        }

        /// <summary>
        /// Returns the first row with this boardid whether or not it is soft-deleted, or null.
        /// </summary>
        public async Task<DBBoardCollectModel> QueryBoardCollectByBoardIdAsync(int boardid)
        {
            List<DBBoardCollectModel> query = await App._Connection.Table<DBBoardCollectModel>()
                .Where(v => v.boardid == boardid)
                .ToListAsync();

            if (query.Count != 0)
            {
                return query[0];
            }
            return null;
        }

        public async Task<DBBoardCollectModel> QueryBoardCollectNotDeleteByBoardIdAsync(int boardid)
        {
            List<DBBoardCollectModel> query = await App._Connection.Table<DBBoardCollectModel>()
                .Where(v => v.isdelete == false)
                .Where(v => v.boardid == boardid)
                .ToListAsync();

            if (query.Count != 0)
            {
                return query[0];
            }
            return null;
        }

        /// <summary>
        /// Upserts by boardid. Returns the row's _Id, or -1 if anything throws.
        /// </summary>
        public async Task<int> UpdateOrInsertModelListDBAsync(DBBoardCollectModel board)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    var query = await App._Connection.Table<DBBoardCollectModel>().Where(v => v.boardid == board.boardid).ToListAsync();
                    // The timestamp is set before both branches, so a saved board moves to the
                    // front of QueryBoardCollectNotDeleteListAsync.
                    board.modify_time = DateTime.Now;
                    if (query.Count != 0)
                    {
                        // Copying the stored _Id makes UpdateAsync overwrite that existing row
                        // instead of leaving two rows for one boardid.
                        board._Id = query[0]._Id;
                        await App._Connection.UpdateAsync(board);
                        return board._Id;
                    }
                    else
                    {
                        await App._Connection.InsertAsync(board);
                        return board._Id;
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
