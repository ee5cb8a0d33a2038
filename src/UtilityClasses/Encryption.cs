using System;
using System.Security.Cryptography;
using System.Text;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// Symmetric cipher shared with the servers and the web site: the Cobra socket frames, the sid tokens of the
    /// report pages and the remembered login. AES-CBC; the cipher text is hexadecimal, so it never holds the '#'
    /// frame separator, a NUL or the text "null" that the socket reader strips.
    /// </summary>
    public class Encryption : IDisposable
    {
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("BraroDex#Cardroom#Shared#Key#256");
        private static readonly byte[] IV = Encoding.UTF8.GetBytes("BraroDex#Init#IV");

        private Aes aes;

        public Encryption()
        {
            aes = Aes.Create();
            aes.Key = Key;
            aes.IV = IV;
        }

        public string Encrypt(string plainText)
        {
            byte[] data = Encoding.UTF8.GetBytes(plainText ?? "");
            return Convert.ToHexString(aes.EncryptCbc(data, IV));
        }

        public string Decrypt(string cipherText)
        {
            byte[] data = Convert.FromHexString(cipherText.Trim());
            return Encoding.UTF8.GetString(aes.DecryptCbc(data, IV));
        }

        public void Dispose()
        {
            aes?.Dispose();
            aes = null;
        }
    }
}
