using System;
using System.Collections.Generic;
using QUAVADOR.DotNetUtils;
using Xunit;

namespace QUAVADOR.Tests;

public class StringOperateTests
{
    [Theory]
    [InlineData(10, "十")]
    [InlineData(105, "一百零五")]
    [InlineData(12345, "一万二千三百四十五")]
    [InlineData(100010, "十万零一十")]
    [InlineData(120000000, "一亿二千万")]
    [InlineData(100000001, "一亿零一")]
    public void ChineseNumerals_BothWays(long number, string chinese)
    {
        Assert.Equal(chinese, StringOperate.IntToChinese(number));
        Assert.Equal(number, StringOperate.ChineseToInt(chinese));
    }

    [Fact]
    public void ChineseNumerals_NegativeAndUnknown()
    {
        Assert.Equal("负一百零五", StringOperate.IntToChinese(-105));
        Assert.Equal(-1, StringOperate.ChineseToInt("abc"));
        Assert.Equal(-1, StringOperate.ChineseToOneInt('x'));
    }

    private static readonly Dictionary<string, Func<string, bool>> Checks = new Dictionary<string, Func<string, bool>>
    {
        { "date", StringOperate.CheckDateValidity },
        { "mail", StringOperate.CheckEMailValidity },
        { "mobile", StringOperate.CheckMobileValidity },
        { "phone", StringOperate.CheckOfficePhoneValidity },
        { "id", StringOperate.CheckIDCardValidity },
        { "ip", StringOperate.CheckIPValidity },
        { "number", StringOperate.CheckNumericValidity },
        { "int", StringOperate.CheckStringInt32 },
        { "file", StringOperate.CheckFileNameValidity },
        { "text", StringOperate.CheckStringValidity },
    };

    [Theory]
    [InlineData("date", "2020-02-29", true)]
    [InlineData("date", "2021-02-29", false)]
    [InlineData("mail", "a.b@c.com", true)]
    [InlineData("mobile", "13800138000", true)]
    [InlineData("phone", "010-12345678", true)]
    [InlineData("id", "11010519491231002X", true)]
    [InlineData("id", "110105194912310021", false)]
    [InlineData("id", "110105491231002", true)]
    [InlineData("id", "110105490230002", false)]
    [InlineData("ip", "192.168.1.1", true)]
    [InlineData("ip", "256.1.1.1", false)]
    [InlineData("number", "-1.5", true)]
    [InlineData("number", "1.2.3", false)]
    [InlineData("number", "-", false)]
    [InlineData("int", "2147483648", false)]
    [InlineData("file", "a.txt", true)]
    [InlineData("file", ".hidden", false)]
    [InlineData("text", "a：b", false)]
    public void FormatChecks(string kind, string value, bool expected)
    {
        Assert.Equal(expected, Checks[kind](value));
    }

    [Fact]
    public void CheckStringLength_TakesBothEndsOfTheRange()
    {
        Assert.True(StringOperate.CheckStringLength("abc", 3, 5));
        Assert.True(StringOperate.CheckStringLength("abcde", 3, 5));
        Assert.False(StringOperate.CheckStringLength("ab", 3, 5));
    }

    [Theory]
    [InlineData("a. first item", "a. ")]
    [InlineData("hello world", "")]
    public void CheckItemNumber_TakesANumberThatEndsInADot(string sentence, string number)
    {
        Assert.Equal(number, StringOperate.CheckItemNumber(sentence));
    }

    [Theory]
    [InlineData("100", "100 字节")]
    [InlineData("1536", "1.5 KB")]
    [InlineData("2048", "2.00 KB")]
    public void ConvertSizeFromLong_PicksUnit(string bytes, string expected)
    {
        Assert.Equal(expected, StringOperate.ConvertSizeFromLong(bytes));
    }
}
