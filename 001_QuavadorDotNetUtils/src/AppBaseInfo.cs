/*
 * Resolves the folders this library works in. Some are derived from where this assembly sits on
 * disk: its own folder, that folder's parent, and resource folders under the parent. Others are
 * the current AppDomain base directory and the per-user roaming and local application data
 * folders. Every property computes its value again on each read.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Drawing;

namespace QUAVADOR.DotNetUtils
{
    /// <summary>
    /// 应用程序基本信息
    /// </summary>
    public class AppBaseInfo
    {
        /// <summary>
        /// 应用程序图标
        /// </summary>
        public static Icon AppIcon { get; }

        /// <summary>
        /// 获取应用程序运行路径
        /// </summary>
        public static string AppRunPath
        {
            // Parent of the assembly's folder: if the DLL lives in C:\App\bin, the result is
            // C:\App.
            get { return Directory.GetParent(DllRunPath).ToString(); }
        }

        /// <summary>
        /// 获取族模板文件夹路径
        /// </summary>
        public static string FamilyPath
        {
            // Both resource folders hang off AppRunPath, the parent folder, rather than
            // DllRunPath. The backslash-joined suffix is appended as a single Path.Combine
            // segment.
            get { return Path.Combine(AppBaseInfo.AppRunPath, @"MBIResource\Family"); }
        }

        /// <summary>
        /// 获取图片文件路径
        /// </summary>
        public static string ImagePath
        {
            get { return Path.Combine(AppBaseInfo.AppRunPath, @"MBIResource\Image"); }
        }

        public static string RevitPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// 应用程序临时文件地址
        /// </summary>
        public static string AppTempFilePath
        {
            // This is the local (non-roaming) per-user folder; SystemAppDataPath below returns the
            // roaming one.
            get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData); } 
        }

        /// <summary>
        /// 获取程序集所在路径
        /// </summary>
        public static string DllRunPath
        {
            get { return Path.GetDirectoryName(typeof(AppBaseInfo).Assembly.Location); }
        }

        /// <summary>
        /// 获取系统应用程序数据目录
        /// </summary>
        public static string SystemAppDataPath
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); }
        }
    }
}
