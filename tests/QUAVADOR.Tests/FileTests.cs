using System;
using System.IO;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.DotNetUtils.FileOperate;
using Xunit;

namespace QUAVADOR.Tests;

public class FileTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "fil" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    [Fact]
    public void WriteThenRead_RoundTripsBytesInNewFolder()
    {
        string file = Path.Combine(dir, "a", "b.bin");
        Assert.True(FileStreamOperate.WriteFile(new byte[] { 1, 2, 3 }, file));
        Assert.True(FileStreamOperate.WriteFile(new byte[] { 9 }, file));

        Assert.Equal(new byte[] { 9 }, FileStreamOperate.ReadFile(file));
        Assert.Empty(FileStreamOperate.ReadFile(Path.Combine(dir, "missing.bin")));
    }

    [Fact]
    public void CopyDir_CopiesSubfoldersAndRefusesToOverwrite()
    {
        string from = Path.Combine(dir, "from"), to = Path.Combine(dir, "to");
        Directory.CreateDirectory(Path.Combine(from, "sub"));
        File.WriteAllText(Path.Combine(from, "a.txt"), "a");
        File.WriteAllText(Path.Combine(from, "sub", "b.txt"), "b");

        FilePathExt.CopyDir(from, to);
        FilePathExt.CopyDir(Path.Combine(dir, "none"), Path.Combine(dir, "none2"));

        Assert.Equal("b", File.ReadAllText(Path.Combine(to, "sub", "b.txt")));
        Assert.False(Directory.Exists(Path.Combine(dir, "none2")));
        Assert.Throws<IOException>(() => FilePathExt.CopyDir(from, to));
    }

    [Fact]
    public void PathHelpers()
    {
        Directory.CreateDirectory(dir);
        string file = Path.Combine(dir, "plan.rvt");
        File.WriteAllText(file, "");

        Assert.Equal(Path.Combine(dir, "plan.bak"), file.GetAppointSuffixPath(".bak"));
        Assert.Equal("gone.bak", Path.Combine(dir, "gone.rvt").GetAppointSuffixPath(".bak"));
        Assert.Equal("plan", file.GetFileName());
        Assert.True("plan.0001.rvt".Is000File());
        Assert.False("plan.rvt".Is000File());
        Assert.True("x/plan.0042.rvt".Is000File("plan"));
        Assert.False("x/plan.0042.rfa".Is000File("plan"));
        Assert.True("x/plan(2).0042.rvt".Is000File("plan(2)"));
    }
}
