using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using FileLogLib;
using System.Collections;
using System.Runtime.CompilerServices;
using CustomSerializer;

namespace DBManagerLib
{
    /// <summary>
    /// A query that is agnostic to any SQL flavor, as long as it's SQlite compatible.
    /// </summary>
    public class SQLiteDatabaseQuery
    {
        private const string timestampField = "TimeStamp";
        /// <summary>
        /// Added after a dot to the formatted start and end times, as in "&lt;time&gt;.00000000" to
        /// "&lt;time&gt;.99999999". Because bounds are compared as text, these defaults cover every
        /// suffix of that length at the bounding instants.
        /// </summary>
        public const string MIN_TIME_APPEND = "00000000", MAX_TIME_APPEND = "99999999";


        /// <summary>
        /// This is the FTS query param for * matching.
        /// </summary>
        private IEnumerable<string> userQuery;
        /// <summary>
        /// Set to 100 by every constructor. The copy constructor copies it afterwards.
        /// </summary>
        private long limit;
        private BooleanExpression conditions;
        //Object type, HashSet of field names.
        private Dictionary<Type, List<ReflectNameInfo>> objGraphHash;
        private List<Type> filterTypes;

        /// <summary>
        /// True joins keywords with spaces, so all must match. False joins them with " OR ".
        /// </summary>
        private bool fieldsAllMustMatch;
        private bool showOnlyObjectsWithNotes;

        //Query start and end time, UTC.
        private DateTime startTime;
        private String startTimeAppend;
        private DateTime endTime;
        private String endTimeAppend;

        private string tableName;
        private OrderType ordering;

        public const string FTSQueryParam = "@ftsQueryParam";

        /// <summary>
        /// The where combination of conditions. This method relies on method calls made heavily with respect to the ordering in the base table.
        /// </summary>
        public string FilterConditions
        {
            // Builds "(+ClassName='A' OR +ClassName='B')" from the filter types'
            // assembly-qualified names, then ANDs on the condition expression. With no types and
            // no conditions the result is empty, and the query builders then leave the clause out.
            get
            {
                string[] conditionsComparisons = null;
                // The type list is copied into an array under its lock, and the text is built from
                // that copy.
                lock (filterTypes)
                {
                    conditionsComparisons = new string[filterTypes.Count];
                    for (int i = 0; i < filterTypes.Count; i++)
                    {
                        Type t = filterTypes[i];
                        //Make a class condition.
                        string starting = '\'' + t.AssemblyQualifiedName + '\'';
                        starting = "+ClassName=" + starting;

                        conditionsComparisons[i] = starting;
                    }
                }

                string conditionsRep = "";
                string className = "";
                if (conditionsComparisons.Length > 0)
                {
                    className = className + "(" + String.Join(" OR ", conditionsComparisons) + ")";
                }

                conditionsRep = className;
                if (conditions != null)
                {
                    // " AND " is needed only when a class clause comes before the conditions.
                    if (conditionsComparisons.Length > 0)
                    {
                        conditionsRep += " AND ";
                    }
                    conditionsRep += conditions.Representation(0);
                }

                return conditionsRep;
            }
        }

        /// <summary>
        /// Returns the keywords in this query.
        /// </summary>
        public string KeywordsInQuery
        {
            // Example: {"a","b"} gives "a b" when all fields must match and "a OR b" otherwise. An
            // empty keyword list gives an empty string, which drops the full-text match.
            get {
                string q = "";
                foreach (string s in userQuery)
                {
                    q += s;
                    if (fieldsAllMustMatch)
                    {
                        q += " ";
                    }
                    else
                    {
                        q += " OR ";
                    }
                }
                // Every keyword got a separator, so the last one is cut off: 1 character for a
                // space, 4 for " OR ".
                if (q.Length > 0)
                {
                    if (fieldsAllMustMatch)
                    {
                        q = q.Substring(0, q.Length - 1);
                    }
                    else
                    {
                        q = q.Substring(0, q.Length-4);
                    }
                }
                return q;
            }
        }

        public IEnumerable<String> Keywords
        {
            get { return userQuery; }
            set { userQuery = value; }
        }

