/*
 * Static calendar helpers for week, month, day and hour boundaries. Some return midnight and
 * others keep the input's time of day, as noted per method.
 */
using System;


namespace DBManagerLib {

    public static class DateTimeUtil {
        /// <summary>
        /// Returns midnight of the latest startOfWeek day on or before dt; a Wednesday with Sunday
        /// start gives diff 3, so it steps back three days.
        /// </summary>
        public static  DateTime StartOfWeek(DateTime dt, DayOfWeek startOfWeek)
        {
            int diff = dt.DayOfWeek - startOfWeek;
            // Wraps negative gaps: a Sunday with Monday start gives 0 - 1 = -1, plus 7 is 6 days
            // back to Monday.
            if (diff < 0)
            {
                diff += 7;
            }

            return dt.AddDays(-1 * diff).Date;
        }

        /// <summary>
        /// Integer division drops the time of day; the new DateTime has Kind Unspecified.
        /// </summary>
        public static DateTime RoundToDay(DateTime time) {
            TimeSpan span = TimeSpan.FromDays(1);
            DateTime rounded = new DateTime((time.Ticks / span.Ticks) * span.Ticks);
            return rounded;
        }

        /// <summary>
        /// Midnight seven days after StartOfWeek, an exclusive end.
        /// </summary>
        public static DateTime EndOfWeek(DateTime dt, DayOfWeek startOfWeek) {
            return StartOfWeek(dt, startOfWeek).AddDays(7);
        }

        /// <summary>
        /// Moves to day 1 but keeps dt's time of day, so callers wanting midnight add .Date.
        /// </summary>
        public static DateTime StartOfMonth(DateTime dt) {
            int diffToday = Math.Max(dt.Day - 1, 0);
            DateTime start = dt.AddDays(-diffToday);

            return start;
        }

        /// <summary>
        /// Gives the month's last day, not the next month's first, with the time kept: Feb 10 2024
        /// goes to Feb 1, Mar 1, then Feb 29.
        /// </summary>
        public static DateTime EndOfMonth(DateTime dt) {
            DateTime dtStart = DateTimeUtil.StartOfMonth(dt);
            dtStart = dtStart.AddMonths(1);
            dtStart = dtStart.AddDays(-1);

            return dtStart;
        }

        /// <summary>
        /// Tick division truncates to the hour, so 10:47:12 becomes 10:00:00 with Kind Unspecified.
        /// </summary>
        public static DateTime RoundToHour(DateTime time) {
            TimeSpan span = TimeSpan.FromHours(1);
            DateTime hour = new DateTime((time.Ticks / span.Ticks) * span.Ticks);
            return hour;
        }
    }

}
