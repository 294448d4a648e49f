using System;
using QUAVADOR.DotNetUtils;

namespace QUAVADOR.Example
{
    /// <summary>
    /// Example program: uses 001 once (compresses a string and reads it back).
    /// </summary>
    internal static class Program
    {
        private static int Main()
        {
            string packed = CompressHelper.CompressString("hello from 001");
            Console.WriteLine("001 zip round trip: " + CompressHelper.DeCompressString(packed));
            return 0;
        }
    }
}
