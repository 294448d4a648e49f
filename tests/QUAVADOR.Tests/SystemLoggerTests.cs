using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using QUAVADOR.DotNetUtils;
using Xunit;

namespace QUAVADOR.Tests;

public class SystemLoggerTests : IDisposable
{
    private class TempLogger : SystemLogger
    {
        public string File;
        public override string LogFileName => File;
    }

    private readonly string dir = Path.Combine(Path.GetTempPath(), "log" + Guid.NewGuid().ToString("N"));
    private readonly TempLogger logger;

    public SystemLoggerTests()
    {
        logger = new TempLogger { File = Path.Combine(dir, "sub", "app.log") };
    }

    public void Dispose()
    {
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    // Read under the logger's write lock: it opens the file unshared, so a read at the same time fails one side.
    private string Text(string file)
    {
        lock (logger.SyncWriteObject) return File.Exists(file) ? File.ReadAllText(file) : "";
    }

    [Fact]
    public void Write_AppendsTimestampedLinesAndMakesTheFolder()
    {
        Assert.True(logger.Write("first"));
        Assert.True(logger.Write(null, "second"));

        string[] lines = File.ReadAllLines(logger.File);
        Assert.Equal(2, lines.Length);
        Assert.Matches(new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d \d{3}：first$"), lines[0]);
        Assert.EndsWith("：second", lines[1]);
        Assert.Null(logger.LastError);
    }

    [Fact]
    public void Write_MovesOnToNumberedFileWhenFull()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(logger.File));
        using (var fs = File.Create(logger.File)) fs.SetLength(logger.MaxFileSize + 1);

        Assert.True(logger.Write("overflow"));

        Assert.Equal(logger.MaxFileSize + 1, new FileInfo(logger.File).Length);
        Assert.Contains("overflow", Text(Path.Combine(dir, "sub", "app_0.log")));
    }

    [Fact]
    public void Write_ToABareFileName_WritesInTheWorkingFolder()
    {
        string name = "log" + Guid.NewGuid().ToString("N") + ".log";
        try
        {
            Assert.True(logger.Write(name, "here"));
            Assert.Contains("here", Text(name));
        }
        finally { File.Delete(name); }
    }

    [Fact]
    public void Write_ReportsFailureThroughLastError()
    {
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "file"), "");

        Assert.False(logger.Write(Path.Combine(dir, "file", "x.log"), "lost"));
        Assert.NotNull(logger.LastError);
    }

    [Fact]
    public void AsyncAndDelayedWrites_ArriveInOrder()
    {
        logger.WriterAsyn("async");
        ComponentTests.WaitFor(() => Text(logger.File).Contains("async"));
        Assert.Contains("async", Text(logger.File));

        logger.WriterDelay("d1", 50);
        logger.WriterDelay("d2", 50);

        ComponentTests.WaitFor(() => Text(logger.File).Contains("d2"), 1500);
        string text = Text(logger.File);
        Assert.True(text.IndexOf("d1") > 0 && text.IndexOf("d2") > text.IndexOf("d1"), text);
    }
}
