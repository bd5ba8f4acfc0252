using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DbgSupport
{
    /// <summary>
    /// Encrypts names (such as a modeler's) before they are written to a trace.
    /// </summary>
    public static class DbgEncrypt
    {
        private static readonly byte[] salt = Encoding.UTF8.GetBytes("DbgSupport.DbgEncrypt");

        /// <summary>
        /// AES-encrypts plainText with the trace key; the result is Base64 text when asBase64 is
        /// true, otherwise hexadecimal text.
        /// </summary>
        public static string Encrypt(string plainText, bool asBase64)
        {
            using (Rfc2898DeriveBytes keyBytes = new Rfc2898DeriveBytes("MSTrace", salt, 1000))
            using (Aes aes = Aes.Create())
            {
                aes.Key = keyBytes.GetBytes(32);
                aes.IV = keyBytes.GetBytes(16);
                using (MemoryStream output = new MemoryStream())
                {
                    using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(plainText);
                        crypto.Write(plain, 0, plain.Length);
                    }
                    byte[] cipher = output.ToArray();
                    return asBase64 ? Convert.ToBase64String(cipher) : BitConverter.ToString(cipher).Replace("-", "");
                }
            }
        }
    }
}
