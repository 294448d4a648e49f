using System.Runtime.InteropServices;

namespace QUAVADOR.DotNetUtils
{
    /// <summary>
    /// The Windows RECT: left, top, right and bottom edges in pixels.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
