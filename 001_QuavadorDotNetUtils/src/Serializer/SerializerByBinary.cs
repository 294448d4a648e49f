using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace QUAVADOR.DotNetUtils.Serializer
{
    /// <summary>
    /// 二进制序列化；字符串形式为 Base64，可存入文本文件
    /// </summary>
    public static class SerializerByBinary
    {
        public static byte[] SerializeBytes(object obj)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, obj);
                return stream.ToArray();
            }
        }

        public static object DeSerializeBytes(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }

        public static string SerializeObject(object obj)
        {
            return Convert.ToBase64String(SerializeBytes(obj));
        }

        public static object DeSerializeObject(string value)
        {
            return DeSerializeBytes(Convert.FromBase64String(value));
        }
    }
}
