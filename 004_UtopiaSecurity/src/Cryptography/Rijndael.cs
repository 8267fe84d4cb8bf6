/*
 * Encrypts and decrypts strings, byte arrays and files with Rijndael in CBC mode, deriving both a
 * 256-bit key and a 128-bit IV from a password. Every entry point builds a fresh PBKDF2 generator
 * through GenerateSecretKey, salted with the MD5 hex of the password itself. It hands that
 * generator to CreateEncryptor or CreateDecryptor, so the same password always yields the same key
 * and IV. In-memory encryption returns Base64, and string data travels as UTF-16 bytes in both
 * directions.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace Utopia.Security.Cryptography
{
    /// <summary>
    /// Rijndael对称数据加密标准算法(DES)   
    /// 一种对称的数据加密标准，取代了即将被淘汰的DES标准。  
    /// AES成为美国政府的标准，用于保护政府机密和敏感数据  
    /// 一套加密标准，包括高加密技术，商业通信，和事务处理系统  
    /// </summary>
    public static class Rijndael
    {
        /// <summary>
        /// 加密数据
        /// </summary>
        public static string Encrypt(string clearText, string password)
        {
            // Encoding.Unicode is UTF-16, matching the decoding in Decrypt(byte[]), so a round
            // trip through the string overloads restores the text.
            return Encrypt(Encoding.Unicode.GetBytes(clearText), password);
        }

        /// <summary>
        /// 加密数据
        /// </summary>
        public static string Encrypt(byte[] clearData, string password)
        {
            using (MemoryStream ms = new MemoryStream())
            using (CryptoStream cs = new CryptoStream(ms, CreateEncryptor(GenerateSecretKey(password)), CryptoStreamMode.Write))
            {
                cs.Write(clearData, 0, clearData.Length);
                // FlushFinalBlock writes the padded last block into the memory stream before its
                // bytes are copied out; without it the final block would be missing.
                cs.FlushFinalBlock();

                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// 加密数据
        /// </summary>
        public static void Encrypt(string inFile, string outFile, string password)
        {
            // FileMode.Create replaces any existing output file.
            using (FileStream fsOut = new FileStream(outFile, FileMode.Create, FileAccess.Write))
            using (CryptoStream cs = new CryptoStream(fsOut, CreateEncryptor(GenerateSecretKey(password)), CryptoStreamMode.Write))
            {
                byte[] data = new byte[4096];
                int bytesRead;
                using (FileStream fsIn = new FileStream(inFile, FileMode.Open, FileAccess.Read))
                {
                    while ((bytesRead = fsIn.Read(data, 0, data.Length)) > 0)
                    {
                        cs.Write(data, 0, bytesRead);
                    }
                }

                cs.FlushFinalBlock();
            }
        }

        /// <summary>
        /// 解密数据
        /// </summary>
        public static string Decrypt(string cipherText, string password)
        {
            // Takes the Base64 produced by the in-memory Encrypt; raw cipher bytes go straight to
            // the byte[] overload.
            return Decrypt(Convert.FromBase64String(cipherText), password);
        }

        /// <summary>
        /// 解密数据
        /// </summary>
        public static string Decrypt(byte[] cipherData, string password)
        {
            using (MemoryStream ms = new MemoryStream(cipherData))
            using (CryptoStream cs = new CryptoStream(ms, CreateDecryptor(GenerateSecretKey(password)), CryptoStreamMode.Read))
            {
                // Padding only lengthens ciphertext, so a buffer the size of the input is large
                // enough for the plaintext.
                byte[] data = new byte[cipherData.Length];
                int decryptedByteCount = 0, bytesRead;
                // A read may return fewer bytes than are left, so read until the stream ends.
                while ((bytesRead = cs.Read(data, decryptedByteCount, data.Length - decryptedByteCount)) > 0)
                {
                    decryptedByteCount += bytesRead;
                }
                return Encoding.Unicode.GetString(data, 0, decryptedByteCount);
            }
        }

        /// <summary>
        /// 解密数据
        /// </summary>
        public static void Decrypt(string inFile, string outFile, string password)
        {
            using (FileStream fsOut = new FileStream(outFile, FileMode.Create, FileAccess.Write))
            using (CryptoStream cs = new CryptoStream(fsOut, CreateDecryptor(GenerateSecretKey(password)), CryptoStreamMode.Write))
            {
                byte[] data = new byte[4096];
                int bytesRead;
                // The final block is transformed when the CryptoStream is disposed at the end of
                // the outer using, since this path has no explicit FlushFinalBlock.
                using (FileStream fsIn = new FileStream(inFile, FileMode.Open, FileAccess.Read))
                {
                    while ((bytesRead = fsIn.Read(data, 0, data.Length)) > 0)
                    {
                        cs.Write(data, 0, bytesRead);
                    }
                }
            }
        }

        /// <summary>
        /// 生成密钥
        /// </summary>
        private static DeriveBytes GenerateSecretKey(string password)
        {
            // 计算唯一不变的盐
            byte[] salt = Encoding.ASCII.GetBytes(Md5.Hash(password));
            // 派生确定性的加密密钥
            return new Rfc2898DeriveBytes(password, salt);
        }

        /// <summary>
        /// 创建加密器
        /// </summary>
        private static ICryptoTransform CreateEncryptor(DeriveBytes secretKey)
        {
            RijndaelManaged rmCrypto = new RijndaelManaged();
            rmCrypto.Mode = CipherMode.CBC;
            // The key must be read before the IV, because each GetBytes call continues from where
            // the last one stopped. Encryptor and decryptor agree only because both use a new
            // generator and read 32 then 16 bytes in the same order.
            return rmCrypto.CreateEncryptor(secretKey.GetBytes(32), secretKey.GetBytes(16));
        }

        /// <summary>
        /// 创建解密器
        /// </summary>
        private static ICryptoTransform CreateDecryptor(DeriveBytes secretKey)
        {
            RijndaelManaged rmCrypto = new RijndaelManaged();
            rmCrypto.Mode = CipherMode.CBC;
            // Must mirror CreateEncryptor exactly in mode and in the order and sizes of the
            // GetBytes calls, or decryption gets a different key and IV.
            return rmCrypto.CreateDecryptor(secretKey.GetBytes(32), secretKey.GetBytes(16));
        }
    }
}
