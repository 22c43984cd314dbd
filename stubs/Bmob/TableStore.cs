// Part of the Bmob SDK stand-in: the local store that takes the place of the Bmob backend. Each table
// is one JSON file (an array of row objects) in the data folder; a table with no file there starts
// from the rows shipped in data/ beside this assembly. Rows carry objectId, createdAt and updatedAt
// as the backend gives them. Access to the files is serialized.
using cn.bmob.response;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace cn.bmob.api
{
    internal static class TableStore
    {
        private static readonly object locker = new object();

        private static readonly string shippedFolder = Path.Combine(Path.GetDirectoryName(typeof(TableStore).Assembly.Location), "data");

        internal static List<JObject> Read(string folder, string tableName)
        {
            lock (locker)
            {
                return Load(folder, tableName);
            }
        }

        internal static CreateCallbackData Insert(string folder, string tableName, JObject fields)
        {
            lock (locker)
            {
                var rows = Load(folder, tableName);
                string now = Now();
                var row = (JObject)fields.DeepClone();
                row["objectId"] = Guid.NewGuid().ToString("N").Substring(0, 10);
                row["createdAt"] = now;
                row["updatedAt"] = now;
                rows.Add(row);
                Save(folder, tableName, rows);
                return new CreateCallbackData { objectId = (string)row["objectId"], createdAt = now };
            }
        }

        /// <summary>
        /// Sets the given fields on the row with this objectId; null when there is no such row.
        /// </summary>
        internal static UpdateCallbackData Update(string folder, string tableName, string objectId, JObject fields)
        {
            lock (locker)
            {
                var rows = Load(folder, tableName);
                var row = objectId == null ? null : rows.FirstOrDefault(r => (string)r["objectId"] == objectId);
                if (row == null)
                {
                    return null;
                }
                foreach (var field in fields.Properties())
                {
                    if (field.Name != "objectId" && field.Name != "createdAt" && field.Name != "updatedAt")
                    {
                        row[field.Name] = field.Value.DeepClone();
                    }
                }
                string now = Now();
                row["updatedAt"] = now;
                Save(folder, tableName, rows);
                return new UpdateCallbackData { updatedAt = now };
            }
        }

        private static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        private static string FilePath(string folder, string tableName)
        {
            return Path.Combine(folder, tableName + ".json");
        }

        private static List<JObject> Load(string folder, string tableName)
        {
            string path = FilePath(folder, tableName);
            if (!File.Exists(path))
            {
                path = FilePath(shippedFolder, tableName);
            }
            if (!File.Exists(path))
            {
                return new List<JObject>();
            }
            using (var reader = new JsonTextReader(new StreamReader(path)) { DateParseHandling = DateParseHandling.None })
            {
                return JArray.Load(reader).OfType<JObject>().ToList();
            }
        }

        private static void Save(string folder, string tableName, List<JObject> rows)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(FilePath(folder, tableName), new JArray(rows).ToString());
        }
    }
}
