using System;

namespace QUAVADOR.DotNetUtils
{
    /// <summary>
    /// 写日志的委托
    /// </summary>
    /// <param name="logFileName">日志文件</param>
    /// <param name="message">日志信息</param>
    public delegate void WriteHandler(String logFileName,String message);
}
