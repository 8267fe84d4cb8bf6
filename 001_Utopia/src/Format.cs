using System;
using System.Text;
using System.Text.RegularExpressions;
using Utopia.Validation;

namespace Utopia
{
    /// <summary>
    /// Helps format strings by either capitalizing a letter or set of letters
    /// or add spacing within a string.
    /// </summary>
    public static class Format
    {
        /// <summary>
        /// First letter becomes a uppercase and all remaining letters in the value become lowercase.
        /// </summary>
        /// <param name="value">String being capitalized.</param>
        /// <returns>String</returns>
        public static string CapFirst(string value)
        {
            // The rest of the string is lowercased, so "hELLO" becomes "Hello". A one-character
            // string gives an empty Substring.
            return string.IsNullOrEmpty(value) ? string.Empty : char.ToUpper(value[0]) + value.Substring(1, value.Length-1).ToLower();
        }
        /// <summary>
        /// Case depends on index, not on words: even positions are uppercased and odd ones
        /// lowercased, so "hello" becomes "HeLlO". Spaces and punctuation use up positions.
        /// </summary>
        public static string CapAlternates(string value)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;

            var buffer = new StringBuilder();

            for (var i = 0; i < value.Length; i++)
            {
                buffer.Append(Validate.Even(i) ? char.ToUpper(value[i]) : char.ToLower(value[i]));
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Capitalize the first letter of each space delimited word, and lowercase
        /// remaining letters in each word.
        /// </summary>
        /// <param name="value">String being capitalized.</param>
        /// <returns>String</returns>
        public static string CapWords(string value)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;

            var buffer = new StringBuilder();

            for (var i = 0; i < value.Length; i++)
            {
                // A character is uppercased only at index 0 or right after a space, so tabs and
                // hyphens do not start a word. "hELLO wORLD" becomes "Hello World".
                buffer.Append((value[i] != ' ')
                                  ? ((i != 0 && value[i - 1] != ' ') ? char.ToLower(value[i]) : char.ToUpper(value[i]))
                                  : value[i]);
            }
            return buffer.ToString();
        }

        public static string SeparateCaps(string value, char delimiter)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;

            var buffer = new StringBuilder();

