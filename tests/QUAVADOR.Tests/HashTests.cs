using System;
using System.IO;
using System.Text;
using QUAVADOR.DotNetUtils;
using Xunit;

namespace QUAVADOR.Tests;

public class HashTests
{
    [Fact]
    public void FileHashes_MatchKnownAnswers()
    {
        string file = Path.GetTempFileName();
        try
        {
            File.WriteAllText(file, "123456789");
            var attr = new FileAttribute(file);
            Assert.Equal("cbf43926", attr.CRC32);
            Assert.Equal("25f9e794323b453885f5181f1b624d0b", attr.MD5);
            Assert.Equal("f7c3bc1d808e04732adf679965ccc34ca7ae3441", attr.SHA1);
            Assert.Equal("25f9e794323b453885f5181f1b624d0b", HashHelper.ComputeMD5(File.OpenRead(file)));
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Theory]
    [InlineData(ComputeOptions.ComputeMD5, "900150983cd24fb0d6963f7d28e17f72")]
    [InlineData(ComputeOptions.ComputeSHA1, "a9993e364706816aba3e25717850c26c9cd0d89d")]
    [InlineData(ComputeOptions.ComputeCRC32, "352441c2")]
    public void TextHash_MatchesKnownAnswerForEachOption(ComputeOptions option, string expected)
    {
        Assert.Equal(expected, HashHelper.ComputeHash(option, Encoding.ASCII.GetBytes("abc")));
    }

    [Fact]
    public void MissingFile_GivesEmptyHashes()
    {
        var attr = new FileAttribute(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".none"));
        Assert.False(attr.Exists);
        Assert.Equal("", attr.CRC32 + attr.MD5 + attr.SHA1);
    }
}
