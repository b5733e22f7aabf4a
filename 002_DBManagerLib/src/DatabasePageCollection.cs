using System;
using System.Collections.Generic;

namespace DBManagerLib
{
    /// <summary>
    /// A companion class to the <see cref="DatabaseQueryResult"/> class. This class handles saving <see cref="DatabasePage"/>s so they can be referenced calling class
    /// </summary>
    public class DatabasePageCollection
    {

        SQLiteDatabaseQuery query;
        DBManager manager;
        List<DatabasePage> pages;
        DateTime endTime;
        string endTimeAppend;

        /// <summary>
        /// The query is copied so that paging can move its time window without touching the
        /// caller's query. Its end is kept, so each search starts from the whole window again.
        /// </summary>
        public DatabasePageCollection(DBManager manager, SQLiteDatabaseQuery query)
        {
            this.query = new SQLiteDatabaseQuery(query);
            this.endTime = query.EndTime;
            this.endTimeAppend = query.EndTimeAppend;
            this.manager = manager;
            this.pages = new List<DatabasePage>();
        }


        public DatabasePageInfo GetPage(int pageIndex, List<long> primaryKeyList)
        {
            List<DBObject> records = new List<DBObject>();
            // Pages before the first cached page, or any page when the cache is empty, return an
            // empty result with DateTime.MinValue.
            if (pages.Count > 0 && pages[0].PageIndex <= pageIndex)
            {
                var closestPage = GetNearestCachedPage(pageIndex);
                var temp = closestPage;
                closestPage = SearchForPageFrom(closestPage, pageIndex);
                if (closestPage == null)
                {
                    // If the page hasn't been found, start at the beginning of the search
                    closestPage = SearchForPageFrom(temp, pageIndex);
                }
                if (closestPage == null)   // Still couldn't find anything...
                {
                    return new DatabasePageInfo(DateTime.MinValue, new List<DBObject>());
                }
                DateTime dayOfRecords = closestPage.FileTime.Date;
                DBFileAccessor dbFile = manager.GetDBFile(closestPage.FileTime);

                // Starts the window at the cached page start and keeps the original end, so the
                // page is read forward from its anchor.
                query.SetSearchTime(closestPage.DateStart, closestPage.DateStartAppend, query.EndTime, query.EndTimeAppend);

                // Keeps querying, moving the window past the last returned record, until a full
                // page is gathered or a query returns nothing.
                while (records.Count < query.Limit)
                {
                    query.CreateQueueryString(primaryKeyList, dbFile.CheckNotesTableExists());
                    List<DBObject> temporaryRecords = null;
                    try
                    {
                        temporaryRecords = dbFile.QueryDatabase(query, manager, primaryKeyList);
                    }
                    catch (Exception e)
                    {
                        string msg = "DatabasePageCollection.GetPage(): Error querying database. ";
                        System.Console.WriteLine(msg + e);
                        FileLogLib.FileLog.Error(msg + e);
                        return new DatabasePageInfo(DateTime.MinValue, new List<DBObject>());
                    }
                    if (temporaryRecords.Count == 0)
                    {
                        break;
                    }
                    records.AddRange(temporaryRecords);
                    // The window moves to the last record's timestamp. The suffix "99999999"
                    // (ascending) or "00000000" (descending) sets where within that timestamp the
                    // next query starts.
                    var newStartDate = DateTime.SpecifyKind(records[records.Count - 1].Timestamp, DateTimeKind.Utc); ;
                    if (query.Ordering == OrderType.ASCENDING)
                    {
                        query.SetSearchTime(newStartDate, "99999999", query.EndTime, query.EndTimeAppend);
                    }
                    else
                    {
                        query.SetSearchTime(query.StartTime, query.StartTimeAppend, newStartDate, "00000000");
                    }
                }
                // A query may overshoot, so the list is cut back to exactly Limit records.
                if (records.Count > query.Limit)
                {
                    records.RemoveRange((int)query.Limit, records.Count - (int)query.Limit);
                }
                return new DatabasePageInfo(dayOfRecords, records);
            }
            return new DatabasePageInfo(DateTime.MinValue, new List<DBObject>());
        }
        /// <summary>
        /// Walks forward day by day from a cached page, counting records until the target page
        /// index or the query end is reached. A page does not run on into the next day, as the
        /// query numbers them. It changes query.Limit and the search window, and leaves the window
        /// moved.
        /// </summary>
        DatabasePage SearchForPageFrom(DatabasePage targetPage, int targetPageIndex)
        {
            DatabasePage tempPage = targetPage;
            int foundEntriesSinceLastPage = 0;
            DateTime currentDay = tempPage.FileTime;

            DateTime dayOfCheckedRecords = DateTime.SpecifyKind(tempPage.DateStart, DateTimeKind.Utc);


            query.SetSearchTime(dayOfCheckedRecords, tempPage.DateStartAppend, endTime, endTimeAppend);
            var cachedLimit = query.Limit;
            // The cached page holds records of its day; a target page that the walk reaches is
            // counted once more below, to see whether its day holds any of it.
            while (currentDay < query.EndTime && (tempPage.PageIndex < targetPageIndex || (tempPage.PageIndex == targetPageIndex && tempPage != targetPage)))
            {
                DBFileAccessor dbFile = manager.GetDBFile(currentDay);
                // Limit is narrowed by what was already counted toward the current page, so each
                // count only fills the rest of it.
                query.Limit = cachedLimit - foundEntriesSinceLastPage;

                DatabaseOffsetInfo info = null;
                try
                {
                    info = dbFile.QueryDatabaseCount(query, manager);
                }
                catch (Exception)
                {
                    info = new DatabaseOffsetInfo(0, "", "");
                }

                // The target page is found once its day holds records of it; a page that starts
                // at the end of its day lies in the next day.
                if (tempPage.PageIndex == targetPageIndex && info.RecordsFound > 0)
                {
                    break;
                }

                foundEntriesSinceLastPage += info.RecordsFound;
                query.Limit -= info.RecordsFound;

                // A full page ends inside the current day, so the same day is searched again from
                // the newest record counted. Otherwise the day is used up and the walk goes on to
                // the next day, where the next page starts, or this one when the day had none of it.
                if (foundEntriesSinceLastPage == cachedLimit)
                {
                    tempPage = new DatabasePage(currentDay, tempPage.PageIndex + 1, info.MaxTimestampUTC.Value, info.MaxTimestampAppend, (int)dbFile.Count);
                    foundEntriesSinceLastPage = 0;
                    query.Limit = cachedLimit;
                    query.SetSearchTime(tempPage.DateStart, tempPage.DateStartAppend, query.EndTime, query.EndTimeAppend);
                }
                else
                {
                    tempPage = new DatabasePage(currentDay.AddDays(1), tempPage.PageIndex + (info.RecordsFound > 0 ? 1 : 0), query.StartTime, query.StartTimeAppend, (int)dbFile.Count);
                    currentDay = currentDay.AddDays(1);
                    foundEntriesSinceLastPage = 0;
                    query.Limit = cachedLimit;
                }
            }
            return tempPage;
        }

