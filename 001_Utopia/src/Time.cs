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
            // A year counts once its anniversary is reached, so 2001-01-01 to 2002-01-01 gives 1
            // and 2000-01-02 to 2012-12-31 gives 12. A backward span gives the same count negated.
            int yearsElapsed = toDate.Year - fromDate.Year;
            if (yearsElapsed > 0 && fromDate.AddYears(yearsElapsed) > toDate) yearsElapsed--;
            if (yearsElapsed < 0 && fromDate.AddYears(yearsElapsed) < toDate) yearsElapsed++;
            return yearsElapsed;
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
            // A negative nth counts back from the next month's first such day, so -1 is the last.
            return result.AddDays(addDays + ((nth + (nth < 0 ? 1 : 0) - (addDays < 0 ? 0 : 1)) * 7));
        }

    }
}
