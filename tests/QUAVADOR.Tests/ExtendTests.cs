using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using QUAVADOR.DotNetUtils;
using QUAVADOR.DotNetUtils.Data;
using QUAVADOR.DotNetUtils.Extend;
using Xunit;

namespace QUAVADOR.Tests;

public class ExtendTests
{
    public enum Color
    {
        [Description("红")] Red,
        Blue
    }

    [Description("row")]
    public class Row
    {
        [Description("age")] public int Age { get; set; }
        [Description("name")] public string Name { get; set; }
        public string Other { get; set; }
    }

    [Theory]
    [InlineData(0, "")]
    [InlineData(52, "AZ")]
    [InlineData(676, "YZ")]
    public void IntToChar_GivesSpreadsheetColumns(int index, string column)
    {
        Assert.Equal(column, index.IntToChar());
    }

    [Theory]
    [InlineData(9, "4,5")]
    [InlineData(10, "4,4,2")]
    [InlineData(0, "0")]
    public void SplitBlock_FoldsSmallRestIntoLastBlock(int count, string sizes)
    {
        var blocks = Enumerable.Range(0, count).ToList().SplitBlock(4);
        Assert.Equal(sizes, string.Join(",", blocks.Select(b => b.Count)));
        Assert.Equal(Enumerable.Range(0, count), blocks.SelectMany(b => b));
    }

    [Fact]
    public void Enums_DescriptionsConversionAndRuntimeTypes()
    {
        Assert.Equal("红", Color.Red.GetDescription());
        Assert.Throws<ArgumentException>(() => Color.Blue.GetDescription());
        Assert.Equal(Color.Red, EnumExtends.ChangeType("", typeof(Color)));
        Assert.Equal(Color.Blue, EnumExtends.ChangeType(" Blue ", typeof(Color)));
        Assert.Equal(Color.Blue, EnumExtends.ChangeType(1, typeof(Color)));
        Assert.Equal(Color.Blue, EnumExtends.ChangeType(1, typeof(Color?)));
        Assert.Null(EnumExtends.ChangeType(null, typeof(int?)));

        Type made = EnumExtends.CreateEnum("Shade", new Dictionary<int, string> { { 0, "Light" }, { 1, "Dark" } });
        Assert.Equal(new[] { "Light", "Dark" }, Enum.GetNames(made));
        Assert.Equal(typeof(string), EnumExtends.CreateEnum("None", null));
    }

    [Fact]
    public void ObjectAndStringHelpers()
    {
        Assert.False(" ".IsNullOrEmpty());
        Assert.True(new int[0].IsNullOrEmptyExt());
        Assert.Equal("20200102", "2020-01-02 03:04:05".ToDateTimeStr("yyyyMMdd"));
        Assert.Equal("0001-01-01 00:00:00", "junk".ToDateTimeStr());
        Assert.Throws<InvalidCastException>(() => "x".ToDateTime());
    }

    [Fact]
    public void ReflectSetPropertyValue_FillsByDescription()
    {
        var values = new Dictionary<string, string> { { "age", "7" }, { "name", "n" } };
        var row = new Row { Other = "kept" };
        row.ReflectSetPropertyValue(values, (v, key) => ((Dictionary<string, string>)v)[key]);

        Assert.Equal(7, row.Age);
        Assert.Equal("kept", row.Other);
        Assert.Equal("age", typeof(Row).GetProperty("Age").GetDescriptionValue());
        Assert.Equal("row", typeof(Row).GetAttribute<DescriptionAttribute>().Description);
    }

    [Fact]
    public void CollectionHelpers()
    {
        IEnumerable<object> mixed = new object[] { 1, "a", 2, null };
        Assert.Equal("a", ((System.Collections.IEnumerable)mixed).GetByIndex(1));
        Assert.Equal(new[] { 1, 2 }, EnumerableExtend.ToList<int>(mixed));
    }

    [Fact]
    public void SingletonsAndGenerators()
    {
        Assert.Same(SingleInstance<Row>.Instance, SingleInstance<Row>.Instance);
        Row first = SingleFactory<Row>.Instance;
        Assert.Same(first, SingleFactory<Row>.Instance);
        SingleFactory<Row>.Clear();
        Assert.NotSame(first, SingleFactory<Row>.Instance);

        var numbers = new NumberGenerater();
        Assert.Equal("001", numbers.GetNumber("{0:000}"));
        Assert.Equal("W1", numbers.GetNumberWithPrefix("walls", "W"));
        Assert.Equal("P2", numbers.GetNumberWithPrefix("P"));

        Assert.Matches(@"^\d{4}\d{2}$", new TimeKeyBuilder("yyyy", 100).CreateKey());
        Assert.Throws<ArgumentException>(() => new TimeKeyBuilder("yyyy", 0));
    }
}
