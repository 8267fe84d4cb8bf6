using System;
using System.Security.Cryptography;

namespace Utopia
{
    /// <summary>
    /// Inside this namespace the name Math hides System.Math, so calls to the framework class must
    /// be fully qualified.
    /// </summary>
    public static class Math
    {
        /// <summary>
        /// Generate a random number within the given range.
        /// </summary>
        /// <param name="min">Minimum number for range</param>
        /// <param name="max">Maximum number for range</param>
        /// <returns>A random number.</returns>
        /// <remarks>
        /// This is not a cryptographicaly strong random number, and should not be
        /// used for security purposes.
        /// </remarks>
        public static int RandomNumber(int min, int max)
        {
            // A new Random is seeded from the clock on each call, so calls made close together can
            // return the same number. The +1 makes max inclusive.
            var random = new Random();
            return random.Next(min, max + 1);
        }

        /// <summary>
        /// Generates a cryptographicaly strong identifier from a given range.
        /// </summary>
        /// <param name="min">Minimum number for range</param>
        /// <param name="max">Maximum number for range</param>
        /// <returns>A random number.</returns>
        public static int CryptographicRandomNumber(int min, int max)
        {
            if (min == max) return min;
            // After this line, max is exclusive and max - min is the count of possible results.
            max++; // stop being so inclusive, and just amend the input instead.

            // Rejection sampling avoids modulo bias. For a range of 6, 4294967295 % 6 = 3, so
            // maxRandom = 4294967292, which is an exact multiple of 6.
            uint maxRandom = UInt32.MaxValue - UInt32.MaxValue % (uint)(max - min);
            var cryptoResult = new RNGCryptoServiceProvider();

            var bytes = new byte[4]; uint resultInt;
            do
            {
                cryptoResult.GetBytes(bytes);
                resultInt = BitConverter.ToUInt32(bytes, 0);
            } while (!(resultInt < maxRandom));
            cryptoResult.Dispose();
            // The result lies between min and the caller's original max, both inclusive.
            return (int)(resultInt % (max - min)) + min;
        }

        // DivideUp(8, 3) = 3
        public static int DivideUp(int dividend, int divisor)
        {
            // A zero divisor returns the dividend instead of throwing. DivideUp(8, 3) = ceil(2.67)
            // = 3.
            return divisor == 0 ? dividend : RoundUp((double)dividend / divisor);
        }

        // DivideDown(17, 3) = 5
        public static int DivideDown(int dividend, int divisor)
        {
            // This floors rather than truncating: DivideDown(-7, 2) = -4, while -7 / 2 in C# is
            // -3.
            return divisor == 0 ? dividend : RoundDown((double)dividend / divisor);
        }

        public static int RoundUp(double value)
        {
            return (int)System.Math.Ceiling(value);
        }

        public static int RoundDown(double value)
        {
            return (int)System.Math.Floor(value);
        }
    }
}
