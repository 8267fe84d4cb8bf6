using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Utopia
{
    /// <see cref="System.IO.File"/>
    public static class File
    {
        /// <summary>
        /// Returns an exclusive read/write stream, which the caller must dispose. Returns null when
        /// another process holds the file. Other IO errors, such as a missing file, are rethrown.
        /// </summary>
        public static FileStream Open(string filename)
        {
            try
            {
                return System.IO.File.Open(filename, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException ex)
            {
                if (LockError(ex)) return null;
                throw;
            }
        }

        /// <summary>
        /// Checks whether or not the specified file is locked or in use.
        /// </summary>
        /// <param name="file"><see cref="FileInfo" /> object of the file being checked.</param>
        /// <returns>bool</returns>
        /// <seealso cref="Locked(string)" />
        public static bool Locked(FileInfo file)
        {
            return Locked(file.FullName);
        }

        /// <summary>
        /// Checks whether or not the specified file is locked or in use.
        /// </summary>
        /// <param name="filename">The name of the file being checked.  Must include the full path to the file.</param>
        /// <returns>bool</returns>
        /// <seealso cref="Locked(FileInfo)" />
        public static bool Locked(string filename)
        {
            try
            {
                // Try to open the file.  If this throws an exception then the file is locked or in use.
                using (System.IO.File.Open(filename, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
                // The file opened and was released at once, so nothing held it.
                return false;
            }
            catch (IOException ex)
            {
                // A missing file raises FileNotFoundException, which is not a lock code, so the
                // result is false.
                return LockError(ex);
            }
        }

        public static bool LockError(Exception exception)
        {
            // The low 16 bits of the HRESULT carry the Win32 code: 32 is a sharing violation and
            // 33 a lock violation.
            int errorCode = Marshal.GetHRForException(exception) & 65535;
            return (errorCode == 32 || errorCode == 33);
        }

    }
}
