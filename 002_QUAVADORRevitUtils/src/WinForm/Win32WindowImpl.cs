using System;
using System.Windows.Forms;

namespace QUAVADOR.RevitUtils.WinForm
{
    /// <summary>
    /// A native window handle (the host's main window) as a WinForms dialog owner.
    /// </summary>
    public class Win32WindowImpl : IWin32Window
    {
        public Win32WindowImpl(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }
    }
}
