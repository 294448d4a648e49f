/*
 * Sequential layout mirroring the Win32 combo box information block: item and button rectangles,
 * button state, and combo, edit and list handles.
 */
using System;
using System.Runtime.InteropServices;

namespace QUAVADOR.DotNetUtils
{
    [StructLayout(LayoutKind.Sequential)]
    public struct ComboBoxInfo
    {
        public int cbSize;
        public RECT rcItem;
        public RECT rcButton;
        public int stateButton;
        public IntPtr hwndCombo;
        public IntPtr hwndEdit;
        public IntPtr hwndList;
    }
}
