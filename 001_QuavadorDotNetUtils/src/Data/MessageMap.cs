/*
 * Maps message codes to custom descriptions using an XML-serialized list of MessageMapItem. A
 * lookup takes the first item whose IsMatch accepts the code and caches the result per code,
 * including misses. Save and Load work on the path given to the constructor or on an explicit
 * path.
 */
namespace QUAVADOR.DotNetUtils.Data
{
    #region

    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;
    using QUAVADOR.DotNetUtils.Extend;
    using QUAVADOR.DotNetUtils.Serializer;
    using QUAVADOR.DotNetUtils.Service;
    using QUAVADOR.DotNetUtils.Utilities;

    #endregion

    /// <summary>
    ///     消息的映射
    /// </summary>
    [XmlType("Messages")]
    public class MessageMap:List<MessageMapItem>,IMessageMap
    {
        public string Path { get; private set; }

        /// <summary>
        /// 缓存的信息
        /// </summary>
        private readonly Dictionary<string, string> m_CacheInfos=new Dictionary<string, string>();

        public MessageMap()
        {
            // The default path comes from CommonUtil.GetPath, called with the runtime type and the
            // .xml extension.
            this.Path = CommonUtil.GetPath(this.GetType(),".xml");
        }

        public MessageMap(string path)
        {
            this.Path = path;
        }

        /// <summary>
        ///     获取自定义的描述
        /// </summary>
        /// <param name="messageCode"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public bool TryGetCustomDescription(string messageCode, out string description)
        {
            description = null;
            if (this.m_CacheInfos.TryGetValue(messageCode, out description))
            {
                return !ObjectExtend.IsNullOrEmpty(description);
            }

            // The first item whose IsMatch accepts the code wins, so the order of items sets their
            // priority.
            var messageMapItem = this.FirstOrDefault(m => m.IsMatch(messageCode));
            description = messageMapItem == null ? null : messageMapItem.MessageDescription;
            this.m_CacheInfos[messageCode] = description ?? string.Empty;
            return !ObjectExtend.IsNullOrEmpty(description);
        }

        public string GetCustomDescription(string messageCode)
        {
            string result;
            if (!this.TryGetCustomDescription(messageCode, out result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// 存储
        /// </summary>
        public void Save(string path)
        {
            string content = SerializerByXml.Serialize(this);

            // The parent directory is created if it does not exist, so saving to a new location
            // works.
            DirectoryInfo directoryInfo = Directory.GetParent(path);
            if (!directoryInfo.Exists)
            {
                directoryInfo.Create();
            }

            File.WriteAllText(path, content);
        }

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="path"></param>
        public void Load(string path)
        {
            MessageMap messageMap = SerializerByXml.Desrialize<MessageMap>(path);
            if (messageMap != null)
            {
                // Loaded items are appended after any already present, so the earlier items keep
                // priority in matching.
                this.AddRange(messageMap);
            }
        }

        public void Save()
        {
            this.Save(this.Path);
        }

        public void Load()
        {
            this.Load(this.Path);
        }

        public string Map(string messageCode)
        {
            return this==null?null:this.GetCustomDescription(messageCode);
        }
    }
}
