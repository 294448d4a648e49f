/*
 * Computes the MD5 digest of a file's contents and returns it either as lowercase hexadecimal text
 * or as Base64. Both methods return null when the file does not exist. They also return null when
 * opening or hashing throws, but in that case they first pass a message naming the file to
 * MessageShowBase.Infomation.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using QUAVADOR.DotNetUtils.Others;

namespace QUAVADOR.DotNetUtils.Encrypt
{
    public class MD5Tools
    {
        /// <summary>
        /// 得到文件的MD5值
        /// </summary>
        public static string GetMD5HashFromFile(string fileName)
        {
            try
            {
                if (!File.Exists(fileName)) return null;
                // This constructor's default sharing lets other processes only read, so a file
                // another process holds open for writing makes it throw, and control goes to the
                // catch below.
                var file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                var md5 = new MD5CryptoServiceProvider();
                var retVal = md5.ComputeHash(file);
                file.Close();
                var sb = new StringBuilder();
                foreach (var t in retVal)
                {
                    // Each byte becomes two lowercase hex digits, so the 16-byte digest yields 32
                    // characters; a byte of 10 gives "0a".
                    sb.Append(t.ToString("x2"));
                }

                return sb.ToString();
            }
            catch (Exception)
            {
                // ReSharper disable once LocalizableElement
                MessageShowBase.Infomation($"{fileName}\r\n已打开，请关闭后重试!\r\n获取MD5值失败!");
                return null;
            }
        }

        public static string GetMD5HashFromFileByBase64(string fileName)
        {
            try
            {
                if (!File.Exists(fileName)) return null;
                var file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                var md5 = new MD5CryptoServiceProvider();
                var retVal = md5.ComputeHash(file);
                file.Close();
                // Base64 of the 16-byte digest is 24 characters, ending in two '=' padding
                // characters.
                return Convert.ToBase64String(retVal);
            }
            catch (Exception)
            {
                // ReSharper disable once LocalizableElement
                MessageShowBase.Infomation($"{fileName}\r\n已打开，请关闭后重试!\r\n获取MD5值失败!");
                return null;
            }
        }
    }
}
