// Stand-in for cn.bmob.api.Bmob / BmobWindows of the Bmob C# SDK, which no registry serves. The cloud
// backend can't be had, so each table is kept as rows in a local JSON file (TableStore) under
// DataFolder, starting from the rows shipped in data/ beside the assembly: FindTaskAsync really
// filters, orders, skips and limits those rows and turns each into the model through its readFields;
// Create and Update write the model's fields (through its write) and give the row its objectId,
// createdAt and updatedAt. Results and callbacks come on a pool thread. Login stands for the sign-in
// service: it never signs anyone in and answers every user with the SDK's failure, code 101
// (username or password incorrect).
using cn.bmob.exception;
using cn.bmob.http;
using cn.bmob.io;
using cn.bmob.response;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace cn.bmob.api
{
    public class Bmob
    {
        /// <summary>
        /// Folder holding one JSON file per table.
        /// </summary>
        public static string DataFolder { get; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SearchPictureTool", "Bmob");

        /// <summary>
        /// The local store needs no application keys; they are taken and not used.
        /// </summary>
        public void initialize(string appId, string restKey)
        {
        }

        public Task<QueryCallbackData<T>> FindTaskAsync<T>(string tableName, BmobQuery query)
            where T : BmobTable
        {
            return Task.Run(() =>
            {
                var rows = query.Apply(TableStore.Read(DataFolder, tableName));
                var results = rows.Select(row =>
                {
                    T model = Activator.CreateInstance<T>();
                    model.readFields(new BmobInput(row));
                    return model;
                }).ToList();
                return new QueryCallbackData<T> { results = results };
            });
        }

        public void Create<T>(string tableName, T data, BmobCallback<CreateCallbackData> callback)
            where T : BmobTable
        {
            Task.Run(() =>
            {
                CreateCallbackData resp;
                try
                {
                    var output = new BmobOutput();
                    data.write(output, true);
                    resp = TableStore.Insert(DataFolder, tableName, output.Fields);
                }
                catch (Exception e)
                {
                    callback?.Invoke(null, new BmobException(-1, e.Message));
                    return;
                }
                callback?.Invoke(resp, null);
            });
        }

        public void Update<T>(string tableName, string objectId, T data, BmobCallback<UpdateCallbackData> callback)
            where T : BmobTable
        {
            Task.Run(() =>
            {
                UpdateCallbackData resp;
                try
                {
                    var output = new BmobOutput();
                    data.write(output, true);
                    resp = TableStore.Update(DataFolder, tableName, objectId, output.Fields);
                }
                catch (Exception e)
                {
                    callback?.Invoke(null, new BmobException(-1, e.Message));
                    return;
                }
                if (resp == null)
                {
                    callback?.Invoke(null, new BmobException(101, "object not found for " + objectId + "."));
                    return;
                }
                callback?.Invoke(resp, null);
            });
        }

        public void Login<T>(string username, string password, BmobCallback<T> callback)
            where T : BmobUser
        {
            Task.Run(() => callback?.Invoke(null, new BmobException(101, "username or password incorrect.")));
        }
    }

    /// <summary>
    /// The SDK's entry point on Windows desktops.
    /// </summary>
    public class BmobWindows : Bmob
    {
    }
}
