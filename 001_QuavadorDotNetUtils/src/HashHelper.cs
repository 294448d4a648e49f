/*
 * Computes checksums as lowercase hex strings, two characters per byte, for files, streams and
 * byte arrays. Each method runs one HashAlgorithm over a stream, calls Clear on it and formats the
 * result; MD5 yields 16 bytes, 32 characters, and SHA-1 20 bytes, 40 characters. The file methods
 * return an empty string for a missing file instead of throwing.
 */
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace QUAVADOR.DotNetUtils
{
	public sealed class HashHelper
	{


		/// <summary>
		/// 获取文件整体的CRC32哈希值
		/// </summary>
		/// <param name="fileName">文件名</param>
		/// <returns>CRC32哈希值</returns>
		public static string ComputeCRC32(string fileName)
		{
			// A missing file gives an empty string rather than an exception, and
			// FileAttribute.CRC32 passes that through.
			if (!File.Exists(fileName))
			{
				return string.Empty;
			}
			// FileShare.Read lets other readers open the file while it is hashed, but not writers.
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				Crc32 calculator = new Crc32();
				byte[] checkSum = calculator.ComputeHash(fs);
				calculator.Clear();
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < checkSum.Length; i++)
				{
					// "x2" pads each byte to two lowercase digits, so byte 10 becomes "0a".
					sb.Append(checkSum[i].ToString("x2"));
				}
				return sb.ToString();
			}
		}

        /// <summary>
        /// 获取字节数组的哈希值
        /// </summary>
        /// <param name="calculator">哈希值计算器</param>
        /// <param name="s">字节数组</param>
        /// <returns></returns>
        public static string ComputeHash(HashAlgorithm calculator, byte[] s)
        {
			using (MemoryStream ms = new MemoryStream(s))
			{
				// Hashes the whole array, from position 0 of a fresh stream.
				byte[] checkSum = calculator.ComputeHash(ms);
				// Clear is called on the caller's calculator and releases it, so that instance
				// cannot be used for another hash afterwards.
				calculator.Clear();
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < checkSum.Length; i++)
				{
					sb.Append(checkSum[i].ToString("x2"));
				}
				return sb.ToString();
			}        
        }

        /// <summary>
        /// 获取字节数组的哈希值
        /// </summary>
        /// <param name="s">字节数组</param>
        /// <returns></returns>
        public static string ComputeHash(ComputeOptions option, byte[] s)
        {
            using (MemoryStream ms = new MemoryStream(s))
            {
                HashAlgorithm calculator = null;
                // The option picks the algorithm; a fresh instance is made for each call and
                // cleared after use.
                switch (option)
                {
                    case ComputeOptions.ComputeMD5:
                        calculator = MD5.Create();
                        break;
                    case ComputeOptions.ComputeSHA1:
                        calculator = SHA1.Create();
                        break;
                    case ComputeOptions.ComputeCRC32:
                        calculator = new Crc32();
                        break;
                    default:
                        calculator = HashAlgorithm.Create();
                        break;
                }
                byte[] checkSum = calculator.ComputeHash(ms);
                calculator.Clear();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < checkSum.Length; i++)
                {
                    sb.Append(checkSum[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }

		/// <summary>
		/// 获取流的MD5哈希值
		/// </summary>
		/// <param name="fs"></param>
		/// <returns></returns>
		public static string ComputeMD5(Stream fs)
		{
			// The passed stream is disposed when hashing ends, and hashing starts at its current
			// position, so a partly read stream hashes only what remains.
			using (fs)
			{
				MD5 calculator = MD5.Create();
				byte[] checkSum = calculator.ComputeHash(fs);
				calculator.Clear();
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < checkSum.Length; i++)
				{
					sb.Append(checkSum[i].ToString("x2"));
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// 获取文件整体的MD5哈希值,文件不存在则返回string.Empty。
		/// </summary>
		/// <param name="fileName">文件名</param>
		/// <returns></returns>
		public static string ComputeMD5(string fileName)
		{
			if (!File.Exists(fileName))
			{
				return string.Empty;
			}
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				MD5 calculator = MD5.Create();
				byte[] checkSum = calculator.ComputeHash(fs);
				calculator.Clear();
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < checkSum.Length; i++)
				{
					sb.Append(checkSum[i].ToString("x2"));
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// 获取文件整体的SHA-1哈希值,文件不存在则返回string.Empty。
		/// </summary>
		/// <param name="fileName">文件名</param>
		/// <returns></returns>
		public static string ComputeSHA1(string fileName)
		{
			if (!File.Exists(fileName))
			{
				return string.Empty;
			}
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				// Same flow as ComputeMD5(string), with SHA-1, giving 40 hex characters.
				SHA1 calculator = SHA1.Create();
				byte[] checkSum = calculator.ComputeHash(fs);
				calculator.Clear();
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < checkSum.Length; i++)
				{
					sb.Append(checkSum[i].ToString("x2"));
				}
				return sb.ToString();
			}
		}
	}
}
