/*
 * Appends timestamped lines to daily log files, one kind under a configurable folder and prefix
 * and one for exceptions in the user's temp folder. Each write opens, appends and closes its file,
 * and errors while writing are swallowed.
 */
using System;
using System.IO;
using System.Windows;
using SellaTro.CBSDll;

namespace TalteLix.BuClass
{
    /// <summary>
    /// 写日志文件
    /// </summary>
    public class LogHelper
    {
        /// <summary>
        /// 写入日志文件
        /// </summary>
        /// <param name="logFile">保存日志文件的名称</param>
        /// <param name="msg">错误日志内容</param>
        public static void WriteLog(string logFile, string msg)
        {
            try
            {
                // The name is LogPath + LogFielPrefix + logFile + a space + yyyyMMdd + .Log, so a
                // new file starts each day; LogPath is concatenated directly and needs a trailing
                // separator.
                StreamWriter sw = System.IO.File.AppendText(LogPath + LogFielPrefix + logFile + " " + DateTime.Now.ToString("yyyyMMdd") + ".Log");
                sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss: ") + msg);
                sw.Close();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Empty means not yet set; the getter then falls back to the program's base folder.
        /// </summary>
        private static string logPath = string.Empty;
        /// <summary>
        /// 日志文件的根路径
        /// </summary>
        public static string LogPath
        {
            get
            {
                // Assigning an empty string brings back the default on the next read.
                if (logPath == string.Empty)
                {
                    logPath = AppDomain.CurrentDomain.BaseDirectory;
                }
                return logPath;
            }
            set{logPath =value;}
        }

        private static string logFielPrefix = string.Empty;
        /// <summary>
        /// 日志文件的前缀
        /// </summary>
        public static string LogFielPrefix
        {
            get
            {
                return logFielPrefix;
            }
            set
            {
                logFielPrefix = value;
            }
        }

        /// <summary>
        /// 保存异常的 消息 堆栈  再异常日志
        /// </summary>
        /// <param name="fpExceptionStr"></param>
        public static void WriteExceptionLog(String fpExceptionStr)
        {
            try
            {
                // Null or empty text writes nothing.
                if (!String.IsNullOrEmpty(fpExceptionStr))
                {
                    // Written to the temp folder, independent of LogPath and the prefix, one file
                    // per day.
                    var exceptionFile = Path.Combine(Path.GetTempPath(), "TalteLixExceptionFile-" + DateTime.Now.ToString("yyyyMMdd") + ".Log");
                    using (var sw = System.IO.File.AppendText(exceptionFile))
                    {
                        sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss: ") + fpExceptionStr);
                    }
                }
            }
            catch (Exception e)
            {
            }        
        }
        /// <summary>
        /// Uses the ToString text of logFile as the file-name part.
        /// </summary>
        public static void WriteLog(LogFile logFile, string msg)
        {
            LogHelper.WriteLog(logFile.ToString(), msg);
        }



    }
}
