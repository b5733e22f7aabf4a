using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;

namespace TurboVUi
{
    /// <summary>
    /// Turns objects into bytes and back, and encrypts and decrypts bytes with a key of eight
    /// characters (DES, the key also serving as the initial vector).
    /// </summary>
    public static class DataUtil
    {
        public static byte[] Serialize(object data)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, data);
                return stream.ToArray();
            }
        }

        public static object Deserialize(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }

        public static byte[] Encrypt(byte[] data, string key)
        {
            return Transform(data, key, true);
        }

        /// <summary>
        /// Throws CryptographicException when the data was not encrypted with this key.
        /// </summary>
        public static byte[] Decrypt(byte[] data, string key)
        {
            return Transform(data, key, false);
        }

        private static byte[] Transform(byte[] data, string key, bool encrypt)
        {
            byte[] keyBytes = Encoding.GetEncoding("iso-8859-1").GetBytes(key);
            using (DES des = DES.Create())
            using (ICryptoTransform transform = encrypt ? des.CreateEncryptor(keyBytes, keyBytes) : des.CreateDecryptor(keyBytes, keyBytes))
            {
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