        public bool FieldsAllMustMatch
        {
            get { return fieldsAllMustMatch; }
        }

        public bool ShowOnlyObjectsWithNotes
        {
            get { return showOnlyObjectsWithNotes; }
        }

        public IEnumerable<Type> FilterTypes
        {
            get { return filterTypes.AsReadOnly(); }
            // Assigning a filter also rebuilds the field cache. Each type is created through its
            // parameterless constructor to probe its fields, so every filter type needs one or
            // Activator throws. A null value leaves an empty filter.
            set 
            {
                List<Type> filterBy = new List<Type>();
                lock (objGraphHash)
                {
                    objGraphHash.Clear();

                    if (value != null)
                    {
                        foreach (Type t in value)
                        {
                            filterBy.Add(t);
                            List<ReflectNameInfo> probeObjGraph = ReflectionUtil.GetFieldNames(Activator.CreateInstance(t), null);
                            objGraphHash[t] = probeObjGraph;
                        }
                    }
                }
                filterTypes = filterBy;
            }
        }

        //Copy constructor.
        public SQLiteDatabaseQuery(SQLiteDatabaseQuery query) : this(query.startTime, query.endTime, query.fieldsAllMustMatch, query.showOnlyObjectsWithNotes, query == null ? null : query.userQuery, query.filterTypes, query.Ordering)
        {
            //Copy conditions. Conditions are immutable.
            this.conditions = query.conditions;
            // Assigned after the delegated constructor, which resets the limit to 100.
            this.limit = query.Limit;
        }

        /// <summary>
        /// A query object defining a case insensitive search between the startTime and endTime for the keyword query.
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="fieldsAllMustMatch"></param>
        /// <param name="userQuery"></param>
        /// <param name="filterBy"></param>
        public SQLiteDatabaseQuery(DateTime startTime, DateTime endTime, 
            bool fieldsAllMustMatch, bool showOnlyObjectsWithNotes, 
            IEnumerable<String> userQuery, IEnumerable<Type> filterBy) 
            : this(startTime, endTime, fieldsAllMustMatch, showOnlyObjectsWithNotes, userQuery, filterBy, OrderType.ASCENDING)
        {

        }

        public SQLiteDatabaseQuery(DateTime startTime, DateTime endTime, bool fieldsAllMustMatch, bool showOnlyObjectsWithNotes, 
            IEnumerable<String> userQuery, IEnumerable<Type> filterBy, OrderType orderType)
        {
            //By default create a search query for all time.
            SetSearchTime(startTime, MIN_TIME_APPEND, endTime, MAX_TIME_APPEND);

            this.showOnlyObjectsWithNotes = showOnlyObjectsWithNotes;
            this.fieldsAllMustMatch = fieldsAllMustMatch;

            // Must exist before FilterTypes is assigned, because the setter locks and clears it.
            objGraphHash = new Dictionary<Type, List<ReflectNameInfo>>();
            this.FilterTypes = filterBy;

            // Null keywords become an empty list, so KeywordsInQuery can always enumerate.
            this.userQuery = userQuery != null ? userQuery : new List<string>();
            this.limit = 100;

            this.tableName = "Objects";
            this.ordering = orderType;
        }

        /// <summary>
        /// A query object defining a case insensitive search between the startTime and endTime for the keyword query.
        /// </summary>
        /// <param name="startTime">The startTime for the query.</param>
        /// <param name="endTime">The endTime for the query.</param>
        /// <param name="conditions">Any additional conditions for the query.</param>
        public SQLiteDatabaseQuery(DateTime startTime, DateTime endTime, BooleanExpression conditions) : this(startTime, endTime, conditions, OrderType.ASCENDING)
        {
        }


