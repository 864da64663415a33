/*
 * Appends error entries, each a time stamp, the message and the exception's full text, to a
 * per-day file in a Log folder under the application directory.
 */
using System;
using System.IO;

namespace Common.Extends
{
    /// <summary>
    /// 日志帮助类
    /// </summary>
    public static class LogHelper
    {
        private static readonly object LogLock = new object();

        /// <summary>
        /// 追加错误日志到程序目录下当天的日志文件
        /// </summary>
        public static void Error(Exception ex, string message)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            // The lock keeps concurrent writers in this process from interleaving entries.
            lock (LogLock)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                    "[" + DateTime.Now.ToString("HH:mm:ss") + "] " + message + Environment.NewLine + ex + Environment.NewLine);
            }
        }
    }
}
