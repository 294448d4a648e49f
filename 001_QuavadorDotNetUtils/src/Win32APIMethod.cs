using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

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

        #region window procedure
        public const int GWL_WNDPROC = -4;

        public const int WM_MOUSEMOVE = 0x0200;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONUP = 0x0202;
        public const int WM_LBUTTONDBLCLK = 0x0203;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_RBUTTONUP = 0x0205;
        public const int WM_RBUTTONDBLCLK = 0x0206;
        public const int WM_MBUTTONDOWN = 0x0207;
        public const int WM_MBUTTONUP = 0x0208;
        public const int WM_MBUTTONDBLCLK = 0x0209;
        public const int WM_MOUSEWHEEL = 0x020A;
        public const int WM_XBUTTONDOWN = 0x020B;
        public const int WM_XBUTTONUP = 0x020C;
        public const int WM_XBUTTONDBLCLK = 0x020D;
        public const int WM_MOUSEHOVER = 0x02A1;
        public const int WM_MOUSELEAVE = 0x02A3;

        public const int XBUTTON1 = 0x0001;
        public const int XBUTTON2 = 0x0002;

        /// <summary>
        /// A window procedure
        /// </summary>
        public delegate IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// GetWindowLong on 32-bit processes, GetWindowLongPtr on 64-bit ones
        /// </summary>
        public static IntPtr GetWindowLong(HandleRef hWnd, int nIndex)
        {
            if (IntPtr.Size == 4) return GetWindowLong32(hWnd, nIndex);
            return GetWindowLongPtr64(hWnd, nIndex);
        }

        /// <summary>
        /// SetWindowLong on 32-bit processes, SetWindowLongPtr on 64-bit ones; returns the previous value
        /// </summary>
        public static IntPtr SetWindowLong(HandleRef hWnd, int nIndex, WndProc wndproc)
        {
            if (IntPtr.Size == 4) return SetWindowLong32(hWnd, nIndex, wndproc);
            return SetWindowLongPtr64(hWnd, nIndex, wndproc);
        }

        public static IntPtr SetWindowLong(HandleRef hWnd, int nIndex, HandleRef dwNewLong)
        {
            if (IntPtr.Size == 4) return SetWindowLong32(hWnd, nIndex, dwNewLong);
            return SetWindowLongPtr64(hWnd, nIndex, dwNewLong);
        }

        [DllImport("user32.dll", EntryPoint = "GetWindowLong", CharSet = CharSet.Auto)]
        private static extern IntPtr GetWindowLong32(HandleRef hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr", CharSet = CharSet.Auto)]
        private static extern IntPtr GetWindowLongPtr64(HandleRef hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Auto)]
        private static extern IntPtr SetWindowLong32(HandleRef hWnd, int nIndex, WndProc wndproc);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", CharSet = CharSet.Auto)]
        private static extern IntPtr SetWindowLongPtr64(HandleRef hWnd, int nIndex, WndProc wndproc);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Auto)]
        private static extern IntPtr SetWindowLong32(HandleRef hWnd, int nIndex, HandleRef dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", CharSet = CharSet.Auto)]
        private static extern IntPtr SetWindowLongPtr64(HandleRef hWnd, int nIndex, HandleRef dwNewLong);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool ClientToScreen(IntPtr hWnd, ref POINTAPI lpPoint);

        /// <summary>
        /// The window at a screen point
        /// </summary>
        public static IntPtr WindowFromPoint(int x, int y)
        {
            return WindowFromPoint(new POINTAPI(x, y));
        }

        [DllImport("user32.dll")]
        private static extern IntPtr WindowFromPoint(POINTAPI point);

        /// <summary>
        /// Splits the words of a message parameter
        /// </summary>
        public static class Util
        {
            public static int HIWORD(IntPtr n)
            {
                return (unchecked((int)(long)n) >> 16) & 0xffff;
            }

            public static int SignedLOWORD(IntPtr n)
            {
                return (short)(unchecked((int)(long)n) & 0xffff);
            }

            public static int SignedHIWORD(IntPtr n)
            {
                return (short)((unchecked((int)(long)n) >> 16) & 0xffff);
            }
        }
        #endregion

        #region windows
        [DllImport("user32.dll")]
        public static extern IntPtr GetActiveWindow();

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(HandleRef hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        /// <summary>
        /// The title of a window, empty when it has none
        /// </summary>
        public static string GetWindowText(IntPtr hWnd)
        {
            int length = GetWindowTextLength(hWnd);
            if (length <= 0) return string.Empty;
            var sb = new StringBuilder(length + 1);
            GetWindowText(hWnd, sb, sb.Capacity);
            return sb.ToString();
        }

        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam);

        /// <summary>
        /// Every descendant window of a parent, with its title
        /// </summary>
        public static WindowInfo[] GetChildWindows(IntPtr hWndParent)
        {
            var windows = new List<WindowInfo>();
            EnumWindowsProc callback = (hWnd, lParam) =>
            {
                windows.Add(new WindowInfo { Hwnd = hWnd, Text = GetWindowText(hWnd) });
                return true;
            };
            EnumChildWindows(hWndParent, callback, IntPtr.Zero);
            GC.KeepAlive(callback);
            return windows.ToArray();
        }
        #endregion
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
