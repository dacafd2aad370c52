// Stand-in for HYHelper2017 (the portal maker's own library, not served here): only StringHelper.decrypt,
// a real AES-CBC decryption with the SHA-256 of the key's UTF-8 bytes as key; the Base64 text holds the 16-byte IV, then the ciphertext.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace HYHelper2017
{
    public class StringHelper
    {
        public static Tuple<bool, string> decrypt(string text, string key)
        {
            try
            {
                byte[] data = Convert.FromBase64String(text);
                using (Aes aes = Aes.Create())
                using (SHA256 sha = SHA256.Create())
                {
                    aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                    aes.IV = data.Take(16).ToArray();
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        byte[] plain = decryptor.TransformFinalBlock(data, 16, data.Length - 16);
                        return Tuple.Create(true, Encoding.UTF8.GetString(plain));
                    }
                }
            }
            catch (Exception)
            {
                return Tuple.Create(false, "");
            }
        }
    }
}
