/*
 * Appends timestamped lines to text log files, by default under the roaming application data
 * folder, and moves to numbered sibling files once a file passes 6 MB. Write does all file work
 * under a lock and stores any exception in LastError instead of throwing. WriterAsyn runs Write
 * through a delegate's BeginInvoke. The WriterDelay overloads schedule Write through
 * ThreadTimeoutCallback objects registered with ObjectManager.Default. Delayed messages without a
 * file name pass through a queue guarded by its own lock. Default is a shared instance created on
 * first use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using QUAVADOR.DotNetUtils.Component;

namespace QUAVADOR.DotNetUtils
{
    /// <summary>
    /// 系统操作日志对象
    /// </summary>
    public class SystemLogger: ISystemLogger,IDisposable
    {
        /// <summary>
        /// Backing field for Default, created on its first read.
        /// </summary>
        private static SystemLogger __Default = null;

        /// <summary>
        /// Holds messages from WriterDelay(message, delay) until the timers those calls schedule
        /// dequeue them, oldest first.
        /// </summary>
        private Queue<string> __DelayQueue = null;
        /// <summary>
        /// Cleared at the start of each Write and set when it fails, so it reflects only the most
        /// recent Write on this instance.
        /// </summary>
        private Exception __LastError = null;
        /// <summary>
        /// 写操作同步对象
        /// </summary>
        public readonly object SyncWriteObject = new object();

        /// <summary>
        /// 延时时间同步写操作同步对象
        /// </summary>
        private readonly object SyncSequenceWriteObject = new object();

        public virtual void Dispose()       
        {
        }

        public bool Write(string message)
        {
            return Write(null, message);
        }

        /// <summary>
        /// 写入指定日志
        /// </summary>
        /// <param name="logFileName"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public virtual bool Write(string logFileName, string message)
        {
            bool result = false;
            // Serialises every Write on this instance, including async and delayed ones, so the
            // size check and the append happen together.
            lock (SyncWriteObject)
            {
                try
                {
                    __LastError = null;
                    string fileName = logFileName;
                    // A null or empty name falls back to LogFileName.
                    if (logFileName == null || logFileName.Length <= 0)
                    {
                        fileName = LogFileName;
                    }

                    string folder = Path.GetDirectoryName(fileName);
                    if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }

                    // When app.log exceeds MaxFileSize, output goes to the first of app_0.log,
                    // app_1.log and so on that is missing or still under the limit. With app.log
                    // at 7 MB, app_0.log at 6.5 MB and app_1.log absent, the line goes to
                    // app_1.log. The base file is never renamed or truncated.
                    if (File.Exists(fileName) && new FileInfo(fileName).Length > MaxFileSize)
                    {
                        string nameWithoutExt = Path.GetFileNameWithoutExtension(fileName);
                        string ext = Path.GetExtension(fileName);
                        for (int i = 0; true; ++i)
                        {
                            string newFileName = Path.Combine(folder, nameWithoutExt + "_" + i + ext);
                            if (!File.Exists(newFileName))
                            {
                                fileName = newFileName;
                                break;
                            }
                            else if (new FileInfo(newFileName).Length < MaxFileSize)
                            {
                                fileName = newFileName;
                                break;
                            }
                        }
                    }



                    // FileShare.None means a file held open elsewhere makes File.Open throw; the
                    // catch records the exception and returns false. Encoding.Default is the
                    // system's default code page.
                    using (StreamWriter writer = new StreamWriter(File.Open(fileName, FileMode.Append, FileAccess.Write, FileShare.None), System.Text.Encoding.Default))//解决： 不能从entry 数组 [0] 输出 字符。请求的转换效果不可用。 参数名: entry
                    {
                        // Each line is a timestamp with milliseconds, a full-width colon, then the
                        // message.
                        writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff") + "：" + message);
                    }




                    result = true;
                }
                catch (Exception ex)
                {
                    __LastError = ex;
                    result = false;
                }
            }

            return result;
        }

        public void WriterAsyn(string message)
        {
            WriterAsyn(null, message);
        }

        /// <summary>
        /// 异步写入指定的日志文件
        /// </summary>
        /// <param name="logFileName"></param>
        /// <param name="message"></param>
        public void WriterAsyn(string logFileName, string message)
        {
            // BeginInvoke runs Write on a pool thread, and the callback calls EndInvoke to
            // complete the call. Write's bool result is discarded, so failures show only in
            // LastError.
            WriteHandler handler = (fileName, content) => Write(fileName, content);

            AsyncCallback callack = ar => ((WriteHandler)ar.AsyncState).EndInvoke(ar);

            handler.BeginInvoke(logFileName, message, callack, handler);
        }

        /// <summary>
        /// 延时写入
        /// </summary>
        /// <param name="message"></param>
        public void WriterDelay(string message)
        {
            this.WriterDelay(message, 2000);
        }

        /// <summary>
        /// 延时写入
        /// </summary>
        /// <param name="message"></param>
        /// <param name="delay"></param>
        public void WriterDelay(string message, int delay)
        {
            lock (this.SyncSequenceWriteObject)
            {
                // The timer for this call dequeues whichever message is at the head of the queue,
                // not necessarily this one. Messages are therefore written in enqueue order as the
                // timers fire, and the values array goes unused.
                DelayQueue.Enqueue(message);
            }

            ThreadTimeoutCallback timeout = new ThreadTimeoutCallback(
                new TimeoutCallbackHandler(values =>
                {
                    lock (this.SyncSequenceWriteObject)
                    {
                        string m = null;
                        if (DelayQueue.Count > 0)
                        {
                            m = DelayQueue.Dequeue();
                        }
                        if (m != null)
                        {
                            // Writes to the default log file, since this path carries no file
                            // name.
                            Write(m);
                        }
                    }
                }),
                delay,
                new object[] { message }
                );
            
            ObjectManager.Default.Add(timeout);
        }

        /// <summary>
        /// 延时异步写入到指定文件
        /// </summary>
        /// <param name="logFileName"></param>
        /// <param name="message"></param>
        public void WriterDelay(string logFileName, string message)
        {
            this.WriterDelay(logFileName, message, 2000);
        }

        /// <summary>
        /// 延时异步写入到指定文件
        /// </summary>
        /// <param name="logFileName"></param>
        /// <param name="message"></param>
        /// <param name="delay"></param>
        public void WriterDelay(string logFileName, string message, int delay)
        {
            // File name and message travel in the values array rather than the queue. The delay is
            // at least 1000 ms, so 200 becomes 1000.
            ThreadTimeoutCallback timeout = new ThreadTimeoutCallback(
                new TimeoutCallbackHandler(values =>
                {
                    string fileName = values[0] as string;
                    string content = values[1].ToString();
                    Write(fileName, content);
                }),
                Math.Max(1000, delay),
                new object[] { logFileName, message }
                );

            ObjectManager.Default.Add(timeout);
        }


        /// <summary>
        /// 默认对象
        /// </summary>
        public static SystemLogger Default
        {
            get
            {
                if (__Default == null)
                {
                    __Default = new SystemLogger();
                }
                return __Default;
            }
        }

        /// <summary>
        /// 延时时间写入队列对象
        /// </summary>
        protected Queue<string> DelayQueue
        {
            get
            {
                if (__DelayQueue == null)
                {
                    __DelayQueue = new Queue<string>();
                }
                return __DelayQueue;
            }
        }

        /// <summary>
        /// 获取上次操作发生的异常
        /// </summary>
        public Exception LastError
        {
            get { return __LastError; }
        }

        /// <summary>
        /// 获取日志文件名
        /// </summary>
        public virtual string LogFileName
        {
            get
            {
                // Each read creates the log folder if it is missing, before returning the file
                // path inside it.
                string path = Path.Combine(AppBaseInfo.SystemAppDataPath, "TALDALINLogs");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                    
                return Path.Combine(path, "TALDALIN_NORMALLOG.txt");
            }
        }

        /// <summary>
        /// 获取允许最大的文件大小
        /// </summary>
        public long MaxFileSize
        {
            // 6 MiB is 6,291,456 bytes. The size is checked before appending, so a file ends
            // slightly over the limit by its last line.
            get { return 1024 * 1024 * 6L; }
        }
    }
}
