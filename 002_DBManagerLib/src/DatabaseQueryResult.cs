using FileLogLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace DBManagerLib
{
    /// <summary>
    /// This class asynchronously runs a query, parsing through a set of <see cref="DatabaseFile"/>s for a given date range.
    /// For each file, the query is run table-by-table until the number of records retrieved exceeds what is specified in <see cref="SQLiteDatabaseQuery.Limit"/>. 
    /// The time required for this query to complete may vary from milliseconds to seconds based on the number of records required per file in the date range.
    /// </summary>
    public class DatabaseQueryResult
    {
        public const string EXTENSION = "db",
                            DB_NAME = "TurboVuiv2";

        private DBManager manager;
        private SQLiteDatabaseQuery query;
        private int totalRecordsFound;
        private int totalPagesCounted;
        /// <summary>
        /// Only queryCompleteLock gets an initializer here; PageLock is assigned in the
        /// constructor.
        /// </summary>
        readonly object PageLock, queryCompleteLock = new object();
        DatabasePageCollection pageCollection;
        private Thread thread;
        bool cancelQuery, queryComplete;

        /// <summary> 
        /// This event is executed when the query is completed. It returns a pointer to itself.
        /// </summary>
        public event QueryComplete OnQueryComplete;

        /// <summary>
        /// This event is executed when a page is completed. It returns a pointer to itself.
        /// </summary>
        public event QueryPageComplete OnQueryPageComplete;

        /// <summary>
        /// This event is executed when an error occurs. It returns a pointer to itself.
        /// </summary>
        public event ErrorOccurred OnErrorOccured;

        /// <summary>
        /// Create a new query.
        /// </summary>
        /// <param name="manager"><see cref="DBManager"/> to run the query on.</param>
        /// <param name="query"><see cref="SQLiteDatabaseQuery"/> to be used for the pattern of the query.</param>

        public DatabaseQueryResult(DBManager manager, SQLiteDatabaseQuery query)
        {
            this.manager = manager;
            this.query = new SQLiteDatabaseQuery(query);
            PageLock = new object();
            // The page collection gets its own copy, because ExecuteQuery keeps moving
            // this.query's window while counting pages.
            pageCollection = new DatabasePageCollection(this.manager, new SQLiteDatabaseQuery(this.query)); //Create a copy of the query for use in the page collection, so it can tell whether or not a page should be added or not
            cancelQuery = false;
            queryComplete = false;
            // The thread is a background thread, so it never keeps the process alive. It runs only
            // once Start is called.
            this.thread = new Thread(new ThreadStart(ExecuteQuery));
            this.thread.IsBackground = true;
        }

        class CreatePageSegment
        {
            public int currentPage;
            public CreatePageSegment(int currentPage)
            {
                this.currentPage = currentPage;
            }
        }


        /// <summary>
        /// Starts the query
        /// </summary>
        public void Start()
        {
            // Start does nothing once the thread has started, so repeat calls are harmless.
            if ((this.thread.ThreadState & ThreadState.Unstarted) == ThreadState.Unstarted)
            {
                this.thread.Start();
            }
        }

        /// <summary>
        /// The number of records found in this <see cref="DatabaseQueryResult"/>. 
        /// </summary>
        public int RecordsFound
        {
            get
            {
                return totalRecordsFound;
            }
        }

        /// <summary>
        /// Whether or not the query is still running.
        /// </summary>
        /// <returns></returns>
        public bool IsRunning()
        {
            return !queryComplete;
        }

        /// <summary>
        /// Counts one file page by page. Each count moves the query window past the records found,
        /// so the next count picks up where the last one ended.
        /// </summary>
        private void CreatePagesFromFile(DBFileAccessor dbFile, DateTime dayOfFile)
        {
            int totalRecords = (int)dbFile.Count;
            //Initial page count is found by looking at the end time, since we are sorting backwards
            int pageCount = totalPagesCounted;
            while (!cancelQuery)
            {
                DatabaseOffsetInfo info = dbFile.QueryDatabaseCount(query, manager);

                if (info.RecordsFound == 0)
                {
                    break;
                }

                totalRecordsFound += info.RecordsFound;
                pageCount++;
                totalPagesCounted = pageCount;

                //Add a new DatabasePage at the current info
                AddPageFromInfo(dayOfFile, pageCount, totalRecords, info);
                // A count below Limit means the file has no more matching records, so the loop
                // stops.
                if (info.RecordsFound != query.Limit)
                {
                    break;
                }

            }//search through current table

        }

        /// <summary>
        /// In ascending order the page starts at the current window start, and the window then
        /// moves to the newest record found. In descending order the page starts at the oldest
        /// record found, and the window end moves down to it.
        /// </summary>
        private void AddPageFromInfo(DateTime dayOfFile, int pageNumber, int totalRecords, DatabaseOffsetInfo info)
        {
            DatabasePage page = null;
            if (query.Ordering == OrderType.ASCENDING)
            {
                page = new DatabasePage(dayOfFile, pageNumber, query.StartTime, query.StartTimeAppend, totalRecords);
                query.SetSearchTime(info.MaxTimestampUTC.Value, info.MaxTimestampAppend, query.EndTime, query.EndTimeAppend);
            }
            else
            {
                page = new DatabasePage(dayOfFile, pageNumber, info.MinTimestampUTC.Value, info.MinTimestampAppend, totalRecords);
                // If the oldest record found is already before StartTime, the window shrinks to a
                // single point so the next count finds nothing.
                if (query.StartTime > info.MinTimestampUTC)
                {
                    query.SetSearchTime(query.StartTime, query.StartTimeAppend, query.StartTime, query.StartTimeAppend);
                }
                else
                {
                    query.SetSearchTime(query.StartTime, query.StartTimeAppend, info.MinTimestampUTC.Value, info.MinTimestampAppend);
                }
            }

            AddPage(page);
        }
        /// <summary>
        /// Whether or not the query has been cancelled. This is for informational purposes only. 'IsRunning()' should be use to determine if the query is running
        /// </summary>
        public bool IsCanceled
        {
            get
            {
                return cancelQuery;
            }
        }

        /// <summary>
        /// Cancels the query by 250ms then aborting the execution thread.
        /// </summary>
        public void CancelQuery()
        {
            // Setting the flag stops the counting loop between queries. The thread gets 250 ms to
            // finish before it is aborted.
            this.cancelQuery = true;
            if (this.thread.IsAlive)
            {
                this.thread.Join(250);
                if (this.thread.IsAlive)
                {
                    try
                    {
                        this.thread.Abort();
                    }
                    catch (Exception e)
                    {
                        FileLog.Error("DatabaseQueryReseult.CancelQuery(): Aborting DBManager query thread: " + e);
                    }
                }
            }
        }
        /// <summary>
        /// Walks the daily files in query order. A failure in one file is reported and the walk
        /// moves on to the next file. The completion event fires before queryComplete is set, and
        /// both happen under the lock.
        /// </summary>
        void ExecuteQuery()
        {

            IEnumerable<FileInfo> targetDirectories = DBDirectoryWalker.GetDirectories(manager.RootPath, query.StartTime, query.EndTime, query.Ordering);
            foreach (FileInfo file in targetDirectories)
            {
                DBFileAccessor targetFile = manager.GetDBFile(file);
                DateTime dayOfFile = DBManager.GetDateFromDayDir(file.Directory);
                
                if (targetFile.FileExists)
                {
                    try
                    {
                        CreatePagesFromFile(targetFile, dayOfFile);
                    }
                    catch (ThreadAbortException)
                    {
                        //Query Aborted
                    }
                    catch (Exception e)
                    {
                        System.Console.WriteLine("ERROR=" + e);
                        if (OnErrorOccured != null)
                        {
                            OnErrorOccured(this, targetFile, e);
                        }
                    }
                }
            }
            lock (queryCompleteLock)
            {
                //Execute Query Complete
                if (OnQueryComplete != null)
                {
                    OnQueryComplete(this);
                }
                this.queryComplete = true;
            }
        }

        /// <summary>
        /// Returns the number of pages counted so far in this query. Only some of them are cached, generally several pages apart. See <see cref="AddPage(DatabasePage)"/> for more details
        /// </summary>
        public int PageCount
        {
            get
            {
                lock (PageLock)
                {
                    return this.totalPagesCounted;
                }
            }
        }

        /// <summary>
        /// Add a pre-built <see cref="DatabasePage"/> to the list of cached pages
        /// </summary>
        /// <param name="page"></param>
        private void AddPage(DatabasePage page)
        {
            // Only the collection update is locked; the page event is raised outside the lock, on
            // the query thread.
            lock (PageLock)
            {
                pageCollection.AddPage(page);
            }

            if (OnQueryPageComplete != null)
            {
                OnQueryPageComplete(this, page);
            }
        }

        /// <summary>
        /// Retrieves a set of records from the database, and the date those records were from.
        /// </summary>
        /// <param name="pageIndex">The page index to search for</param>
        /// <param name="primaryKeyList">A list of Object IDs( typically the NID, but can be anything) used to eliminate certain records from querying</param>
        /// <returns>Returns a <see cref="DatabasePageInfo"/> object, containing records, the day those records were from, and the size of the page</returns>
        public DatabasePageInfo GetPage(int pageIndex, List<long> primaryKeyList)
        {
            lock (PageLock)
            {
                return pageCollection.GetPage(pageIndex, primaryKeyList);
            }
        }

        /// <summary>
        /// Retrieves a set of records from the database, and the date those records were from.
        /// </summary>
        /// <param name="pageIndex">The page index to search for</param>
        /// <returns>Returns a <see cref="DatabasePageInfo"/> object, containing records, the day those records were from, and the size of the page</returns>
        public DatabasePageInfo GetPage(int pageIndex)
        {
            lock (PageLock)
            {
                return pageCollection.GetPage(pageIndex, null);
            }
        }
    }
    
}
