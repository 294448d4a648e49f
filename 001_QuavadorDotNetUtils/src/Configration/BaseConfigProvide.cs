/*
 * Base class for configuration providers, whose data is kept in ConfigSupport.Default as a
 * Dictionary<string, object> under one name per provider. Derived classes override LoadConfig and
 * SaveConfig and inside them call LoadConfigFrom and SaveConfigTo. The overloads without a name
 * use ConfigName, which defaults to the runtime type's full name. The base LoadConfig, SaveConfig
 * and ValidateConfig only return true.
 */
namespace QUAVADOR.DotNetUtils.Configration
{
    #region

    using System.Collections.Generic;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    ///     这是所有配置类的基类, 它实现了从文件系统中读写配置的底层操作, 用户使用时, 只需要重写 LoadConfig() 与 SaveConfig() 两个函数即可, 前者中调用 LoadConfigFrom() 读取配置, 后者中调用 SaveConfigTo() 保存配置.
    /// </summary>
    public class BaseConfigProvide : IConfigProvide
    {
        /// <summary>
        /// Created on first access to Default.
        /// </summary>
        private static BaseConfigProvide __Default;
        /// <summary>
        /// An empty value means no explicit name has been set, so ConfigName falls back to the
        /// runtime type name.
        /// </summary>
        private string m_ConfigName = "";

        /// <summary>
        ///     调用此函数可以加载配置, 它会被派生类重写同时在其中调用 LoadConfigFrom() 读取配置
        ///     该函数不一定要在主窗口启动时调用, 只要在需要时调用即可
        /// </summary>
        /// <returns></returns>
        public virtual bool LoadConfig()
        {
            return true;
        }

        /// <summary>
        ///     从文件中读取配图
        /// </summary>
        /// <returns></returns>
        public virtual Dictionary<string, object> LoadConfigFrom()
        {
            string strConfigName = this.ConfigName;
            // Returns null both when no entry exists under the name and when the stored value is
            // not a Dictionary<string, object>.
            if (ConfigSupport.Default.ContainsKey(strConfigName))
            {
                return ConfigSupport.Default[strConfigName] as Dictionary<string, object>;
            }

            return null;
        }

        /// <summary>
        ///     读取指定名称的配置
        /// </summary>
        /// <returns></returns>
        public virtual Dictionary<string, object> LoadConfigFrom(string strConfigName)
        {
            if (ConfigSupport.Default.ContainsKey(strConfigName))
            {
                return ConfigSupport.Default[strConfigName] as Dictionary<string, object>;
            }

            return null;
        }

        /// <summary>
        ///     调用在onClose事件中, 它会被派生类重写以调用 SaveConfig() 接口
        /// </summary>
        /// <returns></returns>
        public virtual bool SaveConfig()
        {
            return true;
        }

        /// <summary>
        ///     保存配置
        /// </summary>
        /// <returns></returns>
        public virtual bool SaveConfigTo(Dictionary<string, object> configs)
        {
            string strConfigName = this.ConfigName;
            // Replaces any earlier entry under the same name as a whole. Keys that were in the old
            // dictionary but are missing from configs are lost.
            ConfigSupport.Default[strConfigName] = configs;
            return true;
        }

        /// <summary>
        ///     保存配置
        /// </summary>
        /// <returns></returns>
        public virtual bool SaveConfigTo(string strConfigName, Dictionary<string, object> configs)
        {
            ConfigSupport.Default[strConfigName] = configs;
            return true;
        }

        /// <summary>
        ///     最后的有效性验证
        /// </summary>
        /// <returns></returns>
        public virtual bool ValidateConfig()
        {
            return true;
        }

        /// <summary>
        ///     修改或读取一个配置的名称，例如 "Main::MainForm::Main" 
        ///     该名称将会作为一个标识，从 ConfigSupport 配置文件中保存/读取对应的信息
        /// </summary>
        public virtual string ConfigName
        {
            get
            {
                // Uses the runtime type, so a derived class Ns.MainFormConfig gets the key
                // "Ns.MainFormConfig" without setting anything. Assigning an empty string brings
                // that default back on the next read.
                if (this.m_ConfigName.Length == 0)
                {
                    this.m_ConfigName = this.GetType().FullName;
                }
                return this.m_ConfigName;
            }
            set { this.m_ConfigName = value; }
        }

        #region 静态内容

        public static BaseConfigProvide Default
        {
            get
            {
                if (__Default == null)
                {
                    // This is a plain base instance, so its key is this class's own full type
                    // name.
                    __Default = new BaseConfigProvide();
                }

                return __Default;
            }
        }

        #endregion
    }
}
