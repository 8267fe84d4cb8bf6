/*
 * Checks the Utopia security helpers against fixed expected values. It covers MD5 hashing and HMAC
 * of strings and files, RSA key generation and encryption of text spanning several blocks,
 * password-based Rijndael encryption of strings, bytes and files, and random password generation.
 * Temp files are deleted in finally blocks, so a failing assertion leaves none behind. The alias
 * makes Rijndael mean the library class rather than the framework type of the same name.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Utopia.Security;
using Utopia.Security.Cryptography;
using Xunit;
using Rijndael = Utopia.Security.Cryptography.Rijndael;

namespace Utopia.Tests
{
    public class SecurityTests
    {
        [Fact]
        public void Md5HashesTextFilesAndKeys()
        {
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Md5.Hash("abc"));
            // Several string arguments hash the same as their concatenation, so "a" and "bc" must
            // give the digest of "abc".
            Assert.Equal(Md5.Hash("abc"), Md5.Hash("a", "bc"));
            Assert.Equal("750C783E6AB0B503EAA86E310A5DB738", Md5.Hmac("what do ya want for nothing?", "Jefe"));

            var path = Path.GetTempFileName();
            try
            {
                System.IO.File.WriteAllText(path, "abc");
                Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Md5.HashFile(path));
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        [Fact]
        public void RsaRoundTripsTextLongerThanOneBlock()
        {
            var keys = Rsa.GenerateKeys(1024);
            // Only the first key holds the private exponent element, so keys[1] is the public key
            // that encrypts and keys[0] decrypts.
            Assert.Contains("<D>", keys[0]);
            Assert.DoesNotContain("<D>", keys[1]);

            var text = string.Concat(Enumerable.Repeat("Секретный текст. ", 6));
            var cipher = Rsa.EncryptString(text, keys[1], 1024);
            // A 1024-bit block is 128 bytes, which Base64 writes as 172 characters (43 groups of
            // four), so the ciphertext must be exactly five blocks.
            Assert.Equal(5 * 172, cipher.Length);
            Assert.Equal(text, Rsa.DecryptString(cipher, keys[0], 1024));
        }

        [Fact]
        public void RijndaelRoundTripsStringsBytesAndFiles()
        {
            var cipher = Rijndael.Encrypt("Attack at dawn, 攻撃", "secret");
            Assert.NotEqual(cipher, Rijndael.Encrypt("Attack at dawn, 攻撃", "other"));
            Assert.Equal("Attack at dawn, 攻撃", Rijndael.Decrypt(cipher, "secret"));
            // The byte overload returns Base64, and decrypting its decoded bytes yields "bytes",
            // which the input held as UTF-16.
            Assert.Equal("bytes", Rijndael.Decrypt(System.Convert.FromBase64String(Rijndael.Encrypt(Encoding.Unicode.GetBytes("bytes"), "pw")), "pw"));
            Assert.Throws<CryptographicException>(() => Rijndael.Decrypt(cipher, "wrong"));

            var plain = Path.GetTempFileName();
            var encrypted = plain + ".enc";
            var decrypted = plain + ".dec";
            try
            {
                // Only the first data.Length bytes are compared because padding can make the
                // encrypted file longer.
                var data = Enumerable.Range(0, 10000).Select(i => (byte)i).ToArray();
                System.IO.File.WriteAllBytes(plain, data);
                Rijndael.Encrypt(plain, encrypted, "secret");
                Assert.NotEqual(data, System.IO.File.ReadAllBytes(encrypted).Take(data.Length));
                Rijndael.Decrypt(encrypted, decrypted, "secret");
                Assert.Equal(data, System.IO.File.ReadAllBytes(decrypted));
            }
            finally
            {
                System.IO.File.Delete(plain);
                System.IO.File.Delete(encrypted);
                System.IO.File.Delete(decrypted);
            }
        }

        [Fact]
        public void RandomPasswordKeepsItsLengthAndCharacters()
        {
            // Across 300 draws, each of the lengths 8, 9 and 10 must appear, so both bounds are
            // inclusive. With false, no character from "lo01IO_|-" may occur.
            var passwords = Enumerable.Range(0, 300).Select(i => RandomPassword.Generate(8, 10, false)).ToList();
            Assert.Equal(new[] { 8, 9, 10 }, passwords.Select(p => p.Length).Distinct().OrderBy(n => n));
            Assert.All(passwords, p => Assert.DoesNotContain(p, c => "lo01IO_|-".IndexOf(c) >= 0));
            Assert.All(passwords, p => Assert.Contains(p, char.IsLower));

            // This overload gives a fixed length of 12, and with true it may use the ambiguous
            // characters, uppercase letters, digits and symbols.
            var ambiguous = string.Concat(Enumerable.Range(0, 300).Select(i => RandomPassword.Generate(12, true)));
            Assert.Equal(300 * 12, ambiguous.Length);
            Assert.Contains(ambiguous, c => "lo01IO_|-".IndexOf(c) >= 0);
            Assert.Contains(ambiguous, char.IsUpper);
            Assert.Contains(ambiguous, char.IsDigit);
            Assert.Contains(ambiguous, c => !char.IsLetterOrDigit(c));

            // A zero minimum, or a minimum above the maximum, returns null rather than throwing.
            Assert.Null(RandomPassword.Generate(0, 5, false));
            Assert.Null(RandomPassword.Generate(6, 5, false));
        }
    }
}
