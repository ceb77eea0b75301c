/*
 * Encrypts and decrypts strings with AES, producing and reading Base64 text; Configuration calls
 * DecryptString on the Password and OpcPass entries of the INI file. Both methods build the IV the
 * same way, so text encrypted with a key decrypts with that same key.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DORRAZO.Configuration.Internal
{
    internal class AesOperation
    {
        public static string EncryptString(string key, string plainText)
        {
            byte[] iv = new byte[16];
            byte[] array;

            using (Aes aes = Aes.Create())
            {
                // The key's UTF-8 bytes must be 16, 24 or 32 long, or setting Key throws.
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = iv;

                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                using MemoryStream memoryStream = new MemoryStream();
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    using StreamWriter streamWriter = new StreamWriter(cryptoStream);
                    streamWriter.Write(plainText);
                }

                // Read only after the CryptoStream is disposed, because disposing it writes the
                // final padded block.
                array = memoryStream.ToArray();
            }

            return System.Convert.ToBase64String(array);
        }

        public static string DecryptString(string key, string cipherText)
        {
            // A missing INI entry arrives as null and is passed straight back instead of failing
            // in Base64 decoding.
            if (cipherText == null)
            {
                return null;
            }

            byte[] iv = new byte[16];
            byte[] buffer = System.Convert.FromBase64String(cipherText);

            using Aes aes = Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.IV = iv;
            ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

            using MemoryStream memoryStream = new MemoryStream(buffer);
            using CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            using StreamReader streamReader = new StreamReader(cryptoStream);
            return streamReader.ReadToEnd();
        }
    }
}
