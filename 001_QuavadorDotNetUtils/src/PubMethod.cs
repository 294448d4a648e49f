/*
 * Collects unrelated static helpers and inherits from StringOperate, which supplies the CheckIP
 * test used by the DNS lookups. The helpers cover path joining, and comparing bytes, dates and
 * files. They also build timestamp keys and file names, delete and copy files and folders, and
 * parse loose values into nullable dates and numbers. Others query drives, the CPU, the MAC
 * address and DNS, make icons and thumbnails, chunk arrays and end processes. No fields exist, so
 * calls share no state; a few reuse others, as CompareTime builds on CompareDate and
 * GetDriveFreeSpaceFormat on GetDriveFreeSpace. Many methods swallow exceptions and report failure
 * through a false, empty or null result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Management;
using System.Runtime.Caching;
using System.Windows.Forms;
using QUAVADOR.DotNetUtils.Extend;

namespace QUAVADOR.DotNetUtils
{
    /// <summary>
    /// 公共静态方法
    /// </summary>
    public class PubMethod : StringOperate
    {
        #region 路径组合
        /// <summary>
        /// 路径组合
        /// </summary>
        /// <param name="strSavePath"></param>
        /// <param name="strFileName"></param>
        public static String Combine(String strSavePath, String strFileName)
        {
            // Both arguments are required; a null or empty value fails the IsNullOrEmptyExt check
            // and throws ArgumentNullException carrying the parameter name.
            if (strSavePath.IsNullOrEmptyExt()) throw new ArgumentNullException("strSavePath");
            if (strFileName.IsNullOrEmptyExt()) throw new ArgumentNullException("strFileName");
            // Exactly one backslash ends up at the join. The folder gets one appended if it lacks
            // it, and the file name loses all its leading backslashes. So C:\data with \a.txt, and
            // C:\data\ with a.txt, both give C:\data\a.txt. Forward slashes are not treated as
            // separators.
            if (!strSavePath.EndsWith(@"\")) strSavePath += @"\";
            if (strFileName.StartsWith(@"\")) strFileName = strFileName.TrimStart('\\');
            return strSavePath + strFileName;
        }
        #endregion

        #region 比较字节数组是否相等
        /// <summary>
        /// 比较字节数组是否相等
        /// </summary>
        /// <param name="buffer1"></param>
        /// <param name="buffer2"></param>
        public static bool CompareBytes(Byte[] buffer1, Byte[] buffer2)
        {
            // Two null arrays count as equal, but one null against a non-null does not. A length
            // mismatch then rejects before the loop, and the loop stops at the first differing
            // byte.
            if (buffer1 == null && buffer2 == null) return true;
            if (buffer1 == null || buffer2 == null) return false;
            if (buffer1.Length != buffer2.Length) return false;
            for (int i = 0; i < buffer1.Length; i++)
            {
                if (buffer1[i] != buffer2[i]) return false;
            }
            return true;
        }
        #endregion

        #region 比较日期
        /// <summary>
        /// Compares only the calendar day, field by field from year down to day. It returns 1 if
        /// beginDt is later, -1 if earlier, and 0 on the same day whatever the times of day. Kind
        /// and time zone are not considered.
        /// </summary>
        public static int CompareDate(DateTime beginDt, DateTime endDt)
        {
            if (beginDt.Year > endDt.Year) return 1;
            if (beginDt.Year < endDt.Year) return -1;
            if (beginDt.Month > endDt.Month) return 1;
            if (beginDt.Month < endDt.Month) return -1;
            if (beginDt.Day > endDt.Day) return 1;
            if (beginDt.Day < endDt.Day) return -1;
            return 0;
        }
        #endregion

        #region 逐字节比较两个文件
        /// <summary>
        /// 逐字节比较两个文件
        /// </summary>
        /// <param name="strFile1"></param>
        /// <param name="strFile2"></param>
        public static Boolean CompareFile(String strFile1, String strFile2)
        {
            System.IO.FileInfo fi1 = new System.IO.FileInfo(strFile1);
            System.IO.FileInfo fi2 = new System.IO.FileInfo(strFile2);
            // A missing file on either side makes the answer false rather than throwing, and a
            // length mismatch settles it without opening either file.
            if (!fi1.Exists || !fi2.Exists) return false;
            if (fi1.Length != fi2.Length) return false;

            System.IO.FileStream fs1, fs2;
            int b1, b2;
            // If either file cannot be opened, for instance because it is locked, the comparison
            // reports false instead of throwing.
            try
            {
                fs1 = fi1.OpenRead();
                fs2 = fi2.OpenRead();
            }
            catch (Exception) { return false; };

            using (fs1)
            {
                using (fs2)
                {
                    // The lengths already match, so reading one byte from each stream per position
                    // covers both files completely. The first difference returns false, and the
                    // using blocks close both streams.
                    for (int i = 0; i < fs1.Length; i++)
                    {
                        b1 = fs1.ReadByte();
                        b2 = fs2.ReadByte();
                        if (b1 != b2) return false;
                    }
                }
            }
            return true;
        }
        #endregion

        #region 比较时间
        /// <summary>
        /// 比较时间
        /// </summary>
        /// <param name="beginDt"></param>
        /// <param name="endDt"></param>
        /// <returns></returns>
        public static int CompareTime(DateTime beginDt, DateTime endDt)
        {
            // Time fields are compared only when the dates match, taking hour, minute and second
            // in turn. Milliseconds are ignored, so two times 500 ms apart within the same second
            // compare as 0.
            int iResult = CompareDate(beginDt, endDt);
            if (iResult != 0) return iResult;
            if (beginDt.Hour > endDt.Hour) return 1;
            if (beginDt.Hour < endDt.Hour) return -1;
            if (beginDt.Minute > endDt.Minute) return 1;
            if (beginDt.Minute < endDt.Minute) return -1;
            if (beginDt.Second > endDt.Second) return 1;
            if (beginDt.Second < endDt.Second) return -1;
            return 0;
        }
        #endregion

        #region 生成GUID
        /// <summary>
        /// 生成GUID
        /// </summary>
        /// <returns></returns>
        public static String CreateGuidKey()
        {
            DateTime dt = DateTime.Now;
            // The prefix is the local time as year, month, day, hour, minute, second and
            // millisecond, each zero-padded, which gives 17 digits. As a result, keys sort by
            // creation time when compared as text.
            String strPrefix = dt.Year.ToString().PadLeft(4, '0') +
                dt.Month.ToString().PadLeft(2, '0') +
                dt.Day.ToString().PadLeft(2, '0') +
                dt.Hour.ToString().PadLeft(2, '0') +
                dt.Minute.ToString().PadLeft(2, '0') +
                dt.Second.ToString().PadLeft(2, '0') +
                dt.Millisecond.ToString().PadLeft(3, '0');
            // The GUID without hyphens adds 32 upper-case hex characters. The suffix runs from
            // 0001 to 9998 because Next excludes its upper bound, so the whole key is 17 + 1 + 32
            // + 1 + 4 = 55 characters.
            String strMiddle = Guid.NewGuid().ToString().Replace("-", String.Empty).ToUpper();
            // Seeding Random from a fresh GUID hash stops instances created in quick succession
            // from sharing a time-based seed and producing the same suffix.
            Random ro = new Random(Guid.NewGuid().GetHashCode());
            string strSuffix = ro.Next(1, 9999).ToString().PadLeft(4, '0');
            return strPrefix + "_" + strMiddle + "_" + strSuffix;
        }
        /// <summary>
        /// 生成以时分秒命名的字符串
        /// </summary>
        /// <returns></returns>
        public static string CreateNowTimeString()
        {
            // Builds the same 17-digit local timestamp as the key prefix with no random part, so
            // two calls within the same millisecond return the same string.
            DateTime dt = DateTime.Now;
            String strPrefix = dt.Year.ToString().PadLeft(4, '0') +
                dt.Month.ToString().PadLeft(2, '0') +
                dt.Day.ToString().PadLeft(2, '0') +
                dt.Hour.ToString().PadLeft(2, '0') +
                dt.Minute.ToString().PadLeft(2, '0') +
                dt.Second.ToString().PadLeft(2, '0') +
                dt.Millisecond.ToString().PadLeft(3, '0');
            return strPrefix;
        }
        #endregion

        #region 生成文件名
        /// <summary>
        /// 根据当时时间生成一个文件名
        /// </summary>
        /// <returns></returns>
        public static String CreateUniqueName()
        {
            DateTime dt = DateTime.Now;
            String strPrefix = dt.Year.ToString().PadLeft(4, '0') +
                dt.Month.ToString().PadLeft(2, '0') +
                dt.Day.ToString().PadLeft(2, '0') +
                dt.Hour.ToString().PadLeft(2, '0') +
                dt.Minute.ToString().PadLeft(2, '0') +
                dt.Second.ToString().PadLeft(2, '0') +
                dt.Millisecond.ToString().PadLeft(3, '0');
            // The four-digit suffix, from 0001 to 9998, is the only thing that tells apart names
            // created in the same millisecond.
            Random ro = new Random(Guid.NewGuid().GetHashCode());
            string strSuffix = ro.Next(1, 9999).ToString().PadLeft(4, '0');
            return strPrefix + "_" + strSuffix;
        }
        #endregion

        #region 删除单个文件
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="strFileName"></param>
        public static Boolean DeleteFile(String strFileName)
        {
            try
            {
                // Returns true only when the file existed and was deleted. A missing file returns
                // false, and any failure, such as an access error, is swallowed and also returns
                // false.
                if (System.IO.File.Exists(strFileName))
                {
                    // IsReadOnly is set to false through FileAttribute first, because File.Delete
                    // refuses read-only files.
                    FileAttribute attribute = new FileAttribute(strFileName);
                    attribute.IsReadOnly = false;
                    System.IO.File.Delete(strFileName);
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region 删除文件夹
        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="folderName"></param>
        public static void DeleteFolder(String folderName)
        {
            // A missing folder is a no-op. Otherwise deletion is best effort and reports nothing,
            // so a caller that needs to know whether it worked must check Directory.Exists
            // afterwards.
            if (!System.IO.Directory.Exists(folderName)) return;
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(folderName);
            // Top-level files are removed one at a time, each with its read-only flag cleared
            // first; a file that cannot be deleted is skipped silently.
            foreach (System.IO.FileInfo fi in di.GetFiles())
            {
                try
                {
                    FileAttribute attribute = new FileAttribute(fi.FullName);
                    if (attribute.IsReadOnly)
                    {
                        attribute.IsReadOnly = false;
                    }
                    System.IO.File.Delete(fi.FullName);
                }
                catch
                {
                }
            }
            if (System.IO.Directory.Exists(folderName))
            {
                // Recursion gives the files in subfolders the same read-only handling before the
                // final recursive Directory.Delete removes whatever remains; a failure there is
                // swallowed too.
                foreach (System.IO.DirectoryInfo dir in di.GetDirectories())
                {
                    PubMethod.DeleteFolder(dir.FullName);
                }
                try
                {
                    System.IO.Directory.Delete(di.FullName, true);
                }
                catch
                {
                }
            }
        }
        #endregion

        #region 判断枚举类型中是否存在某个值
        /// <summary>
        /// 判断枚举中是否存在某个值
        /// </summary>
        /// <param name="source"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Boolean EnumExistsValue(Enum source, Enum value)
        {
            // Works on the text of the enums. A combined flags value such as A | B prints as "A,
            // B", which is split on commas and trimmed, so asking for B returns true. A value that
            // itself combines several flags prints with commas, matches no single part, and
            // returns false.
            String[] val = source.ToString().Trim().Split(',');
            String str = value.ToString().Trim();
            for (int i = 0; i < val.Length; i++)
            {
                if (str == val[i].Trim())
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region 伸展最后一列
        /// <summary>
        /// 伸展表格最后一列
        /// </summary>
        /// <param name="grid"></param>
        public static void ExtendLastCol(DataGridView grid)
        {
            // Only the last column is widened, so that the columns fill the grid. Nothing happens
            // when there are no columns or the columns already reach the grid width.
            if (grid.Columns.Count == 0) return;
            int intTotalWidth = 0;
            foreach (DataGridViewColumn col in grid.Columns)
            {
                intTotalWidth += col.Width;
            }
            if (grid.Width > intTotalWidth)
            {
                DataGridViewColumn lastCol = grid.Columns[grid.Columns.Count - 1];
                // The gap is added to the last column, minus the row-header width. For example,
                // grid width 500, columns of 100, 150 and 120, and a 40-pixel header give 500 -
                // 370 + 120 - 40 = 210. Columns plus header then total exactly 500.
                lastCol.Width = grid.Width - intTotalWidth + lastCol.Width - grid.RowHeadersWidth;
            }
        }
        #endregion

        #region 复制文件
        /// <summary>
        /// 复制文件
        /// </summary>
        /// <param name="strSourceFile"></param>
        /// <param name="strDestFile"></param>
        public static bool FileCopyNew(String strSourceFile, String strDestFile)
        {
            Boolean blnResult = true;
            // When the destination does not exist, the file is copied directly, and an exception
            // from this copy is not caught here.
            if (!System.IO.File.Exists(strDestFile))
            {
                System.IO.File.Copy(strSourceFile, strDestFile, true);
                return blnResult;
            }

            System.IO.FileInfo fiSource = new System.IO.FileInfo(strSourceFile);
            System.IO.FileInfo fiDest = new System.IO.FileInfo(strDestFile);
            // An existing destination is replaced only when the source was written more recently;
            // otherwise nothing is copied and true is returned.
            if (fiSource.LastWriteTime > fiDest.LastWriteTime)
            {
                // The destination is made writable and deleted before the copy. A failed step sets
                // the result to false but does not stop the next step, so a failed delete still
                // tries the overwriting copy.
                try
                {
                    FileAttribute attribute = new FileAttribute(strDestFile);
                    attribute.IsReadOnly = false;
                    System.IO.File.Delete(strDestFile);
                }
                catch
                {
                    blnResult = false;
                }

                try
                {
                    System.IO.File.Copy(strSourceFile, strDestFile, true);
                }
                catch
                {
                    blnResult = false;
                }
            }
            return blnResult;
        }
        #endregion

        #region 获取AutoCad的版本
        /// <summary>
        /// 获取Dwg文件的AutoCad版本信息
        /// </summary>
        /// <param name="strDwgFileName"></param>
        /// <returns></returns>
        public static String GetAcadVersion(String strDwgFileName)
        {
            // Returns an empty string when the file is missing or its extension, compared
            // case-insensitively, is not .dwg.
            if (!System.IO.File.Exists(strDwgFileName)) return "";

            System.IO.FileInfo fi = new System.IO.FileInfo(strDwgFileName);
            if (fi.Extension.ToLower() != ".dwg") return "";

            System.IO.FileStream fs = new System.IO.FileStream(strDwgFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            byte[] bTemp = new byte[6];
            // Only the first six bytes of the file are read and decoded as UTF-8; the result is
            // the two characters at positions 4 and 5 of that text.
            fs.Read(bTemp, 0, bTemp.Length);
            String str = new System.Text.UTF8Encoding(true).GetString(bTemp);
            fs.Close();
            return str.Substring(4, 2);
        }
        #endregion

        #region 获取星期字符
        /// <summary>
        /// 用英文返回本周，转成中文后返回
        /// </summary>
        /// <param name="strValue"></param>
        public static String GetCnWeek(String strValue)
        {
            String strResult = String.Empty;
            // The input is trimmed and lower-cased, so English day names such as those from
            // DayOfWeek.ToString() match in any case; any other text yields an empty string.
            switch (strValue.Trim().ToLower())
            {
                case ("monday"):
                    return "星期一";
                case ("tuesday"):
                    return "星期二";
                case ("wednesday"):
                    return "星期三";
                case ("thursday"):
                    return "星期四";
                case ("friday"):
                    return "星期五";
                case ("saturday"):
                    return "星期六";
                case ("sunday"):
                    return "星期日";
                default:
                    return strResult;
            }
        }
        #endregion

        #region 获取当前计算机的CPUID
        /// <summary>
        /// 获取当前计算机的CPUID
        /// </summary>
        public static String GetCpuID()
        {
            try
            {
                // Queries WMI for processor instances and takes the first whose ProcessorId is
                // non-blank after trimming.
                ManagementClass cimobject = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = cimobject.GetInstances();
                String strResult = null;
                foreach (ManagementObject mo in moc)
                {
                    strResult = mo.Properties["ProcessorId"].Value.ToString().Trim();
                    if (strResult.Length > 0) break;
                }
                // With no processor instances the result is null, while any exception, such as a
                // ProcessorId with no value, gives an empty string. Callers should therefore test
                // for both.
                return strResult;
            }
            catch
            {
                return String.Empty;
            }
        }
        #endregion

        #region 获取时间类型
        /// <summary>
        /// 获取时间类型
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DateTime? GetDateTime(object value)
        {
            // Null, DBNull, blank text and text that DateTime.TryParse rejects all map to null.
            // Otherwise the trimmed ToString() of the value is parsed by the rules of the current
            // culture.
            if (value != null)
            {
                if (value == DBNull.Value) return null;
                DateTime dateTimeValue;
                string strValue = value.ToString().Trim();
                if (strValue.Length > 0)
                {
                    if (DateTime.TryParse(strValue, out dateTimeValue))
                    {
                        return dateTimeValue;
                    }
                }
            }
            return null;
        }
        #endregion

        #region 获取驱动器的可用空间量
        /// <summary>
        /// 获取驱动器的可用空间
        /// </summary>
        /// <param name="strDrive"></param>
        public static Int64 GetDriveFreeSpace(String strDrive)
        {
            Int64 i64FreeBytesAvailable = 0;
            Int64 i64TotalNumberOfBytes = 0;
            Int64 i64TotalNumberOfFreeBytes = 0;
            // Returns only the first output of GetDiskFreeSpaceEx, the free bytes available to the
            // calling user. That figure can be lower than the drive's total free bytes when quotas
            // apply; the other two outputs are discarded.
            Win32APIMethod.GetDiskFreeSpaceEx(strDrive, out i64FreeBytesAvailable,
                out i64TotalNumberOfBytes, out i64TotalNumberOfFreeBytes);
            return i64FreeBytesAvailable;
        }
        /// <summary>
        /// 格式化驱动器的可用空间量
        /// </summary>
        /// <param name="strDrive"></param>
        public static String GetDriveFreeSpaceFormat(String strDrive)
        {
            // Bytes are converted to megabytes. Below 1024 MB the value is rounded to two decimals
            // with MB; otherwise it is shown in GB with three decimals. For example, 5,368,709,120
            // bytes is 5120 MB and prints as 5 GB.
            double dblSpace = GetDriveFreeSpace(strDrive) / 1024.0 / 1024.0; //单位是M
            if (dblSpace < 1024)
            {
                return System.Math.Round(dblSpace, 2) + " MB";
            }
            else
            {
                return System.Math.Round(dblSpace / (1024), 3) + " GB";
            }
        }
        /// <summary>
        /// 获取指定驱动器的类型
        /// </summary>
        /// <param name="driveName">盘符名称 例如 "C:\\"  </param>
        public static int GetDriveType(string driveName)
        {
            // The Win32 drive-type code is passed back as a raw int.
            return (int)Win32APIMethod.GetDriveType(driveName);
        }
        #endregion

        #region 获取文件对应的图标文件
        public static Icon GetFileIcon(string strFileName, Boolean blnSmallIcon)
        {
            // Only the extension reaches the shell, and SHGFI_USEFILEATTRIBUTES makes it answer
            // from the file type alone. The file therefore need not exist, and every file of one
            // type gets the same icon.
            strFileName = System.IO.Path.GetExtension(strFileName);
            int ret = 0;
            Icon icon = null;
            Win32APIMethod.SHFILEINFO shinfo = new Win32APIMethod.SHFILEINFO();
            if (blnSmallIcon)
            {
                ret = (int)Win32APIMethod.SHGetFileInfo(strFileName, 0, ref shinfo, (uint)System.Runtime.InteropServices.Marshal.SizeOf(shinfo), (uint)(WindowFileInfoFlags.SHGFI_ICON |
                    WindowFileInfoFlags.SHGFI_SMALLICON | WindowFileInfoFlags.SHGFI_USEFILEATTRIBUTES));
            }
            else
            {
                ret = (int)Win32APIMethod.SHGetFileInfo(strFileName, 0, ref shinfo, (uint)System.Runtime.InteropServices.Marshal.SizeOf(shinfo),
                    (uint)(WindowFileInfoFlags.SHGFI_ICON | WindowFileInfoFlags.SHGFI_LARGEICON | WindowFileInfoFlags.SHGFI_USEFILEATTRIBUTES));
            }
            // A null Icon is returned when the call fails or yields no icon handle.
            if (ret > 0 && shinfo.hIcon != IntPtr.Zero)
            {
                icon = Icon.FromHandle(shinfo.hIcon);
            }
            return icon;
        }
        #endregion

        #region 获取图片的缩略图并生成一个指定文件名的文件
        /// <summary>
        /// 获取图片的缩略图并生成一个指定文件名的文件
        /// </summary>
        /// <param name="strInFile"></param>
        /// <param name="strOutFile"></param>
        public static Boolean GetFileThumbnailImage(String strInFile, out String strOutFile)
        {
            strOutFile = String.Empty;
            try
            {
                String strExt = System.IO.Path.GetExtension(strInFile).ToLower().TrimStart('.');
                // The output goes beside the input, named by a new GUID with no extension, and is
                // saved as JPEG. strOutFile is set before any image work, so after a false result
                // it may name a file that was never written.
                strOutFile = System.IO.Path.GetDirectoryName(strInFile) + @"\" + Guid.NewGuid().ToString();
                int intNewWidth = 0, intNewHeight = 0;
                int i_max_height_width = 800;
                Image image_from = null;
                image_from = new Bitmap(strInFile);
                // Images no larger than 800 by 800 are saved again at their own size, changing
                // only the encoding to JPEG.
                if (image_from.Width <= i_max_height_width && image_from.Height <= i_max_height_width)
                {
                    image_from.Save(strOutFile, System.Drawing.Imaging.ImageFormat.Jpeg);
                    image_from.Dispose();
                    return true;
                }
                //计算应生成的缩放图大小比例
                if (image_from.Width > image_from.Height)
                {
                    // The longer side is scaled to 798 and the other in proportion, using integer
                    // division. For example, 1600 x 1200 becomes 798 x 598, since 1200 * 798 /
                    // 1600 = 598.5 truncates to 598. A square 1000 x 1000 takes the height branch
                    // and becomes 798 x 798.
                    if (image_from.Width > i_max_height_width - 2)
                    {
                        intNewWidth = i_max_height_width - 2;
                        intNewHeight = image_from.Height * (i_max_height_width - 2) / image_from.Width;
                    }
                    else
                    {
                        intNewWidth = image_from.Width;
                        intNewHeight = image_from.Height;
                    }
                }
                else if (image_from.Height > i_max_height_width - 2)
                {
                    intNewWidth = image_from.Width * (i_max_height_width - 2) / image_from.Height;
                    intNewHeight = i_max_height_width - 2;
                }
                else
                {
                    intNewWidth = image_from.Width;
                    intNewHeight = image_from.Height;
                }
                // A very thin image can round one side down to 0; for example, 2000 x 1 gives 1 *
                // 798 / 2000 = 0. That side then keeps its original size, so the Bitmap gets a
                // nonzero dimension.
                if (intNewWidth == 0) intNewWidth = image_from.Width;
                if (intNewHeight == 0) intNewHeight = image_from.Height;

                Bitmap image_new = new System.Drawing.Bitmap(intNewWidth, intNewHeight);
                try
                {
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image_new);
                    // The canvas is cleared to white before drawing, so transparent areas come out
                    // white in the JPEG.
                    g.Clear(System.Drawing.Color.White);
                    // 插值算法的质量
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(image_from, new Rectangle(0, 0, intNewWidth, intNewHeight), new Rectangle(0, 0, image_from.Width, image_from.Height), GraphicsUnit.Pixel);
                    g.Dispose();
                }
                catch
                {
                    // If high-quality drawing throws, the result of GetThumbnailImage at the same
                    // size is used instead.
                    image_new = new Bitmap(image_from.GetThumbnailImage(intNewWidth, intNewHeight, null, new System.IntPtr()));
                }

                image_from.Dispose();
                image_new.Save(strOutFile, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            catch
            {
                // Any failure, including an unreadable image or a failed save, returns false
                // instead of throwing.
                return false;
            }
            return true;
        }
        #endregion

        #region 获取本机及关联机字体列表
        /// <summary>
        /// 获取本机及关联机字体列表
        /// </summary>
        public static String[] GetFontFamilyNames()
        {
            // Names are returned in the same order as FontFamily.Families.
            FontFamily[] ff = GetFontFamilys();
            String[] strFamilys = new String[ff.Length];
            for (int i = 0; i < ff.Length; i++)
            {
                strFamilys[i] = ff[i].Name;
            }
            return strFamilys;
        }
        /// <summary>
        /// 获取本机及关联机字体列表
        /// </summary>
        public static FontFamily[] GetFontFamilys()
        {
            return FontFamily.Families;
        }
        #endregion

        #region 根据IP地址反向找到对应主机名
        /// <summary>
        /// 根据IP地址反向找到对应主机名（为空则获取失败）
        /// </summary>
        /// <param name="IPorHostName"></param>
        /// <returns></returns>
        public static String GetHostAndIp(String IPorHostName, out String HostName)
        {
            String strIP = String.Empty;
            String strHostName = string.Empty;
            try
            {
                System.Net.IPHostEntry hostent;
                // The DNS lookup runs first, so an unknown host throws before either branch and
                // both outputs stay empty.
                hostent = System.Net.Dns.GetHostEntry(IPorHostName);
                // Input that fails CheckIP is treated as a host name: it is kept as given, and the
                // result is the first resolved address that passes CheckIP.
                if (!CheckIP(IPorHostName))
                {
                    strHostName = IPorHostName;
                    foreach (System.Net.IPAddress addr in hostent.AddressList)
                    {
                        if (CheckIP(addr.ToString().Trim()))
                        {
                            strIP = addr.ToString().Trim();
                            break;
                        }
                    }
                }
                else
                {
                    strIP = IPorHostName;
                    // For an IP input, the resolved host name is lower-cased and cut at its first
                    // dot, so a fully qualified name keeps only its first label.
                    strHostName = hostent.HostName.ToLower();
                    if (strHostName.IndexOf(".") >= 0)
                    {
                        strHostName = strHostName.Substring(0, strHostName.IndexOf("."));

                    }
                }
            }
            catch (System.Net.Sockets.SocketException se)
            {
                // Only a SocketException whose text contains this host-not-found message clears
                // the outputs explicitly. Other socket errors leave whatever values were set
                // before the throw, and exceptions of other types propagate to the caller.
                if (se.ToString().IndexOf("不知道这样的主机") >= 0)
                {
                    strIP = String.Empty;
                    strHostName = String.Empty;
                }
            }
            HostName = strHostName;
            return strIP;
        }
        #endregion

        #region 获取数字类型
        /// <summary>
        /// 获取整数类型
        /// </summary>
        /// <param name="value"></param>
        public static Int32? GetInteger(object value)
        {
            // Follows the same rules as GetDateTime, so " 42 " becomes 42, while "4.2", values
            // beyond the Int32 range and blank or unparsable input give null.
            if (value != null)
            {
                if (value == DBNull.Value) return null;
                Int32 num;
                string strValue = value.ToString().Trim();
                if (strValue.Length > 0)
                {
                    if (Int32.TryParse(strValue, out num))
                    {
                        return num;
                    }
                }
            }
            return null;
        }
        #endregion

        #region 获取本机IP和机器名/机器标识名
        /// <summary>
        /// 获取本机的IP地址
        /// </summary>
        public static String GetMachineIP()
        {
            // Resolves this computer's own name through DNS.
            return GetMachineIP(Environment.MachineName);
        }
        /// <summary>
        /// 根据机器名获取此机器的IP地址
        /// </summary>
        /// <param name="MachineName"></param>
        public static String GetMachineIP(string MachineName)
        {
            String strMachineIP = String.Empty;
            // An empty name skips the lookup, and DNS failures are swallowed. The result is the
            // first address passing CheckIP, or an empty string when there is none.
            if (MachineName != String.Empty)
            {
                System.Net.IPHostEntry hostent;
                try
                {
                    hostent = System.Net.Dns.GetHostEntry(MachineName);
                    foreach (System.Net.IPAddress addr in hostent.AddressList)
                    {
                        if (CheckIP(addr.ToString().Trim()))
                        {
                            return addr.ToString().Trim();
                        }
                    }
                }
                catch { }
            }
            return strMachineIP;
        }
        #endregion

        #region 获取网卡MAC
        /// <summary>
        /// 获取网卡的MAC地址
        /// </summary>
        public static String GetNetCardMAC()
        {
            try
            {
                String strResult = String.Empty;
                ManagementClass cimobject = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = cimobject.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // Only adapters with IP enabled count, and the first non-blank MACAddress is
                    // returned as WMI formats it; any exception gives an empty string.
                    if ((bool)mo["IPEnabled"])
                    {
                        strResult = mo["MACAddress"].ToString().Trim();
                        if (strResult.Length > 0) return strResult;
                    }
                }
                return strResult;
            }
            catch
            {
                return String.Empty;
            }
        }
        #endregion

        #region 获取数字类型
        /// <summary>
        /// 获取数字类型
        /// </summary>
        /// <param name="value"></param>
        public static Double? GetNumber(object value)
        {
            // Parsed by Double.TryParse under the current culture, so "4.2" gives 4.2 where the
            // decimal separator is a dot. Null, DBNull, blank and unparsable input give null.
            if (value != null)
            {
                if (value == DBNull.Value) return null;
                Double dblValue;
                string strValue = value.ToString().Trim();
                if (strValue.Length > 0)
                {
                    if (Double.TryParse(strValue, out dblValue))
                    {
                        return dblValue;
                    }
                }
            }
            return null;
        }
        #endregion

        #region 获取图片的缩略图
        /// <summary>
        /// 获取图片的缩略图
        /// </summary>
        /// <param name="image">原图</param>
        /// <param name="intImageSize">缩略图边长（为0时取200）</param>
        /// <returns></returns>
        public static Image GetThubmnailImage(System.Drawing.Image image, int intImageSize)
        {
            // A size of 0 means 200. The image is fitted inside a square of that size with a
            // one-pixel margin on each side, so its longer side becomes size - 2.
            if (intImageSize == 0) intImageSize = 200;
            //以最大边长不超过intImageSize计算
            int intNewWidth = 0, intNewHeight = 0;
            // For example, with size 200 a 400 x 300 image becomes 198 wide and 300 * 198 / 400 =
            // 148 high after integer truncation. Images that already fit within 198 keep their
            // size.
            if (image.Width > image.Height)
            {
                if (image.Width > intImageSize - 2)
                {
                    intNewWidth = intImageSize - 2;
                    intNewHeight = image.Height * (intImageSize - 2) / image.Width;
                }
                else
                {
                    intNewWidth = image.Width;
                    intNewHeight = image.Height;
                }
            }
            else if (image.Height > intImageSize - 2)
            {
                intNewWidth = image.Width * (intImageSize - 2) / image.Height;
                intNewHeight = intImageSize - 2;
            }
            else
            {
                intNewWidth = image.Width;
                intNewHeight = image.Height;
            }
            if (intNewWidth == 0) intNewWidth = image.Width;
            if (intNewHeight == 0) intNewHeight = image.Height;
            //创建缩略图
            Bitmap bitmap = new System.Drawing.Bitmap(intImageSize, intImageSize);
            // The canvas is always a full square of intImageSize, white with a one-pixel black
            // border, whatever the proportions of the image.
            System.Drawing.Graphics graphic = System.Drawing.Graphics.FromImage(bitmap);
            graphic.Clear(System.Drawing.Color.White);
            System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1);
            graphic.DrawRectangle(pen, 0, 0, intImageSize - 1, intImageSize - 1);
            // 插值算法的质量
            graphic.InterpolationMode = InterpolationMode.HighQualityBicubic;
            // The scaled image is centred, so 198 x 148 on a 200 canvas is drawn at (200 - 198) /
            // 2 = 1 and (200 - 148) / 2 = 26.
            graphic.DrawImage(image, new Rectangle((intImageSize - intNewWidth) / 2, (intImageSize - intNewHeight) / 2, intNewWidth, intNewHeight), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
            graphic.Dispose();
            // The input image is disposed here, so the caller must not use it afterwards and owns
            // only the returned bitmap.
            image.Dispose();
            return bitmap;
        }
        #endregion

        #region 按照指定分段数分割数组
        /// <summary>
        /// 按照指定分段数分割数组
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="intGroups"></param>
        /// <returns></returns>
        public static List<T[]> GroupArray<T>(T[] source, int intGroups)
        {
            List<T[]> srcArray = new List<T[]>();
            //数组长度小于重组的组数时直接赋值并返回List
            if (source.Length < intGroups)
            {
                // With fewer elements than groups, the result holds one entry: the source array
                // itself, not a copy.
                srcArray.Add(source);
                return srcArray;
            }

            // Each group gets Length / intGroups elements, and the remainder goes to the last one,
            // so 10 elements in 3 groups give sizes 3, 3 and 4. An intGroups of 0 reaches this
            // division and throws DivideByZeroException.
            int intSrcGroupLen = source.Length / intGroups;
            for (int i = 0; i < intGroups; i++)
            {
                List<T> lsArray = new List<T>();
                int intLen = intSrcGroupLen;
                //将余留的数添加到最后一个数组集合中
                if (i == intGroups - 1)
                {
                    intLen += source.Length % intGroups;
                }
                for (int m = 0; m < intLen; m++)
                {
                    // Elements are taken in order, so group i starts at index i * intSrcGroupLen
                    // and the last group runs to the end of the source.
                    lsArray.Add(source[i * intSrcGroupLen + m]);
                }
                srcArray.Add(lsArray.ToArray());
            }
            return srcArray;
        }
        #endregion

        #region 根据CPU进程执行的时间来关闭进程
        /// <summary>
        /// 关闭指定名称的所有进程
        /// </summary>
        /// <param name="ProName">进程名</param>
        public static void KillProcess(string ProName)
        {
            try
            {
                // Kills every process with the given name and pauses one second after each kill.
                // Any exception stops the remaining kills and is swallowed.
                System.Diagnostics.Process[] rprocess = System.Diagnostics.Process.GetProcessesByName(ProName);
                if (rprocess.Length > 0)
                {
                    for (int i = 0; i < rprocess.Length; i++)
                    {
                        rprocess[i].Kill();
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 根据CPU进程执行的时间来关闭进程
        /// </summary>
        /// <param name="ProName">进程名</param>
        /// <param name="intCpuMinutes">如Cpu执行时间的分钟数等于此值则关闭</param>
        public static bool KillProcess(string ProName, int intCpuMinutes)
        {
            // An int argument binds to this overload, so a memory limit must be passed as a long
            // to reach the working-set version. The result is true if any process was killed, even
            // when a later error ends the loop.
            Boolean blnResult = false;
            try
            {
                System.Diagnostics.Process[] rprocess = System.Diagnostics.Process.GetProcessesByName(ProName);
                if (rprocess.Length == 0) return blnResult;
                for (int i = 0; i < rprocess.Length; i++)
                {
                    System.Diagnostics.Process processThis = rprocess[i];
                    // Whole minutes of total CPU time are compared, so 1 hour 5 minutes matches 65.
                    if ((int)processThis.TotalProcessorTime.TotalMinutes == intCpuMinutes)
                    {
                        processThis.Kill();
                        blnResult = true;
                    }
                }
            }
            catch { }
            return blnResult;
        }
        /// <summary>
        /// 根据进程占用的内存来关闭进程
        /// </summary>
        /// <param name="ProName">进程名</param>
        /// <param name="Memory">如占用内存大于此值则关闭</param>
        public static bool KillProcess(string ProName, long Memory)
        {
            Boolean blnResult = false;
            try
            {
                System.Diagnostics.Process[] rprocess = System.Diagnostics.Process.GetProcessesByName(ProName);
                if (rprocess.Length == 0) return blnResult;
                for (int i = 0; i < rprocess.Length; i++)
                {
                    System.Diagnostics.Process processThis = rprocess[i];
                    // WorkingSet64 is in bytes and must strictly exceed the limit; the size is
                    // written to SystemLogger.Default before the kill.
                    if (processThis.WorkingSet64 > Memory)
                    {
                        SystemLogger.Default.Write(" Cur Memory Size : " + processThis.WorkingSet64.ToString());
                        processThis.Kill();
                        blnResult = true;
                    }
                }
            }
            catch { }
            return blnResult;
        }
        #endregion
                
        #region 打开某个资源管理器并定位到指定文件
        /// <summary>
        /// 打开某个资源管理器并定位到指定文件
        /// </summary>
        /// <param name="strFileName"></param>
        public static void NavigateFile(String strFileName)
        {
            // Explorer opens the containing folder with the file selected, and the path is
            // appended unquoted after /select,.
            System.Diagnostics.Process.Start("explorer.exe", "/select," + strFileName);
        }
        #endregion

        #region 产生随机数
        /// <summary>
        /// 产生最大不超过intMaxValue值的随机数
        /// </summary>
        /// <param name="intMaxValue"></param>
        /// <returns></returns>
        public static int Random(int intMaxValue)
        {
            // Seeding from a new GUID hash keeps back-to-back calls independent. A negative
            // intMaxValue makes Next throw ArgumentOutOfRangeException.
            Random ro = new Random(Guid.NewGuid().GetHashCode());
            // The lower bound is 0, so results are never negative; intMaxValue itself is
            // never returned.
            return ro.Next(0, intMaxValue);
        }
        /// <summary>
        /// 产生一个intMinValue和intMaxValue之间的随机数
        /// </summary>
        /// <param name="intMinValue"></param>
        /// <param name="intMaxValue"></param>
        /// <returns></returns>
        public static int Random(int intMinValue, int intMaxValue)
        {
            // The upper bound is exclusive, so Random(1, 7) yields 1 to 6. Equal bounds return
            // intMinValue, and a minimum above the maximum throws ArgumentOutOfRangeException.
            Random ro = new Random(Guid.NewGuid().GetHashCode());
            return ro.Next(intMinValue, intMaxValue);
        }
        #endregion

        #region 删除字符传中末端所有的0
        /// <summary>
        /// 删除小数部分末端所有的0
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static String RemoveEmptyZero(String s)
        {
            // Null and text without a dot come back unchanged; only the part from the first dot
            // onward is rewritten.
            if (s == null) return s;
            int intCount = s.IndexOf(".");
            if (intCount <= -1) return s;
            List<char> listNumber = new List<char>();
            String strTemp = s.Substring(intCount);
            // A digit or a dot is kept only if a digit from 1 to 9 appears at or after it, while
            // other characters are always kept. So 12.3400 gives 12.34, and 5.000 gives 5 because
            // the dot drops as well. Likewise 1.50 kg gives 1.5 kg, since the space and letters
            // are not digits.
            for (int i = 0; i < strTemp.Length; i++)
            {
                if (Char.IsNumber(strTemp[i]))
                {
                    String strValue = strTemp.Substring(i);
                    Boolean blnValue = false;
                    for (int k = 1; k <= 9; k++)
                    {
                        if (strValue.IndexOf(k.ToString()) > -1)
                        {
                            blnValue = true;
                            break;
                        }
                    }
                    if (blnValue) listNumber.Add(strTemp[i]);
                }
                else if (strTemp[i] == '.')
                {
                    String strValue = strTemp.Substring(i);
                    Boolean blnValue = false;
                    for (int k = 1; k <= 9; k++)
                    {
                        if (strValue.IndexOf(k.ToString()) > -1)
                        {
                            blnValue = true;
                            break;
                        }
                    }
                    if (blnValue) listNumber.Add(strTemp[i]);
                }
                else listNumber.Add(strTemp[i]);
            }
            if (listNumber.Count > 0)
            {
                return s.Substring(0, intCount) + new String(listNumber.ToArray());
            }
            else return s.Substring(0, intCount);
        }
        #endregion
        
        #region 过滤错误的字符
        /// <summary>
        /// 过滤错误的字符
        /// </summary>
        /// <param name="objValue"></param>
        public static String ReplaceErrChar(Object objValue)
        {
            // Removes every backslash and single quote from the ToString() of the object; a null
            // objValue throws NullReferenceException.
            return objValue.ToString().Replace(@"\", String.Empty).Replace("'", String.Empty);
        }
        /// <summary>
        /// 过滤错误的字符
        /// </summary>
        /// <param name="strValue"></param>
        public static String ReplaceErrChar(String strValue)
        {
            // Performs the same removal on a string, so it's\a becomes itsa.
            return strValue.Replace(@"\", String.Empty).Replace("'", String.Empty);
        }
        #endregion

        #region 拆分数组
        /// <summary>
        /// 拆分数组
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="intFixLength"></param>
        /// <returns></returns>
        public static List<T[]> SplitArray<T>(T[] source, int intFixLength)
        {
            List<T[]> srcArray = new List<T[]>();
            List<T> lsT = new List<T>();
            // Fills chunks of intFixLength in order and flushes a final shorter chunk at the last
            // element, so 7 elements with length 3 give 3, 3 and 1. An empty source gives an empty
            // list. A length of 0 or less gives one-element chunks, because every count meets the
            // limit.
            for (int i = 0; i < source.Length; i++)
            {
                lsT.Add(source[i]);
                if (lsT.Count >= intFixLength || (i == source.Length - 1))
                {
                    srcArray.Add(lsT.ToArray());
                    lsT.Clear();
                }
            }
            return srcArray;
        }

        #endregion

        #region 交换两个变量的值
        /// <summary>
        /// 交换两个变量的值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="a"></param>
        /// <param name="b"></param>
        public static void SwapValue<T>(ref T a, ref T b)
        {
            T temp;
            temp = a;
            a = b;
            b = temp;
        }
        #endregion

        #region 测试同一局域网内指定的计算机是否在线
        /// <summary>
        /// 测试同一局域网内指定的计算机是否在线
        /// </summary>
        /// <param name="MachineIP">计算机的IP</param>
        public static Boolean TestMachineOnline(String MachineIP)
        {
            try
            {
                String strMachine = MachineIP;
                // Anything from the first backslash after position 0 is cut, so host\share pings
                // host; a name that starts with a backslash is passed on unchanged.
                if (strMachine.IndexOf('\\') > 0) strMachine = strMachine.Substring(0, strMachine.IndexOf('\\'));
                System.Net.NetworkInformation.Ping pingSender = new System.Net.NetworkInformation.Ping();
                // Waits up to 2000 ms. Any status other than Success falls through to be logged
                // and is reported as offline.
                System.Net.NetworkInformation.PingReply replay = pingSender.Send(strMachine, 2000);
                if (replay.Status == System.Net.NetworkInformation.IPStatus.Success) return true;
            }
            catch (Exception ex)
            {
                SystemLogger.Default.Write("Ping " + MachineIP + ex.ToString());
                // A failure during the ping, such as an unresolvable name, is logged and counted
                // as offline.
                return false;
            }
            SystemLogger.Default.Write("现在不能ping通机器：" + MachineIP);
            return false;
        }
        #endregion
                    
        #region 转为字符串数组
        /// <summary>
        /// 转为字符串数组
        /// </summary>
        public static String[] ToStringArray<T>(T[] items)
        {
            // The result has one entry per item, in order, with null items turned into empty
            // strings.
            String[] s = new String[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] == null) s[i] = String.Empty;
                else s[i] = items[i].ToString();
            }
            return s;
        }
        #endregion
    }
}
