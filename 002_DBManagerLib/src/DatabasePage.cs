using System;

namespace DBManagerLib
{
    /// <summary>
    /// This class serves to cache the page size needed in a query, as well as when the query was last run.
    /// </summary>
    public class DatabasePage : IComparable
    {
        /// <summary>
        /// FileTime selects the daily file. DateStart and DateStartAppend together set where in it
        /// the page begins.
        /// </summary>
        public DateTime FileTime { get; set; }
        public int PageIndex { get; set; }
        public DateTime DateStart { get; set; }
        public string DateStartAppend { get; set; }
        public int TotalRecords { get; set; }
        public DatabasePage(DateTime timestamp, int pageIndex, DateTime dateStart, string append, int totalRecords)
        {
            DateStartAppend = append;
            this.FileTime = timestamp;
            this.PageIndex = pageIndex;
            this.DateStart = dateStart;
            this.TotalRecords = totalRecords;
        }
        /// <summary>
        /// Orders by PageIndex only. Anything that is not a DatabasePage sorts after this one.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is DatabasePage)
            {
                int diff = this.PageIndex - ((DatabasePage)obj).PageIndex;
                if (diff < 0)
                {
                    return -1;
                }
                else if (diff > 0)
                {
                    return 1;
                }
                return 0;
            }
            return 1;
        }
    }
}