        /// <summary>
        /// A query object defining a case insensitive search between the startTime and endTime for the keyword query.
        /// </summary>
        /// <param name="startTime">The startTime for the query.</param>
        /// <param name="endTime">The endTime for the query.</param>
        /// <param name="conditions">Any additional conditions for the query.</param>
        public SQLiteDatabaseQuery(DateTime startTime, DateTime endTime, BooleanExpression conditions, OrderType ordering )
        {
            //By default create a search query for all time
            SetSearchTime(startTime, MIN_TIME_APPEND, endTime, MAX_TIME_APPEND);

            // Condition-only queries have no keywords, so no full-text match is added.
            this.userQuery = new string[0];
            this.conditions = conditions;

            this.limit = 100;

            this.tableName = "Objects";
            this.ordering = ordering;
            objGraphHash = new Dictionary<Type, List<ReflectNameInfo>>();
            // An empty type list means FilterConditions emits no class clause.
            this.filterTypes = new List<Type>();
        }

        /// <summary>
        /// The name of the table that the query will act on.
        ///  
        /// </summary>
        public string TableName
        {
            get { return tableName; }
        }


        public OrderType Ordering
        {
            get { return ordering; }
        }

        /// <summary>
        /// These times must be in UTC, or else the query results will not be correct.
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        public void SetSearchTime(DateTime startTime, String startAppend, DateTime endTime, String endAppend)
        {
            // Equal start and end times are accepted; only a start after the end throws. Both
            // Kinds must be Utc. Local or Unspecified throws even when the clock value itself is
            // right.
            if (startTime > endTime)
            {
                throw new ArgumentException("Start time cannot be after end time. Time out of order.");
            }
            if (startTime.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException("Start time for query was not in UTC.");
            }
            if (endTime.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException("End time for query was not in UTC.");
            }

            this.startTime = startTime;
            this.startTimeAppend = startAppend;
            this.endTime = endTime;
            this.endTimeAppend = endAppend;
        }

        public DateTime StartTime
        {
            get { return startTime; }
        }

        /// <summary>
        /// Append these endings to the start or end times.
        /// </summary>
        public String StartTimeAppend
        {
            get { return startTimeAppend; }
        }

        public DateTime EndTime
        {
            get { return endTime; }
        }

        public String EndTimeAppend
        {
            get { return endTimeAppend; }
        }

        /// <summary>
        /// The limit placed on the number of results for a query.
        /// </summary>
        public long Limit
        {
            get
            {
                return limit;
            }
            set
            {
                limit = value;
            }
        }

        private string CreateFieldComparison(int level, List<Expression> typeCond)
        {
            string ret = "";
            foreach (Expression fieldCond in typeCond)
            {
                // Every expression, the last one included, is followed by " OR ".
                ret += fieldCond.Representation(level) + " OR ";
            }
            return ret;
        }

        private string[] getStartEndTimes()
        {
            // Under the defaults the start is the formatted time plus ".00000000" and the end is
            // the formatted time plus ".99999999".
            string startDate = SQLiteDBFile.DateTimeToString(this.startTime) + "." + this.startTimeAppend;
            string endDate = "";
            endDate = SQLiteDBFile.DateTimeToString(this.endTime) + "." + this.endTimeAppend;
            return new String[] { startDate, endDate };
        }

        private string GetOrderBySyntax()
        {
            string orderBy = "ASC";
            switch (this.Ordering)
            {
                case OrderType.ASCENDING:
                    orderBy = "ASC";
                    break;
                case OrderType.DESCENDING:
                    orderBy = "DESC";
                    break;

                default:
                    throw new ArgumentException("Unhandled " + typeof(OrderType).Name + " : " + this.ordering);
            }
            return orderBy;
        }

        /// <summary>
        /// Close the compounded time condition to guarantee we are in bounds.
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        private string GetTimestampBoundsCheck(string startDate, string endDate)
        {
            // Ascending excludes a row exactly at the start bound and includes one at the end
            // bound. Descending includes the start and excludes the end.
            if(this.Ordering == OrderType.ASCENDING)
            {
                return "o.TimeStamp > '" + startDate + "' AND o.TimeStamp <= '" + endDate + "'";
            }
            //bounds check fine for both cases.
            return "o.TimeStamp >= '" + startDate + "' AND o.TimeStamp < '" + endDate + "'";
        }

        public string GetFTSQueryParams()
        {
            string keywords = this.KeywordsInQuery;
            return !string.IsNullOrEmpty(keywords) ? keywords : "";
        }

