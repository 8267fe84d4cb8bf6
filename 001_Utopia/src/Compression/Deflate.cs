using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Utopia.Compression
{
    /// <summary>
    /// Compression and decompression implemented using the System.IO.Compression.DeflateStream class.
    /// </summary>
    public static class Deflate
    {
        /// <summary>
        /// Compresses a value using the provided algorithm.
        /// </summary>
        /// <param name="input">The value to compress.</param>
        /// <returns>Base64String</returns>
        public static string Compress(string input)
        {
            // Uses the same UTF-8 and Base64 wrapping as GZip. The output is raw deflate with no
            // gzip header or CRC, so the two formats cannot read each other.
            return Convert.ToBase64String(Compress(Encoding.UTF8.GetBytes(input)));
        }

        /// <summary>
        /// Compresses a Byte[] using the provided algorithm
        /// </summary>
        /// <param name="data">The Byte[] to compress.</param>
        /// <returns>The compressed Byte[].</returns>
        public static byte[] Compress(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                // The stream must be disposed before ToArray so the final compressed block is
                // written. ToArray still works on the closed MemoryStream.
                using (var gZipStream = new DeflateStream(output, CompressionMode.Compress))
                {
                    gZipStream.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }
        
        /// <summary>
        /// Decompresses a value using the provided algorithm.
        /// </summary>
        /// <param name="input">The value to decompress.</param>
        /// <returns>Base64String</returns>
        public static string Decompress(string input)
        {
            // Input must be Base64 text produced by this class. Invalid Base64 throws
            // FormatException.
            return Encoding.UTF8.GetString(Decompress(Convert.FromBase64String(input)));
        }


        /// <summary>
        /// Decompresses a Byte[] using the provided algorithm
        /// </summary>
        /// <param name="data">The Byte[] to decompress.</param>
        /// <returns>The decompressed Byte[].</returns>
        public static byte[] Decompress(byte[] data)
        {
            using (var input = new MemoryStream(data))
            {
                using (var gZipStream = new DeflateStream(input, CompressionMode.Decompress))
                {
                    using(var output = new MemoryStream())
                    {
                        byte[] buffer = new byte[4096];
                        int read;

                        // Partial reads are normal. The loop ends only when Read returns 0 at the
                        // end of the stream.
                        while ((read = gZipStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, read);
                        }

                        return output.ToArray();
                    }
                }
            }
        }

    }
}
