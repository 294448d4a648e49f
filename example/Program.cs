using System;
using System.IO;
using QUAVADOR.DotNetUtils;

namespace QUAVADOR.Example
{
    /// <summary>
    /// Example program: uses 001 once (zips a folder it made and reads it back).
    /// </summary>
    internal static class Program
    {
        private static int Main()
        {
            // Windows-style separators as the library expects; under Mono run with MONO_IOMAP=all.
            string work = Path.Combine(Path.GetTempPath(), "quavador-example");
            if (Directory.Exists(work))
            {
                Directory.Delete(work, true);
            }
            string folder = work + "\\data";
            Directory.CreateDirectory(folder + "\\sub");
            File.WriteAllText(folder + "\\hello.txt", "hello from 001");
            File.WriteAllText(folder + "\\sub\\note.txt", "a file in a subfolder");

            string zip = work + "\\data.zip";
            CompressHelper.CompressFiles(folder, zip);
            CompressHelper.DeCompressFiles(zip, work + "\\unzipped");

            Console.WriteLine("001 zipped " + folder + " to " + zip + " and read it back:");
            string back = work + "\\unzipped\\data";
            foreach (string name in new[] { "hello.txt", "sub\\note.txt" })
            {
                Console.WriteLine("  " + name + ": " + File.ReadAllText(back + "\\" + name));
            }
            return 0;
        }
    }
}
