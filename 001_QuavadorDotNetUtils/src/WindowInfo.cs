using System;

namespace QUAVADOR.DotNetUtils
{
    /// <summary>
    /// A window found by Win32APIMethod.GetChildWindows: its handle, its title and a value the caller attaches.
    /// </summary>
    public class WindowInfo
    {
        public IntPtr Hwnd { get; set; }

        public string Text { get; set; }

        public object Tag { get; set; }
    }
}
