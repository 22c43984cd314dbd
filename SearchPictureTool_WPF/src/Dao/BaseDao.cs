/*
 * Reads and writes rows of one Bmob cloud table, whose name subclasses put in tableName before any
 * call. The two query methods run the find on a thread-pool task and return the result list, or
 * null. Insert and update start a callback-based request and block the calling thread on a
 * ManualResetEventSlim until the callback reports back. Every method checks the network first. A
 * thrown exception becomes a No_Network toast plus null or false, so null or false stands for
 * offline, no rows or error alike.
 */
using cn.bmob.exception;
using cn.bmob.http;
using cn.bmob.io;
using cn.bmob.response;
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.Dao
{
    public class BaseDao<T>
        where T: BmobTable
    {
        /// <summary>
        /// Bmob table name passed to every find, create and update call; subclass constructors
        /// assign it.
        /// </summary>
        public string tableName;

        /// <summary>
        /// Returns the matching rows. It returns null when offline, when the find yields zero rows,
        /// or when anything throws, so callers never receive an empty list.
        /// </summary>
        public async Task<List<T>> QueryModelListDBByQueryAsync(BmobQuery bquery)
        {
            // Task.Run starts the request on a thread-pool thread, so the caller's thread only
            // awaits the outcome.
            return await Task.Run(async () =>
            {
                try
                {
                    if (Utils.IsNetworkAvailable())
                    {
                        var resp = await ((cn.bmob.api.Bmob)App.bmob).FindTaskAsync<T>(tableName, bquery);

                        if (resp.results.Count != 0)
                        {
                            return resp.results;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    return null;
                }
                catch (Exception)
                {
                    // Every exception type, not only network failures, shows the same No_Network
                    // toast.
                    Utils.SendToast(Utils.GetResource("No_Network"));

                    return null;
                }
            });
        }

        /// <summary>
        /// Same result rules as QueryModelListDBByQueryAsync, with a descending sort added first.
        /// </summary>
        public async Task<List<T>> QueryModelListDBByQueryOrderByTimeAsync(BmobQuery bquery,string orderby = "createdAt")
        {
            return await Task.Run(async () =>
            {
                try
                {
                    // The sort is added to the caller's bquery object itself, so that object keeps
                    // the ordering after this call. The default field createdAt gives newest rows
                    // first.
                    bquery.OrderByDescending(orderby);
                    if (Utils.IsNetworkAvailable())
                    {
                        var resp = await ((cn.bmob.api.Bmob)App.bmob).FindTaskAsync<T>(tableName, bquery);

                        if (resp.results.Count != 0)
                        {
                            return resp.results;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    return null;
                }
                catch (Exception)
                {
                    Utils.SendToast(Utils.GetResource("No_Network"));

                    return null;
                }
            });
        }

        /// <summary>
        /// Blocks until the Create callback has run, then returns stat. The result is true only
        /// when the callback got no exception and a non-null response, and false when offline or on
        /// error.
        /// </summary>
        public bool InsertModel(T t)
        {
            var stat = false;
            var done = new ManualResetEventSlim(false);
            try
            {
                if (Utils.IsNetworkAvailable())
                {
                    ((cn.bmob.api.Bmob)App.bmob).Create(tableName, t, new BmobCallback<CreateCallbackData>((CreateCallbackData resp, BmobException exception) =>
                    {
                        if (exception != null)
                        {
                            stat = false;
                            done.Set();
                            return;
                        }
                        if (resp != null)
                        {
                            stat = true;
                        }
                        done.Set();
                        return;
                    }));

                    // Waits with no timeout: the calling thread stays blocked until the callback
                    // calls done.Set().
                    done.Wait();
                    return stat;
                }
                // Offline path: returns false without sending a Create request.
                return stat;
            }
            catch (Exception)
            {
                Utils.SendToast(Utils.GetResource("No_Network"));

                return stat;
            }
        }

        /// <summary>
        /// Same blocking pattern as InsertModel, but it overwrites the cloud row identified by
        /// t.objectId.
        /// </summary>
        public bool UpdateModel(T t)
        {
            var stat = false;
            var done = new ManualResetEventSlim(false);
            try
            {
                if (Utils.IsNetworkAvailable())
                {
                    ((cn.bmob.api.Bmob)App.bmob).Update(tableName, t.objectId, t, new BmobCallback<UpdateCallbackData>((UpdateCallbackData resp, BmobException exception) =>
                    {
                        if (exception != null)
                        {
                            stat = false;
                            done.Set();
                            return;
                        }
                        if (resp != null)
                        {
                            stat = true;
                        }
                        done.Set();
                        return;
                    }));

                    done.Wait();
                    return stat;
                }
                return stat;
            }
            catch (Exception)
            {
                Utils.SendToast(Utils.GetResource("No_Network"));

                return stat;
            }
        }

    }
}
