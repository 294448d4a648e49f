/*
 * Persists a Dictionary<string, object> to one file in either a DataTable XML layout or a
 * compressed binary form. Items loads the file the first time it is used. A missing or unreadable
 * file gives an empty dictionary. Add, AddRang, Remove and the indexer setter change the
 * dictionary in memory and then queue a full rewrite on the thread pool. Flush and Dispose write
 * at once on the caller's thread. SyncObject serialises loading and saving.
 */
namespace QUAVADOR.DotNetUtils.Configration
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Threading;
    using QUAVADOR.DotNetUtils.Serializer;

    #endregion

    public class ConfigFile : IDisposable, IConfigFile
    {
        /// <summary>
        /// Loaded by Items and null until the first access.
        /// </summary>
        private Dictionary<string, object> listItems;
        private ConfigFileFormats m_FileFormat;
        private string m_FileName;
        /// <summary>
        /// Makes file loading and file saving wait for each other, whether the save runs on the
        /// calling thread or on the thread pool.
        /// </summary>
        private object SyncObject;

        /// <summary>
        ///     使用二进制文件构造配置
        /// </summary>
        /// <param name="strFileName"></param>
        public ConfigFile(string strFileName) : this(ConfigFileFormats.Binary, strFileName)
        {
        }

        /// <summary>
        ///     构造
        /// </summary>
        /// <param name="fileFormat"></param>
        /// <param name="strFileName"></param>
        public ConfigFile(ConfigFileFormats fileFormat, string strFileName)
        {
            this.SyncObject = new object();
            this.m_FileFormat = fileFormat;
            this.m_FileName = strFileName;
        }

        /// <summary>
        ///     添加配置
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Add(string key, object value)
        {
            // Returns whether the save was queued on the thread pool, not whether the file was
            // written.
            this.Items[key] = value;
            return this.SaveConfigItems();
        }

        /// <summary>
        ///     添加多个配置
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public bool AddRang(Dictionary<string, object> values)
        {
            // All values are merged first, so a single save is queued for the whole batch.
            // Existing keys are overwritten.
            Dictionary<string, object> localItems = this.Items;
            foreach (var item in values)
            {
                localItems[item.Key] = item.Value;
            }
            return this.SaveConfigItems();
        }

        /// <summary>
        ///     判断配置是否存在
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool ContainsKey(string key)
        {
            return this.Items.ContainsKey(key);
        }

        /// <summary>
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public void Dispose()
        {
            // Disposing writes synchronously, so changes reach disk even if a queued save has not
            // run yet.
            this.Flush();
        }

        /// <summary>
        ///     保存修改
        /// </summary>
        public void Flush()
        {
            this.SaveConfigItemsSync(null);
        }

        /// <summary>
        ///     获取Object
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public object GetObject(string key)
        {
            if (this.ContainsKey(key))
            {
                return this.Items[key];
            }

            return null;
        }

        public T GetObjectT<T>(string key) where T : class
        {
            if (this.ContainsKey(key))
            {
                return this.Items[key] as T;
            }

            return default(T);
        }

        /// <summary>
        ///     装载文件
        /// </summary>
        private Dictionary<string, object> LoadConfigItems()
        {
            lock (this.SyncObject)
            {
                string strFileName = this.m_FileName;
                // A missing file yields null, and Items turns that into an empty dictionary.
                if (File.Exists(strFileName))
                {
                    try
                    {
                        switch (this.m_FileFormat)
                        {
                            case ConfigFileFormats.Xml:
                                // This column layout must match the one SaveConfigItemsSync
                                // writes, so that ReadXml maps Key and Value back.
                                var table = new DataTable("ConfigFile");
                                table.Columns.Add("Key", typeof (string));
                                table.Columns.Add("Value", typeof (object));
                                using (var fs = File.OpenRead(strFileName))
                                {
                                    table.ReadXml(fs);
                                }
                                var newItems = new Dictionary<string, object>();
                                foreach (DataRow row in table.Rows)
                                {
                                    // Dictionary.Add throws on a duplicate key. The catch below
                                    // then logs the error and the whole file is treated as absent.
                                    newItems.Add(row["Key"].ToString(), row["Value"]);
                                }
                                return newItems;
                            case ConfigFileFormats.Binary:
                                byte[] bytes;
                                // The binary format is the dictionary serialized by
                                // SerializerByBinary and then compressed. Loading undoes those two
                                // steps in reverse order.
                                using (var fs = File.OpenRead(strFileName))
                                {
                                    bytes = new byte[fs.Length];
                                    fs.Read(bytes, 0, (int) fs.Length);
                                }
                                return SerializerByBinary.DeSerializeBytes(CompressHelper.DeCompressBytes(bytes)) as Dictionary<string, object>;
                        }
                    }
                    catch (Exception err)
                    {
                        // Any failure to read, decompress or deserialize is logged and ends in
                        // null, so a corrupt file starts an empty configuration.
                        SystemLogger.Default.Write(err.ToString());
                    }
                }
                return null;
            }
        }

        /// <summary>
        ///     删除配置
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Remove(string key)
        {
            // Returns false for an absent key and saves nothing in that case.
            bool succeed = this.Items.Remove(key);
            if (succeed)
            {
                this.SaveConfigItems();
            }
            return succeed;
        }

        /// <summary>
        ///     保存文件
        /// </summary>
        private bool SaveConfigItems()
        {
            // Returns as soon as the save is queued. Several quick changes can queue several
            // saves, and each one writes the whole dictionary as it stands when that save gets the
            // lock.
            return ThreadPool.QueueUserWorkItem(this.SaveConfigItemsSync);
        }

        /// <summary>
        /// Takes an object parameter so it fits the thread pool's WaitCallback. Flush calls it
        /// directly with null.
        /// </summary>
        private void SaveConfigItemsSync(object state)
        {
            try
            {
                lock (this.SyncObject)
                {
                    string strFileName = this.m_FileName;
                    // The parent directory is created when missing, so a new path works on the
                    // first save.
                    string directoryName = Path.GetDirectoryName(strFileName);
                    if (!Directory.Exists(directoryName))
                    {
                        Directory.CreateDirectory(directoryName);
                    }
                    Dictionary<string, object> items = this.Items;
                    switch (this.m_FileFormat)
                    {
                        case ConfigFileFormats.Xml:
                            var table = new DataTable("ConfigFile");
                            table.Columns.Add("Key", typeof (string));
                            table.Columns.Add("Value", typeof (object));

                            foreach (var pair in items)
                            {
                                table.Rows.Add(pair.Key, pair.Value);
                            }
                            table.AcceptChanges();
                            // File.Create truncates any existing file, so the whole dictionary is
                            // rewritten every time.
                            using (var fs = File.Create(strFileName))
                            {
                                table.WriteXml(fs, true);
                                fs.Flush();
                            }
                            break;
                        case ConfigFileFormats.Binary:
                            // Every value must be serializable by SerializerByBinary. Otherwise
                            // the catch logs the error and the file is left as it was.
                            byte[] bytes = CompressHelper.CompressBytes(SerializerByBinary.SerializeBytes(items));
                            using (var fs = File.Create(strFileName))
                            {
                                fs.Write(bytes, 0, bytes.Length);
                                fs.Flush();
                            }
                            break;
                    }
                }
            }
            catch (Exception err)
            {
                SystemLogger.Default.Write(err.ToString());
            }
        }

        public object this[string key]
        {
            get
            {
                // A missing key and a key stored with null both read as null.
                if (this.ContainsKey(key))
                {
                    return this.Items[key];
                }
                return null;
            }
            set
            {
                this.Items[key] = value;
                this.SaveConfigItems();
            }
        }

        /// <summary>
        ///     配置条目
        /// </summary>
        public Dictionary<string, object> Items
        {
            get
            {
                // The file is loaded on the first access by any member that goes through Items.
                if (this.listItems == null)
                {
                    this.listItems = this.LoadConfigItems();
                    if (this.listItems == null)
                    {
                        this.listItems = new Dictionary<string, object>();
                    }
                }
                return this.listItems;
            }
        }
    }
}
