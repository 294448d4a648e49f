/*
 * A static set of WinForms helpers. They cover converting images to and from bytes, a reversible
 * byte shuffle applied to whole files, tree-node highlighting and unique naming, and column and
 * text sizing. They also cover loading XML into DataTables, building table schemas from strings,
 * registering file-type associations under HKEY_CLASSES_ROOT, and reading 64-bit registry values
 * through Win32 calls. The methods keep no mutable state; only TransferKeyName and Get64BitReg
 * share the predefined root-key handles. EncryptByte and DecryptByte are exact inverses, and the
 * file methods pass a whole file through one of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Resources;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Runtime.ConstrainedExecution;
using System.Security.Policy;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace QUAVADOR.DotNetUtils
{
    public class ComMethod
    {
        /// <summary>
        /// Predefined registry root handles for the Win32 registry API, written in their 64-bit
        /// sign-extended form. TransferKeyName chooses among them by name.
        /// </summary>
        private static UIntPtr HKEY_CLASSES_ROOT = (UIntPtr)0xFFFFFFFF80000000UL;
        private static UIntPtr HKEY_CURRENT_CONFIG = (UIntPtr)0xFFFFFFFF80000005UL;
        private static UIntPtr HKEY_CURRENT_USER = (UIntPtr)0xFFFFFFFF80000001UL;
        private static UIntPtr HKEY_LOCAL_MACHINE = (UIntPtr)0xFFFFFFFF80000002UL;
        private static UIntPtr HKEY_USERS = (UIntPtr)0xFFFFFFFF80000003UL;

        #region DLL调用 
        /// <summary>
        /// The reflection calls act on a key handle obtained from RegOpenKeyEx. The
        /// filesystem-redirection pair is used as disable, then revert with the value that disable
        /// saved.
        /// </summary>
        [DllImport("Advapi32.dll", EntryPoint = "RegDisableReflectionKey", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern long RegDisableReflectionKey(IntPtr hKey);//关闭64位注册表反射  

        [DllImport("Advapi32.dll", EntryPoint = "RegEnableReflectionKey", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern long RegEnableReflectionKey(IntPtr hKey);//打开64位注册表反射  

        [DllImport("Advapi32.dll", EntryPoint = "RegOpenKeyEx", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint RegOpenKeyEx(UIntPtr hKey, string lpSubKey, uint ulOptions,
         int samDesired, out IntPtr phkResult);

        [DllImport("Advapi32.dll", EntryPoint = "RegQueryValueEx", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int RegQueryValueEx(IntPtr hKey, string lpValueName, int lpReserved,
        out uint lpType, System.Text.StringBuilder lpData, ref uint lpcbData);

        [DllImport("Kernel32.dll", EntryPoint = "Wow64DisableWow64FsRedirection", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool Wow64DisableWow64FsRedirection(ref IntPtr ptr);//关闭文件系统重定向  

        [DllImport("Kernel32.dll", EntryPoint = "Wow64RevertWow64FsRedirection", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool Wow64RevertWow64FsRedirection(IntPtr ptr);//打开文件系统重定向  
        #endregion



        /// <summary>
        /// byte[]=>Image
        /// </summary>
        /// <param name="bimg"></param>
        /// <returns></returns>
        public static Image ByteToImage(byte[] bimg)
        {
            // The MemoryStream is left open because GDI+ needs the source stream to stay alive for
            // as long as the returned Image is used.
            MemoryStream ms = new MemoryStream(bimg);
            return Image.FromStream(ms);
        }

        /// <summary>
        /// 当前选中的节点变化时进行颜色处理
        /// </summary>
        /// <param name="PreSelectedNode"></param>
        /// <param name="tnCurSelectNode"></param>
        public static void DealNodeColor(TreeNode PreSelectedNode, TreeNode tnCurSelectNode)
        {
            // Either node may be null, as on a first selection with no previous node. The old node
            // goes back to normal window colours and the new one is highlighted.
            if (PreSelectedNode != null)
            {
                PreSelectedNode.BackColor = SystemColors.Window;
                PreSelectedNode.ForeColor = Color.Black;
            }
            if (tnCurSelectNode != null)
            {
                tnCurSelectNode.BackColor = SystemColors.ActiveCaption;
                tnCurSelectNode.ForeColor = Color.White;
            }

        }

        /// <summary>
        /// 解密byte[]数组
        /// </summary>
        /// <param name="byteValue"></param>
        /// <returns></returns>
        public static byte[] DecryptByte(byte[] byteValue)
        {
            // Undoes EncryptByte by running its two steps in reverse order: first reverse the
            // array, then swap each adjacent pair. For example, {5,3,4,1,2} reverses to
            // {2,1,4,3,5}, then pair swapping gives {1,2,3,4,5}.
            int iLength = byteValue.Length;
            byte[] byteNew = new byte[iLength];

            // The reversal works in place on the caller's array, so byteValue is changed as a side
            // effect. DecryptFile passes in its own freshly read buffer.
            for (int i = 0; i < (iLength / 2); i++)
            {
                byte byteTemp = byteValue[iLength - 1 - i];

                byteValue[iLength - 1 - i] = byteValue[i];
                byteValue[i] = byteTemp;
            }

            for (int i = 0; i < (iLength / 2); i++)
            {
                byteNew[2 * i] = byteValue[2 * i + 1];
                byteNew[2 * i + 1] = byteValue[2 * i];
            }

            // With an odd length the last byte has no partner and is copied unchanged. With a
            // length of 0 or 1 both loops are skipped.
            if ((iLength % 2) == 1)
            {
                byteNew[iLength - 1] = byteValue[iLength - 1];
            }

            return byteNew;
        }

        /// <summary>
        /// 解密文件
        /// </summary>
        /// <param name="strSourceFile"></param>
        /// <param name="strDestionFile"></param>
        public static void DecryptFile(string strSourceFile, string strDestionFile)
        {
            // strDestionFile needs a directory part. A bare file name gives an empty folder
            // string, which Directory.CreateDirectory rejects with an exception.
            string strPath = Path.GetDirectoryName(strDestionFile);

            if (!Directory.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }

            // FileShare.ReadWrite lets other processes keep the source open for reading or writing
            // while it is read in one call.
            FileStream f = new FileStream(strSourceFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            byte[] byteValue = new byte[f.Length];
            //开始读文件
            f.Read(byteValue, 0, byteValue.Length);
            //读完文件，记得关闭，很重要的哦
            f.Close();

            // The whole file is held in memory, and the transform makes a second array, so memory
            // use is about twice the file size.
            byteValue = DecryptByte(byteValue);

            // FileMode.Create truncates an existing destination. Source and destination may be the
            // same path, because the source was fully read and closed first.
            f = new FileStream(strDestionFile, FileMode.Create, FileAccess.Write, FileShare.Write);
            f.Write(byteValue, 0, byteValue.Length);
            f.Close();
        }

        /// <summary>
        /// 加密byte[]数组
        /// </summary>
        /// <param name="byteValue"></param>
        /// <returns></returns>
        public static byte[] EncryptByte(byte[] byteValue)
        {
            // Swaps each adjacent pair into a new array, then reverses that new array: {1,2,3,4,5}
            // becomes {2,1,4,3,5} and then {5,3,4,1,2}. Unlike DecryptByte, the input array is not
            // modified.
            int iLength = byteValue.Length;
            byte[] byteNew = new byte[iLength];

            for (int i = 0; i < (iLength / 2); i++)
            {
                byteNew[2 * i] = byteValue[2 * i + 1];
                byteNew[2 * i + 1] = byteValue[2 * i];
            }

            if ((iLength % 2) == 1)
            {
                byteNew[iLength - 1] = byteValue[iLength - 1];
            }

            for (int i = 0; i < (iLength / 2); i++)
            {
                byte byteTemp = byteNew[iLength - 1 - i];

                byteNew[iLength - 1 - i] = byteNew[i];
                byteNew[i] = byteTemp;
            }

            return byteNew;
        }

        /// <summary>
        /// 加密文件
        /// </summary>
        /// <param name="strSourceFile"></param>
        /// <param name="strDestionFile"></param>
        public static void EncryptFile(string strSourceFile, string strDestionFile)
        {
            string strPath = Path.GetDirectoryName(strDestionFile);

            if (!Directory.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }

            FileStream f = new FileStream(strSourceFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            byte[] byteValue = new byte[f.Length];
            //开始读文件
            f.Read(byteValue, 0, byteValue.Length);
            //读完文件，记得关闭，很重要的哦
            f.Close();

            // Uses the same read, transform and write steps as DecryptFile; running DecryptFile on
            // the output restores the original bytes.
            byteValue = EncryptByte(byteValue);

            f = new FileStream(strDestionFile, FileMode.Create, FileAccess.Write, FileShare.Write);
            f.Write(byteValue, 0, byteValue.Length);
            f.Close();
        }

        /// <summary>
        /// dataGridView最后一列充满姐面
        /// </summary>
        public static void ExtendLastCol(DataGridView grid)
        {
            // With no columns there is no last column to resize.
            if (grid.Columns.Count == 0)
            {
                return;
            }

            int iTotalWidth = 0;

            foreach (DataGridViewColumn dgvc in grid.Columns)
            {
                iTotalWidth += dgvc.Width;
            }

            if (grid.Width > iTotalWidth)
            {
                DataGridViewColumn lastDgvc = grid.Columns[grid.Columns.Count - 1];
                // Adds the spare width, minus the row-header width, to the last column. For a grid
                // 500 wide with columns of 100 and 150 and row headers 40 wide: 150 + (500 − 250)
                // − 40 = 360. The sum counts every column in the collection.
                lastDgvc.Width = grid.Width - iTotalWidth + lastDgvc.Width - grid.RowHeadersWidth;
            }
        }

        /// <summary>
        /// 删除指定文件
        /// </summary>
        /// <param name="strFile"></param>
        public static void FileDelete(string strFile)
        {
            try
            {
                // A missing file is skipped, and any delete failure is swallowed, so callers
                // cannot tell whether the file was removed.
                if (File.Exists(strFile))
                {
                    File.Delete(strFile);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 关联应用
        /// </summary>
        public static void FileExtsOpenWith(string strFileExt, string strKeyName, string strOpenExe)
        {
            // Fixed text stored below as the ProgID key's default value, which Explorer shows as
            // the file type's description.
            string strTitle = "示例科技";

            RegistryKey item = null;


            bool bAddRegistry = true;

            try
            {
                // strKeyName is a ProgID under HKEY_CLASSES_ROOT. Its "Create" value records which
                // executable it was registered for. A key already pointing at strOpenExe is left
                // alone; one pointing elsewhere is deleted and rebuilt.
                item = Registry.ClassesRoot.OpenSubKey(strKeyName);
                if (item != null)
                {
                    // When "Create" is absent, GetValue returns null and ToString throws. The
                    // catch then chooses re-registration, which writes over the existing key
                    // without deleting it first.
                    if (item.GetValue("Create").ToString() == strOpenExe)
                    {
                        bAddRegistry = false;
                    }
                    else
                    {
                        Registry.ClassesRoot.DeleteSubKeyTree(strKeyName);
                        bAddRegistry = true;
                    }
                }
                else
                {
                    bAddRegistry = true;
                }
            }
            catch (Exception ex)
            {
                bAddRegistry = true;
            }

            if (bAddRegistry)
            {
                try
                {
                    // Writes the ProgID with the executable path, a DefaultIcon of "exe,0" (the
                    // first icon in the executable) and the title. It adds shell\open\command as
                    // "exe" "%1", so the opened file's path arrives as the first argument, then
                    // points HKCR\strFileExt (for example ".abc") at the ProgID. Any failure, such
                    // as missing write rights, is swallowed.
                    RegistryKey AMasmCAD = Registry.ClassesRoot.CreateSubKey(strKeyName);
                    AMasmCAD.SetValue("Create", strOpenExe);
                    AMasmCAD.CreateSubKey("DefaultIcon").SetValue("", strOpenExe + ",0");
                    AMasmCAD.SetValue("", strTitle);
                    AMasmCAD.CreateSubKey("Shell").CreateSubKey("Open").CreateSubKey("Command").SetValue("", "\"" + strOpenExe + "\" \"%1\"");
                    Registry.ClassesRoot.CreateSubKey(strFileExt).SetValue("", strKeyName);
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// 删除指定目录
        /// </summary>
        /// <param name="strDir"></param>
        public static void FolderDelete(string strDir)
        {
            try
            {
                // Deletes recursively. A missing folder or a locked file raises an exception that
                // is swallowed, and a delete that fails midway can leave some contents behind.
                Directory.Delete(strDir, true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 在64位系统中，获取64位应用程序的注册表项
        /// </summary>
        /// <param name="parentKeyName">父节点名称(如：HKEY_CLASSES_ROOT)</param>
        /// <param name="subKeyName">子键路径(如：SNSSObjsPlugin.SNSSObjs.1\CLSID)</param>
        /// <param name="keyName">所要获取的节点名称(如：@1)</param>
        /// <returns></returns>
        public static string Get64BitReg(string parentKeyName, string subKeyName, string keyName)
        {
            // KEY_QUERY_VALUE | KEY_WOW64_64KEY gives 0x101: read access to the 64-bit registry
            // view, even from a 32-bit process.
            int KEY_QUERY_VALUE = 0x1;
            int KEY_WOW64_64KEY = 0x0100;
            int samDesired = KEY_QUERY_VALUE | KEY_WOW64_64KEY;
            #region 获取注册表
            try
            {
                UIntPtr hKeyValue = TransferKeyName(parentKeyName);

                IntPtr hKey = IntPtr.Zero;

                // The buffer is pre-filled with 1024 spaces. If nothing is written into it, the
                // final Trim turns it into an empty string.
                StringBuilder sb = new StringBuilder("".PadLeft(1024));
                uint length = 1024u;
                uint type = 0;
                IntPtr oldRedirectionValue;
                oldRedirectionValue = new IntPtr(0);
                // The registry is queried only when disabling redirection succeeds. Otherwise the
                // untouched buffer makes the method return an empty string.
                if (Wow64DisableWow64FsRedirection(ref oldRedirectionValue))//关闭文件系统重定向
                {
                    RegOpenKeyEx(hKeyValue, subKeyName, 0, samDesired, out hKey);
                    RegDisableReflectionKey(hKey);//关闭64位注册表反射 
                    RegQueryValueEx(hKey, keyName, 0, out type, sb, ref length);
                    RegEnableReflectionKey(hKey);//打开64位注册表反射 
                }
                // Revert runs whether or not disable succeeded, passing back the value disable
                // saved.
                Wow64RevertWow64FsRedirection(oldRedirectionValue);//打开文件系统重定向  

                return sb.ToString().Trim();
            }
            catch
            {
                // Only exceptions produce null. Failed Win32 calls do not throw, so they end in an
                // empty string instead.
                return null;
            }
            #endregion
        }

        /// <summary>
        /// 给定弧角度（单位为度）和圆半径，求出弧长。
        /// </summary>
        /// <param name="dCenterAngle"></param>弧角度（单位为度）
        /// <param name="dRadius"></param>圆半径
        /// <returns></returns>返回弧长
        public static double GetArcLength(double dCenterAngle, double dRadius)
        {
            // 0.017453 approximates π/180, so the angle is converted to radians and multiplied by
            // the radius: 90° at radius 10 gives about 15.708.
            return 0.017453 * dCenterAngle * dRadius;
        }

        /// <summary>
        /// 获取xml文件的表信息
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static DataTable GetDataFromXMLFile(string filePath)
        {
            DataTable table = null;

            if (File.Exists(filePath))
            {
                DataSet ds = new DataSet();
                ds.ReadXml(filePath);
                // Returns the second table the DataSet infers from the XML, so the file's nesting
                // must produce at least two tables or the index throws. A missing file returns
                // null rather than throwing.
                table = ds.Tables[1];
            }
            return table;
        }


        /// <summary>
        /// 获取xml文件的第一个表信息
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static DataTable GetDataFromXMLFile2(string filePath)
        {
            DataTable table = null;

            if (File.Exists(filePath))
            {
                DataSet ds = new DataSet();
                ds.ReadXml(filePath);
                // Same as GetDataFromXMLFile, but takes the first inferred table.
                table = ds.Tables[0];
            }
            return table;
        }

        /// <summary>
        /// 根据指定字符串求出字符串所占的高度
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        public static float GetMaxHeight(Font textFont, string strText)
        {
            // MeasureString needs a Graphics. It is taken from a temporary bitmap sized to the
            // primary screen's working area, and both are disposed after measuring.
            using (Bitmap image = new Bitmap(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height))
            {
                using (Graphics g = Graphics.FromImage(image))
                {
                    return g.MeasureString(strText, textFont).Height;
                }
            }
        }

        /// <summary>
        /// 根据指定字符串求出字符串所占的宽度
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        public static float GetMaxWidth(Font textFont, string strText)
        {
            // Same measuring path as GetMaxHeight, returning the width instead.
            using (Bitmap image = new Bitmap(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height))
            {
                using (Graphics g = Graphics.FromImage(image))
                {
                    return g.MeasureString(strText, textFont).Width;
                }
            }
        }

        /// <summary>
        /// 获取新节点文本
        /// </summary>
        /// <param name="treeFolder"></param>
        /// <param name="strText"></param>
        /// <returns></returns>
        public static string GetNewNodeText(TreeView treeFolder, TreeNode tnParent, string strText)
        {
            // Siblings are the tree's root nodes when tnParent is null; otherwise they are the
            // parent's children.
            TreeNodeCollection tnsChild = null;

            if (tnParent == null)
            {
                tnsChild = treeFolder.Nodes;
            }
            else
            {
                tnsChild = tnParent.Nodes;
            }

            List<string> lstText = new List<string>();

            foreach (TreeNode tnChild in tnsChild)
            {
                string strChildText = tnChild.Text;

                // Collects sibling texts that equal strText exactly, or that start with it and end
                // in a parenthesised integer. With strText "Folder", the siblings "Folder",
                // "Folder(1)" and "Folder(x)" yield {"Folder", "Folder(1)"}.
                if (strChildText.StartsWith(strText))
                {
                    if (strChildText == strText)
                    {
                        lstText.Add(strChildText);
                    }
                    else
                    {
                        int index = strChildText.IndexOf("(");

                        if (index < 0)
                        {
                            continue;
                        }

                        // Takes everything from the first "(" in the whole child text, so a "("
                        // inside strText itself is the one used.
                        string strTemp = strChildText.Substring(index);

                        if (strTemp.StartsWith("(") && strTemp.EndsWith(")"))
                        {
                            string strNum = strTemp.Substring(1, strTemp.Length - 2);

                            try
                            {
                                // The parse serves only as a check; texts such as "(abc)" or
                                // "(1.5)" fail it and are skipped by the empty catch.
                                int.Parse(strNum);
                                lstText.Add(strChildText);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }

            string strNewText = strText;

            // If the plain name is free it is returned unchanged; otherwise the first unused
            // suffix counting up from (1) is used. "Folder" and "Folder(1)" taken gives
            // "Folder(2)". "Folder" and "Folder(2)" taken gives "Folder(1)", because gaps are
            // filled first.
            if (lstText.Contains(strNewText))
            {
                for (int i = 1; i < int.MaxValue; i++)
                {
                    strNewText = strText + "(" + i + ")";

                    if (!lstText.Contains(strNewText))
                    {
                        return strNewText;
                    }
                }
            }

            return strNewText;
        }

        /// <summary>
        /// 获取操作系统位数	返回整型类型(32无64)
        /// </summary>
        /// <returns></returns>
        public static int GetOSBit()
        {
            // Reports the operating system's bitness, not the process's; a 32-bit process on
            // 64-bit Windows gets 64.
            return Environment.Is64BitOperatingSystem ? 64 : 32;
        }

        /// <summary>
        /// 把整型值转换为字符串类型
        /// </summary>
        /// <param name="iCode">整型值</param>
        /// <returns>转换的字符串</returns>
        public static string GetUnicodeString(int iCode)
        {
            // Reads the int's four bytes (little-endian on usual platforms) as two UTF-16 code
            // units and drops one trailing NUL. 0x41 gives bytes 41 00 00 00, which decode to
            // "A\0" and are returned as "A". A code with non-zero upper bytes yields two
            // characters.
            byte[] arrByte = BitConverter.GetBytes(iCode);
            string strText = System.Text.Encoding.Unicode.GetString(arrByte);
            if (strText.EndsWith("\0"))
            {
                strText = strText.Remove(strText.Length - 1);
            }
            return strText;
        }

        /// <summary>
        /// Image=>byte[]
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        public static byte[] ImageToByte(Image img)
        {
            if (img == null)
            {
                return null;
            }

            System.IO.MemoryStream ms = new System.IO.MemoryStream();

            // Always encodes as JPEG, whatever the source format, so transparency is lost and the
            // pixels are re-compressed lossily. A null image gives null rather than an exception.
            img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

            return ms.ToArray();
        }

        /// <summary>
        /// 在内存中构造表结构
        /// </summary>
        /// <param name="strTableName">内存中表名</param>
        /// <param name="listField">内存中表的字段定义 格式：name;info;type</param>
        /// <returns></returns>
        public static System.Data.DataTable MakeDataTable(string strTableName, List<string> listField)
        {
            System.Data.DataTable table = new System.Data.DataTable(strTableName);

            foreach (string strField in listField)
            {
                // Each entry is "name;caption;type". For example, "Price;Unit price;Double" adds a
                // Double column named Price with caption "Unit price". Entries that do not split
                // into exactly three parts are skipped.
                string[] arrParam = strField.Split(';');

                if (arrParam.Length != 3)
                {
                    continue;
                }

                string strName = arrParam[0];
                string strInfo = arrParam[1];
                string strType = arrParam[2];

                System.Data.DataColumn column = new System.Data.DataColumn();

                // Matching is case-sensitive. A type string outside the five cases assigns
                // nothing, so the column keeps DataColumn's default type, String.
                switch (strType)
                {
                    case "String":
                        column.DataType = System.Type.GetType("System.String");
                        break;

                    case "Int32":
                        column.DataType = System.Type.GetType("System.Int32");
                        break;

                    case "Double":
                        column.DataType = System.Type.GetType("System.Double");
                        break;

                    case "Byte[]":
                        column.DataType = typeof(byte[]);
                        break;

                    case "Decimal":
                        column.DataType = typeof(decimal);
                        break;

                }

                column.ColumnName = strName;
                column.Caption = strInfo;

                // A repeated column name makes Columns.Add throw a DuplicateNameException.
                table.Columns.Add(column);
            }

            return table;
        }

        /// <summary>
        /// 计算弧度数值对应的角度数
        /// </summary>
        /// <param name="dRadian"></param>
        /// <returns></returns>
        public static double RadianToAngle(double dRadian)
        {
            // For example, π/2 gives 90 and π gives 180.
            return dRadian * 180 / System.Math.PI;
        }

        /// <summary>
        /// 随机生成颜色值	返回颜色类型
        /// </summary>
        /// <returns></returns>
        public static System.Drawing.Color RandomColor(int Seed)
        {
            int nRed;//随机数产生变量
            int nGreen;//随机数产生变量
            int nBlue;//随机数产生变量
            // The same seed produces the same sequence, so the same seed always returns the same
            // colour.
            Random Rnd = new Random(Seed);//随机数对象
            do
            {
                // Next() is non-negative, so each channel becomes 0, 127 or 255. The loop draws
                // again until the channels are not all equal, which rules out black, white and mid
                // grey.
                switch (Rnd.Next() % 3)//随机取得3色数据
                {
                    default:
                    case 0:
                        nRed = 0;
                        break;
                    case 1:
                        nRed = 127;
                        break;
                    case 2:
                        nRed = 255;
                        break;
                }
                switch (Rnd.Next() % 3)
                {
                    default:
                    case 0:
                        nGreen = 0;
                        break;
                    case 1:
                        nGreen = 127;
                        break;
                    case 2:
                        nGreen = 255;
                        break;
                }
                switch (Rnd.Next() % 3)
                {
                    default:
                    case 0:
                        nBlue = 0;
                        break;
                    case 1:
                        nBlue = 127;
                        break;
                    case 2:
                        nBlue = 255;
                        break;
                }
            }
            while ((nRed == nGreen) && (nGreen == nBlue));//取色完成
            // Seeds 0 to 3 replace the random result with fixed colours; the loop above still runs
            // for them, but its result is overwritten.
            switch (Seed)
            {
                case 0:
                    nRed = 109;
                    nGreen = 176;
                    nBlue = 216;
                    break;
                case 1:
                    nRed = 168;
                    nGreen = 145;
                    nBlue = 66;
                    break;
                case 2:
                    nRed = 159;
                    nGreen = 155;
                    nBlue = 66;
                    break;
                case 3:
                    nRed = 148;
                    nGreen = 133;
                    nBlue = 101;
                    break;
                default:
                    break;
            }
            return Color.FromArgb(nRed, nGreen, nBlue);
        }

        /// <summary>
        /// 根据注册表根键名称返回对应的句柄
        /// </summary>
        /// <param name="keyName"></param>
        /// <returns></returns>
        private static UIntPtr TransferKeyName(string keyName)
        {
            // Any unrecognised name, including a different letter case, falls back to
            // HKEY_CLASSES_ROOT.
            switch (keyName)
            {
                case "HKEY_CLASSES_ROOT":
                    return HKEY_CLASSES_ROOT;
                case "HKEY_CURRENT_USER":
                    return HKEY_CURRENT_USER;
                case "HKEY_LOCAL_MACHINE":
                    return HKEY_LOCAL_MACHINE;
                case "HKEY_USERS":
                    return HKEY_USERS;
                case "HKEY_CURRENT_CONFIG":
                    return HKEY_CURRENT_CONFIG;
                default:
                    return HKEY_CLASSES_ROOT;
            }
        }

        /// <summary>
        /// 验证代维的合法性
        /// </summary>
        public static bool ValidRebarChar(string strRebarChar)
        {
            // An empty string is invalid, and a null argument throws on Length.
            if (strRebarChar.Length == 0)
            {
                return false;
            }

            //是否包含E001这种类型编号
            if (strRebarChar.IndexOf("E") > -1)
            {
                // An upper-case "E" anywhere in the text rejects it, as in "E001". The check is
                // case-sensitive, so "e001" passes.
                return false;
            }

            return true;
        }

    }
}
