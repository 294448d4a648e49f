/*
 * Sequential layout matching the Win32 WINDOWINFO structure: window and client rectangles, styles,
 * status, border sizes, class atom and creator version; cbSize must hold the structure's size.
 */
using System;
using System.Runtime.InteropServices;

namespace QUAVADOR.DotNetUtils
{
    [StructLayout(LayoutKind.Sequential)]
    public struct WindowInfo2
    {
        public UInt32 cbSize;
        public RECT rcWindow;
        public RECT rcClient;
        public UInt32 dwStyle;
        public UInt32 dwExStyle;
        public UInt32 dwWindowStatus;
        public UInt32 cxWindowBorders;
        public UInt32 cyWindowBorders;
        public UInt16 atomWindowType;
        public UInt16 wCreatorVersion;
    }
}
