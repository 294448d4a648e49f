/*
 * Generates an RSA key pair, saves the private half to a fixed file and keeps the public half in
 * memory. It then RSA-encrypts a fixed token name and posts it, together with a file path, to a
 * local HTTP endpoint. StartApplicationDecrypt drives the whole flow and calls InitToken first, so
 * PublicKey is set before it is used. Setting PrivateKey writes the key file, and every read of
 * PrivateKey reloads it from that file. Key strings are the XML form produced by
 * RSACryptoServiceProvider.ToXmlString.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

using System.Security.Cryptography;
using System.Security.AccessControl;
using System.Management;
using System.Net;

namespace QUAVADOR.DotNetUtils
{
    public class ApplicationDecrypt
    {
        /// <summary>
        /// Cache that is refilled from the key file each time PrivateKey is read.
        /// </summary>
        private static string privateKey; //私钥
        private static string publicKey; //公钥
        /// <summary>
        /// Fixed location of the private-key file. Both the reader and the writer open it with
        /// FileMode.Open, so the file must already exist or the open throws.
        /// </summary>
        private static string path = @"C:\Program Files (x86)\GARROLOR\DIM+\QUAVADORSynDatas{EC89116E-A47E-4B57-A0C3-30E0E2BCB4A8}\PrivateKey.QUAVADOR";
        /// <summary>
        /// 初始化密钥对
        /// </summary>
        public static void InitToken()
        {
            //密钥对
            List<string> lstKeys = GenerateKeys();

            //私钥
            ApplicationDecrypt.PrivateKey = lstKeys[0];


            //公钥
            ApplicationDecrypt.PublicKey = lstKeys[1];
        }

        #region 公钥私钥 
        /// <summary>
        /// 私钥
        /// </summary>
        public static string PrivateKey
        {
            get
            {
                // The value comes from the file on every get, so it reflects the file's contents
                // rather than only the last value assigned.
                ReaderPrivateKey();
                return privateKey;
            }
            set
            {
                privateKey = value;
                WritePrivateKey();
            }
        }

        private static void WritePrivateKey()
        {
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Write);
            StreamWriter sr = new StreamWriter(fs);
            sr.WriteLine(privateKey);
            sr.Close();
            fs.Close();
        }

        private static void ReaderPrivateKey()
        {
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs);
            // The whole file becomes the key text, including the line terminator that
            // WritePrivateKey's WriteLine appended.
            privateKey = sr.ReadToEnd();
            sr.Close();
            fs.Close();
        }

        /// <summary>
        /// 公钥
        /// </summary>
        public static string PublicKey
        {
            get
            {
                return publicKey;
            }
            set
            {
                publicKey = value;
            }
        }

        /// <summary>
        /// Token文件名称
        /// </summary>
        public static string TokenName
        {
            get
            {
                return "SAGAdimToken";
            }
        }
        #endregion

        #region 加密解密密钥对
        /// <summary>
        /// 生成公钥私钥对
        /// </summary>
        /// <returns>
        /// Item1:RSA私钥
        /// Item2:RSA公钥
        /// </returns>
        public static List<string> GenerateKeys()
        {
            List<string> lstKeys = new List<string>();
            // A new provider creates a fresh key pair of the default size. ToXmlString(true)
            // includes the private parameters; ToXmlString(false) holds only modulus and exponent.
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            lstKeys.Add(rsa.ToXmlString(true)); //私钥
            lstKeys.Add(rsa.ToXmlString(false)); //公钥
            return lstKeys;
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="publickey">公钥</param>
        /// <param name="content">加密字符串</param>
        /// <returns>加密后的字符串</returns>
        public static string RSAEncrypt(string publickey, string content)
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(publickey); //公钥
            // Passing false selects PKCS#1 v1.5 padding. The UTF-8 bytes must fit in one block
            // (key bytes minus 11), or Encrypt throws a CryptographicException.
            byte[] cipherbytes = rsa.Encrypt(Encoding.UTF8.GetBytes(content), false);
            return Convert.ToBase64String(cipherbytes);
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="privatekey">私钥</param>
        /// <param name="content">解密字符串</param>
        /// <returns>解密后的字符串</returns>
        public static string RSADecrypt(string privatekey, string content)
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(privatekey); //私钥
            // Expects the Base64 text from RSAEncrypt and the private key matching the public key
            // used there, with the same padding choice.
            byte[] cipherbytes = rsa.Decrypt(Convert.FromBase64String(content), false);
            return Encoding.UTF8.GetString(cipherbytes);
        }
        #endregion

        /// <summary>
        /// 开启应用程序解密功能
        /// </summary>
        public static void StartApplicationDecrypt(string filePath)
        {
            string url = "http://localhost:50152/WindowsFileStart";
            try
            {
                // Each call creates a new key pair. The request therefore carries a token
                // encrypted under a new public key, whose private key has just been written to the
                // key file.
                InitToken();
                string content_Pri = RSAEncrypt(PublicKey, TokenName);
                // The request body is the file path and the Base64 ciphertext joined by a comma,
                // encoded as UTF-8.
                byte[] m_Header2 = System.Text.Encoding.UTF8.GetBytes(filePath + "," + content_Pri);
                //发送字符串请求后台的方法
                string url1 = string.Format("{0}/StartApplicationDecrypt/", url);
                //实例化WebClient类，处理与web服务器的连接
                WebClient webcl = new WebClient();
                // UploadData sends the bytes to url1 with POST. Any exception from the key file,
                // the crypto or the network is caught below, so the caller gets no result or error
                // signal.
                string result = Encoding.UTF8.GetString(webcl.UploadData(url1, m_Header2));
            }
            catch
            {
            }
        }
    }
}
