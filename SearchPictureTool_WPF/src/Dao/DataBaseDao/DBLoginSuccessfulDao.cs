/*
 * Persists the logged-in user in the local database. GetLoginUserAsync treats the first stored row
 * as the current user and discards it when its phoneNum is empty. The other methods find a row by
 * old phone number or by userId to change, upsert or delete it. Each method runs on Task.Run and
 * maps any exception to null or -1.
 */
using cn.bmob.exception;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Model.JsbridgeModel;
using SearchPictureTool_WPF.Util;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.Dao.DataBaseDao
{
    public class DBLoginSuccessfulDao : DBBaseDao<LoginSuccessfulModel>
    {
        /// <summary>
        /// Only the first stored row counts; any further rows are ignored.
        /// </summary>
        public async Task<LoginSuccessfulModel> GetLoginUserAsync()
        {
            return await Task.Run(async () =>
            {
                try
                {
                    var query = await App._Connection.Table<LoginSuccessfulModel>().ToListAsync();
                    if (query.Count != 0)
                    {
                        if(string.IsNullOrEmpty(query[0].phoneNum))
                        {
                            // The delete is not awaited, so null is returned without waiting for
                            // the row to be removed.
                            App._Connection.DeleteAsync(query[0]);
                            return null;
                        }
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
        /// Changes phoneNum on the first row holding old_phone_num. Returns the UpdateAsync result,
        /// 0 when no row matches, or -1 on exception.
        /// </summary>
        public async Task<int> LoginUserModifyPhoneAsync(string old_phone_num, string new_phone_num)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    var query = await App._Connection.Table<LoginSuccessfulModel>()
                        .Where(v => v.phoneNum.Equals(old_phone_num))
                        .ToListAsync();

                    if (query.Count != 0)
                    {
                        query[0].modify_time = DateTime.Now;
                        query[0].phoneNum = new_phone_num;
                        return await App._Connection.UpdateAsync(query[0]);
                    }
                 
                    return 0;
                }
                catch (Exception)
                {
                    return -1;
                }
            });
        }

        /// <summary>
        /// Upserts by userId. On a match it returns the UpdateAsync result, otherwise the new _Id;
        /// -1 on exception.
        /// </summary>
        public async Task<int> InsertOrUpdateLoginUserAsync(LoginSuccessfulModel loginSuccessfulModel)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    var query = await App._Connection.Table<LoginSuccessfulModel>()
                        .Where(v => v.userId.Equals(loginSuccessfulModel.userId))
                        .ToListAsync();
                    loginSuccessfulModel.modify_time = DateTime.Now;
                    if (query.Count != 0)
                    {
                        // Reusing the stored _Id makes UpdateAsync overwrite the existing user row
                        // instead of adding another.
                        loginSuccessfulModel._Id = query[0]._Id;
                        return await App._Connection.UpdateAsync(loginSuccessfulModel);
                    }
                    else
                    {
                        await App._Connection.InsertAsync(loginSuccessfulModel);
                        return loginSuccessfulModel._Id;
                    }
                }
                catch (Exception)
                {
                    return -1;
                }
            });
        }

        /// <summary>
        /// Deletes the first row with this userId. Returns the DeleteAsync result; -1 covers both
        /// no match and an exception.
        /// </summary>
        public async Task<int> DeleteLoginUserAsync(string userId)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    var query = await App._Connection.Table<LoginSuccessfulModel>()
                        .Where(v => v.userId.Equals(userId))
                        .ToListAsync();
                    if (query.Count != 0)
                    {
                        return await App._Connection.DeleteAsync(query[0]);
                    }
                    return -1;
                }
                catch (Exception)
                {
                    return -1;
                }
            });
        }
    }
}
