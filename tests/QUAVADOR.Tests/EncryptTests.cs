using System;
using System.IO;
using System.Security.Cryptography;
using QUAVADOR.DotNetUtils;
using Xunit;

namespace QUAVADOR.Tests;

public class EncryptTests
{
    [Fact]
    public void Des_RoundTripsText()
    {
        string secret = StringOperate.Encrypt("口令 secret 123");
        Assert.NotEqual("口令 secret 123", secret);
        Assert.Equal("口令 secret 123", StringOperate.Decrypt(secret));
    }

    [Fact]
    public void Rsa_KeyPairRoundTrips()
    {
        var keys = ApplicationDecrypt.GenerateKeys();
        Assert.Contains("<D>", keys[0]);
        Assert.DoesNotContain("<D>", keys[1]);

        string cipher = ApplicationDecrypt.RSAEncrypt(keys[1], "SAGAdimToken");
        Assert.Equal("SAGAdimToken", ApplicationDecrypt.RSADecrypt(keys[0], cipher));
        // The public key alone cannot decrypt.
        Assert.ThrowsAny<CryptographicException>(() => ApplicationDecrypt.RSADecrypt(keys[1], cipher));
    }

    [Theory]
    [InlineData(new byte[] { 1, 2, 3, 4, 5 }, new byte[] { 5, 3, 4, 1, 2 })]
    [InlineData(new byte[] { 1, 2, 3, 4 }, new byte[] { 3, 4, 1, 2 })]
    public void ByteScramble_KnownAnswerAndRoundTrip(byte[] plain, byte[] scrambled)
    {
        Assert.Equal(scrambled, ComMethod.EncryptByte((byte[])plain.Clone()));
        Assert.Equal(plain, ComMethod.DecryptByte((byte[])scrambled.Clone()));
    }

    [Fact]
    public void FileEncryption_RoundTripsIntoNewFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "enc" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            string src = Path.Combine(dir, "a.bin");
            File.WriteAllBytes(src, new byte[] { 10, 20, 30 });
            string enc = Path.Combine(dir, "x", "a.enc");
            string dec = Path.Combine(dir, "y", "a.bin");

            ComMethod.EncryptFile(src, enc);
            ComMethod.DecryptFile(enc, dec);

            Assert.Equal(new byte[] { 30, 10, 20 }, File.ReadAllBytes(enc));
            Assert.Equal(new byte[] { 10, 20, 30 }, File.ReadAllBytes(dec));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}
