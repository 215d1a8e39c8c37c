/*
 * Reads the whole file, decrypts it with AES.AESDecrypt and the given key, and decodes the result
 * as UTF-8 text.
 */
using System.IO;
using System.Text;

namespace Utils
{
    public class FileEncrypt
    {
        /// <summary>
        /// 解密文件内容，不写回文件
        /// </summary>
        public static string DecryptFileNoSave(string path, string key)
        {
            var bytes = AES.AESDecrypt(File.ReadAllBytes(path), key);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
