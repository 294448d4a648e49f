using System;
using System.Runtime.InteropServices;

namespace QUAVADOR.DotNetUtils.Hook
{
    /// <summary>
    /// Contains information about the WH_CALLWNDPROC hook procedure
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CWPSTRUCT
    {
        /// <summary>
        /// Field order matches the native CWPSTRUCT layout; reordering breaks marshalling.
        /// </summary>
        public IntPtr lParam;
        public IntPtr wParam;
        public uint message;
        public IntPtr hwnd;
    }
}
