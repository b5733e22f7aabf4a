using FileLogLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace DBManagerLib
{
    /// <summary>
    /// This class asynchronously reindexes a database, checks for corruption and fixes the schema of the database.  This can be a very time consuming process
    /// </summary>
    public class DatabaseReindexFixResult
    {

        /// <summary>
        /// Walks the daily files in a date range, optionally repairing the notes table and
        /// reindexing each one.
        /// </summary>
        private DBManager manager;
        private SQLiteDatabaseQuery query;
        private Thread thread;
        bool cancelReindexFix, reindexFixComplete;
        bool _doReindex, _doNotesTableFix;

        /// <summary> 
        /// This event is executed when the reindex is completed. It returns a pointer to itself.
        /// </summary>
        public event ReindexFixComplete OnReindexFixComplete;

        /// <summary>
        /// This event is executed when one database file is re-indexed/schema validated. It returns the <see cref="FileInfo"/> of the checked <see cref="DBFileAccessor"/>.
        /// </summary>
        public event ReindexOneFileComplete OnOneFileComplete;

        /// <summary>
        /// This event is executed when an error occurs. It returns a pointer to itself.
        /// </summary>
        public event ReindexFixErrorOccurred OnReindexFixErrorOccurred;


        readonly object reindexCompleteLock = new object();

        /// <summary>
        /// Create a new query.
        /// </summary>
        /// <param name="manager"><see cref="DBManager"/> to run the query on.</param>
        /// <param name="query"><see cref="SQLiteDatabaseQuery"/> to be used for the pattern of the query.</param>
        public DatabaseReindexFixResult(DBManager manager, SQLiteDatabaseQuery query, bool doReindex, bool doNotesTableFix)
        {

            this._doReindex = doReindex;
            this._doNotesTableFix = doNotesTableFix;

            this.manager = manager;
            this.query = new SQLiteDatabaseQuery(query);
            this.thread = new Thread(new ThreadStart(ExecuteReindexFix));
            this.thread.IsBackground = true;
        }


        private bool _countComplete = false;
        private int _count = 0;
        public int Count
        {
            get
            {
                // _countComplete is never set, so each read walks the directories again.
                if (!_countComplete)
                {
                    IEnumerable<FileInfo> targetDirectories = DBDirectoryWalker.GetDirectories(manager.RootPath, query.StartTime, query.EndTime, query.Ordering);
                    _count = targetDirectories.Count();
                }
                return _count;
            }
        }


        /// <summary>
        /// Starts the query
        /// </summary>
        public void Start()
        {
            if ((this.thread.ThreadState & ThreadState.Unstarted) == ThreadState.Unstarted)
            {
                this.thread.Start();
            }
        }

        /// <summary>
        /// Whether or not the re-index is complete.
        /// </summary>
        /// <returns></returns>
        public bool IsRunning()
        {
            // Unlike DatabaseQueryResult.IsRunning, this returns true while the work is still
            // going on.
            return reindexFixComplete == false;
        }

        /// <summary>
        /// Cancels the re-index by 250ms then aborting the execution thread.
        /// </summary>
        public void CancelReindex()
        {
            this.cancelReindexFix = true;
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
                        FileLog.Error("DatabaseReindexReseult.CancelReindex(): Aborting DBManager query thread: " + e);
                    }
                }
            }
        }

        private void ExecuteReindexFix()
        {
            IEnumerable<FileInfo> targetDirectories = DBDirectoryWalker.GetDirectories(manager.RootPath, query.StartTime, query.EndTime, query.Ordering);
            foreach (FileInfo file in targetDirectories)
            {
                // A cancelled run still goes through the remaining files but skips the work, then
                // raises the completion event.
                if (!cancelReindexFix)
                {
                    try
                    {
                        // The notes table fix runs before the reindex, so the reindex covers any
                        // repaired layout.
                        if (_doNotesTableFix)
                        {
                            DBFileAccessor dba = manager.GetDBFile(file);
                            if (dba != null)
                            {
                               dba.FixNotesTable();
                            }
                        }
                        if (_doReindex)
                        {
                            manager.ReindexDBFile(file);
                        }
                        if (OnOneFileComplete != null)
                        {
                            OnOneFileComplete(file);
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        //Query Aborted
                        Thread.ResetAbort();
                    }
                    catch (Exception e)
                    {
                        System.Console.WriteLine("ERROR=" + e);
                        if (OnReindexFixErrorOccurred != null)
                        {
                            OnReindexFixErrorOccurred(this, file, e);
                        }
                    }
                }
            }
            lock (reindexCompleteLock)
            {
                //Execute Query Complete
                if (OnReindexFixComplete != null)
                {
                    OnReindexFixComplete(this);
                }
                this.reindexFixComplete = true;
            }
        }
    }
}
