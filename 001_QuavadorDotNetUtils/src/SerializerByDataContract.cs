/*
 * Converts objects to and from JSON text with DataContractJsonSerializer, using UTF-8 bytes in a
 * MemoryStream as the bridge between string and serializer.
 */
using System.IO;
using System.Text;
using System.Runtime.Serialization.Json;
namespace QUAVADOR.DotNetUtils
{
    /// <summary>
    /// 序列化和反序列化 json字符串
    /// </summary>
    public class SerializerByDataContract
    {
        /// <summary>
        /// 转为Json
        /// <para>使用 DataContractJsonSerializer 对象进行序列化</para>
        /// </summary>
        /// <param name="obj">需要序列化的对象</param>
        /// <returns>Json的string</returns>
        public static string ObjectToJson(object obj)
        {

            // The serializer uses the object's runtime type, so a derived object passed as object
            // writes all its own data members; a null obj throws here.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }

        }

        /// <summary>
        /// Json转为对象
        /// <para>使用 DataContractJsonSerializer 对象进行反序列化</para>
        /// </summary>
        /// <typeparam name="T">需要返序列化的对象</typeparam>
        /// <param name="str">Json</param>
        /// <returns>转换后对象</returns>
        public static T JsonToObj<T>(string str) where T : class
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(str)))
            {
                // Decoding uses typeof(T) rather than any runtime type, and malformed JSON makes
                // ReadObject throw.
                return (T)ser.ReadObject(stream);
            }
        }
    }
}
