/*
 * Computes MD5 digests of strings, salted strings and files, and an HMAC-MD5 keyed digest. Each
 * method turns its 16-byte result into 32 uppercase hexadecimal characters, and string input is
 * encoded as UTF-8, so outputs from different methods compare directly.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Utopia.Security.Cryptography
{
    /// <summary>
    /// 哈希消息摘要算法，根据RFC 1321算法实现  
    /// 128位长度摘要算法
    /// 不可逆
    /// 算法是根据Ron Rivest设计  
    /// </summary>
    public static class Md5
    {
        /// <summary>
        /// 使用varchar(32)类型保存值
        /// </summary>
        public static string Hash(string value, string salt)
        {
            // The salt is simply appended, so Hash("ab", "c") equals Hash("abc").
            return Hash(value + salt);
        }

        /// <summary>
        /// MD5加密字符串 反退专用
        /// </summary>
        public static string Hash(string value)
        {
            byte[] data = Encoding.UTF8.GetBytes(value);
            byte[] hash = MD5.Create().ComputeHash(data);
            // BitConverter gives pairs such as "AB-CD-EF"; removing the dashes leaves the
            // 32-character form.
            return BitConverter.ToString(hash).Replace("-", "");
        }

        /// <summary>
        /// MD5加密文件
        /// <example>
        /// || 函数获得文件的MD5值（文件绝对路径）||
        /// <code>
        /// HashFile("c:/hshsys.txt");
        /// </code>
        /// </example>
        /// </summary>
        public static string HashFile(string fileName)
        {
            byte[] data;
            // FileShare.ReadWrite lets the file be hashed while another process still has it open
            // for writing.
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                data = MD5.Create().ComputeHash(fs);
            }
            return BitConverter.ToString(data).Replace("-", "");
        }

        /// <summary>
        /// 将加盐的算法移到算法内部使用指定密钥散列值  
        /// 使用HMAC-MD5摘要算法
        /// </summary>
        public static string Hmac(string value, string salt)
        {
            byte[] data = Encoding.UTF8.GetBytes(value);
            // The salt's UTF-8 bytes become the HMAC key instead of being concatenated with the
            // value.
            byte[] key = Encoding.UTF8.GetBytes(salt);
            byte[] result = new HMACMD5(key).ComputeHash(data);
            return BitConverter.ToString(result).Replace("-", "");
        }
    }
}
