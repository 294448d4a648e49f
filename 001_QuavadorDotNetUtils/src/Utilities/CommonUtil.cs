using System;
using System.IO;

namespace QUAVADOR.DotNetUtils.Utilities
{
    public static class CommonUtil
    {
        /// <summary>
        /// 类型数据的默认文件路径：应用程序临时目录\程序集名\类型名+扩展名
        /// </summary>
        public static string GetPath(Type type, string ext)
        {
            return Path.Combine(AppBaseInfo.AppTempFilePath, type.Assembly.GetName().Name, type.Name + ext);
        }

        /// <summary>
        /// 路径为空、空白或文件不存在
        /// </summary>
        public static bool InvalidFilePath(string path)
        {
            return string.IsNullOrWhiteSpace(path) || !File.Exists(path);
        }
    }
}
