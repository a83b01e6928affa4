using System;
using System.Security.Cryptography;
using System.Text;

namespace LorreTro.Manager.Tools
{
    /// <summary>
    /// Encrypts the stored passwords with AES; each value carries its own IV before the cipher text, as Base64
    /// </summary>
    public static class Secrets
    {
        private static readonly byte[] Key = Convert.FromBase64String("7r5ZqoimKfb/j5FKNGUuGIXg9l9aKfafFwj0WI+V+RA=");

        private const int IvSize = 16;

        public static string Encrypt(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            using (var aes = Aes.Create())
            {
                aes.Key = Key;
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
