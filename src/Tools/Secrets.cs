using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LorreTro.Manager.Tools
{
    /// <summary>
    /// Encrypts the stored passwords with AES; each value carries its own IV before the cipher text, as Base64.
    /// The key is made at random on first use and kept in secrets.key beside the library
    /// </summary>
    public static class Secrets
    {
        /// <summary>
        /// Read once per process. Replacing or deleting secrets.key leaves every stored password
        /// unreadable.
        /// </summary>
        private static readonly byte[] Key = LoadKey();

        private const int IvSize = 16;

        private static byte[] LoadKey()
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(Secrets).Assembly.Location), "secrets.key");
            if (!File.Exists(file))
                File.WriteAllBytes(file, RandomNumberGenerator.GetBytes(32));
            return File.ReadAllBytes(file);
        }

        public static string Encrypt(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                // Aes.Create gives a fresh random IV, so one password encrypts differently each
                // time. With PKCS7 padding, "dcpass" (6 bytes) gives 16 cipher bytes, 32 with the
                // IV, and 44 Base64 characters.
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
                byte[] data = new byte[IvSize + cipher.Length];
                aes.IV.CopyTo(data, 0);
                cipher.CopyTo(data, IvSize);
                return Convert.ToBase64String(data);
            }
        }

        public static string Decrypt(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            byte[] data = Convert.FromBase64String(value);
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, IvSize, data.Length - IvSize),
                    new ReadOnlySpan<byte>(data, 0, IvSize));
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