        /// <summary>
        /// Returns the last cached page whose index is at or below pageIndex. This relies on the
        /// pages list being in ascending index order, which AddPage keeps by only taking the next
        /// expected index.
        /// </summary>
        DatabasePage GetNearestCachedPage(int pageIndex)
        {
            DatabasePage result = null;
            // Find the nearest agreeable page
            foreach (DatabasePage page in pages)
            {
                if (page.PageIndex > pageIndex)
                {
                    return result;
                }
                result = page;
            }

            return result;

        }
        /// <summary>
        /// The cache spacing grows with its size: 1 up to index 100, then 10 up to 1000, 100 up to
        /// 10000, and so on.
        /// </summary>
        int GetPagesToSkip()
        {
            int lastIndex = GetLastIndex();
            int pagesToSkip = 1;
            for (int i = 100; i < lastIndex; i = i * 10)
            {
                pagesToSkip *= 10;
            }
            return pagesToSkip;
        }

        int GetLastIndex()
        {
            if (pages.Count > 0)
            {
                return pages[pages.Count - 1].PageIndex;
            }
            return 0;
        }

        bool ShouldAddPage(DatabasePage page)
        {
            int pagesToSkip = GetPagesToSkip();
            int lastIndex = GetLastIndex();

            // A page is cached only when its index is exactly the last index plus the current
            // spacing, so pages offered out of step are dropped.
            if (page.PageIndex == lastIndex + pagesToSkip)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This is the highest cached page index, not the number of cached pages.
        /// </summary>
        public int Count
        {
            get
            {
                return GetLastIndex();
            }
        }

        /// <summary>
        /// Add a <see cref="DatabasePage "/> to the collection. <see cref="DatabasePageCollection"/> only adds a <see cref="DatabasePage"/> 
        /// at a sparse rate, whenever pages * num_pages_for_query_limit is greater than the last page.
        /// </summary>
        /// <param name="page"></param>
        /// <returns>True if the <see cref="DatabasePage"/> was added to the collection</returns>
        public bool AddPage(DatabasePage page)
        {
            if (ShouldAddPage(page))
            {
                pages.Add(page);
                return true;
            }

            return false;
        }
    }
}
