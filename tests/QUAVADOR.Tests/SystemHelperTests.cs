using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using QUAVADOR.DotNetUtils;
using Xunit;

namespace QUAVADOR.Tests
{
    /// <summary>
    /// PubMethod's file, process and DNS helpers (its WMI, drive and icon calls are Windows only).
    /// </summary>
    public class SystemHelperTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "pubm_" + Guid.NewGuid().ToString("N"));

        public SystemHelperTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { PubMethod.DeleteFolder(dir); }

        private string Write(string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Theory]
        [InlineData(@"C:\a", @"\b.txt")]
        [InlineData(@"C:\a\", "b.txt")]
        public void Combine_JoinsWithOneBackslash(string path, string name)
        {
            Assert.Equal(@"C:\a\b.txt", PubMethod.Combine(path, name));
        }

        [Fact]
        public void Combine_EmptyName_Throws()
        {
            Assert.Throws<ArgumentNullException>(() => PubMethod.Combine(@"C:\a", ""));
        }

        [Theory]
        [InlineData("abc", "abc", true)]
        [InlineData("abc", "abd", false)]
        [InlineData("abc", "abcd", false)]
        [InlineData("abc", null, false)]
        public void CompareFile_ComparesBytes(string a, string b, bool equal)
        {
            string f1 = Write("1.txt", a);
            string f2 = b == null ? Path.Combine(dir, "missing.txt") : Write("2.txt", b);
            Assert.Equal(equal, PubMethod.CompareFile(f1, f2));
        }

        [Fact]
        public void DeleteFile_DeletesReadOnly_AndReportsMissing()
        {
            string f = Write("ro.txt", "x");
            File.SetAttributes(f, FileAttributes.ReadOnly);
            Assert.True(PubMethod.DeleteFile(f));
            Assert.False(File.Exists(f));
            Assert.False(PubMethod.DeleteFile(f));
        }

        [Fact]
        public void DeleteFolder_RemovesNestedReadOnlyFiles()
        {
            string sub = Path.Combine(dir, "sub", "deeper");
            Directory.CreateDirectory(sub);
            string f = Path.Combine(sub, "ro.txt");
            File.WriteAllText(f, "x");
            File.SetAttributes(f, FileAttributes.ReadOnly);
            PubMethod.DeleteFolder(Path.Combine(dir, "sub"));
            Assert.False(Directory.Exists(Path.Combine(dir, "sub")));
        }

        [Theory]
        [InlineData(false, false, "new")]
        [InlineData(true, true, "new")]
        [InlineData(true, false, "old")]
        public void FileCopyNew_ReplacesOnlyOlderDestination(bool destExists, bool sourceNewer, string expected)
        {
            string src = Write("src.txt", "new");
            string dest = Path.Combine(dir, "dest.txt");
            if (destExists)
            {
                File.WriteAllText(dest, "old");
                File.SetAttributes(dest, FileAttributes.ReadOnly);
                File.SetLastWriteTime(src, DateTime.Now.AddHours(sourceNewer ? 1 : -1));
            }
            Assert.True(PubMethod.FileCopyNew(src, dest));
            Assert.Equal(expected, File.ReadAllText(dest));
        }

        [Theory]
        [InlineData("a.DWG", "AC1027", "27")]
        [InlineData("a.txt", "AC1027", "")]
        public void GetAcadVersion_ReadsHeaderOfDwgOnly(string name, string header, string expected)
        {
            Assert.Equal(expected, PubMethod.GetAcadVersion(Write(name, header + "rest")));
        }

        [Theory]
        [InlineData("12.500", "12.5")]
        [InlineData("3.000", "3")]
        [InlineData("120", "120")]
        public void RemoveEmptyZero_DropsTrailingZeros(string value, string expected)
        {
            Assert.Equal(expected, PubMethod.RemoveEmptyZero(value));
        }

        [Theory]
        [InlineData(true, 10, 3, new[] { 3, 3, 4 })]
        [InlineData(true, 2, 3, new[] { 2 })]
        [InlineData(false, 7, 3, new[] { 3, 3, 1 })]
        public void GroupAndSplitArray_ChunkSizes(bool group, int count, int n, int[] sizes)
        {
            int[] source = Enumerable.Range(0, count).ToArray();
            var parts = group ? PubMethod.GroupArray(source, n) : PubMethod.SplitArray(source, n);
            Assert.Equal(sizes, parts.Select(p => p.Length).ToArray());
            Assert.Equal(source, parts.SelectMany(p => p).ToArray());
        }

        [Theory]
        [InlineData("localhost", "127.0.0.1")]
        [InlineData("", "")]
        public void GetMachineIP_ResolvesLoopback(string name, string expected)
        {
            Assert.Equal(expected, PubMethod.GetMachineIP(name));
        }

        [Theory]
        [InlineData("localhost")]
        [InlineData("127.0.0.1")]
        public void GetHostAndIp_PairsNameAndAddress(string given)
        {
            string ip = PubMethod.GetHostAndIp(given, out string host);
            Assert.Equal("127.0.0.1", ip);
            Assert.Equal("localhost", host);
        }

        [Theory]
        [InlineData(-1L, true)]
        [InlineData(long.MaxValue, false)]
        public void KillProcess_ByMemory_KillsOnlyAboveLimit(long memory, bool killed)
        {
            // A copy of sleep under a name of its own, so only this process matches.
            string name = "sleep" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string exe = Path.Combine(dir, name);
            File.Copy("/bin/sleep", exe);
            Process.Start("chmod", "+x " + exe).WaitForExit();
            using (var p = Process.Start(new ProcessStartInfo(exe, "60") { UseShellExecute = false }))
            {
                try
                {
                    for (int i = 0; i < 50 && Process.GetProcessesByName(name).Length == 0; i++) System.Threading.Thread.Sleep(100);
                    Assert.Equal(killed, PubMethod.KillProcess(name, memory));
                    Assert.Equal(killed, p.WaitForExit(5000));
                }
                finally
                {
                    if (!p.HasExited) p.Kill();
                }
            }
        }
    }
}
