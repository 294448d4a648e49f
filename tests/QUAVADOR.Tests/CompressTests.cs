using System;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using QUAVADOR.DotNetUtils;
using Xunit;

namespace QUAVADOR.Tests;

public class CompressTests : IDisposable
{
    // Windows-style path: the code takes entry names after the last '\'.
    private readonly string root = Path.Combine(Path.GetTempPath(), "cmp" + Guid.NewGuid().ToString("N"));

    public CompressTests() { Directory.CreateDirectory(root); }

    public void Dispose() { Directory.Delete(root, true); }

    [Fact]
    public void Folder_WithSubfolder_RoundTripsContents()
    {
        string src = root + "\\src";
        Directory.CreateDirectory(src + "\\sub");
        File.WriteAllText(src + "\\a.txt", "alpha");
        File.WriteAllText(src + "\\sub\\b.txt", "beta");
        string zip = root + "\\all.zip";

        CompressHelper.CompressFiles(src, zip);
        CompressHelper.DeCompressFiles(zip, root + "\\out");

        Assert.Equal("alpha", File.ReadAllText(root + "\\out\\src\\a.txt"));
        Assert.Equal("beta", File.ReadAllText(root + "\\out\\src\\sub\\b.txt"));
    }

    [Fact]
    public void StringsAndBytes_RoundTrip()
    {
        string text = new string('x', 500) + "中文";
        Assert.Equal(text, CompressHelper.DeCompressString(CompressHelper.CompressString(text)));

        byte[] data = Encoding.UTF8.GetBytes(text);
        byte[] packed = CompressHelper.CompressBytes(data);
        Assert.True(packed.Length < data.Length);
        Assert.Equal(data, CompressHelper.DeCompressBytes(packed));
        Assert.Equal(data, CompressHelper.DeCompress(CompressHelper.Compress(new MemoryStream(data))).ToArray());
    }

    [Fact]
    public void SingleFile_GetsZipExtensionAndDecompressesToTarget()
    {
        string file = root + "\\one.txt";
        File.WriteAllText(file, "single");

        string zip = CompressHelper.CompressFile(file, root + "\\one", true);
        Assert.Equal(root + "\\one.zip", zip);

        CompressHelper.DeCompressFile(zip, root + "\\new\\copy.txt");
        Assert.Equal("single", File.ReadAllText(root + "\\new\\copy.txt"));

        // A bare file name lands in the current folder.
        string current = Environment.CurrentDirectory;
        Environment.CurrentDirectory = root;
        try { CompressHelper.DeCompressFile(zip, "bare.txt"); }
        finally { Environment.CurrentDirectory = current; }
        Assert.Equal("single", File.ReadAllText(root + "\\bare.txt"));
    }

    [Fact]
    public void FolderCompressor_GivenAFile_ZipsAndClearsThatFileAlone()
    {
        string src = root + "\\src";
        Directory.CreateDirectory(src);
        File.WriteAllText(src + "\\a.txt", "alpha");
        File.WriteAllText(src + "\\b.txt", "beta");
        string zip = root + "\\a.zip";

        CompressHelper.CompressFiles(src + "\\a.txt", zip, null, true);

        using (var archive = new ZipFile(zip))
        {
            ZipEntry entry = Assert.Single(archive.Cast<ZipEntry>());
            Assert.EndsWith("a.txt", entry.Name);
        }
        Assert.False(File.Exists(src + "\\a.txt"));
        Assert.Equal("beta", File.ReadAllText(src + "\\b.txt"));
    }

    [Fact]
    public void FileList_UsesGivenEntryNamesAndClearsSources()
    {
        string a = root + "\\a.txt", b = root + "\\b.txt";
        File.WriteAllText(a, "A");
        File.WriteAllText(b, "B");
        string zip = root + "\\list.zip";

        // The second name is empty, so the source file name is used.
        CompressHelper.CompressFiles(new[] { a, b }, new[] { "first.txt", "" }, zip, true);

        Assert.False(File.Exists(a) || File.Exists(b));
        CompressHelper.DeCompressFiles(zip, root + "\\x");
        Assert.Equal("A", File.ReadAllText(root + "\\x\\first.txt"));
        Assert.Equal("B", File.ReadAllText(root + "\\x\\b.txt"));
    }

    [Fact]
    public void DeCompressFiles_SkipsEntriesLeavingTheDestination()
    {
        string zip = root + "\\evil.zip";
        using (var zos = new ZipOutputStream(File.Create(zip)))
        {
            foreach (string name in new[] { "../evil.txt", "ok.txt" })
            {
                zos.PutNextEntry(new ZipEntry(name));
                zos.Write(new byte[] { 65 }, 0, 1);
            }
        }

        CompressHelper.DeCompressFiles(zip, root + "\\in");

        Assert.True(File.Exists(root + "\\in\\ok.txt"));
        Assert.False(File.Exists(root + "\\evil.txt"));
    }
}
