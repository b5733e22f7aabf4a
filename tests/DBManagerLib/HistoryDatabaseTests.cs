using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DBManagerLib;
using Xunit;

namespace Tests.DBManagerLib
{
    /// <summary>
    /// The history database: day files written through DBManager, read back through a paged query.
    /// </summary>
    public class HistoryDatabaseTests : IDisposable
    {
        public class Message
        {
            public string text;
            public int channel;
        }

        private readonly string root = Path.Combine(Path.GetTempPath(), "history-" + Guid.NewGuid().ToString("N"));
        private readonly DBManager manager;
        private static readonly DateTime Day1 = new DateTime(2026, 3, 1, 0, 0, 0, DateTimeKind.Utc);

        public HistoryDatabaseTests()
        {
            Directory.CreateDirectory(root);
            manager = new DBManager(root, new SQLiteDBFileFactory());
            manager.AddQueryableField<Message>(m => m.text);
        }

        public void Dispose()
        {
            manager.Dispose();
            Directory.Delete(root, true);
        }

        private void Write(DateTime time, string text)
        {
            manager.Insert(time, new Message { text = text, channel = 1 });
        }

        /// <summary>
        /// Runs the query as the Archive Viewer does, and reads every page up to the last one that it
        /// reports.
        /// </summary>
        private List<string> RunQuery(SQLiteDatabaseQuery query, out DatabaseQueryResult result)
        {
            result = manager.QueryDatabase(query);
            ManualResetEvent done = new ManualResetEvent(false);
            Exception error = null;
            int lastPage = 0;
            result.OnQueryPageComplete += (r, page) => lastPage = page.PageIndex;
            result.OnQueryComplete += r => done.Set();
            result.OnErrorOccured += (r, file, e) => error = e;
            result.Start();
            Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)), "query did not complete");
            Assert.Null(error);

            List<string> found = new List<string>();
            for (int page = 1; page <= lastPage; page++)
                found.AddRange(result.GetPage(page).Records.Select(o => ((Message)o.Data).text));
            return found;
        }

        [Fact]
        public void KeywordQueryOverTwoDaysFindsExactlyTheMatchingRecordsPageByPage()
        {
            Write(Day1.AddHours(8), "fire on main street");
            Write(Day1.AddHours(9), "traffic stop");
            Write(Day1.AddHours(10), "fire alarm test");
            Write(Day1.AddHours(11), "fire hydrant open");
            Write(Day1.AddDays(1).AddHours(8), "fire truck returning");
            Write(Day1.AddDays(1).AddHours(9), "lunch break");
            Write(Day1.AddDays(2).AddHours(8), "fire drill outside the window");
            manager.FlushQueue();

            SQLiteDatabaseQuery query = new SQLiteDatabaseQuery(Day1, Day1.AddDays(2), false, false, new[] { "fire" }, null);
            query.Limit = 2;
            DatabaseQueryResult result;
            List<string> found = RunQuery(query, out result);

            Assert.Equal(4, result.RecordsFound);
            Assert.Equal(new[] { "fire on main street", "fire alarm test", "fire hydrant open", "fire truck returning" }, found);
        }

        [Fact]
        public void PagesOfTheNextDayFollowADayOfMoreThanAHundredPages()
        {
            // One record a page: the query keeps the first day's pages up to the 101st, then one in
            // ten, so its 103 pages end after the last one that it keeps.
            for (int i = 0; i < 103; i++)
                Write(Day1.AddMinutes(i), "day one " + i);
            Write(Day1.AddDays(1).AddHours(1), "day two 0");
            Write(Day1.AddDays(1).AddHours(2), "day two 1");
            manager.FlushQueue();

            SQLiteDatabaseQuery query = new SQLiteDatabaseQuery(Day1, Day1.AddDays(2), false, false, new string[0], null);
            query.Limit = 1;
            DatabaseQueryResult result;
            List<string> found = RunQuery(query, out result);

            // The second day's pages are numbered 104 and 105, after the first day's last one, and
            // the pages past the last kept one each hold their own record.
            Assert.Equal(Enumerable.Range(0, 103).Select(i => "day one " + i).Concat(new[] { "day two 0", "day two 1" }), found);
            // The page count that the texts' reload reads up to is the whole count.
            Assert.Equal(105, result.PageCount);
        }

        [Fact]
        public void RecordsOfOneMillisecondKeepTheirOrderAndTheQueryEnds()
        {
            // The day file's counter, which tells records of one millisecond apart, goes from seven
            // to eight digits among these four.
            Write(Day1, "warm up");
            manager.FlushQueue();
            typeof(SQLiteDBFile).GetField("uniqueDateTimeAppend", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager.GetDBFile(Day1), 9999998L);
            foreach (string text in new[] { "first", "second", "third", "fourth" })
                Write(Day1.AddHours(1), text);
            manager.FlushQueue();

            DatabaseQueryResult result;
            List<string> found = RunQuery(new SQLiteDatabaseQuery(Day1.AddMinutes(1), Day1.AddDays(1), false, false, new string[0], null), out result);

            Assert.Equal(new[] { "first", "second", "third", "fourth" }, found);
            // The query tells it has ended just after it raises its completion.
            Assert.True(FormThread.Until(() => !result.IsRunning(), TimeSpan.FromSeconds(10)));
        }
    }
}
