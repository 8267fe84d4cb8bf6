using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Utopia.Compression
{
    /// <summary>
    /// Compression and decompression implemented using the System.IO.Compression.GzipStream class.
    /// </summary>
    public static class GZip
    {
        /// <summary>
        /// Compresses a value using the provided algorithm.
        /// </summary>
        /// <param name="input">The value to compress.</param>
        /// <returns>Base64String</returns>
        public static string Compress(string input)
        {
            // Text is encoded as UTF-8 before compressing, and the bytes are returned as Base64.
            // Decompress(string) reverses both steps in the opposite order.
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
                // The GZipStream must be disposed before ToArray, because disposing writes the
                // final block and the gzip footer. ToArray still works after the MemoryStream has
                // been closed.
                using (var gZipStream = new GZipStream(output, CompressionMode.Compress))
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
            // Input must be Base64 text. Anything else throws FormatException before decompression
            // starts.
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
                using (var gZipStream = new GZipStream(input, CompressionMode.Decompress))
                {
                    using(var output = new MemoryStream())
                    {
                        byte[] buffer = new byte[4096];
                        int read;

                        // Read may return fewer bytes than requested and returns 0 only at the end
                        // of the stream. Only `read` bytes are copied on each pass.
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
