/*
 * Queues DBObject records in memory and writes them into per-day SQLite files under a root
 * directory laid out as year, month and day folders. The Insert overloads enqueue under queueLock.
 * A SafeTimer built with DEFAULT_CHECK_QUEUE_MS calls flushQueueTimer_Elapsed, which runs
 * FlushQueue once 300 records are waiting or 15 seconds have passed; Shutdown, Delete and callers
 * can also run it directly. FlushQueue holds the monitor on this instance, so flushes never
 * overlap. It writes each record into the file for its timestamp's day, commits per file and every
 * 1000 rows, and sends records from a failed batch to a bounded retry buffer that the next flush
 * drains first. File accessors come from a 10-entry LRU cache, and the cache closes an accessor
 * when it evicts it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Timer=System.Timers.Timer;
using System.Data.SQLite;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Threading;
using FileLogLib;

namespace DBManagerLib
{
    public class DBManager : IDisposable
    {
        /// <summary>
        /// Two file-name schemes. Lookups try them in the order of fileNameGenerators, and new
        /// files always take the name from the first entry, which is the version-3 scheme.
        /// </summary>
        public static readonly TurboVuiDBNameGeneraetor Version2NameScheme = new TurboVuiDBNameGeneraetor(2,"db");
        public static readonly TurboVuiDBNameGeneraetor Version3NameScheme = new TurboVuiDBNameGeneraetor(3,"sqlite");

        public const string LOG_FILE = "db.txt";


        /// <summary>
        /// Runs once before first use: it tries to preload the SQLite assembly from the working
        /// directory, then fixes the order in which the name schemes are probed.
        /// </summary>
        static DBManager()
        {
            // make sure we can see our dlls
        	try
        	{
        		// A failure to load is swallowed, so a missing file here is not an error and
        		// normal assembly resolution still applies.
        		Assembly.LoadFile(Path.Combine(Environment.CurrentDirectory, "System.Data.SQLite.dll"));
        	} catch(Exception)
        	{
        		
        	}
        	
            // Order matters: GetDBFileInfo and GetDBFile(DateTime) probe index 0 (version 3)
            // before version 2, and GetDBFileName always uses index 0.
            fileNameGenerators = new List<IDBFileNameGenerator>();
            fileNameGenerators.Add(Version3NameScheme );
            fileNameGenerators.Add(Version2NameScheme );
        }

        private static readonly List<IDBFileNameGenerator> fileNameGenerators;
        

        private bool isClosed = false;
       

        /// <summary>
        /// Number of inserts FlushQueue makes before it commits and opens a new transaction; the
        /// counter is not reset when the target file changes.
        /// </summary>
        private const int MAX_UNCOMMITED_TRANSACTIONS = 1000;

        /// <summary>
        /// Most records kept for retry; BufferForRetry drops the oldest ones past this count.
        /// </summary>
        private const int OFFLINE_BUFFER_SIZE = 200;


        /// <summary>
        /// Queue depth at which a timer tick logs a warning and flushes at once instead of waiting
        /// for DEFAULT_FLUSH_TIME_MS.
        /// </summary>
        private const int QUEUED_OBJECT_WARNING_SIZE = 300;

        private const int DEFAULT_CHECK_QUEUE_MS = 1000;

        private const int DEFAULT_FLUSH_TIME_MS = 15000;

        /// <summary>
        /// Reset only after a flush started by the timer, whether or not that flush threw; direct
        /// FlushQueue calls leave it unchanged.
        /// </summary>
        private DateTime LastFlushTime;

        private SafeTimer flushQueueTimer;

        /// <summary>
        /// Keyed by the full path of the database file. Eviction calls dbFileCache_OnKeyRemoved,
        /// which closes the accessor.
        /// </summary>
        private readonly LRUCache<string, DBFileAccessor> dbFileCache;

        /// <summary>
        /// Taken by the Insert overloads, by the timer's count read and by each dequeue in
        /// FlushQueue.
        /// </summary>
        private readonly object queueLock = new object();

        private readonly Queue<DBObject> queue;

        /// <summary>
        /// Records from failed transactions. The newest failure is at the front, and FlushQueue
        /// re-enqueues from the back so the oldest come first.
        /// </summary>
        private readonly LinkedList<DBObject> offlineBuffer;

        /// <summary>
        /// Fields registered through AddQueryableField; the set goes with every Insert call on an
        /// accessor.
        /// </summary>
        private HashSet<FieldInfo> queryableFields = new HashSet<FieldInfo>();

        private DBFileFactory factory;

        private string rootpath;

        /// <summary>
        /// Built the first time GetQueryableFieldNamesList runs and reused after that.
        /// </summary>
        private List<string> _queryableFieldsNameList;

        /// <param name="absPathToRoot">
        /// 
        /// Absolute path to the root of the database directory structure for insertion and queries.
        /// i.e.
        /// <code>
        /// C:\Program Files\MyDatabase\database
        /// </code>
        /// 
        /// This directory should have the structure:
        /// 	database
        ///		|--y2008
        ///		|------m09Sep
        ///		|----------d01
        ///		|----------d02
        ///		|------m10Oct
        ///		|--y2009
        /// etc
        /// 
        /// With the day directories having databases inside.
        /// 
        /// If null is specified, this directory will be the working directory of the application.
        /// </param>
        public DBManager(string absPathToRoot, DBFileFactory  factory)
        {
            // A null factory is rejected because every cache miss creates its accessor through it.
            if (factory == null)
            {
                throw new NullReferenceException("Database File Factory cannot be null.");
            }

            if (absPathToRoot == null)
            {
                absPathToRoot = "";
            }
            // At most 10 database files stay open at a time; the oldest-used one is closed when an
            // 11th is added.
            this.dbFileCache = new LRUCache<string, DBFileAccessor>(10);
            this.dbFileCache.OnKeyRemoved += new KeyRemoved<string, DBFileAccessor>(dbFileCache_OnKeyRemoved);

            // Preallocates room for one million queued records.
            this.queue = new Queue<DBObject>(1000 * 1000);
            this.offlineBuffer = new LinkedList<DBObject>();
            
            this.factory = factory;

            if (string.IsNullOrEmpty(absPathToRoot))
            {
                absPathToRoot = Environment.CurrentDirectory;
            }
            this.rootpath = absPathToRoot;

            String rootDrive = Path.GetPathRoot(rootpath);
           

            // The timer starts here, so flushes can begin as soon as the constructor returns.
            flushQueueTimer = new SafeTimer(DEFAULT_CHECK_QUEUE_MS);
            flushQueueTimer.Elapsed += new System.Timers.ElapsedEventHandler(flushQueueTimer_Elapsed);
            LastFlushTime = DateTime.Now;
            flushQueueTimer.Start();

          

            isClosed = false;
        }

        /// <summary>
        /// Expects a lambda such as x =&gt; x.Count. For a value-type field the body is a Convert
        /// node that wraps the member access, because the lambda returns object. A property instead
        /// of a field fails the cast to FieldInfo with InvalidCastException.
        /// </summary>
        public void AddQueryableField<T>(System.Linq.Expressions.Expression<Func<T, object>> action) where T : class
        {
            if (action.Body.NodeType == System.Linq.Expressions.ExpressionType.Convert)
            {
                FieldInfo finfo = (FieldInfo)((System.Linq.Expressions.MemberExpression)((System.Linq.Expressions.UnaryExpression)action.Body).Operand).Member;
                this.queryableFields.Add(finfo);
            }
            else if (action.Body.NodeType == System.Linq.Expressions.ExpressionType.MemberAccess)
            {
                FieldInfo finfo = (FieldInfo)((System.Linq.Expressions.MemberExpression)action.Body).Member;
                this.queryableFields.Add(finfo);
            }
            else
            {
                throw new Exception("Other expressions not Supported");
            }
        }

        /// <summary>
        /// LRU eviction callback: closes the file handle of the dropped entry.
        /// </summary>
        void dbFileCache_OnKeyRemoved(string entry, DBFileAccessor value)
        {
            value.Close();
        }

        /// <summary>
        /// Opens and closes, through SQLite, the database files that DBDirectoryWalker lists in
        /// ascending order, and stops at the first one that opens. After each failure n goes up,
        /// and the loop stops once n passes 10, so at most 11 files are tried. It throws only when
        /// files existed and none of them opened.
        /// </summary>
        public void TestDatabaseCanRead()
        {
            int n = 0;
            bool Success = false;
            List<string> failedFileList = new List<string>();

            foreach (FileInfo fi in DBDirectoryWalker.GetDirectories(this.rootpath, OrderType.ASCENDING))
            {
                string path = "<null>";
                try
                {
                    path = fi.FullName;
                    // The path is recorded before the attempt. The list is only reported when
                    // nothing succeeded, so every entry in it is a file that failed.
                    failedFileList.Add(path);
                    using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + path + "; version=3;"))
                    {
                        conn.Open();
                        conn.Close();
                        conn.Dispose();
                    }
                    Success = true;
                    break;
                }
                catch (Exception)
                {
                    FileLog.Error(DBManager.LOG_FILE, "DBManager.TestDatabaseCanRead: Can't open filestream for " + path);
                }

                n++;
                if (n > 10)
                    break;
                // overflow safety
            }

            // n stays 0 both when no file exists and when the first file opens, so neither case
            // throws.
            if (n != 0)
            {
                if (!Success)
                {
                    string moreInfoToo = "";
                    foreach (string f in failedFileList)
                    {
                        moreInfoToo += "\n\t" + f;
                    }
                    throw new DatabaseException("Unable to open a read-only stream to any of first 10 database files found under '" + this.rootpath + "'" + moreInfoToo);
                }
            }
        }

        /// <summary>
        /// Checks write access under RootPath: it creates and deletes a file, then creates and
        /// deletes a directory. Each step is wrapped so that any failure, including the inner
        /// checks, comes out as a DatabaseException with a generic message.
        /// </summary>
        public void TestDatabaseLocationValidity()
        {
            String testFile = Path.Combine(this.RootPath, "testfile.txt");
            String testDir = Path.Combine(this.RootPath, "testdir");
            try
            {
                FileStream fs = File.Create(testFile);
                if (fs != null)
                {
                    fs.Close();
                }
                if (!File.Exists(testFile))
                {
                    throw new Exception("File did not exist after creation.");
                }
            }
            catch
            {
                throw new DatabaseException("Unable to create file.");
            }

            try
            {
                File.Delete(testFile);
                if (File.Exists(testFile))
                {
                    throw new DatabaseException("Unable to delete file.");
                }
            }
            catch
            {
                throw new DatabaseException("Unable to delete file.");
            }

            try
            {
                Directory.CreateDirectory(testDir);
                if (!Directory.Exists(testDir))
                {
                    throw new DatabaseException("Direction didn't exist after creation.");
                }
            }
            catch
            {
                throw new DatabaseException("Unable to create directory.");
            }

            try
            {
                Directory.Delete(testDir, true);
                if (Directory.Exists(testDir))
                {
                    throw new DatabaseException("Directory existed after deletion.");
                }
            }
            catch (Exception)
            {
                throw new DatabaseException("Unable to delete directory.");
            }
        }

        public static void TestSQLite()
        {
            TestSQLite(5000);
        }

        /// <summary>
        /// Runs SQLiteTest in the user's ApplicationData folder with the given timeout in
        /// milliseconds; a false result becomes a DatabaseException.
        /// </summary>
        public static void TestSQLite(int msTimeout)
        {
            DateTime start = DateTime.Now;
            

            SQLiteTest test = new SQLiteTest();
            if (!test.ExecutePrimitiveTest(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), msTimeout))
            {
                throw new DatabaseException("SQLite test failed.");
            }
        }

        public static DiskSpeedStats MeasureDiskSpeed(string path, TimeSpan timeToRunTest)
        {
            IOSpeedMeasure measure = new IOSpeedMeasure();
            DiskSpeedStats ret = measure.MeasureStats(path, timeToRunTest);
            return ret;
        }

        /// <summary>
        /// Decides whether to flush on each tick. Example: 350 records queued after 2 s gives a
        /// warning and a flush; 10 records after 15 s gives a flush without a warning.
        /// </summary>
        private void flushQueueTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            TimeSpan timeSinceLastFlush = DateTime.Now - this.LastFlushTime;
            int count = 0;
            // The count is read under the lock; the flush itself takes the locks it needs.
            lock (this.queueLock)
            {
                count = queue.Count;
            }

            if (count >= QUEUED_OBJECT_WARNING_SIZE)
            {
                string msg = string.Format("{0} items queued for insertion to database within {1:0.00} seconds.", QUEUED_OBJECT_WARNING_SIZE, timeSinceLastFlush.TotalSeconds);
                FileLog.Warning(LOG_FILE, msg);
            }

            if (count >= QUEUED_OBJECT_WARNING_SIZE || timeSinceLastFlush.TotalMilliseconds >= DEFAULT_FLUSH_TIME_MS)
            {
                // Exceptions are logged and not rethrown, so the timer keeps running.
                try
                {
                    FlushQueue();
                }
                catch (Exception ex)
                {
                    FileLog.Warning(LOG_FILE, "Exception flushing queue: " + ex);
                }
                LastFlushTime = DateTime.Now;
            }
        }


        public string RootPath
        {
            get { return this.rootpath; }
            set { this.rootpath = value; }
        }

        /// <summary>
        /// Flushes pending records and empties the handle cache before it recursively deletes every
        /// year directory under the root.
        /// </summary>
        public void Delete()
        {
            this.FlushQueue();

            dbFileCache.ClearAllItems();

            foreach (DirectoryInfo fi in DBDirectoryWalker.GetYearDirectories(this.rootpath,OrderType.ASCENDING))
            {
                if (fi.Exists)
                {
                    fi.Delete(true);
                }
            }
        }

        /// <summary>
        /// Sets isClosed first, so Insert(IEnumerable) rejects new batches during the final flush;
        /// the single-record Insert overloads do not check the flag. Then it stops the timer.
        /// </summary>
        public void Shutdown()
        {
            this.isClosed = true;

            FlushQueue();
            try
            {
                flushQueueTimer.Stop();
            }
            catch (Exception e2)
            {
                FileLog.Error(LOG_FILE, "Error aborting database flushing thread: " + e2);
            }
        }

        /// <summary>
        /// Fails fast when the root directory is missing; the returned DatabaseQueryResult carries
        /// the query.
        /// </summary>
        public DatabaseQueryResult QueryDatabase(SQLiteDatabaseQuery query)
        {
            if (!Directory.Exists(this.RootPath))
            {
                throw new DatabaseUnavailableException("Unable to access database. Root path did not exist.");
            }

            return new DatabaseQueryResult(this, query);
        }
        /// <summary>
        /// Returns the first existing file for the date, trying the schemes in list order, or null
        /// when neither name exists.
        /// </summary>
        public static FileInfo GetDBFileInfo(string rootPath, DateTime time)
        {
            string path = "";
            for (int i = 0; i < fileNameGenerators.Count; i++)
            {
                IDBFileNameGenerator fileGenerator = fileNameGenerators[i];

                string dayDir = DBManager.GetDayDirectory(time, rootPath);
                string dbFileName = fileGenerator.GetDBNameFor(time);

                path = Path.Combine(dayDir, dbFileName);
                if (File.Exists(path))
                {
                    return new FileInfo(path);
                }
            }
            return null;
        }
        /// <summary>
        /// Probes the same names as GetDBFileInfo. When neither exists, path is left at the last
        /// scheme tried (the version-2 name), and an accessor for that path is still opened through
        /// the cache.
        /// </summary>
        public DBFileAccessor GetDBFile(DateTime time)
        {
            string path = "";
            for (int i = 0; i < fileNameGenerators.Count; i++)
            {
                IDBFileNameGenerator fileGenerator = fileNameGenerators[i];

                string dayDir = DBManager.GetDayDirectory(time, rootpath);
                string dbFileName = fileGenerator.GetDBNameFor(time);

                path = Path.Combine(dayDir, dbFileName);
                if (File.Exists(path))
                {
                    break;
                }
            }

            return this.GetDBFile(path, time.Date);
        }

        /// <summary>
        /// Gets the dbs file.
        /// </summary>
        /// <param name="dayFile">A file info from <see cref="DBDirectoryWalker"/></param>
        public DBFileAccessor GetDBFile(FileInfo dayFile)
        {
            string fullPath = dayFile.FullName;
            DBFileAccessor ret = dbFileCache[fullPath];
            if (ret == null)
            {
                DateTime date = DBManager.GetDateFromDayDir(dayFile.Directory);
                ret = factory.CreateDBFile(fullPath, date);

                dbFileCache[fullPath] = ret;
                
            }

            return ret;
        }

        /// <summary>
        /// Same cache-or-create step, keyed by path; the time of day is dropped from the date.
        /// </summary>
        private DBFileAccessor GetDBFile(string path, DateTime date)
        {
            DBFileAccessor ret = dbFileCache[path];
            if (ret == null)
            {
                ret = factory.CreateDBFile(path, date.Date);
                dbFileCache[path] = ret;
            }
            return ret;
        }

        public string GetDayDirectory(DateTime time)
        {
            return DBManager.GetDayDirectory(time, this.rootpath);
        }

        /// <summary>
        /// Example: 7 March 2009 under root R gives R\y2009\m03Mar\d07 with an English culture.
        /// </summary>
        public static string GetDayDirectory(DateTime time, string rootPath)
        {
            string yearDir = DBManager.GetYearDirectoryNameFor(time);
            string monthDir = DBManager.GetMonthDirectoryNameFor(time);
            string dayDir = DBManager.GetDayDirectoryNameFor(time);

            return Path.Combine(Path.Combine(Path.Combine(rootPath, yearDir), monthDir), dayDir);
        }

        public static string GetDayDirectoryNameFor(DateTime time)
        {
            return "d" + string.Format("{0:dd}", time);
            
        }

        public static string GetMonthDirectoryNameFor(DateTime time)
        {
            // Two-digit month plus the culture's abbreviated month name, e.g. m09Sep;
            // GetDateFromDayDir reads only the two digits back.
            return "m" + string.Format("{0:MM}", time) + string.Format("{0:MMM}", time);
        }

        public static string GetYearDirectoryNameFor(DateTime time)
        {
            return "y" + string.Format("{0:yyyy}", time);
        }


        public static string GetDBFileName(DateTime time)
        {
            return fileNameGenerators[0].GetDBNameFor(time);
        }

        /// <summary>
        /// Reverses GetDayDirectory: d07 gives 7, m03Mar gives 3 from characters 1 and 2, and y2009
        /// gives 2009. Names in another form throw FormatException, and impossible dates throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static DateTime GetDateFromDayDir(DirectoryInfo dayDir)
        {
            int day = int.Parse(dayDir.Name.Substring(1));
            DirectoryInfo monthDir = dayDir.Parent;
            int month = int.Parse(monthDir.Name.Substring(1,2));
            int year = int.Parse(monthDir.Parent.Name.Substring(1));
            DateTime date = new DateTime(year, month, day);
            return date;
        }

        private static string GetFileNameFromDayDir(DirectoryInfo dayDir)
        {
            string name = DBManager.GetDBFileName(DBManager.GetDateFromDayDir(dayDir));
            string ret = Path.Combine(dayDir.FullName, name);
            return ret;
        }

        /// <summary>
        /// True as soon as the walker yields one database file; any exception, such as a missing
        /// directory, counts as false.
        /// </summary>
        public static bool IsDatabaseRootDirectory(string dirpath)
        {
            try
            {
                foreach (FileInfo dat in DBDirectoryWalker.GetDirectories(dirpath,OrderType.ASCENDING))
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// New records always go to the first scheme's file name in the day directory, even when a
        /// version-2 file exists for that day.
        /// </summary>
        private string GetNewDBPath(DateTime time)
        {
            string yearDir = this.GetDayDirectory(time);
            string dbName = DBManager.GetDBFileName(time);

            string ret = Path.Combine(yearDir, dbName);

            return ret;
        }

        public void FlushQueue()
        {
            // not only are we trying to prevent insanely large buildups, we also want to prevent race conditions while flushing. because we're going to
            // close the stream for the file we're working on and open a new one everytime the file changes. If we're doing this while Insert() is trying to
            // insert to the same file we're gunna have an error.

            bool lockTaken = false;
            // Polls the instance monitor in 100 ms slices until it is acquired, so lockTaken is
            // always true after the loop. Concurrent flushes from the timer, Shutdown or Delete
            // run one after another; Insert does not use this monitor.
            while (!lockTaken)
            {
                lockTaken = Monitor.TryEnter(this, 100);
            }
            if (lockTaken)
            {
                // Failed records go to the back of the queue, behind records that arrived since
                // the last flush.
                lock (queueLock)
                {
                    while (this.offlineBuffer.Count > 0)
                    {
                        queue.Enqueue(offlineBuffer.Last.Value);
                        offlineBuffer.RemoveLast();
                    }
                }

                double totalTime = 0;
                double handleTime = 0;
                DBFileAccessor lastHandle = null;
                int transactionCounter = 0;
                DateTime start = DateTime.Now;
                // Records in the current uncommitted transaction, so that a failure can hand them
                // to BufferForRetry.
                List<DBObject> transactionObjects = new List<DBObject>();
                // The count is read without the lock, and the check inside the lock repeats it, so
                // a record lost to a race just leaves wrapper null. Records inserted during the
                // flush are written in the same pass.
                while (queue.Count > 0)
                {
                    DBObject wrapper = null;
                    lock (queueLock)
                    {
                        if (queue.Count > 0)
                        {
                            wrapper = queue.Dequeue();
                        }
                    }
                    if (wrapper != null)
                    {
                        transactionObjects.Add(wrapper);

                        string dbPath = this.GetNewDBPath(wrapper.Timestamp);
                        DBFileAccessor dbOut = this.dbFileCache[dbPath];

                        try
                        {


                            string dayDir = this.GetDayDirectory(wrapper.Timestamp);
                            if (!Directory.Exists(dayDir))
                            {
                                Directory.CreateDirectory(dayDir);
                            }



                            DateTime time3 = DateTime.Now;
                            // A cache miss creates the accessor and caches it, which can evict and
                            // close the least recently used file.
                            if (dbOut == null)
                            {
                                dbOut = factory.CreateDBFile(dbPath, wrapper.Timestamp.Date);
                                dbFileCache[dbPath] = dbOut;
                            }

                            handleTime += (DateTime.Now - time3).TotalSeconds;



                            // The first record opens a transaction. A failure to start one is only
                            // printed, and the insert is still tried.
                            if (lastHandle == null)
                            {
                                // start a transaction
                                lastHandle = dbOut;

                                try
                                {
                                    lastHandle.StartTransaction();

                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine(e);
                                }
                            }
                            else if (lastHandle != dbOut)
                            {
                                lastHandle.EndTransaction();
                                transactionObjects.Clear();
                                lastHandle = dbOut;
                                lastHandle.StartTransaction();
                            }

                            DateTime time = DateTime.Now;
                            // The row id from the insert is written back onto the record, which
                            // gives it a RowID. This changes its hash and equality and lets
                            // AddNote queue it again.
                            int id = dbOut.Insert(wrapper,this.queryableFields);
                            wrapper.RowID = id;

                            totalTime += (DateTime.Now - time).TotalSeconds;
                            transactionCounter++;
                            // After 1000 inserts the current transaction is committed and a new
                            // one is started on the same handle; the timing counters are printed
                            // and reset.
                            if (transactionCounter >= MAX_UNCOMMITED_TRANSACTIONS)
                            {
                                time = DateTime.Now;
                                lastHandle.EndTransaction();
                                transactionObjects.Clear();

                                lastHandle.StartTransaction();

                                double sinceStart = (DateTime.Now - start).TotalSeconds;
                                double elapsed = (DateTime.Now - time).TotalSeconds;

                                Console.WriteLine(string.Format("Insert={3:0.00}, \nTotal={0:0.00}, Commit={1:0.00}, getHandle={2:0.00}", sinceStart, elapsed, handleTime, totalTime));
                                Console.WriteLine("Remaining items: " + this.queue.Count.ToString());
                                totalTime = 0;
                                handleTime = 0;
                                transactionCounter = 0;
                                start = DateTime.Now;
                            }
                        }
                        catch (DatabaseException de)
                        {
                            FileLog.Error("Database Error: " + de.ToString());
                        }
                        catch (IOException ioe)
                        {
                            FileLog.Error("Database Error: " + ioe.ToString());
                        }
                        catch (Exception e)
                        {
                            FileLog.Error("Database Error: " + e.ToString());

                            lastHandle = null;
                            this.dbFileCache.Remove(dbPath);

                            if (dbOut != null)
                            {
                                dbOut.Dispose();
                                dbOut = null;
                            }

                            BufferForRetry(transactionObjects);
                        }
                    }
                }
                try
                {
                    // Commits the last partial batch. Errors here are logged and those rows are
                    // buffered for retry.
                    if (lastHandle != null)
                    {
                        // Commits the last partial batch; a failure here sends that batch to the
                        // retry buffer.
                        lastHandle.EndTransaction();

                    }
                }
                catch (Exception e)
                {
                    FileLog.Error("Database Error: " + e.ToString());
                    BufferForRetry(transactionObjects);
                }

                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Records go to the front of the buffer. Past 200 the tail is trimmed, and the tail holds
        /// the oldest failures. The list is emptied, so no record is buffered twice.
        /// </summary>
        private void BufferForRetry(List<DBObject> transactionObjects)
        {
            // Runs only from FlushQueue while it holds the instance monitor. Example: with 199
            // buffered and 3 failing records, the count reaches 200, then 201, which is trimmed,
            // then 201, which is trimmed again, ending at 200.
            foreach (DBObject wrapperVal in transactionObjects)
            {
                this.offlineBuffer.AddFirst(wrapperVal);
                if (this.offlineBuffer.Count > OFFLINE_BUFFER_SIZE)
                {
                    this.offlineBuffer.RemoveLast();
                }
            }
            transactionObjects.Clear();
        }


        /// <summary>
        /// The batch is enumerated while queueLock is held, so its records stay together in the
        /// queue with no other inserter's records between them, and the caller's enumerator runs
        /// under the lock.
        /// </summary>
        public void Insert(IEnumerable<DBObject> wrappers)
        {
            if (this.isClosed)
            {
                throw new DatabaseException("Database is closed.", null);
            }

            lock (queueLock)
            {
                IEnumerator<DBObject> enumer = wrappers.GetEnumerator();
                while (enumer.MoveNext())
                {
                    DBObject wrapper = enumer.Current;
                    queue.Enqueue(wrapper);
                }
            }
        }

        /// <summary>
        /// Does not check isClosed, so records queued after Shutdown wait for a later flush.
        /// </summary>
        public void Insert(DBObject wrapper)
        {
            lock (queueLock)
            {
                queue.Enqueue(wrapper);
            }
        }

        /// <summary>
        /// Requires a UTC timestamp and ties the wrapper to this manager so that AddNote can queue
        /// it again. The caller gets the wrapper back, and its RowID is set once a flush writes it.
        /// </summary>
        public DBObject Insert(DateTime timestamp, object obj)
        {
            if (timestamp.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException("DB timestamp was not UTC.");
            }
            DBObject wrapper = new DBObject(timestamp, obj, null, this);
            this.Insert(wrapper);
            return wrapper;
        }

        #region IDisposable Members

        /// <summary>
        /// Runs the final flush and stops the timer before the handle cache is emptied.
        /// </summary>
        public void Dispose()
        {
            Shutdown();
            dbFileCache.ClearAllItems();
        }

        #endregion


        /// <summary>
        /// ReindexDatabases and FixMissingNotesTables differ only in the two flags passed to
        /// DatabaseReindexFixResult.
        /// </summary>
        public DatabaseReindexFixResult ReindexDatabases(SQLiteDatabaseQuery reIndexQuery)
        {
            if (!Directory.Exists(this.RootPath))
            {
                throw new DatabaseUnavailableException("Unable to access database. Root path did not exist.");
            }
            return new DatabaseReindexFixResult(this, reIndexQuery, true,false);
        }

        public DatabaseReindexFixResult FixMissingNotesTables(SQLiteDatabaseQuery reIndexQuery)
        {
            if (!Directory.Exists(this.RootPath))
            {
                throw new DatabaseUnavailableException("Unable to access database. Root path did not exist.");
            }
            return new DatabaseReindexFixResult(this, reIndexQuery, false,true);
        }

        public void ReindexDBFile(FileInfo dayFile)
        {
            // Goes through the cache, so a file already open for writing is reused.
            DBFileAccessor db = this.GetDBFile(dayFile);
            if (db != null)
            {
                db.RepopulateFtsIndex(GetQueryableFieldNamesList());
            }
        }

        /// <summary>
        /// Builds names in the form DECLARINGTYPE.FIELD in upper case, e.g. field Count on class
        /// Sample gives SAMPLE.COUNT, which is a top-level DBManagerReflection path with the '.'
        /// separator, upper-cased.
        /// </summary>
        private List<string> GetQueryableFieldNamesList()
        {
            if (this._queryableFieldsNameList == null)
            {
                _queryableFieldsNameList = new List<string>();

                foreach (FieldInfo finfo in this.queryableFields)
                {
                    string fieldPath = finfo.DeclaringType.Name.ToUpper() + "." + finfo.Name.ToUpper();
                    _queryableFieldsNameList.Add(fieldPath);
                }
            }
            return _queryableFieldsNameList;
        }
    }

    /// <summary>
    /// Thrown by QueryDatabase, ReindexDatabases and FixMissingNotesTables when the root directory
    /// is missing.
    /// </summary>
    public class DatabaseUnavailableException : Exception
    {
        public DatabaseUnavailableException(string msg) : base(msg) { }
    }



}
