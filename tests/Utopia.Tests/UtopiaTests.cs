/*
 * Feeds the general Utopia helpers worked inputs and asserts exact outputs. It covers compression,
 * a dynamic dictionary, enum listing, file locking, text and value formatting, arithmetic, date
 * counting and validation. The tests sit inside the Utopia namespace, so File and Math resolve to
 * Utopia's classes ahead of System's, which is why framework file calls are written as
 * System.IO.File.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Utopia.Compression;
using Utopia.Validation;
using Xunit;

namespace Utopia.Tests
{
    public class UtopiaTests
    {
        private enum Colour { Red, Green, Blue }

        public UtopiaTests()
        {
            // xUnit creates a new instance for each test, so every test runs under en-US. Without
            // that, "$1,234.50" and "1/5/2006" would differ under other cultures.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        }

        [Fact]
        public void CompressionRoundTripsTextAndBytes()
        {
            var text = string.Concat(Enumerable.Repeat("Grüße, world. ", 40));
            var bytes = Encoding.UTF8.GetBytes(text);

            Assert.Equal(text, GZip.Decompress(GZip.Compress(text)));
            Assert.Equal(text, Deflate.Decompress(Deflate.Compress(text)));
            Assert.Equal(bytes, GZip.Decompress(GZip.Compress(bytes)));
            Assert.Equal(bytes, Deflate.Decompress(Deflate.Compress(bytes)));
            // Forty repeats give enough redundancy that the output must shrink. The first two
            // bytes are the standard gzip magic number.
            Assert.True(GZip.Compress(bytes).Length < bytes.Length);
            Assert.Equal(new byte[] { 0x1f, 0x8b }, GZip.Compress(bytes).Take(2));
            // The string overloads exchange Base64 text, so input that is not Base64 fails with
            // FormatException.
            Assert.Throws<FormatException>(() => GZip.Decompress("not base64!"));
        }

        [Fact]
        public void DynamicDictionarySharesMembersAndStringIndexes()
        {
            // Dynamic members and string indexes share one store. A key missing either way reads
            // as null, and a non-string index throws ArgumentException.
            dynamic d = new DynamicDictionary();
            d.Name = "a";
            d["Count"] = 2;

            Assert.Equal("a", d["Name"]);
            Assert.Equal(2, d.Count);
            Assert.Null(d.Missing);
            Assert.Null(d["Missing"]);
            Assert.Throws<ArgumentException>(() => d[1]);
            Assert.Throws<ArgumentException>(() => { d[1] = "x"; });
        }

        [Fact]
        public void EnumToListListsEveryValue()
        {
            Assert.Equal("Red Green Blue", string.Join(" ", Enums.EnumToList<Colour>()));
            Assert.Throws<ArgumentException>(() => Enums.EnumToList<int>());
        }

        [Fact]
        public void FileOpenAndLockedSeeAFileHeldOpen()
        {
            var path = Path.GetTempFileName();
            try
            {
                Assert.False(File.Locked(path));
                Assert.False(File.Locked(new FileInfo(path)));
                using (var held = File.Open(path))
                {
                    Assert.NotNull(held);
                    Assert.True(held.CanWrite);
                    Assert.True(File.Locked(path));
                    // While the stream is held, Locked is true and a second Open returns null
                    // instead of throwing.
                    Assert.Null(File.Open(path));
                }
                Assert.False(File.Locked(path));
                Assert.False(File.Locked(path + ".missing"));
                // A missing path is not locked, but opening it throws FileNotFoundException.
                Assert.Throws<FileNotFoundException>(() => File.Open(path + ".missing"));
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        [Fact]
        public void FormatChangesCaseByPosition()
        {
            Assert.Equal("Hello", Format.CapFirst("hELLO"));
            Assert.Equal("H", Format.CapFirst("h"));
            Assert.Equal("", Format.CapFirst(null));
            // Even indexes become uppercase and odd ones lowercase, with the space counted, so
            // index 6 "w" becomes "W".
            Assert.Equal("HeLlO WoRlD", Format.CapAlternates("hello world"));
            // Only spaces start a word, so letters after the hyphen and the tab are lowercased.
            Assert.Equal("Hello World-wide\tweb", Format.CapWords("hELLO wORLD-WIDE\tWEB"));
            Assert.Equal("", Format.CapWords(""));
            // A separator is inserted only where an uppercase letter follows a lowercase one. The
            // run "HTTPV" stays whole, and the letter after "_" gets no second separator.
            Assert.Equal("My HTTPValue", Format.SeparateCaps("MyHTTPValue", ' '));
            Assert.Equal("my_Value_Here", Format.SeparateCaps("my_ValueHere", '_'));
        }

        [Fact]
        public void FormatRewritesText()
        {
            // The verbatim input holds backslash sequences. \0, \r and \n become real characters,
            // while \t stays as a backslash and t.
            Assert.Equal("a\0b\rc\nd\\t", Format.EscapeChars(@"a\0b\rc\nd\t"));
            Assert.Equal("a<br />b\r<br />c", Format.NewLines("a\nb\r\nc"));
            Assert.Equal("  abc", Format.Indent(2, "abc"));
            Assert.Equal("      abc", Format.Indent(6, "abc"));
            Assert.Equal("", Format.Indent(2, ""));
            // Null, empty and separator-only items add nothing, so no stray commas appear.
            Assert.Equal("a,b", Format.Join(",", "a", "", null, ",", "b"));
            Assert.Equal("1.2", Format.TrimVersion("1.2.0.0", 2));
            Assert.Equal("1.2.0", Format.TrimVersion("1.2.0.0", 1));
            Assert.Equal("1.0.3", Format.TrimVersion("1.0.3.0", 3));
        }

        [Fact]
        public void RomanNumeralCoversItsRange()
        {
            // Zero is written "N", and anything outside 0 to 3999 throws ArgumentException.
            Assert.Equal("N", Format.RomanNumeral(0));
            Assert.Equal("MCMXCIV", Format.RomanNumeral(1994));
            Assert.Equal("MMMCMXCIX", Format.RomanNumeral(3999));
            Assert.Throws<ArgumentException>(() => Format.RomanNumeral(4000));
            Assert.Throws<ArgumentException>(() => Format.RomanNumeral(-1));
        }

        [Fact]
        public void FormatWritesValues()
        {
            var date = new DateTime(2006, 1, 5);
            Assert.Equal("$1,234.50", Format.Currency(1234.5m));
            Assert.Equal("", Format.Currency(null));
            Assert.Equal("1/5/2006", Format.ShortDate(date));
            Assert.Equal("01/05/2006", Format.ShortDate("01/05/2006", true));
            Assert.Equal("", Format.ShortDate(null));
            Assert.Equal(date.ToLongDateString(), Format.LongDate(date));
            Assert.Contains("January", Format.LongDate("1/5/2006"));
            Assert.Equal("555-0100", Format.PhoneNumber(5550100, false));
            // Non-digits are stripped first. Ten digits become (123) 555-0100 or 123-555-0100
            // depending on the flag, eleven digits with a leading 1 become 1-800-555-0100, and too
            // few digits come back unchanged.
            Assert.Equal("(123) 555-0100", Format.PhoneNumber("123.555.0100", true));
            Assert.Equal("123-555-0100", Format.PhoneNumber("1235550100", false));
            Assert.Equal("1-800-555-0100", Format.PhoneNumber("1 (800) 555-0100", false));
            Assert.Equal("12-34", Format.PhoneNumber("12-34", false));
        }

        [Fact]
        public void MathStaysInRangeAndRounds()
        {
            for (var i = 0; i < 200; i++)
            {
                Assert.InRange(Math.RandomNumber(3, 5), 3, 5);
                Assert.InRange(Math.CryptographicRandomNumber(3, 5), 3, 5);
            }
            // Both bounds are inclusive, so 3, 4 and 5 all appear, and equal bounds return that
            // value.
            Assert.Equal(new[] { 3, 4, 5 }, Enumerable.Range(0, 300).Select(i => Math.CryptographicRandomNumber(3, 5)).Distinct().OrderBy(n => n));
            Assert.Equal(7, Math.CryptographicRandomNumber(7, 7));
            Assert.Equal(3, Math.DivideUp(8, 3));
            Assert.Equal(5, Math.DivideDown(17, 3));
            // DivideDown floors rather than truncates: -3.5 gives -4. DivideUp with a zero divisor
            // returns the dividend.
            Assert.Equal(-4, Math.DivideDown(-7, 2));
            Assert.Equal(8, Math.DivideUp(8, 0));
            Assert.Equal(3, Math.RoundUp(2.1));
            Assert.Equal(2, Math.RoundDown(2.9));
        }

        [Fact]
        public void TimeCountsYearsDaysAndWeekDays()
        {
            Assert.Equal(13, Time.YearsElapsed(new DateTime(2000, 1, 1), new DateTime(2013, 1, 1)));
            // A year counts only once its anniversary is reached, so 2 Jan 2000 to 31 Dec 2012 is
            // 12.
            Assert.Equal(12, Time.YearsElapsed(new DateTime(2000, 1, 2), new DateTime(2012, 12, 31)));
            Assert.Equal(1, Time.YearsElapsed(new DateTime(2001, 1, 1), new DateTime(2002, 1, 1)));
            // Only whole days count, so 23 hours is 0, and an end before the start is negative.
            Assert.Equal(0, Time.DaysElapsed(new DateTime(2021, 1, 1), new DateTime(2021, 1, 1, 23, 0, 0)));
            Assert.Equal(-2, Time.DaysElapsed(new DateTime(2021, 1, 3), new DateTime(2021, 1, 1)));
            // 1 Dec 2021 was a Wednesday, so the first Wednesday is the 1st, the third is the
            // 15th, and the first Monday is the 6th.
            Assert.Equal(new DateTime(2021, 12, 6), Time.NthWeekDay(1, DayOfWeek.Monday, 2021, 12));
            Assert.Equal(new DateTime(2021, 12, 1), Time.NthWeekDay(1, DayOfWeek.Wednesday, 2021, 12));
            Assert.Equal(new DateTime(2021, 12, 15), Time.NthWeekDay(3, DayOfWeek.Wednesday, 2021, 12));
            // Both 0 and -1 select the last such weekday of the month.
            Assert.Equal(new DateTime(2021, 11, 29), Time.NthWeekDay(0, DayOfWeek.Monday, 2021, 11));
            Assert.Equal(new DateTime(2021, 12, 27), Time.NthWeekDay(0, DayOfWeek.Monday, 2021, 12));
            Assert.Equal(new DateTime(2021, 12, 31), Time.NthWeekDay(0, DayOfWeek.Friday, 2021, 12));
            Assert.Equal(new DateTime(2021, 12, 27), Time.NthWeekDay(-1, DayOfWeek.Monday, 2021, 12));
            Assert.Equal(new DateTime(2021, 12, 25), Time.NthWeekDay(-1, DayOfWeek.Saturday, 2021, 12));
        }

        [Fact]
        public void ValidateChecksFormats()
        {
            Assert.True(Validate.EmailAddress("first.last@example.com"));
            Assert.False(Validate.EmailAddress("first@example.museum"));
            Assert.False(Validate.EmailAddress(""));
            // Only the layout is checked, so month 13 and day 45 pass, but a two-digit year fails.
            Assert.True(Validate.ShortDate("13/45/2020"));
            Assert.False(Validate.ShortDate("1/1/20"));
            Assert.True(Validate.Alpha("abcXYZ"));
            Assert.False(Validate.Alpha("abc1"));
            Assert.True(Validate.WebsiteUrl("http://example.com/a?b=c"));
            Assert.False(Validate.WebsiteUrl(null));
            Assert.False(Validate.WebsiteUrl("some text here"));
            Assert.True(Validate.SocialSecurityNumber("123-45-6789"));
            Assert.False(Validate.SocialSecurityNumber("000-45-6789"));
            Assert.False(Validate.SocialSecurityNumber("123456789"));
        }

        [Fact]
        public void ValidateChecksNumbers()
        {
            // Every argument must pass. Floating and decimal values pass even when whole, like 4f,
            // while an int, a string without a fraction, a non-number or a null makes the result
            // false.
            Assert.True(Validate.Real("1.5", 2.5, 3.5m, 4f));
            Assert.False(Validate.Real("3"));
            Assert.False(Validate.Real("1.5", "3"));
            Assert.False(Validate.Real(3));
            Assert.False(Validate.Real("x"));
            Assert.False(Validate.Real(null, "1.5"));
            // Padding spaces and a sign are allowed, but a long is not.
            Assert.True(Validate.Integer(" -12 ", 5));
            Assert.False(Validate.Integer(5L));
            Assert.False(Validate.Integer("1.5"));
            Assert.True(Validate.Currency("$1,234.50", "(5)"));
            Assert.False(Validate.Currency("1x"));
            Assert.True(Validate.Even(-4, 0, 2));
            Assert.False(Validate.Even(2, 3));
            Assert.True(Validate.Within(5, 5, 6));
            Assert.False(Validate.Within(7, 5, 6));
        }

        [Fact]
        public void ValidateChecksAgeAndVersions()
        {
            var today = DateTime.Today;
            // A birth date exactly 14 years ago passes and one 12 years ago fails. String parts
            // are parsed, and unparsable ones fail.
            Assert.True(Validate.Coppa(today.Month, today.Day, today.Year - 14));
            Assert.False(Validate.Coppa(today.Month.ToString(), today.Day.ToString(), (today.Year - 12).ToString()));
            Assert.False(Validate.Coppa("x", "1", "2000"));
            // Parts compare numerically, so 10 beats 3. Equal or older versions are not new, and
            // fewer than four parts throws InvalidCastException.
            Assert.True(Validate.NewVersion("1.2.3.4", "1.2.10.0"));
            Assert.False(Validate.NewVersion("1.2.3.4", "1.2.3.4"));
            Assert.False(Validate.NewVersion("2.0.0.0", "1.9.9.9"));
            Assert.Throws<InvalidCastException>(() => Validate.NewVersion("1.2.3", "1.2.3.4"));
            Assert.Throws<InvalidCastException>(() => Validate.NewVersion("1.2.3.4", "1.2"));
        }

        [Fact]
        public void ValidatorBaseCollectsErrors()
        {
            var valid = new ValidatorBase { Data = 42 };
            Assert.True(valid.IsValid);
            Assert.Equal(42, valid.Response.Data);
            Assert.True(valid.Response.IsValid);

            // AddError returns the validator, so calls chain. Errors list in the order added, and
            // a repeated field name throws ArgumentException.
            var invalid = new ValidatorBase { Data = 42 }.AddError("Name", "is required").AddError("Age", "is too low");
            Assert.False(invalid.IsValid);
            Assert.Equal("Warning", invalid.ErrorTitle);
            Assert.Equal("Please correct the following errors, and try again:\r\n\r\n•Name: is required\r\n•Age: is too low\r\n", invalid.ErrorMessage);
            Assert.Equal(invalid.ErrorMessage, invalid.Response.Data);
            Assert.False(invalid.Response.IsValid);
            Assert.Throws<ArgumentException>(() => invalid.AddError("Name", "again"));

            // Setting only Exception gives the generic "Error" title and message.
            var failed = new ValidatorBase { Exception = new Exception("boom") };
            Assert.False(failed.IsValid);
            Assert.Equal("Error", failed.ErrorTitle);
            Assert.Equal("An unexpected error has occurred.\r\n\r\nPlease try again.", failed.ErrorMessage);
        }
    }
}
