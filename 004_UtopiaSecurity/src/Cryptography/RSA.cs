/*
 * Generates RSA key pairs as XML strings and encrypts or decrypts text of any length by splitting
 * it into blocks that each fit one RSA operation. Encryption turns the text into UTF-32 bytes and
 * encrypts each slice with OAEP padding. It then reverses the ciphertext bytes and concatenates
 * the Base64 of every block. Decryption needs the same keySize so it can cut the string back into
 * fixed-length Base64 blocks, undo the reversal and decrypt each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Security.Cryptography;

namespace Utopia.Security.Cryptography
{
    /// <summary>
    /// RSA非 (PublicKey + PrivateKey)用于数字签名；  
    /// PublicKey经常廉价地提供 
    /// RSA 算法是由 Ron Rivest、Adi Shamir 与 Leonard Adleman 设计  
    /// 曾被ISO推荐为公钥数据加密标准。  
    /// RSA 加密算法基于一个十分简单的数论事实：  
    /// 将两个大质数相乘十分容易，但是想要对其乘积进行因式分解却极其困难，因此可以将乘积公开作为加密密钥。 
    /// 此算法是公钥体制的最杰出代表  
    /// </summary>
    public static class Rsa
    {
        /// <summary>
        ///  创建公钥和密钥
        ///  Item 1 表示私钥
        ///  Item 2 表示公钥
        /// </summary>
        public static string[] GenerateKeys(int keySize)
        {
            using (RSACryptoServiceProvider cryptService = new RSACryptoServiceProvider(keySize))
            {
                return new string[] { cryptService.ToXmlString(true), cryptService.ToXmlString(false) };
            }
        }

        /// <summary>
        /// 使用公钥公加密数据
        /// </summary>
        public static string EncryptString(string clearText, string publicKey,int keySize)
        {
            RSACryptoServiceProvider cryptService = new RSACryptoServiceProvider(keySize);
            cryptService.FromXmlString(publicKey);

            // OAEP with SHA-1 adds 42 bytes of overhead, so a 1024-bit key leaves 128 - 42 = 86
            // plaintext bytes per block.
            int bufferSize = (keySize / 8) - 42;
            byte[] dataToEncrypt = Encoding.UTF32.GetBytes(clearText);

            int dataLength = dataToEncrypt.Length;
            int iterations = dataLength / bufferSize;
            StringBuilder sb = new StringBuilder();

            // The loop runs iterations + 1 times: 120 bytes with 86-byte blocks give passes of 86
            // and 34 bytes, and when the length is an exact multiple the last pass takes a
            // zero-length slice.
            for (int i = 0; i <= iterations; i++)
            {
                byte[] tempBuffer = new byte[(dataLength - (bufferSize * i) > bufferSize) ? bufferSize : (dataLength - (bufferSize * i))];
                Buffer.BlockCopy(dataToEncrypt, bufferSize * i, tempBuffer, 0, tempBuffer.Length);
                byte[] encdata = cryptService.Encrypt(tempBuffer, true);
                Array.Reverse(encdata);
                sb.Append(Convert.ToBase64String(encdata));
            }

            cryptService.Dispose();
            return sb.ToString();
        }

        /// <summary>
        /// 使用私钥解密公钥加密的数据
        /// </summary>
        public static string DecryptString(string cipherText, string keyPair,int keySize)
        {
            RSACryptoServiceProvider cryptService = new RSACryptoServiceProvider(keySize);
            cryptService.FromXmlString(keyPair);

            // 计算读取的长度
            int bufferSize = (((keySize / 8) % 3) != 0) ? (((keySize / 8) / 3) * 4) + 4 : ((keySize / 8) / 3) * 4;

            // Trailing characters shorter than a full block are not read.
            int iterations = cipherText.Length / bufferSize;
            ArrayList ar = new ArrayList();

            for (int i = 0; i < iterations; i++)
            {
                byte[] encryptedBytes = Convert.FromBase64String(cipherText.Substring(bufferSize * i, bufferSize));
                Array.Reverse(encryptedBytes);
                byte[] encdata = cryptService.Decrypt(encryptedBytes, true);
                ar.AddRange(encdata);
            }

            cryptService.Dispose();
            byte[] resultBytes = ar.ToArray(typeof(Byte)) as Byte[];
            return resultBytes != null ? Encoding.UTF32.GetString(resultBytes) : string.Empty;
        }
    }
}
