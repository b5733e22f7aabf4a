/*
 * Keeps, for each directory, an SQLite table of the file names in that directory and their sizes
 * rounded up to 4 KB blocks, so the directory's total can be read with one sum query.
 * SynchronizeDatabase walks a tree and fills the directory_size.db inside each directory it
 * visits. Separately, a FileSystemWatcher feeds Created, Changed and Deleted events into a queue
 * keyed by path, and a two-second timer drains that queue into the database of each file's own
 * directory. Open connections are cached in an LRU of ten, keyed by directory path. QUEUE_LOCK
 * guards the queue and DB_LOCK guards the cache and every connection; FlushQueue takes QUEUE_LOCK
 * first, then DB_LOCK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

using System.IO;


using System.Diagnostics;
using FileLogLib;
using System.Data.SQLite;

namespace DBManagerLib
{
    public class DirectorySizeMonitor
    {
        /// <summary>
        /// Latest event seen for one full path; only the path and change type are kept, and the
        /// size is read later at flush time.
        /// </summary>
        private class FileUpdate
        {
            public FileUpdate(string path, WatcherChangeTypes type)
            {
                this.Path = path;
                this.ChangeType = type;
            }
            public string Path { get; set; }
            public WatcherChangeTypes ChangeType { get; set; }
        }

        /// <summary>
        /// Seconds between queue flushes; multiplied by 1000 when the timer is built.
        /// </summary>
        private const double DumpQueueSecs = 2;
        /// <summary>
        /// Each directory gets its own database file with this name, stored inside that directory,
        /// so rows hold bare file names and no paths.
        /// </summary>
        public const String DATABASE_NAME = "directory_size.db";
        public const string LOGFILE = "dirsize.debug";
        private const String TABLE_FILES = "FILES";

        private const string COL_FILE_NAME = "Name";
        private const string COL_FILE_SIZE = "Size";

        /// <summary>
        /// The watcher buffer starts at 8 KB and grows by 4 KB after each overflow error, up to the
        /// 16 KB maximum below.
        /// </summary>
        private const int DEFAULT_WATCHER_BUFF_SIZE = 8192;
        private const int MAX_WATCHER_BUFF_SIZE = 16384;

        private readonly object QUEUE_LOCK = new object();

        /// <summary>
        /// Guards LRU and every use of a connection taken from it.
        /// </summary>
        private readonly object DB_LOCK = new object();

        /// <summary>
        /// Changed by watcher_Error, but a new size is only applied when initFileWatcher builds the
        /// next watcher.
        /// </summary>
        private int watcherBufferSize;

        private string logPath;
        private SafeTimer FlushQueueTimer;
        /// <summary>
        /// Keyed by full path, so repeated events for one file collapse to the last one before a
        /// flush.
        /// </summary>
        private Dictionary<string, FileUpdate> queue;
        private FileSystemWatcher watcher;
        /// <summary>
        /// Capacity is ten. Adding an eleventh directory evicts the least recently used connection,
        /// and LRUCache disposes the evicted connection, which is why every use of a connection
        /// must stay under DB_LOCK.
        /// </summary>
        private LRUCache<string, SQLiteConnection> LRU;

        private string directoryPath;

        public DirectorySizeMonitor(DirectoryInfo dirInfo)
            : this(dirInfo.FullName)
        {

        }

        /// <summary>
        /// Starts the flush timer at once. No watcher exists yet; FlushQueue creates one the first
        /// time a tick finds the queue empty.
        /// </summary>
        public DirectorySizeMonitor(string directoryPath)
        {
            if (directoryPath == null)
                throw new ArgumentNullException("Cannot monitor null directory.");

            watcherBufferSize = DEFAULT_WATCHER_BUFF_SIZE;

            queue = new Dictionary<string, FileUpdate>();
            logPath = Path.Combine(directoryPath, LOGFILE);
            LRU = new LRUCache<string, SQLiteConnection>(10);
            this.directoryPath = directoryPath;
            FlushQueueTimer = new SafeTimer(DumpQueueSecs * 1000);
            FlushQueueTimer.Elapsed += new ElapsedEventHandler(FlushQueueTimer_Elapsed);
            FlushQueueTimer.Start();
        }

        /// <summary>
        /// With no flags, directories that already hold a database are skipped but still descended
        /// into, and only missing rows are inserted.
        /// </summary>
        public void SynchronizeDatabase()
        {
            SynchronizeDatabase(SynchronizeFlags.NONE, UpdateDBType.INSERT);
        }

        public void SynchronizeDatabase(SynchronizeFlags flags, UpdateDBType updateType)
        {
            SynchronizeDatabase(directoryPath, flags, updateType);
        }

        private void BeginTransaction(SQLiteConnection connection)
        {
            SQLiteCommand command = new SQLiteCommand("begin", connection);
            command.ExecuteNonQuery();
        }

        private void EndTransaction(SQLiteConnection connection)
        {
            SQLiteCommand command = new SQLiteCommand("end", connection);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Q is a stack, so directories are visited depth-first. Each visited directory gets its
        /// own database, filled inside one begin/end transaction. Errors from listing, file access
        /// or single statements are swallowed, so one bad file or directory does not stop the walk.
        /// </summary>
        public void SynchronizeDatabase(string dirToSynch, SynchronizeFlags flags, UpdateDBType udpateFlag)
        {
            bool doUpdates = (udpateFlag & UpdateDBType.UPDATE) == UpdateDBType.UPDATE;
            bool doInserts = (udpateFlag & UpdateDBType.INSERT) == UpdateDBType.INSERT;

            Stack<DirectoryInfo> Q = new Stack<DirectoryInfo>();
            DirectoryInfo info = new DirectoryInfo(dirToSynch);
            Q.Push(info);

            // With SYNCH_EXISTING, directories that already have a database are processed again;
            // without it they are left as they are.
            bool updateExisting = (flags & SynchronizeFlags.SYNCH_EXISTING) == SynchronizeFlags.SYNCH_EXISTING;
            // True when IGNORE_SUB_DIRS is not set; subfolders are only pushed when it is true.
            bool includeSubdirs = !((flags & SynchronizeFlags.IGNORE_SUB_DIRS) == SynchronizeFlags.IGNORE_SUB_DIRS);
            while (Q.Count > 0)
            {
                info = Q.Pop();

                FileInfo[] allFiles = null;
                DirectoryInfo[] directories = null;
                string path = null;
                bool dbExistsInDir = false;

                // If GetFiles throws, allFiles and directories stay null, so the directory is
                // skipped and nothing under it is pushed. If only GetDirectories throws, the files
                // are still processed but the subdirectories are not visited.
                try
                {
                    allFiles = info.GetFiles();
                    path = info.FullName;

                    if (includeSubdirs)
                    {
                        directories = info.GetDirectories();
                    }

                    dbExistsInDir = File.Exists(Path.Combine(path, DATABASE_NAME));
                }
                catch (Exception)
                {
                }


                if (directories != null)
                {
                    foreach (DirectoryInfo innerDir in directories)
                    {
                        Q.Push(innerDir);
                    }
                }

                // The lock covers the whole if statement that follows. It is taken once per
                // directory and not for the whole walk, so flushes can run between directories.
                lock (DB_LOCK)
                if (allFiles != null)
                {
                    // A directory is processed when it has no database yet, or when SYNCH_EXISTING
                    // asks for existing ones to be revisited.
                    if ((dbExistsInDir && updateExisting) || (dbExistsInDir == false))
                    {
                        // createIfDNE is true, so this always goes through the one-argument
                        // GetConnection, which opens the database and creates the table if it is
                        // missing.
                        SQLiteConnection c = GetConnection(path, true);

                        // Failing to begin transaction is not bad.
                        if (c != null)
                        {
                            try
                            {
                                // Wrapping all of the directory's statements in one transaction
                                // gives one commit instead of one per file. If begin fails, each
                                // statement still runs on its own.
                                BeginTransaction(c);
                            }
                            catch
                            {
                            }

                            foreach (FileInfo fileInfo in allFiles)
                            {
                                string name = null;
                                long length = 0;
                                try
                                {
                                    name = fileInfo.Name;
                                    // The name is read before the length, so a file whose length
                                    // cannot be read is still recorded, with size 0.
                                    length = GetFileLength(fileInfo.Length);
                                }
                                catch (Exception)
                                {
                                }

                                if (name != null)
                                {
                                    try
                                    {

                                        // Rows that already exist are rewritten only when the
                                        // UPDATE bit is set, and new rows are added only when the
                                        // INSERT bit is set; with neither bit set, nothing is
                                        // written.
                                        if (DBEntryExists(name, c))
                                        {
                                            if (doUpdates)
                                            {
                                                UpdateDBEntry(name, length, c);
                                            }
                                        }
                                        else
                                        {
                                            if (doInserts)
                                            {
                                                AddDBEntry(name, length, c);
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }

                            try
                            {
                                // Commits the directory's batch; a failure here is swallowed.
                                EndTransaction(c);
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }


        }

        public String DirectoryPath
        {
            get
            {
                return directoryPath;
            }
            set
            {
                directoryPath = value;
            }
        }

        /// <summary>
        /// Raising the size step by step: 8192 becomes 12288, then 16384, and it stays at 16384
        /// after that. The running watcher keeps its old buffer.
        /// </summary>
        private void watcher_Error(object sender, ErrorEventArgs e)
        {
            int newBuff, oldBuff;
            oldBuff = watcherBufferSize;
            newBuff = oldBuff + 4096;
            newBuff = Math.Min(newBuff, MAX_WATCHER_BUFF_SIZE);
            watcherBufferSize = newBuff;

            FileLog.Error(LOGFILE, "DirectorySizeMonitor.watcher_Error(): FileWatcher internal buffer overflow. Expanding internal buffer to " + newBuff + "b : " + e);
        }

        /// <summary>
        /// Stops flushing and drops the watcher. Events already queued stay in the queue until a
        /// flush runs with the timer disabled, or until a tick after Start.
        /// </summary>
        public void Stop()
        {
            FlushQueueTimer.Stop();
            if (watcher != null)
            {
                watcher.Dispose();
                watcher = null;
            }
        }

        /// <summary>
        /// Restarts only the timer; the watcher is rebuilt by the first later flush that finds the
        /// queue empty.
        /// </summary>
        public void Start()
        {
            FlushQueueTimer.Start();
        }

        /// <summary>
        /// Ignores a tick that arrives after Stop has disabled the timer.
        /// </summary>
        private void FlushQueueTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (FlushQueueTimer.Enabled)
                FlushQueue();
        }

        public long SizeOfDirectory(DirectoryInfo info)
        {
            return SizeOfDirectory(info.FullName);
        }


        /// <summary>
        /// Returns the sum of the stored, rounded sizes of the files recorded in that one
        /// directory's database; files in subdirectories live in their own databases and are not
        /// counted. Returns -1 for an empty or null path, for an empty table and on any error.
        /// </summary>
        public long SizeOfDirectory(string directoryPath)
        {
            if (directoryPath != null && directoryPath != "")
            {
                lock (DB_LOCK)
                try
                {
                    string path = Path.Combine(directoryPath, DATABASE_NAME);
                    // Opens the database and ensures the table exists through the one-argument
                    // overload. Cache access happens under DB_LOCK.
                    SQLiteConnection connection = GetConnection(directoryPath);

                    if (connection != null)
                    {
                        try
                        {
                            SQLiteCommand command = (SQLiteCommand)connection.CreateCommand();
                            string sql = "select sum(Size) from FILES;";
                            command.CommandText = sql;
                            // A null result is turned into -1. SUM over no rows gives DBNull,
                            // whose string is empty, so that case takes the -1 branch below. For
                            // example, files of 5000 and 100 bytes are stored as 8192 and 4096, so
                            // this returns 12288.
                            object o = command.ExecuteScalar() ?? -1;

                            if (o != null && string.IsNullOrEmpty(o.ToString()) == false)
                            {
                                return long.Parse(o.ToString());
                            }
                            else
                            {
                                FileLog.Debug(logPath, "DirectorySizeMonitor.SizeOfDirectory(): Size null or empty for '" + directoryPath);
                                return -1;
                            }
                        }
                        catch (SQLiteException)
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
                catch (Exception e)
                {
                    FileLog.Debug(logPath, "DirectorySizeMonitor.SizeOfDirectory(): Getting size of '" + directoryPath + "'. Exception:" + e);
                    return -1;
                }

            }
            else
            {
                FileLog.Debug(logPath, "DirectorySizeMonitor.SizeOfDirectory(): Path was null or empty. Path=" + directoryPath);
                return -1;
            }
        }

        /// <summary>
        /// When createIfDNE is true this is the same as calling the one-argument overload.
        /// </summary>
        private SQLiteConnection GetConnection(string fullDirPath, bool createIfDNE)
        {
            if (createIfDNE == false && File.Exists(fullDirPath) == false)
            {
                return null;
            }
            else
            {
                return GetConnection(fullDirPath);
            }
        }

        /// <summary>
        /// Returns a cached connection, refreshing its recency, or creates and caches a new one for
        /// that directory's database. A closed connection is opened and CreateDatabase is run on
        /// it. If either step fails, the connection is removed from the cache and null is returned,
        /// so callers must check for null.
        /// </summary>
        private SQLiteConnection GetConnection(string fullDirPath)
        {
            SQLiteConnection c = LRU[fullDirPath];

            if (c == null)
            {
                try
                {
                    string file = Path.Combine(fullDirPath, DATABASE_NAME);

                    string connectionString = "Data Source=" + file + "; version=3;";
                    c = new SQLiteConnection(connectionString);

                    // Cached before it is opened, so the failure path below must remove it. Adding
                    // it here may evict and dispose another directory's connection.
                    LRU[fullDirPath] = c;
                }
                catch (Exception e)
                {
                    FileLogLib.FileLog.Error("DirectorySizeMonitor.GetConnection(): Unable to create database object: " + e);
                    c = null;
                }
            }

            // Also reached for a cached connection that has since been closed, which runs
            // CreateDatabase again; IF NOT EXISTS makes that harmless.
            if (c != null && c.State == System.Data.ConnectionState.Closed)
            {
                bool closeConnection = false;
                try
                {
                    c.Open();
                }
                catch (Exception e)
                {
                    FileLogLib.FileLog.Error("DirectorySizeMonitor.GetConnection(): Unable to open database: " + e);
                    closeConnection = true;
                }

                if (closeConnection == false)
                {
                    try
                    {
                        CreateDatabase(c);
                    }
                    catch (Exception e)
                    {
                        FileLogLib.FileLog.Error("DirectorySizeMonitor.GetConnection(): Unable to create tables and columns: " + e);
                        closeConnection = true;
                    }
                }



                if (closeConnection)
                {
                    LRU.Remove(fullDirPath);
                    c.Dispose();
                    c = null;

                }
            }

            return c;
        }

        /// <summary>
        /// Both statements use IF NOT EXISTS, so running this on every open is idempotent. The
        /// index on Name serves the lookup, update and delete by name.
        /// </summary>
        private void CreateDatabase(SQLiteConnection connection)
        {
            SQLiteCommand command = (SQLiteCommand)connection.CreateCommand();

            string createTable = "CREATE TABLE IF NOT EXISTS FILES (Name STRING, Size BIGINT);";
            string createIndex = "CREATE INDEX IF NOT EXISTS 'Name.idx' ON FILES([Name]);";

            command.CommandText = createTable + " " + createIndex;

            DateTime start = DateTime.Now;
            command.ExecuteNonQuery();
            TimeSpan elapsed = DateTime.Now - start;
        }

        /// <summary>
        /// With the timer disabled, this drops the watcher and discards pending events. Otherwise
        /// it writes each queued event to the database of the file's directory, retrying once on a
        /// fresh connection after an SQLiteException. The queue is then cleared, and the watcher is
        /// rebuilt when the queue was empty.
        /// </summary>
        private void FlushQueue()
        {
            if (FlushQueueTimer.Enabled == false)
            {
                if (watcher != null)
                {
                    watcher.Dispose();
                    watcher = null;
                }
                lock (QUEUE_LOCK)
                {
                    queue.Clear();
                }
            }
            else
            {
                bool success = true;                    // Check to make sure all file updates occurred.
                lock (QUEUE_LOCK)
                {
                    // Decided before the updates run. An empty queue at a tick is also how the
                    // first watcher ever gets created.
                    bool reInitWatcher = queue.Keys.Count == 0;   // Re-Initialize the watcher since it is likely freezing up.
                    // DB_LOCK is taken inside QUEUE_LOCK. No other method takes them in the
                    // opposite order.
                    lock (DB_LOCK)
                    foreach (FileUpdate fileUpdate in queue.Values)
                    {
                        if (fileUpdate.Path != null)
                        {
                            // The file's own directory chooses the database, matching the layout
                            // SynchronizeDatabase builds.
                            string fileDir = Path.GetDirectoryName(fileUpdate.Path);

                            // Created and Changed events write the row; Deleted events remove it.
                            if (fileUpdate.ChangeType == WatcherChangeTypes.Created ||
                                fileUpdate.ChangeType == WatcherChangeTypes.Changed ||
                                fileUpdate.ChangeType == WatcherChangeTypes.Deleted)
                            {

                                SQLiteConnection connection = GetConnection(fileDir);
                                if (connection != null)
                                {
                                    try
                                    {
                                        // On an SQLiteException the connection is closed and
                                        // dropped from the cache (LRUCache.Remove disposes it as
                                        // well), then a new connection is made and the update is
                                        // tried once more.
                                        UpdateDatabase(connection, fileUpdate);
                                    }
                                    catch (SQLiteException)
                                    {
                                        // The first attempt failed, the connection may be bad.
                                        try
                                        {
                                            connection.Close();
                                            connection.Dispose();
                                            connection = null;

                                            LRU.Remove(fileDir);

                                            connection = GetConnection(fileDir);
                                            UpdateDatabase(connection, fileUpdate);
                                        }
                                        catch (SQLiteException)
                                        {
                                            // If it fails again, oh well.
                                            success = false;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (success == false)
                        FileLog.Error(LOGFILE, "Unable to log 1 or more file updates to database.");

                    // The queue is cleared even when updates failed, so failed events are dropped
                    // and not tried again on a later tick.
                    queue.Clear();

                    if (reInitWatcher)
                    {
                        initFileWatcher();
                    }
                }
            }
        }

        /// <summary>
        /// Rounds up to whole 4096-byte blocks: 5000 gives ceil(1.22) = 2, so 8192; 4096 stays
        /// 4096; 0 stays 0.
        /// </summary>
        private long GetFileLength(long length)
        {
            return (long)(Math.Ceiling(length / 4096d) * 4096d);
        }

        /// <summary>
        /// A delete removes the row by file name only. For other events the size is read from disk
        /// at flush time. If the file cannot be read, for example because it is already gone, name
        /// stays null and nothing is written.
        /// </summary>
        private void UpdateDatabase(SQLiteConnection c, FileUpdate update)
        {
            if (update.ChangeType == WatcherChangeTypes.Deleted)
            {
                RemoveDBEntry(Path.GetFileName(update.Path), c);
                return;
            }

            FileInfo file = new FileInfo(update.Path);
            long length = 0;
            string name = null;

            try
            {
                length = file.Length;
                length = GetFileLength(length);
                name = file.Name;
            }
            catch
            {
            }

            if (name != null)
            {
                if (DBEntryExists(name, c))
                {
                    UpdateDBEntry(name, length, c);
                }
                else
                {
                    AddDBEntry(name, length, c);
                }
            }
        }

        /// <summary>
        /// ExecuteScalar returns null when no row matches, so that case means the name is absent.
        /// </summary>
        private bool DBEntryExists(string filename, SQLiteConnection c)
        {
            string sql = "select [Name] from FILES where [Name] = @name LIMIT 1;";

            SQLiteCommand cmd = (SQLiteCommand)c.CreateCommand();

            cmd.CommandText = sql;
            cmd.Parameters.AddWithValue("@name", filename);

            bool value = cmd.ExecuteScalar() != null;

            return value;
        }

        /// <summary>
        /// Values follow the table's column order: Name, then Size.
        /// </summary>
        private void AddDBEntry(string filename, long length, SQLiteConnection c)
        {
            string sql = "INSERT INTO FILES VALUES(@name, @size);";

            SQLiteCommand cmd = (SQLiteCommand)c.CreateCommand();

            cmd.CommandText = sql;
            cmd.Parameters.AddWithValue("@name", filename);
            cmd.Parameters.AddWithValue("@size", length);

            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Deletes every row with that name in this directory's table.
        /// </summary>
        private void RemoveDBEntry(string filename, SQLiteConnection c)
        {
            string sql = "DELETE FROM FILES where [Name]=@name;";

            SQLiteCommand cmd = (SQLiteCommand)c.CreateCommand();

            cmd.CommandText = sql;
            cmd.Parameters.AddWithValue("@name", filename);

            cmd.ExecuteNonQuery();
        }

        private void UpdateDBEntry(string filename, long length, SQLiteConnection c)
        {
            string sql = "UPDATE FILES SET [Size]=@size where [Name]=@name;";

            SQLiteCommand cmd = (SQLiteCommand)c.CreateCommand();

            cmd.CommandText = sql;
            cmd.Parameters.AddWithValue("@size", length);
            cmd.Parameters.AddWithValue("@name", filename);

            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Disposes any existing watcher, then builds a new one over the whole tree with the
        /// current watcherBufferSize. If construction throws, watcher stays null and the next flush
        /// that finds the queue empty tries again.
        /// </summary>
        private void initFileWatcher()
        {
            if (watcher != null)
            {
                watcher.Dispose();
                watcher = null;
            }

            try
            {
                watcher = new FileSystemWatcher(directoryPath);
                watcher.NotifyFilter = NotifyFilters.Size;
                watcher.IncludeSubdirectories = true;
                watcher.EnableRaisingEvents = true;
                watcher.InternalBufferSize = watcherBufferSize;
            }
            catch
            {
            }

            if (watcher != null)
            {
                watcher.Error += new ErrorEventHandler(watcher_Error);
                watcher.Changed += new FileSystemEventHandler(watcher_Changed);
                watcher.Created += new FileSystemEventHandler(watcher_Created);
                watcher.Deleted += new FileSystemEventHandler(watcher_Deleted);
            }
        }

        void watcher_Deleted(object sender, FileSystemEventArgs e)
        {
            InsertFileUpdate(e);
        }

        void watcher_Created(object sender, FileSystemEventArgs e)
        {
            InsertFileUpdate(e);
        }

        void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            InsertFileUpdate(e);
        }

        /// <summary>
        /// The last event wins for each path. For example, Created followed by Deleted within one
        /// two-second window leaves only Deleted, so the row is removed and never added.
        /// </summary>
        private void InsertFileUpdate(FileSystemEventArgs e)
        {
            lock (QUEUE_LOCK)
            {
                FileUpdate update = new FileUpdate(e.FullPath, e.ChangeType);

                if (queue.ContainsKey(e.FullPath))
                {
                    queue.Remove(e.FullPath);
                }

                queue.Add(e.FullPath, update);
            }
        }
    }
}
