using System;
using System.Runtime.InteropServices;

namespace QUAVADOR.DotNetUtils
{
    /// <summary>
    /// Windows API declarations
    /// </summary>
    public static class Win32APIMethod
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out long lpFreeBytesAvailable,
            out long lpTotalNumberOfBytes, out long lpTotalNumberOfFreeBytes);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern uint GetDriveType(string lpRootPathName);

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);
    }

    /// <summary>
    /// SHGetFileInfo flags
    /// </summary>
    [Flags]
    public enum WindowFileInfoFlags : uint
    {
        SHGFI_LARGEICON = 0x0,
        SHGFI_SMALLICON = 0x1,
        SHGFI_USEFILEATTRIBUTES = 0x10,
        SHGFI_ICON = 0x100
    }
}
