/*
 * Logging contract with three write styles: Write returns success, WriterAsyn returns nothing, and
 * WriterDelay takes an optional delay. Each style has a form that writes to LogFileName and a form
 * that names another file; LastError and MaxFileSize expose the last failure and the size limit.
 */
using System;

namespace QUAVADOR.DotNetUtils
{
    public interface ISystemLogger : IDisposable
    {
        bool Write(String message);

        bool Write(String logFileName, String message);

        void WriterAsyn(String message);

        void WriterAsyn(String logFileName, String message);

        void WriterDelay(string message);

        void WriterDelay(string message, int delay);

        void WriterDelay(string logFileName, string message);

        void WriterDelay(string logFileName, string message, int delay);

        /// <summary>
        /// 最后一次的错误信息
        /// </summary>
        Exception LastError { get; }

        /// <summary>
        /// 写入文件
        /// </summary>
        String LogFileName { get; }

        /// <summary>
        /// 日志文件的最大值
        /// </summary>
        Int64 MaxFileSize { get; }
    }
}
