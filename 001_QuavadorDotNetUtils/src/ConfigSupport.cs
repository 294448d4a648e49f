/*
 * Provides one shared ConfigSupport, a ConfigFile in binary format stored under a fixed file name
 * in AppBaseInfo.AppTempFilePath and created on first access to Default.
 */
using System.IO;

namespace QUAVADOR.DotNetUtils
{
    using Configration;

    public class ConfigSupport : ConfigFile
    {
        private static ConfigSupport _Default;

        protected ConfigSupport(string strConfigFileName)
            : base(ConfigFileFormats.Binary, strConfigFileName)
        {
        }

        private static string ConfigFileName { get { return System.IO.Path.Combine(AppBaseInfo.AppTempFilePath, "ZENTANORRevitConfig.dll"); } }

        public static ConfigSupport Default
        {
            get
            {
                // Created lazily on the first read; later reads return the same instance.
                if (_Default == null)
                {
                    _Default = new ConfigSupport(ConfigFileName);
                }
                return _Default;
            }
        }
    }
}
