using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.Diagnostics;
using FileLogLib;

namespace DBManagerLib
{
    /// <summary>
    /// Enumerates per-day database files under root/year/month/day folders, limited to a date range
    /// and yielded in the chosen order.
    /// </summary>
    public static class DBDirectoryWalker
    {
        /// <summary>
        /// Locates and returns the db files for all days located after or equal to start date and before or equal to end date.
        /// </summary>
        /// <param name="start">The earliest date this function will consider. (It is subject to change if the DB is spliced later). Must be less than or equal to end date.</param>
        /// <param name="end">the latest date this function will consider. (It is subject to change if the DB is spliced later). Must be greater than or equal to start date.</param>
        public static IEnumerable<FileInfo> GetDirectories(string root, DateTime start, DateTime end, OrderType order)
        {
            // A null root yields nothing instead of throwing.
            if (root == null) { yield break; }

            foreach (FileInfo fileInfo in GetYears(root, start, end, order))
            {
                yield return fileInfo;
            }
        }

        public static IEnumerable<FileInfo> GetDirectories(String root, OrderType orderType)
        {
            return GetDirectories(root, DateTime.MinValue, DateTime.MaxValue, orderType);
        }

        /// <summary>
        /// Returns yearly directories inside a given root, (ie root/2012 if current DB spans from 2012+), sorted by year in the given order.
        /// </summary>
        public static IEnumerable<DirectoryInfo> GetYearDirectories(string root, OrderType order)
        {
            Stopwatch timer = new Stopwatch();

            timer.Start();
            string[] yearDirectories = new string[0];
            try
            {
                // Only top-level names starting with 'y' are considered; a failed listing yields
                // no years.
                yearDirectories = Directory.GetDirectories(root, "y*", SearchOption.TopDirectoryOnly);
            }
            catch
            {

            }

            timer.Stop();

            if (timer.ElapsedMilliseconds > 1000)
            {
                FileLog.Warning("Took over 1 second to locate year directories for database.");
            }

            Array.Sort(yearDirectories, compareYears);

            if (order == OrderType.DESCENDING)
            {
                yearDirectories = Enumerable.Reverse(yearDirectories).ToArray();
            }

            foreach (string path in yearDirectories)
            {
                DirectoryInfo info = new DirectoryInfo(path);
                // Names whose trailing part is not a positive number are skipped.
                if (GetNumberFromString(info.Name) > 0)
                {
                    if (info.Exists == true)
                    {
                        yield return info;
                    }
                }
            }
        }

        /// <summary>
        /// Parses the trailing run of digits: "y2012" gives 2012, and a name with no trailing
        /// digits gives -1. A very long run of digits throws on parse.
        /// </summary>
        private static int GetNumberFromString(string name)
        {
            string numberString = "";

            for (int i = name.Length - 1; i > -1; --i)
            {
                if (Char.IsDigit(name[i]))
                {
                    numberString += name[i];
                }
                else
                {
                    break;
                }
            }

            if (string.IsNullOrEmpty(numberString) == false)
            {
                char[] chars = numberString.ToCharArray();
                Array.Reverse(chars);
                numberString = new string(chars);

                return int.Parse(numberString);
            }
            else
            {
                return -1;
            }
        }

        private static int compareYears(string year1, string year2)
        {
            int yr1 = GetNumberFromString(year1);
            int yr2 = GetNumberFromString(year2);

            if (yr1 < yr2)
                return -1;
            else if (yr1 > yr2)
                return 1;

            return 0;
        }

        /// <summary>
        /// Returns all files years located in a root directory path (db file for that year)
        /// </summary>
        private static IEnumerable<FileInfo> GetYears(string root, DateTime start, DateTime end, OrderType order)
        {
            foreach (DirectoryInfo yearDir in GetYearDirectories(root, order))
            {
                int year = GetNumberFromString(yearDir.Name);
                if (year >= start.Year && year <= end.Year)
                {
                    foreach (FileInfo fileInfo in GetMonths(root, yearDir, year, start, end, order))
                    {
                        yield return fileInfo;
                    }
                }
            }
        }

        private class MonthData
        {
            public string Path { get; private set; }
            public int MonthIndex { get; private set; }

            public MonthData(string name, int monthIndex)
            {
                this.Path = name;
                this.MonthIndex = monthIndex;
            }
        }

        /// <summary>
        /// The month range is 1 to 12, clipped to the start month in the start year and the end
        /// month in the end year. The loop pre-increments, so monthIndexStart holds the month
        /// before the first wanted month.
        /// </summary>
        private static IEnumerable<MonthData> GetMonthDirectories(string root, DirectoryInfo yearDir, int year, DateTime start, DateTime end, OrderType order)
        {
            int monthIndexStart = 0;
            int monthIndexEnd = 12;

            if (year == start.Year)
            {
                monthIndexStart = start.Month - 1;
            }

            if (year == end.Year)
            {
                monthIndexEnd = end.Month;
            }

            List<MonthData> dataList = new List<MonthData>();
            while ((++monthIndexStart) <= monthIndexEnd)
            {
                DateTime date = new DateTime(year, monthIndexStart, 1);
                string monthName = DBManager.GetMonthDirectoryNameFor(date);
                string path = Path.Combine(yearDir.FullName, monthName);
                if (Directory.Exists(path))
                {
                    dataList.Add(new MonthData(path, monthIndexStart));

                }
            }

            if (order == OrderType.DESCENDING)
            {
                dataList.Reverse();
            }

            return dataList;
        }

        private static IEnumerable<FileInfo> GetMonths(string root, DirectoryInfo yearDir, int year, DateTime start, DateTime end, OrderType order)
        {
            foreach (var monthDir in GetMonthDirectories(root, yearDir, year, start, end, order))
            {
                string path = monthDir.Path;
                int monthIndex = monthDir.MonthIndex;
                if (Directory.Exists(path))
                {
                    DirectoryInfo info = new DirectoryInfo(path);

                    foreach (FileInfo fileInfo in GetDays(root, info, year, monthIndex, start, end, order))
                    {
                        if (fileInfo != null)
                        {
                            yield return fileInfo;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme for days: dayIndex starts one below the first wanted day. A day is listed
        /// only when its folder exists and DBManager returns a file for it.
        /// </summary>
        private static IEnumerable<FileInfo> GetDays(string root, DirectoryInfo monthDir, int year, int month, DateTime start, DateTime end, OrderType order)
        {
            int dayIndex = 0;
            int dayIndexEnd = DateTime.DaysInMonth(year, month);

            // If this year month is the start point, only get data files after this date index.
            if (start.Year == year && start.Month == month)
            {
                dayIndex = start.Day - 1;
            }

            // If this year month is the end point, only get data files up to this date index.
            if (end.Year == year && end.Month == month)
            {
                dayIndexEnd = end.Day;
            }

            List<FileInfo> dataList = new List<FileInfo>();
            while ((++dayIndex) <= dayIndexEnd)
            {
                DateTime date = new DateTime(year, month, dayIndex);
                string name = DBManager.GetDayDirectoryNameFor(date);
                string dayDirOfMonth = Path.Combine(monthDir.FullName, name);
                if (Directory.Exists(dayDirOfMonth))
                {
                    FileInfo fileInfo = DBManager.GetDBFileInfo(root, date);
                    if (fileInfo != null)
                    {
                        dataList.Add(fileInfo);
                    }
                }
            }

            if (order == OrderType.DESCENDING)
            {
                dataList.Reverse();
            }

            return dataList;
        }
    }

}
