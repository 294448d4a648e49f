/*
 * Wraps one file path and exposes the file's attributes, timestamps and hashes as properties.
 * Nothing is cached: each getter and setter goes to the file system, or to HashHelper for CRC32,
 * MD5 and SHA1, at the moment it is called, so values reflect the file's current state.
 */
using System;
using System.IO;

using System.Security.Cryptography;


namespace QUAVADOR.DotNetUtils
{
    public class FileAttribute
    {
        private string file;
        public FileAttribute(string file)
        {
            this.file = file;
        }
        #region 属性
        private bool GetAttributes(FileAttributes attribute)
        {
            // True only when every bit of attribute is set, so a combined flag needs all of its
            // bits.
            return (File.GetAttributes(file) & attribute) == attribute;
        }
        public void ResetNormal()
        {
            // Replaces all attributes with Normal, clearing ReadOnly, Hidden, System and Archive
            // at once.
            File.SetAttributes(file, FileAttributes.Normal);
        }
        private void SetAttributes(FileAttributes attribute, bool yesno)
        {
            if (yesno)
            {
                // Adds the flag while keeping the file's other attributes; e.g. setting Hidden on
                // a ReadOnly file leaves it both ReadOnly and Hidden.
                File.SetAttributes(file, attribute | File.GetAttributes(file));
            }
            else
            {
                // Masks out only the given flag and keeps the rest.
                File.SetAttributes(file, ~attribute & File.GetAttributes(file));
            }
        }
        public string CRC32
        {
            get
            {
                // HashHelper returns an empty string when the file does not exist, so this
                // property does too.
                return HashHelper.ComputeCRC32(file);
            }
        }
        public DateTime CreateDateTime
        {
            get
            {
                return File.GetCreationTime(file);
            }
            set
            {
                File.SetCreationTime(file, value);
            }
        }
        public bool Exists
        {
            get
            {
                // False for a folder path, since File.Exists only matches files.
                return File.Exists(file);
            }
        }
        public bool IsArchive
        {
            get
            {
                return GetAttributes(FileAttributes.Archive);
            }
            set
            {
                SetAttributes(FileAttributes.Archive, value);
            }
        }
        public bool IsHidden
        {
            get
            {
                return GetAttributes(FileAttributes.Hidden);
            }
            set
            {
                SetAttributes(FileAttributes.Hidden, value);
            }
        }
        public bool IsReadOnly
        {
            get
            {
                return GetAttributes(FileAttributes.ReadOnly);
            }
            set
            {
                SetAttributes(FileAttributes.ReadOnly, value);
            }
        }
        public bool IsSystem
        {
            get
            {
                return GetAttributes(FileAttributes.System);
            }
            set
            {
                SetAttributes(FileAttributes.System, value);
            }
        }
        public DateTime LastAccessTime
        {
            get
            {
                return File.GetLastAccessTime(file);
            }
            set
            {
                File.SetLastAccessTime(file, value);
            }
        }
        public DateTime LastWriteTime
        {
            get
            {
                return File.GetLastWriteTime(file);
            }
            set
            {
                File.SetLastWriteTime(file, value);
            }
        }
        /// <summary>
        /// 获取文件整体的MD5哈希值,文件不存在则返回string.Empty。
        /// </summary>
        public string MD5
        {
            get
            {
                // Recomputed on each read by streaming the whole file.
                return HashHelper.ComputeMD5(file);
            }
        }
        /// <summary>
        /// 获取文件整体的SHA-1哈希值,文件不存在则返回string.Empty。
        /// </summary>
        public string SHA1
        {
            get
            {
                return HashHelper.ComputeSHA1(file);
            }
        }


        #endregion


    }
}
