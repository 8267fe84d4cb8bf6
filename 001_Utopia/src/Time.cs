using System;

namespace Utopia
{
    /// <summary>
    /// Provides specific date and time calculation routines.
    /// </summary>
    public static class Time
    {
        /// <summary>
        /// Returns the number of years between two <see cref="DateTime"/> values.
        /// </summary>
        /// <param name="fromDate">Start date.</param>
        /// <param name="toDate">End date.</param>
        /// <returns>Integer</returns>
        public static int YearsElapsed(DateTime fromDate, DateTime toDate)
        {
            // TimeSpan.Days counts whole days only, so any partial day is dropped.
            var result = toDate - fromDate;
            // Dividing by 365.25 averages out leap years. Example: 2000-01-01 to 2013-01-01 is
            // 4749 days, and 4749 / 365.25 = 13.002, which gives 13.
            double yearsElapsed = result.Days / 365.25;
            return (int)System.Math.Truncate(yearsElapsed);
        }

        /// <summary>
        /// Returns the number of days between two <see cref="DateTime"/> values.
        /// </summary>
        /// <param name="fromDate">Start date.</param>
        /// <param name="toDate">End date.</param>
        /// <returns>Integer</returns>
        public static int DaysElapsed(DateTime fromDate, DateTime toDate)
        {
            // Time of day counts, so 23 hours gives 0. The result is negative when toDate precedes
            // fromDate.
            return toDate.Subtract(fromDate).Days;
        }

        /// <summary>
        /// Returns the nth day of the week in a month.
        /// </summary>
        /// <param name="nth">Nth occurrence of the day you want to return.</param>
        /// <param name="weekDay">Week day.</param>
        /// <param name="year">Year</param>
        /// <param name="month">Month</param>
        /// <returns>DateTime</returns>
        public static DateTime NthWeekDay(int nth, DayOfWeek weekDay, int year, int month)
        {
            // For positive nth this starts from the 1st of the month. Example: if the 1st is a
            // Wednesday and a Monday is wanted, addDays = -2, and nth = 1 gives -2 + 7 = 5, which
            // is Monday the 6th.
            DateTime result = new DateTime(year, month, 1).AddMonths(nth > 0 ? 0 : 1);
            int addDays = (int)weekDay - (int)result.DayOfWeek;
            return result.AddDays(addDays + ((nth - (addDays < 0 ? 0 : 1)) * 7));
        }

    }
}
