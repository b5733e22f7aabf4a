/*
 * Stores .NET objects as flattened rows in a single SQLite file and rebuilds them by reflection.
 * Insert turns an object's fields into columns of the Objects table, adding any missing columns
 * first. It writes the queryable values as one text into the FTS3 table FTSObjects and appends the
 * object's notes to the Notes table. QueryDatabase and QueryDatabaseCount run SQL built by a
 * SQLiteDatabaseQuery, binding its full-text text to @ftsQueryParam. QueryDatabase rebuilds each
 * object from columns named after its type and field path, merging repeated rows for one object
 * into a single DBObject with several notes. The one connection is opened lazily by ReadyDB, which
 * also creates the schema on first use, and most entry points call it before touching the file.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace DBManagerLib
{
    /// <summary>
    /// Owns one SQLiteConnection to one file, plus the day the file covers; that day replaces the
    /// date part of every TimeOfDay value read back.
    /// </summary>
    public class SQLiteDBFile : DBFileAccessor, IDisposable
    {
        /// <summary>
        /// Full-text table whose single column QueryData holds the queryable values of one object,
        /// plus its note texts, joined by FTS_DELINEATOR; its rowid is paired with
        /// Objects.AutoIncID.
        /// </summary>
        public const string FTS_TABLE_NAME = "FTSObjects";
        public const string FTS_QUERY_DATA = "QueryData";
        public const string CLASS_NAME = "ClassName";
        public const string TIME_OF_DAY = "TimeOfDay";
        public const string TIME_STAMP = "TimeStamp";

        /// <summary>
        /// Objects holds one row per stored object: the fixed columns created in CreateTables plus
        /// one column per flattened field, added on demand by InsertColumns.
        /// </summary>
        public const string OBJECTS_TABLE_NAME = "Objects";
        public const string OBJECTS_PRIMARYKEY = "AutoIncID";
        public const string OBJECTS_NUM_NOTES = "NumberNotes";

        /// <summary>
        /// Notes holds one row per note; its RowID column points at Objects.AutoIncID of the owning
        /// object.
        /// </summary>
        public const string DBNOTE_PRIMARYKEY = "AutoIncID";
        public const string DBNOTE_TABLE_NAME = "Notes";
        public const string DBNOTE_NOTE_NAME = "Note";
        public const string DBNOTE_ROWID = "RowID";


        /// <summary>
        /// Two spaces are appended after every value and note written into QueryData, so adjacent
        /// values end up as separate tokens for the FTS tokenizer.
        /// </summary>
        public const string FTS_DELINEATOR = "  ";
        /// <summary>
        /// A one-row derived table with the same four columns as Notes, filled with placeholder
        /// values (-1 ids, the current time, 'NONE'), so it can take the place of Notes in a query.
        /// </summary>
        public const string NotesTableReplacement = "(SELECT CAST('-1' AS INTEGER) AS AutoIncID, CAST('-1' AS INTEGER) AS RowID, datetime('now') AS [TimeStamp], 'NONE' AS Note)";

        /// <summary>
        /// Joins names into column paths. A top-level field becomes "DeclaringType.field", and a
        /// nested one extends its parent's path, as in "Outer.inner.x".
        /// </summary>
        string objectGraphSeparator;

        string filepath;
        DateTime dayOfFile;
        SQLiteConnection connection;
        /// <summary>
        /// Types read back through a DBObjectConverter from the column text; DateTime is registered
        /// in the constructor.
        /// </summary>
        Dictionary<Type, DBObjectConverter> conversionMap;
        Dictionary<string, ReflectNameInfo> columnHash;

        /// <summary>
        /// Counter whose 8-digit form is appended to every TimeStamp written by InsertData;
        /// incremented once per insert.
        /// </summary>
        long uniqueDateTimeAppend;

        /// <summary>
        /// Only stores the arguments and builds the connection string; nothing is opened until
        /// ReadyDB runs. A null or empty path throws ArgumentException.
        /// </summary>
        public SQLiteDBFile(string filepath, DateTime dayOfFile)
        {
            if(string.IsNullOrEmpty(filepath))
            {
                throw new ArgumentException("Filepath cannot be null or empty.");
            }

            this.filepath = filepath;
            this.dayOfFile = dayOfFile;

            connection = new SQLiteConnection("Data Source=" + filepath + "; version=3;");
            objectGraphSeparator = ".";
            columnHash = new Dictionary<string, ReflectNameInfo>();

            conversionMap = new Dictionary<Type, DBObjectConverter>();
            conversionMap.Add(typeof(DateTime), new DateTimeDBConverter());


            // max is 10,000,001, and Random.Next excludes its upper bound, so the counter starts
            // between 0 and 10,000,000 and fits the 8-digit padding in GetDateTimeAppend.
            int max = (int)Math.Pow(10, 7) + 1;
            Random rand = new Random();
            uniqueDateTimeAppend = rand.Next(0, max);           
        }

        /// <summary>
        /// The file path doubles as the identifier of this accessor.
        /// </summary>
        public string GetFileID()
        {
            return FilePath;
        }

        public string FilePath
        {
            get { return filepath; }
        }

        /// <summary>
        /// Errors from Close are only logged so that Dispose always goes on to dispose and null the
        /// connection. Afterwards the instance must not be used again, because ReadyDB dereferences
        /// the connection field.
        /// </summary>
        public void Dispose()
        {
            if (connection != null)
            {
                try
                {
                    connection.Close();
                }catch(Exception ex)
                {
                    Console.WriteLine("While disposing " + this.GetType().Name + " : " + ex);
                }
                connection.Dispose();
                connection = null;
            }
            filepath = null;
            conversionMap = null;
            columnHash = null;
            GC.SuppressFinalize(this);
        }

        ~SQLiteDBFile()
        {
        }

        /// <summary>
        /// ReadyDB runs first and opens the connection; SQLite creates a missing file on open when
        /// its directory exists. The result is true only if a row read from Objects succeeds. A
        /// SQLiteException yields false, while other exception types propagate to the caller.
        /// </summary>
        public bool ConnectionIsValid
        {
            get
            {
                try
                {
                    ReadyDB();

                    if (!File.Exists(filepath))
                    {
                        return false;
                    }

                    var testcommand = connection.CreateCommand();
                    testcommand.CommandText = "select * from Objects LIMIT 1;";
                    testcommand.ExecuteScalar();

                    return true;
                }
                catch (SQLiteException ex)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so registering a second converter for a type,
        /// including DateTime, throws ArgumentException.
        /// </summary>
        public void AddObjectConverter(Type type, DBObjectConverter convert)
        {
            conversionMap.Add(type, convert);
        }

        /// <summary>
        /// Looks only at columnHash, not at the table's actual columns as returned by
        /// GetColumnNames.
        /// </summary>
        public bool ColumnExists(string columnName)
        {
            return columnHash.ContainsKey(columnName);
        }
                
        public bool FileExists
        {
            get
            {
                return File.Exists(filepath);
            }
        }

        /// <summary>
        /// Opens the connection and builds the schema when the directory exists or the path has no
        /// directory part, where GetDirectoryName returns "". Any exception yields false; ReadyDB
        /// ignores the result, so a failure shows up only when a later command runs.
        /// </summary>
        private bool CreateDatabase()
        {

            string dir = Path.GetDirectoryName(filepath);
            bool success;
            if (Directory.Exists(dir) || dir == "")
            {
                try
                {
                    connection.Open();
                    CreateTables();
                    success = true;
                }
                catch (Exception ex)
                {
                    success = false;
                }
            }else
            {
                return false;
            }

            return success;
        }

        /// <summary>
        /// The whole schema is built only when FTSObjects is absent. A file that already has
        /// FTSObjects but lacks Notes is left unchanged here, and FixNotesTable covers that case.
        /// </summary>
        private void CreateTables()
        {
            bool ftsObjectsTableExists = false;
            var ftsObjectsTableExistscmd = connection.CreateCommand();
            ftsObjectsTableExistscmd.CommandText = "SELECT name FROM sqlite_master WHERE name='" + FTS_TABLE_NAME + "';";
            using (var reader = ftsObjectsTableExistscmd.ExecuteReader())
            {
                ftsObjectsTableExists = reader.HasRows;
                reader.Close();
            }

            if (!ftsObjectsTableExists)
            {
                //Create FTS table
                string str = string.Format("CREATE VIRTUAL TABLE {0} USING fts3({1});", FTS_TABLE_NAME, FTS_QUERY_DATA);
                var command = connection.CreateCommand();
                command.CommandText = str;
                command.ExecuteNonQuery();

                //Create Objects Table
                string objectstr = "CREATE TABLE IF NOT EXISTS Objects(AutoIncID INTEGER PRIMARY KEY REFERENCES FTSObjects([rowid]), TimeStamp STRING, TimeOfDay DATETIME, NumberNotes INT2, ClassName STRING);";
                var objectcmd = connection.CreateCommand();
                objectcmd.CommandText = objectstr;
                objectcmd.CommandType = System.Data.CommandType.Text;
                objectcmd.ExecuteNonQuery();

                //Create Objects indices
                string objectcmdstr = "CREATE INDEX IF NOT EXISTS 'Objects.TimeStamp.idx' ON Objects([TimeStamp]);";
                var objectcmdcmd = connection.CreateCommand();
                objectcmdcmd.CommandText = objectcmdstr;
                objectcmdcmd.ExecuteNonQuery();

                objectcmdstr = "CREATE INDEX IF NOT EXISTS 'Objects.TimeOfDay.idx' ON Objects([TimeOfDay]);";
                objectcmdcmd = connection.CreateCommand();
                objectcmdcmd.CommandText = objectcmdstr;
                objectcmdcmd.ExecuteNonQuery();

                objectcmdstr = "CREATE INDEX IF NOT EXISTS 'ClassName.idx' ON Objects([ClassName]);";
                objectcmdcmd = connection.CreateCommand();
                objectcmdcmd.CommandText = objectcmdstr;
                objectcmdcmd.ExecuteNonQuery();

                //Create Notes Table
                string notestr = string.Format("CREATE TABLE IF NOT EXISTS {0}(AutoIncID INTEGER PRIMARY KEY, RowID INTEGER references {1}(AutoIncID), {2} DATE, {3} STRING);",
                    DBNOTE_TABLE_NAME, OBJECTS_TABLE_NAME, TIME_STAMP, DBNOTE_NOTE_NAME);
                var notecmd = connection.CreateCommand();
                notecmd.CommandText = notestr;
                notecmd.CommandType = System.Data.CommandType.Text;
                notecmd.ExecuteNonQuery();

                //Create Note Indices
                string notestrcm = "CREATE INDEX IF NOT EXISTS 'RowID.idx' ON Notes([RowID]);";
                var notecmdcmd = connection.CreateCommand();
                notecmdcmd.CommandText = notestrcm;
                notecmdcmd.ExecuteNonQuery();

                notestrcm = "CREATE INDEX IF NOT EXISTS 'Notes.TimeStamp.idx' ON Notes([TimeStamp]);";
                notecmdcmd = connection.CreateCommand();
                notecmdcmd.CommandText = notestrcm;
                notecmdcmd.ExecuteNonQuery();

                notestrcm = "CREATE INDEX IF NOT EXISTS 'Note.idx' ON Notes([Note]);";
                notecmdcmd = connection.CreateCommand();
                notecmdcmd.CommandText = notestrcm;
                notecmdcmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Cached answer of CheckNotesTableExists; valid only while _checkedNotesTableExists is
        /// true.
        /// </summary>
        private bool _notesTableExists;
        private bool _checkedNotesTableExists = false;
        /// <summary>
        /// The cache is filled only when the file exists, so calls made before the file is created
        /// return false and check again next time. InsertNote clears the flag after FixNotesTable
        /// to force a fresh lookup.
        /// </summary>
        public bool CheckNotesTableExists()
        {
            if (!_checkedNotesTableExists)
            {
                if (FileExists)
                {
                    ReadyDB();
                    var ftsObjectsTableExistscmd = connection.CreateCommand();
                    ftsObjectsTableExistscmd.CommandText = "SELECT name FROM sqlite_master WHERE name='" + DBNOTE_TABLE_NAME + "';";
                    _notesTableExists = false;
                    using (var reader = ftsObjectsTableExistscmd.ExecuteReader())
                    {
                        _notesTableExists = reader.HasRows;
                        reader.Close();
                    }
                    _checkedNotesTableExists = true;
                }
            }

            return _notesTableExists;
        }

        /// <summary>
        /// Returns 0 without opening anything when the file is missing; otherwise it reads the
        /// single count(*) row by the column name SQLite gives the unaliased expression.
        /// </summary>
        public long Count
        {
            get
            {
                if (FileExists)
                {
                    ReadyDB();
                    string strCommand = "select count(*) from Objects";
                    var command = connection.CreateCommand();
                    command.CommandText = strCommand;

                    using (var reader = command.ExecuteReader())
                    {
                        int i = reader.GetOrdinal("count(*)");
                        reader.Read();
                        var val = reader.GetInt64(i);
                        reader.Close();

                        return val;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Each DROP runs in its own try block, so a table that is already gone does not stop the
        /// remaining drops.
        /// </summary>
        private void dropTable()
        {
            string notesclearstr = "drop table Objects;";
            string objectsclearstr = "drop table Notes;";
            string ftsclearstr = "drop table FTSObjects;";

            try
            {
                var command = connection.CreateCommand();
                command.CommandText = notesclearstr;
                command.ExecuteNonQuery();
            }catch(Exception ex)
            {
            }

            try
            {
                var command = connection.CreateCommand();
                command.CommandText = objectsclearstr;
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {

            }

            try
            {
                var command = connection.CreateCommand();
                command.CommandText = ftsclearstr;
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Returns null when the row carries no Note value or an empty one, so QueryDatabase
        /// attaches nothing for that row.
        /// </summary>
        private DBNote ParseNote(SQLiteDataReader reader)
        {
            DBNote note = null;
            object noteVal = getValue(reader, DBNOTE_NOTE_NAME);
            if (noteVal != null)
            {
                string noteTxt = noteVal.ToString();

                if (!noteTxt.Equals(""))
                {
                    // The note time is the Notes table's own TimeStamp. The Notes columns come last
                    // in the joined row, so it stands just before Note; the Objects TimeStamp of the
                    // same name comes first.
                    DateTime timestamp = DateTime.Parse(reader.GetValue(reader.GetOrdinal(DBNOTE_NOTE_NAME) - 1).ToString());
                    // Both ids are cast straight to long, so the joined row must carry RowID and
                    // AutoIncID as integers whenever Note is non-empty.
                    long rowid = (long)getValue(reader, DBNOTE_ROWID);
                    long uniqueid = (long)getValue(reader, OBJECTS_PRIMARYKEY);

                    note = new DBNote(timestamp, noteTxt);
                    note.RowID = rowid;
                    note.UniqueID = uniqueid;
                    return note;
                }

                return note;
            }

            return note;
        }

        /// <summary>
        /// Wraps the query's count form as a subquery and gets the newest TimeStamp, the oldest
        /// TimeStamp and the row count in one pass. A missing file gives a count of 0 with the
        /// current time as both bounds.
        /// </summary>
        public DatabaseOffsetInfo QueryDatabaseCount(SQLiteDatabaseQuery query, DBManager manager)
        {
            ReadyDB();
            if (!File.Exists(FilePath))
            {
                return new DatabaseOffsetInfo(0, DateTime.Now.ToString(), DateTime.Now.ToString());
            }

            long theCount = -1;
            string minTimeStr = "";
            string maxTimeStr = "";
            var command = connection.CreateCommand();
            string queryStr = query.CreateQueryCountString();
            string maxTimeStampColName = "max(" + TIME_STAMP + ")";
            string minTimeStampColName = "min(" + TIME_STAMP + ")";
            // The resulting SQL is "select max(TimeStamp), min(TimeStamp), count(*) from
            // (<query>)", so the inner query must expose a TimeStamp column. getValue later finds
            // the results under those same expression names.
            command.CommandText = "select " + maxTimeStampColName + ", " + minTimeStampColName + ", count(*) from (" + queryStr + ")";
            string ftsQueryString = query.GetFTSQueryParams();
            // Bound even when the inner query does not reference the parameter.
            command.Parameters.AddWithValue("@ftsQueryParam", ftsQueryString);

            SQLiteDataReader reader = null;
            try
            {
                reader = command.ExecuteReader();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception querying database: " + ex);
                Console.WriteLine(queryStr);
                throw ex;
            }

            if (reader != null)
            {
                if (reader.Read())
                {
                    object maxTimeVal = getValue(reader, maxTimeStampColName);
                    object minTimeVal = getValue(reader, minTimeStampColName);
                    theCount = (long)getValue(reader, "count(*)");
                    // With no matching rows, max and min are NULL, so both bounds are reported as
                    // empty strings.
                    if (theCount == 0)
                    {
                        minTimeStr = "";
                        maxTimeStr = "";
                    }
                    else
                    {
                        minTimeStr = minTimeVal != null ? minTimeVal.ToString() : "";
                        maxTimeStr = maxTimeVal != null ? maxTimeVal.ToString() : "";
                    }
                }
                reader.Close();
            }

            // The count is narrowed to int; it stays -1 if the reader returned no row. The
            // constructor receives the maximum before the minimum.
            return new DatabaseOffsetInfo((int)theCount, maxTimeStr, minTimeStr);
        }

        /// <summary>
        /// A row appears once per object-note pair, so one object can arrive on several rows. The
        /// first row for an id builds the object, and later rows only contribute their note.
        /// primaryKeyList and the Notes-table flag are passed to the query builder.
        /// </summary>
        public List<DBObject> QueryDatabase(SQLiteDatabaseQuery dbQuery, DBManager manager, List<long> primaryKeyList)
        {
            ReadyDB();
            if (!File.Exists(FilePath))
            {
                return new List<DBObject>();
            }

            var command = connection.CreateCommand();
            string queryStr = dbQuery.CreateQueueryString(primaryKeyList, CheckNotesTableExists());
            command.CommandText = queryStr;
            command.Parameters.AddWithValue("@ftsQueryParam", dbQuery.GetFTSQueryParams());

            List<DBObject> list = new List<DBObject>();
            // Keyed by a DBObject built from the id alone; a repeat id is found through DBObject
            // equality, and list.IndexOf relies on the same equality to reach the instance built
            // earlier.
            Dictionary<DBObject, DBObject> hashcheck = new Dictionary<DBObject, DBObject>();

            SQLiteDataReader reader = null;
            try
            {
                reader = command.ExecuteReader();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception querying database: " + ex);
                Console.WriteLine(queryStr);
                throw ex;
            }

            if (reader != null)
            {
                long maxPrimaryKey = long.MinValue;
                while (reader.Read())
                {
                    int fullClassOrdinal = reader.GetOrdinal(CLASS_NAME);
                    string classQualifiedName = reader.GetString(fullClassOrdinal);                                        

                    // Parsed before the duplicate check so that every row, first or repeated, can
                    // contribute its note.
                    DBNote note = ParseNote(reader);
                    DBObject wrapper = null;
                    if (classQualifiedName != null)
                    {
                        long uniqueID = long.Parse(getValue(reader, OBJECTS_PRIMARYKEY).ToString());
                        maxPrimaryKey = Math.Max(maxPrimaryKey, uniqueID);
                        wrapper = new DBObject(uniqueID);
                        if (!hashcheck.ContainsKey(wrapper))
                        {
                            hashcheck.Add(wrapper, wrapper);
                            object objRead = UnmarshallObject(reader, classQualifiedName);

                            // Only the time of day from the stored TimeOfDay is kept and placed on
                            // dayOfFile's date. For example, a stored 14:03:07.250 becomes
                            // dayOfFile's date at 00:00 plus 14:03:07.250.
                            DateTime origtime = (DateTime)getValue(reader, TIME_OF_DAY);                            
                            TimeSpan dayTimeSpan = origtime - origtime.Date;
                            origtime = dayOfFile.Date.Add(dayTimeSpan);              

                            wrapper = new DBObject(origtime, objRead, uniqueID, manager);

                            list.Add(wrapper);                            
                        }
                        else
                        {
                            int idx = list.IndexOf(wrapper);
                            wrapper = list[idx];
                        }

                        if(note != null && wrapper != null)
                        {
                            wrapper.AddNote(note, false);
                        }
                    }                    
                }

                reader.Close();
            }

            return list;
        }
        /// <summary>
        /// The name is the AssemblyQualifiedName stored by Insert. If Type.GetType cannot resolve
        /// it, the NullReferenceException names the type. The type needs a parameterless
        /// constructor for Activator.CreateInstance.
        /// </summary>
        private object UnmarshallObject(SQLiteDataReader reader, string assembyQualifiedName)
        {
            Type tipe = Type.GetType(assembyQualifiedName);
            if (tipe == null)
            {
                throw new NullReferenceException("Did not recognize '" + assembyQualifiedName + "', may be missing reference.");
            }


            object objRead = Activator.CreateInstance(tipe);

            try
            {
                // At level 0 the path argument is not used for column names; each field is looked
                // up as its declaring type's short Name plus the field name. Fields inherited from
                // a base class are therefore read from "BaseName.field" columns.
                RecursiveUnmarshallObject(0, reader, tipe.FullName, objRead);
            }catch(Exception ex)
            {
                throw ex;
            }

            return objRead;
        }

        /// <summary>
        /// Fills every instance field, public or not, that reflection returns for the runtime type;
        /// GetFields does not return private fields declared in base classes. Each field is handled
        /// in one of four ways: primitive or string, enum, a type with a registered converter, or
        /// any other type, which is created and filled recursively.
        /// </summary>
        private void RecursiveUnmarshallObject(int level, SQLiteDataReader reader, string path, object obj)
        {
            Type recursiveType = obj.GetType();
            FieldInfo[] objfields = recursiveType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (FieldInfo fieldInfo in objfields)
            {
                // Only primitives and strings take this branch, so a converter registered for such
                // a type is applied here before the built-in conversions.
                if (fieldInfo.FieldType.IsPrimitive || fieldInfo.FieldType == typeof(string))
                {
                    string queryPath = "";
                    if (level == 0)
                    {
                        queryPath = fieldInfo.DeclaringType.Name + objectGraphSeparator + fieldInfo.Name;
                    }
                    else
                    {
                        queryPath = path + objectGraphSeparator + fieldInfo.Name;
                    }

                    object val = getValue(reader, queryPath);
                    // A char whose column is NULL, empty or unreadable gets "\0", so the char
                    // branch below always has a first character to take.
                    if (fieldInfo.FieldType == typeof(char) && string.IsNullOrEmpty(val is DBNull ? null : val?.ToString()))
                    {
                        val = "\0";
                    }

                    // val is null when the column is missing or could not be read, and the field
                    // then keeps the value the constructor gave it.
                    if (val != null)
                    {
                        if (conversionMap.ContainsKey(fieldInfo.FieldType))
                        {
                            if (val.GetType() != typeof(DBNull))
                            {
                                object unmarshalledObj = conversionMap[fieldInfo.FieldType].Unserialize(val.ToString());
                                fieldInfo.SetValue(obj, unmarshalledObj);
                            }
                        }
                        else if (fieldInfo.FieldType == typeof(bool))
                        {
                            if (val.GetType() != typeof(DBNull))
                            {
                                // Any value other than the string "0" sets true.
                                fieldInfo.SetValue(obj, ((string)val == "0") ? false : true);
                            }
                        }
                        else if (fieldInfo.FieldType == typeof(float))
                        {
                            if (val.GetType() != typeof(DBNull))
                            {
                                fieldInfo.SetValue(obj, Convert.ToSingle(val));
                            }
                        }
                        else if (fieldInfo.FieldType == typeof(sbyte))
                        {
                            // Integer columns arrive as long. The integer branches take the
                            // low-order bytes of its BitConverter form, which come first on
                            // little-endian hardware, and map NULL to 0. For example, a stored -56
                            // yields byte 0xC8, which reads back as sbyte -56.
                            var valType = val.GetType();
                            long longVal = 0;
                            if (valType != typeof(DBNull))
                            {
                                longVal = (long)val;
                            }
                            var bytes = BitConverter.GetBytes(longVal);
                            sbyte[] sbyteArray = new sbyte[1];
                            Buffer.BlockCopy(bytes, 0, sbyteArray, 0, 1);
                            sbyte sbyteVal = sbyteArray[0];
                            fieldInfo.SetValue(obj, sbyteVal);
                        }
                        else if (fieldInfo.FieldType == typeof(byte))
                        {
                            var valType = val.GetType();
                            long longVal = 0;
                            if (valType != typeof(DBNull))
                            {
                                longVal = (long)val;
                            }
                            var bytes = BitConverter.GetBytes(longVal);
                            byte byteVal = bytes[0];
                            fieldInfo.SetValue(obj, byteVal);
                        }
                        else if (fieldInfo.FieldType == typeof(short))
                        {
                            var valType = val.GetType();
                            long longVal = 0;
                            if (valType != typeof(DBNull))
                            {
                                longVal = (long)val;
                            }
                            var bytes = BitConverter.GetBytes(longVal);
                            // ToInt16 keeps the low two bytes. A stored -2 gives bytes FE FF,
                            // which read back as -2.
                            var shortVal = BitConverter.ToInt16(bytes, 0);
                            fieldInfo.SetValue(obj, shortVal);
                        }
                        else if (fieldInfo.FieldType == typeof(ushort))
                        {
                            long longVal = 0;
                            if (val.GetType() != typeof(DBNull))
                            {
                                longVal = (long)val;
                            }
                            var bytes = BitConverter.GetBytes(longVal);
                            var ushortVal = BitConverter.ToUInt16(bytes, 0);
                            fieldInfo.SetValue(obj, ushortVal);
                        }
                        else if (fieldInfo.FieldType == typeof(int))
                        {
                            var valType = val.GetType();
                            long longVal = 0;
                            if (valType != typeof(DBNull))
                            {
                                longVal = (long)val;
                            }
                            var bytes = BitConverter.GetBytes(longVal);
                            // A long that fits in 32 bits keeps its value, so a stored -1 reads
                            // back as -1.
                            var intVal = BitConverter.ToInt32(bytes, 0);
                            fieldInfo.SetValue(obj, intVal);
                        }
                        else if (fieldInfo.FieldType == typeof(uint))
                        {
                            long longVal = 0;
                            if (val.GetType() != typeof(DBNull))
                            {
                                longVal = (long)val;
                            }
                            var bytes = BitConverter.GetBytes(longVal);
                            var uintVal = BitConverter.ToUInt32(bytes, 0);
                            fieldInfo.SetValue(obj, uintVal);
                        }
                        else if (fieldInfo.FieldType == typeof(ulong))
                        {
                            var valType = val.GetType();
                            long longVal = 0;
                            if (valType != typeof(DBNull))
                            {
                                longVal = (long)val;
                            }
                            // Reverses the ulong-to-long reinterpretation done in InsertData: a
                            // stored -1 has all bytes FF and reads back as ulong.MaxValue.
                            var bytes = BitConverter.GetBytes(longVal);
                            var ulongVal = BitConverter.ToUInt64(bytes, 0);
                            fieldInfo.SetValue(obj, ulongVal);
                        }
                        else if (fieldInfo.FieldType == typeof(char))
                        {
                            string strVal = "";
                            if (val.GetType() != typeof(DBNull))
                            {
                                strVal = val != null ? val.ToString() : "";
                            }
                            // Takes the first character of the stored text; an empty column was
                            // already turned into "\0" above.
                            char charVal = strVal[0];
                            fieldInfo.SetValue(obj, charVal);
                        }
                        else
                        {
                            // Remaining primitive and string fields are assigned the provider's
                            // value unchanged, with DBNull mapped to null.
                            var valType = val.GetType();
                            if (valType == typeof(DBNull))
                            {
                                val = null;
                            }
                            fieldInfo.SetValue(obj, val);
                        }
                    }
                }
                else if (fieldInfo.FieldType.IsEnum)
                {
                    string queryPath = "";
                    if (level == 0)
                    {
                        queryPath = fieldInfo.DeclaringType.Name + objectGraphSeparator + fieldInfo.Name;
                    }
                    else
                    {
                        queryPath = path + objectGraphSeparator + fieldInfo.Name;
                    }

                    // Enums are stored by name in InsertData and parsed here ignoring case; an
                    // empty or missing value is passed to SetValue as null.
                    string val = getValue(reader, queryPath)?.ToString() ?? "";

                    object enumVal = null;
                    if (!string.IsNullOrEmpty(val))
                    {
                        enumVal = Enum.Parse(fieldInfo.FieldType, val, true);
                    }

                    fieldInfo.SetValue(obj, enumVal);
                }
                else if (conversionMap.ContainsKey(fieldInfo.FieldType))
                {
                    string queryPath = "";
                    if (level == 0)
                    {
                        queryPath = fieldInfo.DeclaringType.Name + objectGraphSeparator + fieldInfo.Name;
                    }
                    else
                    {
                        queryPath = path + objectGraphSeparator + fieldInfo.Name;
                    }

                    object val = getValue(reader, queryPath);
                    // The registered converter rebuilds the value from the column's text form.
                    object unmarshalledObj = conversionMap[fieldInfo.FieldType].Unserialize(val.ToString());
                    fieldInfo.SetValue(obj, unmarshalledObj);
                }
                else
                {
                    string queryPath = "";
                    if (level == 0)
                    {
                        queryPath = fieldInfo.DeclaringType.Name + objectGraphSeparator + fieldInfo.Name;
                    }
                    else
                    {
                        queryPath = path + objectGraphSeparator + fieldInfo.Name;
                    }

                    // Any other field type is created with its parameterless constructor and
                    // filled from columns under this field's path, so "Outer.inner" leads to
                    // columns like "Outer.inner.x".
                    object newobj = Activator.CreateInstance(fieldInfo.FieldType);
                    RecursiveUnmarshallObject(level + 1, reader, queryPath, newobj);
                    fieldInfo.SetValue(obj, newobj);
                }
            }
        }

        /// <summary>
        /// A NULL column comes back as DBNull, whose ToString is empty, so the result is never
        /// null.
        /// </summary>
        private string GetStringValue(SQLiteDataReader reader, string fieldName)
        {
            int i = reader.GetOrdinal(fieldName);
            string str = reader.GetValue(i)?.ToString() ?? "";
            return str;
        }

        /// <summary>
        /// Any failure to read the value is swallowed and yields null, as does an ordinal of -1.
        /// Callers treat null as "leave the field unchanged".
        /// </summary>
        private object getValue(SQLiteDataReader reader, string fieldName)
        {
            int ordinal = reader.GetOrdinal(fieldName);
            object val = null;
            if (ordinal > -1)
            {
                try
                {
                    val = reader.GetValue(ordinal);
                }
                catch (Exception ex)
                {
                
                }
            }

            return val;
        }

        private string getStringField(SQLiteDataReader reader, string fieldName)
        {
            string val = getValue(reader, fieldName)?.ToString() ?? "";
            return val;
        }

        private List<ReflectNameInfo> GetColumnNames()
        {
            var namesAndType = new List<ReflectNameInfo>();
            if (FileExists)
            {
                ReadyDB();

                string strCommand = "pragma table_info(Objects);";
                var command = connection.CreateCommand();
                command.CommandText = strCommand;
                SQLiteDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    int nameIndex = reader.GetOrdinal("name");
                    int typeIndex = reader.GetOrdinal("type");
                    string typeStr = reader.GetString(typeIndex);
                    string nameStr = reader.GetString(nameIndex);
                    namesAndType.Add(new ReflectNameInfo(nameStr, typeStr));
                }
                reader.Close();
            }

            return namesAndType;
        }

        /// <summary>
        /// Compares each wanted column against the existing ones with ReflectNameInfo.Equals and
        /// adds only those not found. Queryable columns also get an index. Any failure is rethrown
        /// wrapped, with the SQLite error as the inner exception.
        /// </summary>
        private void InsertColumns(List<ReflectNameInfo> fieldNames)
        {
            ReadyDB();
            string baseStr = "ALTER TABLE Objects ADD ";
            List<ReflectNameInfo> columnTable = GetColumnNames();

            foreach (var newEntry in fieldNames)
            {
                bool found = false;
                foreach (var existing in columnTable)
                {
                    if (existing.Equals(newEntry))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    try
                    {
                        var createColCommand = connection.CreateCommand();
                        // Column names are quoted because they contain dots, as in ALTER TABLE
                        // Objects ADD 'Foo.count' INTEGER;.
                        createColCommand.CommandText = baseStr + "'" + newEntry.fieldName + "' " + newEntry.fieldType + ";";
                        createColCommand.ExecuteNonQuery();

                        if (newEntry.Queryable)
                        {
                            string objectcmdstr = "CREATE INDEX '" + newEntry.fieldName + ".idx' ON Objects([" + newEntry.fieldName + "]);";
                            var objectcmdcmd = connection.CreateCommand();
                            objectcmdcmd.CommandText = objectcmdstr;
                            objectcmdcmd.ExecuteNonQuery();
                        }
                    }catch(Exception ex)
                    {
                        throw new Exception("Exception creating new column in table.", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Runs CreateDatabase whenever the connection is closed, including after Close().
        /// Rerunning it creates nothing once FTSObjects exists.
        /// </summary>
        private void ReadyDB()
        {
            if (connection.State == System.Data.ConnectionState.Closed)
            {
                CreateDatabase();
            }
        }

        /// <summary>
        /// Fixed-width, 24-hour text with milliseconds, so string order of these values matches
        /// time order.
        /// </summary>
        public static string DateTimeToString(DateTime time)
        {
            string format = "yyyy-MM-dd HH:mm:ss.fff";
            return time.ToString(format);
        }

        private string GetDateTimeAppend()
        {
            // The counter is left-padded with zeros to 8 digits and cut back to 8, so 42 becomes
            // "00000042"; this suffix keeps TimeStamp values distinct and in order when two objects
            // share the same millisecond.
            string currentappend = uniqueDateTimeAppend.ToString().PadLeft(8, '0');
            uniqueDateTimeAppend++;
            // The counter wraps to 0 if incrementing overflows long.
            if(uniqueDateTimeAppend < 0)
            {
                uniqueDateTimeAppend = 0;
            }
            // Truncates a counter longer than 8 digits to its first 8; for example, 123456789
            // gives "12345678". Starting at no more than 10,000,000, the counter needs about 90
            // million inserts to get there.
            if(currentappend.Length > 8)
            {
                currentappend = currentappend.Substring(0, 8);
            }

            return currentappend;
        }

        /// <summary>
        /// Builds an INSERT into Objects with the four fixed columns plus one column per field
        /// whose value is non-null. It then adds the matching FTS row and returns the new Objects
        /// rowid, narrowed to int.
        /// </summary>
        public int InsertData(DateTime time, string className, List<ReflectNameInfo> data, int numberNotes)
        {
            ReadyDB();

            // TimeStamp is the millisecond time plus "." and the 8-digit counter, such as
            // "yyyy-MM-dd HH:mm:ss.fff.00000042".
            string strTime = DateTimeToString(time) + "." + GetDateTimeAppend();
            // TimeOfDay is stored in TimeSpan text form; QueryDatabase reads it back and keeps
            // only the time part.
            string partialDayTime = time.TimeOfDay.ToString();

            string fieldStr = string.Format("'{0}', '{1}', '{2}', '{3}', ", CLASS_NAME, TIME_STAMP, TIME_OF_DAY, OBJECTS_NUM_NOTES);
            string valueStr = string.Format("@{0}, @{1}, @{2}, @{3}, ", CLASS_NAME, TIME_STAMP, TIME_OF_DAY, OBJECTS_NUM_NOTES);
            string ftsValue = "";
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].value != null)
                {
                    fieldStr += "'" + data[i].fieldName + "'";
                    fieldStr += ", ";
                    if (data[i].Queryable)
                    {
                        // Only queryable fields feed the full-text text, each value followed by
                        // two spaces.
                        ftsValue += data[i].value?.ToString() + FTS_DELINEATOR;
                    }
                    // Parameter names cannot hold dots, so column 'Foo.count' is bound through
                    // @Foo_count; the loop at the bind step applies the same replacement.
                    valueStr += "@" + data[i].fieldName.Replace('.', '_') + ", ";
                }
            }
            // Drops the trailing ", "; the four fixed entries ensure both lists are never empty.
            fieldStr = fieldStr.Remove(fieldStr.Length - 2, 2);
            valueStr = valueStr.Remove(valueStr.Length - 2, 2);
            SQLiteCommand maincmd = new SQLiteCommand(string.Format("INSERT INTO {0}({1}) VALUES ({2});",
                OBJECTS_TABLE_NAME, fieldStr, valueStr), connection);

            maincmd.Parameters.AddWithValue("@" + CLASS_NAME.Replace('.', '_'), className);
            maincmd.Parameters.AddWithValue("@" + TIME_STAMP.Replace('.', '_'), strTime);
            maincmd.Parameters.AddWithValue("@" + TIME_OF_DAY.Replace('.', '_'), partialDayTime);
            maincmd.Parameters.AddWithValue("@" + OBJECTS_NUM_NOTES.Replace('.', '_'), numberNotes);

            foreach (var dd in data)
            {
                string paramName = "@" + dd.fieldName.Replace('.', '_');
                object obj = dd.value;
                // Values are turned into forms SQLite stores and RecursiveUnmarshallObject reads
                // back. Chars become strings and bools become 0 or 1. A ulong's bits are
                // reinterpreted as a long, so ulong.MaxValue is stored as -1. DateTimes become
                // DateTimeToString text, and enums their name, or "" when Enum.GetName finds none.
                if (obj is string || obj is char)
                {
                    obj = obj != null ? obj.ToString() : "";
                }
                else if (obj is bool)
                {
                    obj = (bool)obj == false ? 0 : 1;
                }
                else if(obj is ulong)
                {
                    obj = BitConverter.ToInt64(BitConverter.GetBytes((ulong)obj), 0);
                }
                else if(obj is DateTime)
                {
                    obj = DateTimeToString( (DateTime)obj ) ?? "";
                }
                else if(obj != null && obj.GetType().IsEnum)
                {
                    obj = Enum.GetName(obj.GetType(), obj) ?? "";
                }
                maincmd.Parameters.AddWithValue(paramName, obj);
            }

            maincmd.ExecuteNonQuery();

            // Read before the FTS insert, because afterwards last_insert_rowid would return the
            // FTSObjects rowid instead.
            System.Data.SQLite.SQLiteCommand rowCountCommand = new SQLiteCommand("select last_insert_rowid();", connection);
            int uniqueID = (int)(long)(rowCountCommand.ExecuteScalar() ?? -1);            

            //insert into FTS table
            string valuetag = "@FTSValues";
            // No rowid is given, so the FTS row takes the next rowid of FTSObjects. InsertNote and
            // RepopulateFtsIndex pair it with the Objects row of equal id, which holds while both
            // tables gain exactly one row per object.
            System.Data.SQLite.SQLiteCommand ftsCmd = new SQLiteCommand(string.Format("INSERT INTO {0} VALUES({1});", FTS_TABLE_NAME, valuetag), connection);

            ftsCmd.Parameters.AddWithValue(valuetag, ftsValue);
            ftsCmd.ExecuteNonQuery();

            return uniqueID;
        }

        /// <summary>
        /// Closes but keeps the connection object, so the next ReadyDB reopens it; errors from
        /// Close are ignored.
        /// </summary>
        public void Close()
        {
            if (connection != null)
            {
                try
                {
                    connection.Close();
                }
                catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// Issues a raw BEGIN, which SQLite rejects while a transaction is already open; each call
        /// must be matched by EndTransaction.
        /// </summary>
        public void StartTransaction()
        {
            ReadyDB();
            using (var transaction = new SQLiteCommand("begin", connection))
            {
                transaction.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// SQLite treats END as COMMIT. ReadyDB is not called, so the connection must still be open
        /// from StartTransaction.
        /// </summary>
        public void EndTransaction()
        {
            using (var transaction = new SQLiteCommand("end", connection))
            {
                transaction.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The rowid is formatted into the SQL text and the new text is bound as a parameter; a
        /// rowid with no FTS row updates nothing.
        /// </summary>
        private void UpdateQueryData(int rowid, string queryData)
        {
            string updatestr = string.Format("update {0} SET [{1}] = @QueryData where {2} = {3};",
                FTS_TABLE_NAME, FTS_QUERY_DATA, "rowid", rowid);

            var updateCommand = new SQLiteCommand(updatestr, connection);
            updateCommand.Parameters.AddWithValue("@QueryData", queryData);
            updateCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns null when no FTS row has this rowid, because ExecuteScalar returns null for an
        /// empty result.
        /// </summary>
        private string GetFTSQueryData(int rowid)
        {
            string selectstr = string.Format("select {0} from {1} where [{2}]={3};",
               FTS_QUERY_DATA, FTS_TABLE_NAME, "rowid", rowid);
            object val = new SQLiteCommand(selectstr, connection).ExecuteScalar();
            if(val == null)
            {
                return null;
            }
            return val.ToString();
        }

        /// <summary>
        /// Reads then writes NumberNotes in two statements. A missing object reads as 0, and the
        /// UPDATE then changes no row. ReadyDB is not called, so the connection must already be
        /// open.
        /// </summary>
        public void IncrementObjectNoteCount(int objectRowID)
        {
            string querystr = $"SELECT NumberNotes FROM Objects WHERE AutoIncID={objectRowID.ToString()}";
            var querycmd = connection.CreateCommand();
            querycmd.CommandText = querystr;
            long val = (long)(querycmd.ExecuteScalar() ?? 0L);
            val++;

            string updateQueryString = $"UPDATE {OBJECTS_TABLE_NAME} SET {OBJECTS_NUM_NOTES}={val} where {OBJECTS_PRIMARYKEY}={objectRowID}";
            var updatecmd = connection.CreateCommand();
            updatecmd.CommandText = updateQueryString;
            updatecmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Appends the note text to the object's full-text row so that notes are searchable too. If
        /// no FTS row exists, the null text plus the note is just the note, and the update changes
        /// nothing.
        /// </summary>
        private int InsertNote(int objectRowID, DBNote note, bool updateNoteCount)
        {
            
            string query = GetFTSQueryData(objectRowID);
            query += note.Note + FTS_DELINEATOR;
            UpdateQueryData(objectRowID, query);

            // Only objects stored earlier get their count raised here; a new object's notes were
            // already counted through wrapper.Count in InsertData.
            if (updateNoteCount)
            {
                IncrementObjectNoteCount(objectRowID);
            }
            

            bool notesTableInPlace = false;

            if (CheckNotesTableExists())
            {
                notesTableInPlace = true;
            }
            else
            {
                // Creates a missing Notes table, then clears the cached answer so the check below
                // queries the file again.
                FixNotesTable();
                _checkedNotesTableExists = false;
                if (CheckNotesTableExists())
                {
                    notesTableInPlace = true;
                }
            }

            if (notesTableInPlace)
            {
                string strTime = DateTimeToString(note.Timestamp);

                string valuetag = "@Note";
                // The note's time is written as a quoted literal without the counter suffix that
                // Objects timestamps carry; only the note text is bound as a parameter.
                string insertNoteStr = string.Format("INSERT INTO {0}([{1}], [{2}], [{3}]) VALUES({4}, '{5}', {6});",
                    DBNOTE_TABLE_NAME, DBNOTE_ROWID, TIME_STAMP, DBNOTE_NOTE_NAME, objectRowID, strTime, valuetag);

                var noteCommand = new SQLiteCommand(insertNoteStr, connection);
                noteCommand.Parameters.AddWithValue(valuetag, note.Note ?? "");
                noteCommand.ExecuteNonQuery();
                System.Data.SQLite.SQLiteCommand rowCountCommand = new SQLiteCommand("select last_insert_rowid();", connection);
                return (int)(long)(rowCountCommand.ExecuteScalar() ?? -1);
            }
            else
            {
                // -1 is returned, and stored as the note's RowID by Insert, when the Notes table
                // still could not be found.
                return -1;
            }
        }

        /// <summary>
        /// A wrapper without a RowID is written as a new Objects row after its columns are ensured;
        /// otherwise its RowID is reused. Then each note that has no RowID yet is inserted and
        /// given the id returned by InsertNote, so notes saved earlier are not written twice.
        /// </summary>
        public int Insert(DBObject wrapper, HashSet<FieldInfo> queryableFields)
        {
            object obj = wrapper.Data;
            DateTime origTime = wrapper.Timestamp;
            int rowID = 0;

            bool objectAlreadyExists = wrapper.RowID != null;

            if (wrapper.RowID == null)
            {          
                // ReflectionUtil decides the column names, types, values and which fields are
                // queryable; this list feeds both InsertColumns and InsertData.
                var objnames = ReflectionUtil.GetFieldNames(obj, queryableFields);
                InsertColumns(objnames);

                try
                {
                    rowID = InsertData(origTime, obj.GetType().AssemblyQualifiedName, objnames, wrapper.Count);
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }
            else
            {
                rowID = (int)wrapper.RowID.Value;
            }
            foreach (DBNote note in wrapper)
            {
                if (note.RowID == null)
                {
                    int noteRowID = InsertNote(rowID, note, objectAlreadyExists);
                    note.RowID = noteRowID;
                }
            }

            return rowID;
        }

        /// <summary>
        /// Rebuilds QueryData for every FTS row from the current Objects columns. A column is used
        /// when its upper-cased name equals or contains an entry of the list, so entries must be
        /// upper case to match. For example, "COUNT" matches column "Foo.count". The rebuilt text
        /// holds only column values, not note text.
        /// </summary>
        public void RepopulateFtsIndex(List<string> queryableFieldsList)
        {
            ReadyDB();
            var objnames = GetColumnNames();
            List<ReflectNameInfo> actuallyqueryable = new List<ReflectNameInfo>();
            foreach(var x in objnames)
            {
                string rN = x.fieldName.ToUpper();
                if (queryableFieldsList.Any(q => q == rN || rN.Contains(q)))
                {
                    actuallyqueryable.Add(x);
                }
            }

            string totalString = "";

            foreach (var data in actuallyqueryable)
            {
                if (!String.IsNullOrEmpty(totalString))
                {
                    totalString += " || ";
                }
                // NULL columns contribute '' through ifnull, and each value is followed by the
                // two-space delimiter.
                totalString += string.Format("ifnull([{0}],'') || '{1}' ", data.fieldName, FTS_DELINEATOR);
            }

            string sqlSelect = "SELECT " + totalString + " AS Result ";
            sqlSelect += string.Format(" FROM {0} WHERE {0}.{1}={2}.rowid", OBJECTS_TABLE_NAME, OBJECTS_PRIMARYKEY, FTS_TABLE_NAME);
            // A correlated subquery: each FTSObjects row takes the concatenation from the Objects
            // row whose AutoIncID equals its rowid.
            string sqlstring = string.Format("UPDATE {0} SET {1} = ( {2} )", FTS_TABLE_NAME, FTS_QUERY_DATA, sqlSelect);
            StartTransaction();
            try
            {
                new SQLiteCommand(sqlstring, connection).ExecuteNonQuery();
            }
            finally
            {
                // END runs in finally, so the transaction is closed whether or not the UPDATE
                // succeeds.
                EndTransaction();
            }
        }
        
        /// <summary>
        /// Creates Notes and its indexes with the same statements CreateTables uses, for files
        /// whose FTSObjects table already existed without them. Every statement uses IF NOT EXISTS,
        /// so repeating it changes nothing.
        /// </summary>
        public void FixNotesTable()
        {
            ReadyDB();
            StartTransaction();

            //Create Notes Table
            string notestr = string.Format("CREATE TABLE IF NOT EXISTS {0}(AutoIncID INTEGER PRIMARY KEY, RowID INTEGER references {1}(AutoIncID), {2} DATE, {3} STRING);",
                DBNOTE_TABLE_NAME, OBJECTS_TABLE_NAME, TIME_STAMP, DBNOTE_NOTE_NAME);
            var notecmd = connection.CreateCommand();
            notecmd.CommandText = notestr;
            notecmd.CommandType = System.Data.CommandType.Text;
            notecmd.ExecuteNonQuery();

            //Create Note Indices
            string notestrcm = "CREATE INDEX IF NOT EXISTS 'RowID.idx' ON Notes([RowID]);";
            var notecmdcmd = connection.CreateCommand();
            notecmdcmd.CommandText = notestrcm;
            notecmdcmd.ExecuteNonQuery();

            notestrcm = "CREATE INDEX IF NOT EXISTS 'Notes.TimeStamp.idx' ON Notes([TimeStamp]);";
            notecmdcmd = connection.CreateCommand();
            notecmdcmd.CommandText = notestrcm;
            notecmdcmd.ExecuteNonQuery();

            notestrcm = "CREATE INDEX IF NOT EXISTS 'Note.idx' ON Notes([Note]);";
            notecmdcmd = connection.CreateCommand();
            notecmdcmd.CommandText = notestrcm;
            notecmdcmd.ExecuteNonQuery();

            EndTransaction();
        }
    }
}
