/*
 * Runs the widget DAOs against a real database: before each test, the constructor has DBHelper
 * create a new database file in its own temporary folder, and Dispose closes DBHelper's shared
 * static connection and deletes that folder. The tests write rows through DBCountDownDao or
 * DBPeoDao, read them back with the same DAO, and check ids, stored fields, filtering and order.
 */
using DesktopWidget_WPF.Dao.DataBaseDao;
using DesktopWidget_WPF.Model;
using DesktopWidget_WPF.Model.DataBaseModel;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests.DesktopWidget
{
    /// <summary>
    /// The widget DAOs on a database that DBHelper creates in a temporary file. One class, so the
    /// tests never share DBHelper's connection at the same time.
    /// </summary>
    public class DesktopWidgetDaoTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a folder named by a new Guid, so Dispose can delete the whole
        /// folder recursively without touching another test's files.
        /// </summary>
        private readonly string dbFilePath = Path.Combine(Path.GetTempPath(), "dw-tests-" + Guid.NewGuid().ToString("N"), "DesktopWidget.db");

        private readonly DBCountDownDao countDownDao = new DBCountDownDao();

        public DesktopWidgetDaoTests()
        {
            // xUnit makes a new instance for each test, so every test starts on an empty database;
            // GetResult blocks here because a constructor cannot await.
            Assert.True(DBHelper.CreateDbAsync(dbFilePath).GetAwaiter().GetResult());
        }

        public void Dispose()
        {
            // The connection is closed before the folder is deleted, so the database file is no
            // longer held open when Directory.Delete runs.
            DBHelper._Connection.CloseAsync().Wait();
            Directory.Delete(Path.GetDirectoryName(dbFilePath), true);
        }

        /// <summary>
        /// Only the title and the enable flag vary; every other field is fixed, so the round-trip
        /// asserts compare against known values.
        /// </summary>
        private static DBCountDownModel NewCountDown(string title, bool isEnable)
        {
            return new DBCountDownModel
            {
                Title = title,
                IsEnable = isEnable,
                Type = CountdownMode.Time,
                DateModeDateTime = new DateTime(2030, 1, 2),
                TimeModeRepeatMode = CountdownRepeatMode.Repeat,
                TimeModeDateTime = new DateTime(2030, 1, 2, 8, 30, 0),
                BackgroundOpacity = 0.9,
                FontColor = "#FF4E4E4E",
                BackgroundColor = "#FFFFFFFF",
                Size = 300,
            };
        }

        [Fact]
        public async Task UpdateOrInsert_InsertsNewThenUpdatesSameRow()
        {
            DBCountDownModel model = NewCountDown("a", false);

            int id = await countDownDao.UpdateOrInsertModelListDBAsync(model);
            model.Title = "b";
            // The second call on the same object must update the row, not insert a new one: it
            // returns the same id, and Assert.Single shows that only one row exists.
            int idAfterEdit = await countDownDao.UpdateOrInsertModelListDBAsync(model);

            Assert.True(id > 0);
            Assert.Equal(id, idAfterEdit);
            DBCountDownModel stored = Assert.Single(await countDownDao.GetModelListDBAsync());
            Assert.Equal("b", stored.Title);
            Assert.Equal(CountdownMode.Time, stored.Type);
            Assert.Equal(CountdownRepeatMode.Repeat, stored.TimeModeRepeatMode);
            Assert.Equal(new DateTime(2030, 1, 2, 8, 30, 0), stored.TimeModeDateTime);
        }

        [Fact]
        public async Task QueryOnCountDownList_ReturnsOnlyEnabledInOrder()
        {
            // The rows are inserted as on1, off, on2, so the expected result on1, on2 shows that
            // the disabled row is dropped and insertion order is kept.
            await countDownDao.UpdateOrInsertModelListDBAsync(NewCountDown("on1", true));
            await countDownDao.UpdateOrInsertModelListDBAsync(NewCountDown("off", false));
            await countDownDao.UpdateOrInsertModelListDBAsync(NewCountDown("on2", true));

            var enabled = await countDownDao.QueryOnCountDownListAsync();

            Assert.Equal(new[] { "on1", "on2" }, enabled.Select(p => p.Title));
        }

        [Fact]
        public async Task Delete_RemovesRowAndReportsWhetherOneWasThere()
        {
            int keep = await countDownDao.UpdateOrInsertModelListDBAsync(NewCountDown("keep", true));
            int id = await countDownDao.UpdateOrInsertModelListDBAsync(NewCountDown("gone", true));

            Assert.True(await countDownDao.DeleteModelListDBAsync(id));
            // The row is already gone after the first delete, so the second delete of the same id
            // reports false, and only the kept row remains.
            Assert.False(await countDownDao.DeleteModelListDBAsync(id));
            Assert.Equal(keep, Assert.Single(await countDownDao.GetModelListDBAsync())._Id);
        }

        [Fact]
        public async Task PeoGetAllUsedList_ReturnsOnlyUsedAndSeesUnuse()
        {
            DBPeoDao peoDao = new DBPeoDao();
            DBPeoModel first = new DBPeoModel { FilePath = "a.png", IsUsed = true };
            await peoDao.UpdateOrInsertModelListDBAsync(first);
            await peoDao.UpdateOrInsertModelListDBAsync(new DBPeoModel { FilePath = "b.png", IsUsed = false });
            await peoDao.UpdateOrInsertModelListDBAsync(new DBPeoModel { FilePath = "c.png", IsUsed = true });

            Assert.Equal(new[] { "a.png", "c.png" }, (await peoDao.GetAllUsedListDBAsync()).Select(p => p.FilePath));

            first.IsUsed = false;
            // Saving the same object with IsUsed now false updates its existing row, so a.png
            // drops out of the used list.
            await peoDao.UpdateOrInsertModelListDBAsync(first);
            Assert.Equal(new[] { "c.png" }, (await peoDao.GetAllUsedListDBAsync()).Select(p => p.FilePath));
        }
    }
}
