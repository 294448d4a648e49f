/*
 * Keeps one process-wide Configuration in static fields and reads appSettings values from any
 * Configuration. Default is resolved lazily: first a cached instance, then the factory passed to
 * Init, then a file opened by path. The path comes from SetDefaultPath during this run, or else
 * from a text file where SavePersistenceDefuatPath stored it, or else BaseSettings.config beside
 * this assembly. Default caches its result and only the Init overloads replace it, so
 * SetDefaultPath affects Default only if it is called before the first read.
 */
using QUAVADOR.DotNetUtils.Utilities;
using System;
using System.Configuration;
using System.Reflection;

namespace QUAVADOR.DotNetUtils.Extend
{
    // appsetting
    public static class ConfigurationUtil
    {
        /// <summary>
        /// Path chosen in this process by SetDefaultPath; GetDefaultPath tries it before the stored
        /// one.
        /// </summary>
        private static string m_DefaultPath;

        private static Configuration m_Default;

        /// <summary>
        /// Factory from Init; Default calls it whenever the cache is null, so it can run more than
        /// once if it returns null.
        /// </summary>
        private static Func<Configuration> m_InitConfig;

        private static string GetDefuatPathLocation()
        {
            return CommonUtil.GetPath(typeof(ConfigurationUtil), ".txt");
        }

        /// <summary>
        /// The parent directory is created first so WriteAllText does not fail on a missing folder;
        /// false comes back only when GetPath yields a blank location.
        /// </summary>
        private static bool SavePersistenceDefuatPath(string defualtPath)
        {
            var path = GetDefuatPathLocation();
            if (!string.IsNullOrWhiteSpace(path))
            {
                var direcotry = System.IO.Directory.GetParent(path);
                if (!direcotry.Exists)
                {
                    direcotry.Create();
                }

                System.IO.File.WriteAllText(path, defualtPath);
                return true;
            }

            return false;
        }
        private static string GetPersistencetDefuatPath()
        {
            var path = GetDefuatPathLocation();
            if (!CommonUtil.InvalidFilePath(path))
            {
                return System.IO.File.ReadAllText(path);
            }
            return null;
        }

        /// <summary>
        /// When neither the field nor the stored text passes CommonUtil.InvalidFilePath, the result
        /// is BaseSettings.config in the directory of the assembly holding this class.
        /// </summary>
        private static string GetDefaultPath()
        {
            var path = m_DefaultPath;
            if (CommonUtil.InvalidFilePath(path))
            {
                path = GetPersistencetDefuatPath();
            }
            if (CommonUtil.InvalidFilePath(path))
            {
                path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "BaseSettings.config");
            }
            return path;
        }
        /// <summary>
        /// 默认配置文件：在此目录下的BaseSettings.config
        /// </summary>
        public static Configuration Default
        {
            get
            {
                if (m_Default == null)
                {
                    m_Default = m_InitConfig?.Invoke();
                }

                if (m_Default == null)
                {
                    var path = GetDefaultPath();
                    m_Default = CreateConfig(path);
                }

                return m_Default;
            }
        }

        /// <summary>
        /// 初始化默认值
        /// </summary>
        /// <param name="initConfig"></param>
        public static void Init(Func<Configuration> initConfig)
        {
            // Clearing the cache makes the next Default read call the new factory.
            m_Default = null;
            m_InitConfig = initConfig;
        }

        /// <summary>
        /// Sets the cache directly and keeps any factory stored earlier, which Default falls back
        /// to if initConfig is null.
        /// </summary>
        public static void Init(Configuration initConfig)
        {
            m_Default = initConfig;
        }

        /// <summary>
        /// Overwrites the file at the resolved default path; a Default that is already cached is
        /// not reloaded.
        /// </summary>
        public static bool SaveToDefault(string path)
        {
            if (!System.IO.File.Exists(path))
            {
                return false;
            }

            System.IO.File.Copy(path, GetDefaultPath(), true);
            return true;
        }

        public static bool SetDefaultPath(string path)
        {
            if (!System.IO.File.Exists(path))
            {
                return false;
            }
            m_DefaultPath = path;

            SavePersistenceDefuatPath(path);
            return true;
        }

        /// <summary>
        /// A key absent from appSettings makes the indexer return null, and reading Value then
        /// throws; the catch turns that, or a null config, into null.
        /// </summary>
        public static string GetSettingValue(this Configuration config, string appsettingKey)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(appsettingKey))
                {
                    return null;
                }
                else
                {
                    return config.AppSettings.Settings[appsettingKey].Value;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取配置
        /// </summary>
        /// <param name="configPath"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static Configuration CreateConfig(string configPath, ConfigurationUserLevel level)
        {
            var configFile = new ExeConfigurationFileMap()
            {
                ExeConfigFilename = configPath
            };
            return ConfigurationManager.OpenMappedExeConfiguration(configFile, level);
        }

        public static Configuration CreateConfig(string configPath)
        {
            return CreateConfig(configPath, ConfigurationUserLevel.None);
        }

    }
}
