using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Utopia.Validation
{
    /// <summary>
    /// Provides data and format validation functionality.
    /// </summary>
    public static class Validate
    {
        /// <summary>
        /// Validates an email address.
        /// </summary>
        /// <param name="emailAddress">Full email address.</param>
        /// <returns>Boolean</returns>
        public static bool EmailAddress(string emailAddress)
        {
            // \A and \z anchor the whole string. The top-level label must be 2 to 4 letters, and
            // IgnoreCase admits lowercase.
            return !string.IsNullOrEmpty(emailAddress) && Regex.IsMatch(emailAddress, @"\A[A-Z0-9._%-]+@[A-Z0-9._%-]+\.[A-Z]{2,4}\z", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Validates a short date (m/d/yyyy).
        /// </summary>
        public static bool ShortDate(string date)
        {
            // Only the shape is checked: month/day order and ranges are not, so "13/45/2020"
            // passes.
            return !string.IsNullOrEmpty(date) && Regex.IsMatch(date, @"^([0-9]{1,2})/([0-9]{1,2})/([0-9]{4,4})$", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Validates a string's contents contain alphabetical values only.
        /// </summary>
        /// <param name="name">String value.</param>
        public static bool Alpha(string name)
        {
            // Although * allows an empty match, empty input is rejected first. Only ASCII letters
            // match.
            return !string.IsNullOrEmpty(name) && Regex.IsMatch(name, @"^[A-Z]*$", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Validates a string to match a internet URL.
        /// </summary>
        /// <param name="url">Website URL</param>
        /// <returns>Boolean</returns>
        public static bool WebsiteUrl(string url)
        {
            return !string.IsNullOrEmpty(url) && Regex.IsMatch(url, @"^(([a-zA-Z][0-9a-zA-Z+\-\.]*:)?/{0,2}[0-9a-zA-Z;/?:@&=+$\.\-_!~*'()%]+)?(#[0-9a-zA-Z;/?:@&=+$\.\-_!~*'()%]+)?$", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Validates a user older than 13 years of age.
        /// </summary>
        /// <param name="month">Month of the year</param>
        /// <param name="day">Day of the month</param>
        /// <param name="year">Year</param>
        /// <returns>Boolean</returns>
        public static bool Coppa(string month, string day, string year)
        {
            // Non-integer strings return false instead of throwing. An out-of-range month or day
            // still throws from the DateTime constructor.
            return Integer(month, day, year) ? Coppa(Convert.ToInt32(month), Convert.ToInt32(day), Convert.ToInt32(year)) : false;
        }

        /// <summary>
        /// Validates a user older than 13 years of age.
        /// </summary>
        /// <param name="month">Month of the year</param>
        /// <param name="day">Day of the month</param>
        /// <param name="year">Year</param>
        /// <returns>Boolean</returns>
        public static bool Coppa(int month, int day, int year)
        {
            // Age is the whole years from YearsElapsed up to today's date.
            return Time.YearsElapsed(new DateTime(year, month, day), DateTime.Today) >= 13;
        }

        /// <summary>
        /// Validates a SSN by preventing several common combinations that are not allowed per SSN rules.
        /// </summary>
        /// <param name="ssn">SSN</param>
        /// <returns>Boolean</returns>
        public static bool SocialSecurityNumber(string ssn)
        {
            // Dashes are required (NNN-NN-NNNN). Area 000, group 00 and serial 0000 are rejected.
            // The area must be 0xx–6xx, or two digits 0–7 followed by 0–2.
            return !string.IsNullOrEmpty(ssn) && Regex.IsMatch(ssn, @"^((?!000)([0-6]\d{2}|[0-7]{2}[0-2]))-((?!00)\d{2})-((?!0000)\d{4})$");
        }

        /// <summary>
        /// Validates the value being passed is a valid decimal value.
        /// </summary>
        /// <param name="values">values to validate.</param>
        /// <returns>
        /// Returns true if all values passed are valid decimal values, and
        /// returns false if any of the values fail.
        /// </returns>
        public static bool Real(params object[] values)
        {
            decimal result;
            foreach (var value in values)
            {
                if (value == null || Integer(value)) return false;

                // float, double and decimal values are accepted without parsing.
                if (value.GetType() == typeof (float) || value.GetType() == typeof (decimal) || value.GetType() == typeof (double))
                {
                    continue;
                }
                // Other non-string types, including int and long, fail.
                if (value.GetType() != typeof (string))
                    return false;
                if (!decimal.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.CurrentCulture, out result))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Validates the value being passed is a valid integer.
        /// </summary>
        /// <param name="values">values to validate.</param>
        /// <returns>
        /// Returns true if all values passed are valid integers, and
        /// returns false if any of the values fail.
        /// </returns>
        public static bool Integer(params object[] values)
        {
            int result;
            foreach (var value in values)
            {
                if (value == null) return false;

                // Only a boxed int passes without parsing; long or short values fail even when
                // they fit. An empty argument list returns true.
                if (value.GetType() == typeof (int))
                {
                    continue;
                }
                if (value.GetType() != typeof (string))
                    return false;
                // Strings are parsed in the current culture, and a leading sign and surrounding
                // whitespace are allowed.
                if (!int.TryParse(value.ToString(), NumberStyles.Integer, CultureInfo.CurrentCulture, out result))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Validates the value being passed is a valid currency value.
        /// </summary>
        /// <param name="values">values to validate.</param>
        /// <returns>
        /// Returns true if all values passed are valid currency values, and
        /// returns false if any of the values fail.
        /// </returns>
        public static bool Currency(params string[] values)
        {
            decimal result;
            // The currency style allows the symbol, group separators and parentheses for
            // negatives. A null entry fails, and an empty array returns true.
            return values.All(v => decimal.TryParse(v, NumberStyles.Currency, CultureInfo.CurrentCulture, out result));
        }

        /// <summary>
        /// Validates the value is an even number.
        /// </summary>
        /// <param name="values">values to validate.</param>
        /// <returns>
        /// Returns true if all values passed are valid even numbers, and
        /// returns false if any of the values fail.
        /// </returns>
        public static bool Even(params int[] values)
        {
            // Negative even numbers pass, since -4 % 2 == 0. An empty array returns true.
            return values.All(v => v % 2 == 0);
        }

        /// <summary>
        /// Validates that the given value passed falls within the range of the
        /// specified mimimum and maximum numbers.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <param name="minimumRange">Minimum number in range.</param>
        /// <param name="maximumRange">Maximum number in range.</param>
        /// <returns>
        /// Returns true if within the range specified, and
        /// returns false if any it is outside the range specified.
        /// the values fail.
        /// </returns>
        public static bool Within(int value, int minimumRange, int maximumRange)
        {
            // Both bounds are inclusive.
            return value >= minimumRange && value <= maximumRange;
        }


        /// <summary>
        /// Returns true only when version1 is older than version2. Equal versions return false.
        /// </summary>
        public static bool NewVersion(string version1, string version2)
        {
            var parsedVersion1 = version1.Split('.');
            // Exactly four dot-separated parts are required.
            if(parsedVersion1.Length != 4)
                throw new InvalidCastException("Parameter version1 contains an invalid version format.");

            var parsedVersion2 = version2.Split('.');
            if (parsedVersion2.Length != 4)
                throw new InvalidCastException("Parameter version2 contains an invalid version format.");


            for (var i = 0; i < 4; i++)
            {
                if (int.Parse(parsedVersion1[i]) < int.Parse(parsedVersion2[i])) return true;
                if (int.Parse(parsedVersion1[i]) > int.Parse(parsedVersion2[i])) return false;
            }
            return false;
        }

    }
}
