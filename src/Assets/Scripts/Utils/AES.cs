/*
 * Encrypts and decrypts whole byte arrays with AES in CBC mode and PKCS7 padding. It uses one
 * fixed IV for every call and a 32-byte key built from the key string, and each call makes and
 * disposes its own Aes and transform.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Utils
{
    /// <summary>
    /// AES-256加解密，密钥由字符串补齐为32字节
    /// </summary>
    public class AES
    {
        private static readonly byte[] IV = Encoding.UTF8.GetBytes("Brivenex.AC.IV16");

        public static byte[] AESEncrypt(byte[] data, string key)
        {
            using (var aes = CreateAes(key))
            using (var encryptor = aes.CreateEncryptor())
            {
                return encryptor.TransformFinalBlock(data, 0, data.Length);
            }
        }

        public static byte[] AESDecrypt(byte[] data, string key)
        {
            using (var aes = CreateAes(key))
            using (var decryptor = aes.CreateDecryptor())
            {
                return decryptor.TransformFinalBlock(data, 0, data.Length);
            }
        }

        private static Aes CreateAes(string key)
        {
            var bKey = new byte[32];
            // Pads the key with spaces to 32 characters and keeps the first 32 UTF-8 bytes: abc
            // becomes abc plus 29 spaces, and longer keys are cut.
            Array.Copy(Encoding.UTF8.GetBytes(key.PadRight(bKey.Length)), bKey, bKey.Length);
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = bKey;
            aes.IV = IV;
            return aes;
        }
    }
}
