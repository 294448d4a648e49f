/*
 * Reads a whole file into a byte array, and writes a byte array to a file after creating its
 * folder. Reading turns every failure into an empty array, while writing lets failures propagate.
 */
using System;
using System.IO;

namespace QUAVADOR.DotNetUtils.FileOperate
{
    public class FileStreamOperate
    {
        public static byte[] ReadFile(string fileName)
        {
            FileStream fs=null;
            byte[] b = new byte[0];
                //打开文件
            try
            {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                br.BaseStream.Seek(0, SeekOrigin.Begin);
                // Convert.ToInt32 throws OverflowException for a length above int.MaxValue, and
                // the catch turns that into the empty array.
                b = br.ReadBytes(Convert.ToInt32(br.BaseStream.Length));
                return b;
            }
            catch
            {
                return b;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        //写文件

        public static bool WriteFile(Byte[] pReadByte, string fileName)
        {
            FileStream pWriteStream = null;
            try
            {
                // GetDirectoryName gives an empty string for a bare name such as "a.bin", so no
                // folder is created and the file lands in the current directory.
                string path = Path.GetDirectoryName(fileName);
                if (path != string.Empty)
                {
                    Directory.CreateDirectory(path);
                }
                // FileMode.Create truncates an existing file, so old content longer than the new
                // bytes does not survive.
                pWriteStream = new FileStream(fileName, FileMode.Create);
                pWriteStream.Write(pReadByte, 0, pReadByte.Length);
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                if (pWriteStream != null)
                    pWriteStream.Close();
            }

            return true;

        }
    }
}
