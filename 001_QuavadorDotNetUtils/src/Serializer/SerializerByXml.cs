using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using QUAVADOR.DotNetUtils.Utilities;

namespace QUAVADOR.DotNetUtils.Serializer
{
    /// <summary>
    /// XML 序列化（UTF-8 文本）
    /// </summary>
    public static class SerializerByXml
    {
        public static string Serialize(object obj)
        {
            var serializer = new XmlSerializer(obj.GetType());
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
                {
                    serializer.Serialize(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// 从文件反序列化；文件不存在时返回 default(T)
        /// </summary>
        public static T Desrialize<T>(string filePath)
        {
            if (CommonUtil.InvalidFilePath(filePath))
            {
                return default(T);
            }

            using (var stream = File.OpenRead(filePath))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
