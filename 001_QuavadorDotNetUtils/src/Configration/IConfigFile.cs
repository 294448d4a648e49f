using System.Collections.Generic;

namespace QUAVADOR.DotNetUtils.Configration
{
    /// <summary>
    /// Xml is the zero value and so the default.
    /// </summary>
    public enum ConfigFileFormats
    {
        Xml,
        Binary
    }

    /// <summary>
    /// 配置文件接口
    /// </summary>
    public interface IConfigFile
    {
        /// <summary>
        /// 配置文件中的项
        /// </summary>
        Dictionary<string, object> Items { get; }

        /// <summary>
        /// 是否包含指定的key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        bool ContainsKey(string key);

        /// <summary>
        /// 获取值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        object GetObject(string key);

        /// <summary>
        /// 获取值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        T GetObjectT<T>(string key) where T : class;

        object this[string key] { get; set; }

        /// <summary>
        /// Add, AddRang and Remove report their outcome as bool.
        /// </summary>
        bool Add(string key, object value);

        bool AddRang(Dictionary<string, object> values);

        bool Remove(string key);

        void Flush();
    }
}
