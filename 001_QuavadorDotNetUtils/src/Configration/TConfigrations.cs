/*
 * Keeps a process-wide table of TConfigEntity values keyed by TConfigNames and mirrors it into
 * ConfigSupport.Default under a fixed key. The single instance is created on first use of Default
 * and loads the stored Dictionary<int, string>, parsing each string with TConfigEntity.Parse.
 * Every Add or indexer set writes the whole table back to the store.
 */
using System;
using System.Collections.Generic;
using QUAVADOR.DotNetUtils.Extend;

namespace QUAVADOR.DotNetUtils.Configration
{
    #region TConfigrations
    /// <summary>
    /// 配置存储/读取
    /// </summary>
    [Serializable]
    public class TConfigrations
    {
        #region Privates
        
        private static TConfigrations __Default;
        /// <summary>
        /// 存储键名称
        /// </summary>
        private const string ConfigName = "ZENTANOR.DotNetDll.Configration.TConfigrations";
        private Dictionary<TConfigNames, TConfigEntity> __Items = new Dictionary<TConfigNames, TConfigEntity>();

        /// <summary>
        /// 构造函数
        /// </summary>
        private TConfigrations()
        {
            //从硬盘导入配置项
            if (ConfigSupport.Default.ContainsKey(ConfigName))
            {
                // A stored value that is null or not a Dictionary<int, string> is ignored, and the
                // table starts empty.
                var cfgs = ConfigSupport.Default[ConfigName];
                if (cfgs == null) return;
                var dic = cfgs as Dictionary<int, string>;
                if (dic != null)
                {
                    foreach (var item in dic)
                    {
                        // Parse returns null for text it cannot read. Such entries are kept as
                        // null, the indexer returns them as null, and the next save drops them.
                        var entity = TConfigEntity.Parse(item.Value);
                        __Items.Add((TConfigNames)item.Key, entity);
                    }
                }
            }
        }

        #endregion

        #region Properties

        public static TConfigrations Default
        {
            get
            {
                if (__Default == null)
                {
                    __Default = new TConfigrations();
                }
                return __Default;
            }
        }

        public int Count { get { return __Items.Count; } }

        public TConfigEntity this[TConfigNames configName]
        {
            get
            {
                if (__Items.ContainsKey(configName)) return __Items[configName];
                else return null;
            }
            set
            {
                // Setting through the indexer saves immediately, as Add does.
                Add(configName, value);
            }
        }

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// 存储配置项
        /// </summary>
        public void Add(TConfigNames configName, TConfigEntity entity)
        {
            if (ContainsKey(configName)) __Items[configName] = entity;
            else __Items.Add(configName, entity);
            SaveConfigration();
        }

        /// <summary>
        /// 检查配置表中是否存在指定的信息
        /// </summary>
        /// <param name="configName">配置名</param>
        public bool ContainsKey(TConfigNames configName)
        {
            return __Items.ContainsKey(configName);
        }

        /// <summary>
        /// 存储配置信息到硬盘
        /// </summary>
        private void SaveConfigration()
        {
            // The full table is rebuilt on every save rather than updating only the changed entry.
            var dic = new Dictionary<int, string>();
            foreach (var item in __Items)
            {
                if (item.Value == null) continue;
                // Each entry is stored as the enum's int and the entity's ToString text, the "type
                // code|value" form that Parse reads back.
                dic.Add(item.Key.ToInt(), item.Value.ToString());
            }
            ConfigSupport.Default[ConfigName] = dic;
        }

        #endregion

        #endregion
    } 
    #endregion
}
