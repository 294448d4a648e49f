/*
 * JSON data shape for a file reference. It maps Name, Key, FileType and SystemId to the lowercase
 * names "name", "key", "type" and "systemId".
 */
namespace QUAVADOR.DotNetUtils.Data
{
    #region

    using Newtonsoft.Json;

    #endregion

    /// <summary>
    ///     Url文件
    /// </summary>
    public class UrlFile
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("type")]
        public string FileType { get; set; }

        [JsonProperty("systemId")]
        public string SystemId { get; set; }
    }
}
