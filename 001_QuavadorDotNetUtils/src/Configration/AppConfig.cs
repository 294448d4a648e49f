/*
 * Keeps a single application-wide set of string key/value pairs in the appSettings section of a
 * configuration file under AppBaseInfo.AppTempFilePath. Default creates the instance on first use.
 * Every write goes through the string indexer, which adds or updates the entry and then saves the
 * whole file at once. GetObjectT and SetObjectT let callers store objects as strings produced by
 * SerializerByBinary. Items returns a copy of the stored pairs.
 */
namespace QUAVADOR.DotNetUtils.Configration
{
    #region

    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using QUAVADOR.DotNetUtils.Serializer;

    #endregion

    /// <summary>
    ///     应用程序配置
    /// </summary> 
    public class AppConfig
    {
        /// <summary>
        /// Created on first access to Default. The constructor is private, so Default is the only
        /// way to get an instance.
        /// </summary>
        private static AppConfig __Default;

        /// <summary>
        /// Opened once in the constructor. Every read and write reaches its appSettings section
        /// through Settings.
        /// </summary>
        private Configuration configuration;

        /// <summary>
        ///     构造函数
        /// </summary>
        private AppConfig()
        {
            string baseDir = Path.GetDirectoryName(GetType().Assembly.Location);
            // The file has a fixed name under AppBaseInfo.AppTempFilePath, not next to the running
            // executable. ConfigurationUserLevel.None opens that file alone, with no user-level
            // overlays.
            var fileMap = new ExeConfigurationFileMap()
                          {
                              ExeConfigFilename = PubMethod.Combine(AppBaseInfo.AppTempFilePath, "ZENTANOR.Revit.exe.config")
                          };

            this.configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
        }

        /// <summary>
        ///     添加配置
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Add(string key, string value)
        {
            this[key] = value;
            return true;
        }

        /// <summary>
        ///     添加多个配置
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public bool AddRang(Dictionary<string, string> values)
        {
            // Each Add saves the whole file, so n pairs cause n saves. Add always returns true, so
            // this loop either finishes with true or stops with an exception.
            foreach (KeyValuePair<string, string> kvp in values)
            {
                if (!this.Add(kvp.Key, kvp.Value))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        ///     判断配置是否存在
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool ContainsKey(string key)
        {
            // The collection indexer yields null for an absent key. An entry stored with a null
            // value still counts as present.
            return this.Settings[key] != null;
        }

        /// <summary>
        ///     保存修改
        /// </summary>
        public void Flush()
        {
            this.Save();
        }

        /// <summary>
        ///     获取值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetKeyValue(string key)
        {
            return this[key];
        }

        /// <summary>
        ///     获取Object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public T GetObjectT<T>(string key) where T : class
        {
            try
            {
                // A missing key and any deserialization failure both yield null, so callers cannot
                // tell the two cases apart.
                string value = this.GetKeyValue(key);
                if (value == null)
                {
                    return default(T);
                }
                return SerializerByBinary.DeSerializeObject(value) as T;
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        ///     删除配置
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Remove(string key)
        {
            if (!this.ContainsKey(key))
            {
                return false;
            }

            // Removal is written to disk at once, as the indexer setter does.
            this.Settings.Remove(key);
            this.Save();
            return true;
        }

        /// <summary>
        ///     保存文件
        /// </summary>
        public void Save()
        {
            this.configuration.Save(ConfigurationSaveMode.Full);
        }

        /// <summary>
        ///     设置值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetKeyValue(string key, string value)
        {
            this[key] = value;
            return true;
        }

        /// <summary>
        ///     设置Object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetObjectT<T>(string key, T value) where T : class
        {
            try
            {
                // A null object is stored as a null value under the key instead of being
                // serialized. The entry still exists, so ContainsKey reports true.
                if (value == null)
                {
                    this[key] = null;
                    return true;
                }
                // If serialization throws, the catch returns false and nothing is written.
                string sValue = SerializerByBinary.SerializeObject(value);
                this[key] = sValue;
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static AppConfig Default
        {
            get
            {
                if (__Default == null)
                {
                    __Default = new AppConfig();
                }

                return __Default;
            }
        }

        public string this[string key]
        {
            get
            {
                KeyValueConfigurationElement element = this.Settings[key];
                if (element == null)
                {
                    return null;
                }
                return element.Value;
            }
            set
            {
                // An existing key is updated in place and a new key is appended. Either way the
                // file is saved straight away, so each single-key write rewrites the whole
                // configuration file.
                KeyValueConfigurationElement element = this.Settings[key];
                if (element == null)
                {
                    this.Settings.Add(key, value);
                }
                else
                {
                    element.Value = value;
                }

                this.Save();
            }
        }

        public Dictionary<string, string> Items
        {
            get
            {
                // This is a snapshot copy: editing the returned dictionary neither changes nor
                // saves the configuration.
                var dic = new Dictionary<string, string>();
                KeyValueConfigurationCollection settings = this.Settings;
                foreach (string key in settings.AllKeys)
                {
                    dic.Add(key, settings[key].Value);
                }
                return dic;
            }
        }

        /// <summary>
        ///     <para>配置项集合</para>
        ///     <para>对无效的Section的配置可能会抛出异常</para>
        /// </summary>
        protected KeyValueConfigurationCollection Settings
        {
            get { return this.configuration.AppSettings.Settings; }
        }
    }
}
