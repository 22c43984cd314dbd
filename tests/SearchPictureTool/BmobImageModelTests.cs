/*
 * Stores one row that has only its id, timestamps and a title. It then loads that row through the
 * Bmob client's FindTaskAsync as each of the three image models. Each load must succeed and leave
 * height, width, ranking and reportCount at zero.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using cn.bmob.io;
using SearchPictureTool_WPF.Model.Bmob;
using Xunit;

namespace Tests.SearchPictureTool
{
    public class BmobImageModelTests
    {
        /// <summary>A stored row that never got height, width, ranking or reportCount still loads, with 0 for each.</summary>
        [Fact]
        public async Task ImageRowsWithoutIntegerColumnsLoadWithZero()
        {
            var bmob = new cn.bmob.api.Bmob();
            // A fresh table name per run keeps this row apart from every other table and from
            // earlier runs.
            string table = "ImageRows" + Guid.NewGuid().ToString("N");
            // The row is written as a JSON array in a file named after the table in
            // Bmob.DataFolder, where the query below looks for it.
            string file = Path.Combine(cn.bmob.api.Bmob.DataFolder, table + ".json");
            Directory.CreateDirectory(cn.bmob.api.Bmob.DataFolder);
            File.WriteAllText(file, "[{\"objectId\": \"r1\", \"createdAt\": \"2024-01-01 00:00:00\", \"updatedAt\": \"2024-01-01 00:00:00\", \"title\": \"cat\"}]");
            try
            {
                // The same row is read three times, once per model, so each model's handling of
                // the absent integer columns is checked on its own.
                var emoticon = (await bmob.FindTaskAsync<BiaoQingBaoImageModel>(table, new BmobQuery())).results;
                Assert.Single(emoticon);
                Assert.Equal(0, emoticon[0].height + emoticon[0].width + emoticon[0].ranking + emoticon[0].reportCount);
                var computer = (await bmob.FindTaskAsync<ComputerImageModel>(table, new BmobQuery())).results;
                Assert.Equal(0, computer[0].height + computer[0].width + computer[0].ranking + computer[0].reportCount);
                var avatar = (await bmob.FindTaskAsync<TouXiangImageModel>(table, new BmobQuery())).results;
                Assert.Equal(0, avatar[0].height + avatar[0].width + avatar[0].ranking + avatar[0].reportCount);
            }
            finally
            {
                // Deleted in finally, so a failing assertion leaves no table file behind.
                File.Delete(file);
            }
        }
    }
}