        public string CreateQueryCountString()
        {
            string keywords = this.KeywordsInQuery;
            string conditions = this.FilterConditions;

            //Localize for speed.
            String[] startEnd = getStartEndTimes();
            String startDate = startEnd[0];
            String endDate = startEnd[1];

            string fts = "";
            if (!string.IsNullOrEmpty(keywords))
            {
                // Only the parameter name goes into the SQL; the keyword text is bound separately.
                fts = " AND [QueryData] match @ftsQueryParam ";
            }

            // f.rowid joins each object row to its full-text row.
            string count = "select * from Objects o, FTSObjects f where " +
                "o.AutoIncID = f.rowid AND " + GetTimestampBoundsCheck(startDate, endDate);

            if (!string.IsNullOrEmpty(conditions))
            {
                count += " AND (" + conditions + ")";
            }
            count += fts;

            if(showOnlyObjectsWithNotes)
            {
                count += "AND o.NumberNotes > 0 ";
            }

            string orderBy = GetOrderBySyntax();
            count += " order by o.TimeStamp " + orderBy;

            String limitStr = "LIMIT " + Limit.ToString();
            count += " " + limitStr;

            return count;
        }


        /// <summary>
        /// Create the query string for a query.
        /// </summary>
        /// <returns></returns>
        public string CreateQueueryString(List<long> primaryKeyList, bool notesTableExists)
        {
            StringBuilder fullTextSearchString = new StringBuilder();

            //Localize for speed.
            String[] startEnd = getStartEndTimes();
            String startDate = startEnd[0];
            String endDate = startEnd[1];

            string keywords = this.KeywordsInQuery;
            string conditions = this.FilterConditions;

            //Add fts match if data was provided.
            String fts = "";
            if(!String.IsNullOrEmpty(keywords))
            {
                fts = " AND [QueryData] match @ftsQueryParam";
            }

            String tableReference = "Notes";
            if(!notesTableExists)
            {
                // Without a Notes table, a one-row derived table with the same columns and ids of
                // -1 is joined instead, so the SELECT keeps the same shape.
                tableReference = "(SELECT CAST('-1' AS INTEGER) AS AutoIncID, CAST('-1' AS INTEGER) AS RowID, datetime('now') AS [TimeStamp], 'NONE' AS Note)";
            }

            if (showOnlyObjectsWithNotes)
            {
                // Inner join with the notes: only objects with a matching note row appear, once
                // for each note.
                fullTextSearchString.Append(
                string.Format("SELECT * FROM {0} o, FTSObjects f, " + tableReference + " n " +
                    "WHERE f.rowid = o.{1} AND f.rowid = n.RowID AND " + GetTimestampBoundsCheck(startDate, endDate), this.TableName, "AutoIncID"));
                if (!string.IsNullOrEmpty(conditions))
                {
                    fullTextSearchString.Append(" AND (" + conditions + ")");
                }
                fullTextSearchString.Append(fts);
                fullTextSearchString.Append(" AND o.NumberNotes > 0");
            }
            else
            {
                // Left outer join keeps objects without notes, with the n columns NULL.
                fullTextSearchString.Append(
                string.Format("SELECT * FROM {0} o, FTSObjects f LEFT OUTER JOIN " + tableReference + " n ON f.rowid = n.RowID " + 
                    "WHERE f.rowid = o.AutoIncID AND " + GetTimestampBoundsCheck(startDate, endDate), this.TableName));
                if (!string.IsNullOrEmpty(conditions))
                {
                    fullTextSearchString.Append(" AND (" + conditions + ")");
                }
                fullTextSearchString.Append(fts);
            }

            // A null or empty key list adds no restriction.
            if (primaryKeyList != null && primaryKeyList.Count > 0)
            {
                fullTextSearchString.Append(string.Format(" AND (o.{0}  IN ({1}))", "AutoIncID", String.Join<long>(",", primaryKeyList)));
            }

            String orderBy = GetOrderBySyntax();
            fullTextSearchString.Append(" ORDER BY o.TimeStamp " + orderBy);

            String limitStr = "LIMIT " + limit.ToString();
            fullTextSearchString.Append(" " + limitStr);

            string ret = fullTextSearchString.ToString();
            return ret;
        }

    }
}
