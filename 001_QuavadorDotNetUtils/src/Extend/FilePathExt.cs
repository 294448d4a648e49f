using System.IO;
using System.Text.RegularExpressions;

namespace QUAVADOR.DotNetUtils.Extend
{
    /// <summary>
    /// Extension helpers for file names: pattern checks, swapping the extension, and copying
    /// folders.
    /// </summary>
    public static class FilePathExt
    {
        /// <summary>
        /// 判断一个文件名是否为定位文件
        /// </summary>
        /// <param name="name">全路径文件名 带后缀</param>
        /// <returns></returns>
        public static bool Is000File(this string name)
        {
            // Matches a dot, four digits and another dot anywhere in the path, for example
            // "plan.0001.rvt".
            Regex regex = new Regex(@"\.\d{4}\.");
            return regex.IsMatch(name);
        }

        /// <summary>
        /// 判断一个文件名是否为定位文件
        /// </summary>
        /// <param name="name">全路径文件名 带后缀</param>
        /// <returns></returns>
        public static bool Is000File(this string name, string referName)
        {
            // referName is escaped before it is placed in the pattern, so regex characters in it,
            // such as a dot, match literally; the match is not anchored, so referName may sit anywhere
            // in the name.
            Regex regex = new Regex($@"{Regex.Escape(referName)}" + @"\.\d{4}\.rvt");
            return regex.IsMatch(name);
        }

        /// <summary>
        /// 获得文件道昂名-带路径
        /// </summary>
        /// <param name="path">原文件路径</param>
        /// <param name="suffix">被修改的文件后缀</param>
        /// <returns></returns>
        public static string GetAppointSuffixPath(this string path, string suffix)
        {
            // If the file does not exist, only the bare new name comes back, with no folder, for
            // example "a.txt" with ".bak" gives "a.bak".
            if (!File.Exists(path)) return Path.GetFileNameWithoutExtension(path) + suffix;

            //文件所在的目录
            var fileInfo = new FileInfo(path);
            var folder = fileInfo.DirectoryName;

            var fileName = Path.GetFileNameWithoutExtension(path) + suffix;
            if (folder != null)
            {
                return Path.Combine(folder, fileName);
            }

            // Only reached when the file has no parent directory name.
            return null;
        }

        /// <summary>
        /// 获得文件名
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetFileName(this string path)
        {
            return Path.GetFileNameWithoutExtension(path);
        }

        /// <summary>
        /// 文件夹的复制
        /// </summary>
        /// <param name="fromDir">源文件夹路径</param>
        /// <param name="toDir">目标文件夹路径</param>
        public static void CopyDir(string fromDir, string toDir)
        {
            if (!Directory.Exists(fromDir))
                return;

            if (!Directory.Exists(toDir))
            {
                Directory.CreateDirectory(toDir);
            }

            var files = Directory.GetFiles(fromDir);

            foreach (var formFileName in files)
            {
                var fileName = Path.GetFileName(formFileName);
                var toFileName = Path.Combine(toDir, fileName);
                // File.Copy without overwrite throws if the target file already exists, so copying
                // into a populated folder fails part-way.
                File.Copy(formFileName, toFileName);
            }

            var fromDirs = Directory.GetDirectories(fromDir);

            foreach (var fromDirName in fromDirs)
            {
                var dirName = Path.GetFileName(fromDirName);
                var toDirName = Path.Combine(toDir, dirName);
                // Recurses into each subfolder and recreates it under the same name beneath toDir.
                CopyDir(fromDirName, toDirName);
            }
        }
    }
}
