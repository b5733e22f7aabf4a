/*
 * Checks that an object survives an insert and a query through DBManager with SQLite.
 * ExecutePrimitiveTest clears the current day's directory, inserts a PrimitiveObject filled with
 * extreme values, flushes, then queries that type over a two-minute UTC window. A page completion
 * or an error sets a shared ManualResetEvent that the test thread waits on. After that, the
 * returned fields are compared by name with a fresh test instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace DBManagerLib
{
    /// <summary>
    /// Test harness for SQlite to ensure compatibility.
    /// </summary>
    public class SQLiteTest
    {
        /// <summary>
        /// Signalled by the page-complete and error handlers; the test thread resets it before
        /// starting the query and then blocks on it with a timeout.
        /// </summary>
        private ManualResetEvent resetEvent;

        public SQLiteTest()
        {
            resetEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Removes the day directory and everything under it, and either returns true or lets the
        /// exception propagate.
        /// </summary>
        private bool DeleteDatabase(string rootpath, DateTime date)
        {
            try
            {
                string directory = DBManager.GetDayDirectory(date, rootpath);
                DirectoryInfo info = new DirectoryInfo(directory);
                info.Delete(true);
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public bool ExecutePrimitiveTest(string rootpath, int msTimeout)
        {
            DateTime timeStorage = DateTime.Now;
            var dir = DBManager.GetDayDirectory(timeStorage, rootpath);
            if (System.IO.Directory.Exists(dir))
            {
                bool del = DeleteDatabase(rootpath, timeStorage);
                if (!del)
                {
                    throw new ArgumentException("Failed to delete previous test database. Previous test database may be in use. Cannot continue test.");
                }
                if (System.IO.Directory.Exists(dir))
                {
                    throw new ArgumentException("Failed to delete old database file. File exists after calling delete successfully.");
                }
            }

            bool retResult = false;

            // Disposed in the finally block, so the manager is released whether the test passes,
            // times out or throws.
            DBManager dbManager = new DBManager(rootpath, new SQLiteDBFileFactory());
            try
            {
                PrimitiveObject prim = new PrimitiveObject();
                prim.InitializeTestData();

                //Unique identifier unnecessary for this use.
                dbManager.Insert(DateTime.UtcNow, prim);
                // Flushed before querying so that the inserted record can be found by the query
                // that follows.
                dbManager.FlushQueue();

                //Create a basic query.
                string[] keywords = new string[] { };
                // Filtering by type makes the query's conditions require ClassName to equal
                // PrimitiveObject's assembly-qualified name.
                Type[] typesToQuery = new Type[] { prim.GetType() };

                // Both bounds come from UtcNow because SetSearchTime rejects any time whose Kind
                // is not Utc; one minute on either side covers the insert made moments earlier.
                DateTime start = DateTime.UtcNow.AddMinutes(-1);
                DateTime end = DateTime.UtcNow.AddMinutes(1);

                // Keywords are empty, so no full-text MATCH clause is added, and results are
                // bounded by the time window, the type and the default limit of 100.
                var query = new SQLiteDatabaseQuery(start, end, false, false, keywords, typesToQuery, OrderType.ASCENDING);
                var result = dbManager.QueryDatabase(query);


                // The handlers are attached before Start, so they are in place when the query
                // begins reporting.
                result.OnQueryPageComplete += result_OnQueryPageComplete;
                result.OnErrorOccured += result_OnErrorOccured;
                result.OnQueryComplete += done;
                

                resetEvent.Reset();
                result.Start();
                

                // WaitOne returns false when msTimeout passes with no signal, and the test then
                // ends with an exception.
                if (!resetEvent.WaitOne(msTimeout))
                {
                    
                    retResult = false;
                    throw new ArgumentException("Unable to read from database within " + msTimeout + " ms.");
                }
                else
                {
                    //The event is set when a page completes OR when an error is encountered.
                    //An error, which can be checked later via a property check, could have been the cause of that condition.
                    if (ExceptionOcurringInQuery != null)
                    {
                        throw ExceptionOcurringInQuery;
                    }

                    retResult = this.CompareInputDataToOutput(result);
                }
                

            }
            finally
            {
                dbManager.Dispose();
            }
            return retResult;
        }

        /// <summary>
        /// Check for equivalence of fields.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private bool CompareInputDataToOutput(DatabaseQueryResult result)
        {
            DatabasePageInfo info = result.GetPage(1);
            if (info == null)
            {
                throw new ArgumentNullException("DatabasePageInfo was null.");
            }

            foreach (DBObject obj in info.Records)
            {
                if (obj == null)
                {
                    throw new ArgumentNullException("DBObject object was null.");
                }
                Object data = obj.Data;

                if (data == null)
                {
                    throw new ArgumentNullException("Unable to unmarshall PrimitiveTest, null was returned.");
                }
                if (!(data is PrimitiveObject))
                {
                    throw new ArgumentException("Object other than PrimitiveTest unmarshalled.");
                }
                PrimitiveObject prim = (PrimitiveObject)data;
                List<ReflectNameInfo> objectsOutput = ReflectionUtil.GetFieldNames(prim, null);
                List<ReflectNameInfo> objectsInput = ReflectionUtil.GetFieldNames(new PrimitiveObject().InitializeTestData(), null);

                foreach (ReflectNameInfo rInfoOutput in objectsOutput)
                {
                    ReflectNameInfo inputInfo = null;
                    foreach (ReflectNameInfo rInfoInput in objectsInput)
                    {
                        if (rInfoOutput.fieldName == rInfoInput.fieldName)
                        {
                            inputInfo = rInfoInput;
                            break;
                        }
                    }
                    // Equals on the boxed values requires the types as well as the values to
                    // match, so a float field must come back as a float holding exactly
                    // float.MaxValue or float.MinValue.
                    if (!rInfoOutput.value.Equals(inputInfo.value))
                    {
                        throw new ArgumentException("Field " + rInfoOutput.fieldName + " did not match. " + rInfoOutput.value + " != " + inputInfo.value);
                    }
                }
            }
            // Returns true when every field of every record matches, and also when page 1 holds no
            // records, since the loop then never runs.
            return true;
        }

        void done(DatabaseQueryResult result)
        {
        }

        private Exception ExceptionOcurringInQuery { get; set; }
        /// <summary>
        /// Stores the exception for the test thread and sets the event, so the wait ends at once
        /// instead of running to the timeout.
        /// </summary>
        void result_OnErrorOccured(DatabaseQueryResult result, DBFileAccessor accessor, Exception e)
        {
            this.ExceptionOcurringInQuery = e;
            System.Console.WriteLine(e);
            resetEvent.Set();
        }

        /// <summary>
        /// Any completed page releases the waiting test thread.
        /// </summary>
        void result_OnQueryPageComplete(DatabaseQueryResult result, DatabasePage newPage)
        {
            resetEvent.Set();
        }
    }
}