            for (var i = 0; i < value.Length; i++)
            {
                // The delimiter is added only when the previous character is neither uppercase nor
                // already the delimiter. Runs of capitals therefore stay together: "MyHTTPValue"
                // with ' ' becomes "My HTTPValue".
                if (char.IsUpper(value[i]) && i > 0 && !char.IsUpper(value[i-1]) && value[i-1] != delimiter)
                    buffer.Append(delimiter);

                buffer.Append(value[i]);
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Converts escape sequences in a string into their equivalent Unicode character.
        /// </summary>
        /// <param name="value">String to convert.</param>
        /// <returns>String</returns>
        public static string EscapeChars(string value)
        {
            // Only the literal sequences \0, \r and \n are converted. Sequences such as \t stay as
            // typed.
            return string.IsNullOrEmpty(value) ? string.Empty : value.Replace("\\0", "\0").Replace("\\r", "\r").Replace("\\n", "\n");
        }

        /// <summary>
        /// Convert line breaks into br elements.
        /// </summary>
        /// <param name="value">String to convert.</param>
        /// <returns>String</returns>
        public static string NewLines(string value)
        {
            // Only \n is replaced, so "\r\n" becomes "\r<br />".
            return string.IsNullOrEmpty(value) ? string.Empty : value.Replace("\n", "<br />");
        }

        /// <summary>
        /// Indents the value of one or more characters or string from the left.
        /// </summary>
        /// <param name="indent">Number of characters to indent.</param>
        /// <param name="value">String to indent.</param>
        /// <returns>String</returns>
        public static string Indent(int indent, string value)
        {
            // PadLeft takes the total width, so the value's own length is added to the count of
            // spaces.
            return string.IsNullOrEmpty(value) ? string.Empty : value.PadLeft(value.Length + indent, ' ');
        }

        /// <summary>
        /// Convert a integer to a Roman Numeral representaion of the Arabic number
        /// that was passed to the method.
        /// </summary>
        /// <param name="number">Number to be converted</param>
        /// <returns>String</returns>
        /// <exception cref="ArgumentException" />
        public static string RomanNumeral(int number)
        {
            if (number < 0 || number > 3999)
                throw new ArgumentException("Value must be in the range 0 - 3999.");

            // Zero has no Roman numeral, so "N" is returned for it.
            if (number == 0) return "N";     // Nulla

            // Values run in descending order and include the subtractive pairs, so greedy
            // subtraction gives the standard form. Example: 1994 becomes M + CM + XC + IV =
            // "MCMXCIV". Both arrays must stay aligned and hold 13 entries to match the loop.
            int[] arabic = { 1000, 900, 500, 400, 100, 90, 50, 40,
                             10, 9, 5, 4, 1 };
            string[] roman = { "M", "CM", "D", "CD", "C", "XC", "L", "XL",
                               "X", "IX", "V", "IV", "I" };

            var builder = new StringBuilder();
            for (int i = 0; i < 13; i++)
            {
                while (number >= arabic[i])
                {
                    number -= arabic[i];
                    builder.Append(roman[i]);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// https://stackoverflow.com/questions/34716467/trim-trailing-zeros-from-a-string-c-sharp
        /// </summary>
        public static string TrimVersion(string version, int limit)
        {
            for (var i = version.Length-1; i >= 0; i--)
            {
                if (limit == 0 || version[i] != '0' && version[i] != '.')
                {
                    var index = version.IndexOf(".0", i);
                    return index < 0 ? version : version.Substring(0, index);
                }

                if (version[i] == '.') limit--;
            }
            return version;
        }

        /// <summary>
        /// Joins together an array of strings, if neither the delimiter nor values
        /// are <c>null</c> or <c>string.Empty</c>.  If any values are found to be
        /// <c>null</c> or <c>string.Empty</c> then they are removed from the array
        /// and a single copy of the delimiter is added in their place.
        /// </summary>
        /// <param name="separator">A single char used as the separator.</param>
        /// <param name="values">The array of strings.</param>
        /// <returns>Joined strings separated the delimiter, with empty values removed and replaced delimiter copies.</returns>
        public static string Join(string separator, params string[] values)
        {
            // Null values, empty values and values equal to the separator are dropped before
            // joining. Join(",", "a", "", ",", "b") gives "a,b".
            return string.Join(separator, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(values, v => (!string.IsNullOrEmpty(v) && !v.Equals(separator)))));
        }



        /// <summary>
        /// Converts a double or decimal value to a string, like two decimal places and currency symbol.
        /// </summary>
        /// <param name="value">Double or Decimal value to be converted.</param>
        /// <returns>String</returns>
        public static string Currency(object value)
        {
            // The "C" format uses the current culture's currency symbol and decimal places.
            return value == null ? string.Empty : $"{value:C}";
        }

        /// <summary>
        /// Converts string representation of a date to a short date (no leading zeros) string.
        /// For instance 01/01/2006 becomes 1/1/2006.
        /// </summary>
        /// <param name="value">String to be converted.</param>
        /// <returns>String</returns>
        public static string ShortDate(object value)
        {
            return ShortDate(value, false);
        }

        /// <summary>
        /// Converts string representation of a date to a short date (no leading zeros) string.
        /// For instance 01/01/2006 becomes 1/1/2006.
        /// </summary>
        /// <param name="value">String to be converted.</param>
        /// <param name="leadingZeros">Keep or remove leading zeros</param>
        /// <returns>String</returns>
        public static string ShortDate(object value, bool leadingZeros)
        {
            // Strings are parsed with the current culture. In the format, '/' is replaced by the
            // culture's date separator.
            return value != null ? Convert.ToDateTime(value).ToString(leadingZeros ? "MM/dd/yyyy" : "M/d/yyyy") : string.Empty;
        }

        /// <summary>
        /// Converts a date object to is long date representation.  Ex: January 1, 2006
        /// </summary>
        /// <param name="value">Date object to be converted.</param>
        /// <returns>String</returns>
        public static string LongDate(object value)
        {
            return (value == null) ? string.Empty : Convert.ToDateTime(value).ToLongDateString();
        }

        /// <summary>
        /// Convert a phone number into a phone number formated string.
        /// </summary>
        /// <param name="value">7, 10, or 11 digit phone number.</param>
        /// <param name="parenthesis">Places area code in parenthesis.</param>
        /// <returns>String</returns>
        public static string PhoneNumber(object value, bool parenthesis)
        {
            if (value == null) return string.Empty;
            
            string tempValue = value.ToString();
            // Non-digits are stripped only when the value does not already parse as an integer.
            // "(123) 555-0100" becomes "1235550100".
            if (!Validate.Integer(tempValue)) tempValue = Regex.Replace(tempValue, "[^0-9]", "");
            
            // The digit count after stripping selects the pattern. Any other length returns the
            // original value unchanged.
            switch(tempValue.Length)
            {
                case 7:
                    // 555-5555
                    return $"{double.Parse(tempValue):###-####}";
                case 10:
                    // (123) 555-5555
                    return string.Format(parenthesis ? "{0:(###) ###-####}" : "{0:###-###-####}", double.Parse(tempValue));
                case 11:
                    // 1-800-555-5555
                    return $"{double.Parse(tempValue):#-###-###-####}";
                default:
                    // Whatever was passed in was not a valid phone number
                    return value.ToString();
            }
        }

    }
}
