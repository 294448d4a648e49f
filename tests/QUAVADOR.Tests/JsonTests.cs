using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QUAVADOR.DotNetUtils;
using QUAVADOR.DotNetUtils.Extend;
using Xunit;

namespace QUAVADOR.Tests;

public class JsonTests
{
    [DataContract]
    public class Shape
    {
        [DataMember] public string Name { get; set; }
    }

    [DataContract]
    public class Box : Shape
    {
        [DataMember] public int Size { get; set; }
    }

    public class Person
    {
        [Description("name")] public string Name { get; set; }
        [Description("kids")] public List<Person> Kids { get; set; }
        public string NoDescription { get; set; }
    }

    [Fact]
    public void DataContract_RoundTripsByRuntimeType()
    {
        Shape shape = new Box { Name = "盒子", Size = 3 };
        string json = SerializerByDataContract.ObjectToJson(shape);
        Assert.Equal("{\"Name\":\"盒子\",\"Size\":3}", json);

        Box back = SerializerByDataContract.JsonToObj<Box>(json);
        Assert.Equal("盒子", back.Name);
        Assert.Equal(3, back.Size);
        Assert.ThrowsAny<SerializationException>(() => SerializerByDataContract.JsonToObj<Box>("{not json"));
    }

    [Fact]
    public void JObject_FillsDescribedPropertiesIncludingLists()
    {
        var json = JObject.Parse("{\"name\":\"a\",\"NoDescription\":\"x\",\"kids\":[{\"name\":\"b\"},{\"name\":\"c\"}]}");
        var p = (Person)json.ConvertToInstance(typeof(Person));

        Assert.Equal("a", p.Name);
        Assert.Null(p.NoDescription);
        Assert.Equal(new[] { "b", "c" }, p.Kids.ConvertAll(k => k.Name));
    }

    [Fact]
    public void JObject_KeysValuesAndMerge()
    {
        var a = JObject.Parse("{\"x\":1,\"y\":2}");
        var b = JObject.Parse("{\"y\":3,\"z\":4}");

        Assert.True(a.IsContainKeyEx("x"));
        Assert.False(a.IsContainKeyEx("z"));
        Assert.Equal("2", a.GetValueEx("y"));
        Assert.Equal("", a.GetValueEx("none"));
        Assert.Equal("{\"x\":1,\"y\":3,\"z\":4}", JObjectExt.Merge(a, b).ToString(Formatting.None));
        Assert.Equal(2, (int)a["y"]);
    }
}
