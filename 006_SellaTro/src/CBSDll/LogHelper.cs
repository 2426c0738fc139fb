/*
 * Appends timestamped lines to daily log files and, for most exception logs, also reports the text
 * through BuriedPointBLL. Exception, levelled and test logs go to the user's temp folder, in files
 * named by prefix and date, while WriteLog writes under LogPath with LogFielPrefix. The debug,
 * info, warn and all-log writers call IsWriteLog first, which reads the LogLev registry value on
 * every call and compares its rank with the requested level. The writers open, write and close the
 * file for each message and swallow their own exceptions.
 */
using SellaTro.Entity;
using System;
using System.IO;

namespace SellaTro.CBSDll
{
    public class LogHelper
    {
        /// <summary>
        /// Empty means unset; the LogPath getter then fills it from the application base directory.
        /// </summary>
        private static string logPath = string.Empty;
        private static string cbsExceptionLog = "cbs7ExceptionFile-";
        private static string cbsTestLog = "cbs7TestLog-";
        private static string cbsDebugLog = "cbs7Log-";
        private static string logFielPrefix = string.Empty;

        /// <summary>
        /// Used as a plain string prefix, so a value set here needs its trailing separator. With
        /// LogPath C:\Logs, no prefix and file Net, the result is C:\LogsNet yyyyMMdd.Log.
        /// </summary>
        public static string LogPath
        {
            get
            {
                if (logPath == string.Empty)
                {
                    logPath = AppDomain.CurrentDomain.BaseDirectory;
                }
                return logPath;
            }
            set
            {
                logPath = value;
            }
        }

        public static string LogFielPrefix
        {
            get { return logFielPrefix; }
            set { logFielPrefix = value; }
        }

        public static void WriteLog(string logFile, string msg)
        {
            try
            {
                // The file name joins LogPath, LogFielPrefix, logFile, a space, the date and .Log;
                // prefix A- with file Net gives A-Net yyyyMMdd.Log.
                StreamWriter log = File.AppendText(LogPath + LogFielPrefix + logFile + " " + DateTime.Now.ToString("yyyyMMdd") + ".Log");
                // The timestamp runs straight into msg with no separator between them.
                log.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss: fff") + msg);
                log.Close();
            }
            catch
            { }
        }
        public static void WriteLog(LogFile logFile, string msg)
        {
            // The enum value's name, from ToString, becomes the file part of the name.
            WriteLog(logFile.ToString(), msg);
        }


        /// <summary>
        /// 写异常日志到：LocalLow
        /// </summary>
        /// <param name="msg">异常日志信息</param>
        public static void WriteExceptionLog(string fpExceptionStr)
        {
            try
            {
                // Null or empty text writes nothing and sends no buried point.
                if (!(string.IsNullOrEmpty(fpExceptionStr)))
                {
                    // Shares the daily cbs7ExceptionFile- file in the temp folder with the other
                    // exception writers.
                    StreamWriter log = File.AppendText(Path.Combine(Path.GetTempPath(), cbsExceptionLog +
                                                                     DateTime.Now.ToString("yyyyMMdd") + ".Log"));
                    log.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss: ") + fpExceptionStr);
                    log.Close();

                    // Runs only after the file write succeeded, because a failed write jumps to
                    // the catch. A failure in the report is swallowed too.
                    BuriedPointBLL.BuriedPoint(new BuriedInfo()
                    {
                        OBJCOD = "CBSExceptionLog",//对象编号
                        EVTCOD = "ERR",//事件编号
                        OBJTYP = "ERR",//对象类型
                        STATIM = DateTime.Now,//起始时间
                        ENDTIM = DateTime.Now,//结束时间
                        USRNBR = "",//条码
                        PRJCOD = "",//项目编号
                        OTHINF = fpExceptionStr
                    });
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 异常日志保存在本地不上传Server
        /// </summary>
        /// <param name="fpExceptionStr"></param>
        public static void WriteExceptionLogNoBuried(string fpExceptionStr)
        {
            try
            {
                // Same file and line format as WriteExceptionLog(string), without the
                // BuriedPointBLL report.
                if (!(string.IsNullOrEmpty(fpExceptionStr)))
                {
                    StreamWriter log = File.AppendText(Path.Combine(Path.GetTempPath(), cbsExceptionLog + DateTime.Now.ToString("yyyyMMdd") + ".Log"));
                    log.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss: ") + fpExceptionStr);
                    log.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 写异常日志到：LocalLow
        /// </summary>
        /// <param name="ex">C#异常对象</param>
        /// <param name="msg">异常信息</param>
        public static void WriteExceptionLog(Exception ex, string msg)
        {
            try
            {
                StreamWriter log = File.AppendText(Path.Combine(Path.GetTempPath(), cbsExceptionLog +
                                                                 DateTime.Now.ToString("yyyyMMdd") + ".Log"));
                // ex must be non-null. A null ex throws while this line is built, the throw is
                // swallowed, and nothing is written or reported.
                log.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss: ") + "\r\nExceptionDescripMsg:\r\n" + msg +
                              "\r\nMessage:\r\n" + ex.Message + "\r\nStackTrace:\r\n" + ex.StackTrace + "\r\nSource:\r\n" + ex.Source + "\r\n");
                log.Close();

                // Only ex.Message is reported; msg, the stack trace and the source stay in the
                // local file.
                BuriedPointBLL.BuriedPoint(new BuriedInfo()
                {
                    OBJCOD = "CBSExceptionLog",//对象编号
                    EVTCOD = "ERR",//事件编号
                    OBJTYP = "ERR",//对象类型
                    STATIM = DateTime.Now,//起始时间
                    ENDTIM = DateTime.Now,//结束时间
                    USRNBR = "",//条码
                    PRJCOD = "",//项目编号
                    OTHINF = ex.Message
                });
            }
            catch (Exception)
            {
            }
        }

        public static void WriteExceptionLog(Exception ex, string msg, string fpCurrentCallFun)
        {
            try
            {
                StreamWriter log = File.AppendText(Path.Combine(Path.GetTempPath(), cbsExceptionLog +
                                                                 DateTime.Now.ToString("yyyyMMdd") + ".Log"));
                // Same as the two-argument form, with fpCurrentCallFun added as its own section,
                // which appears in the file only.
                log.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss: ") + "\r\nExceptionDescripMsg:\r\n" + msg +
                              "\r\nCurrentCallFun:\r\n" + fpCurrentCallFun +
                              "\r\nMessage:\r\n" + ex.Message + "\r\nStackTrace:\r\n" + ex.StackTrace + "\r\nSource:\r\n" + ex.Source + "\r\n");
                log.Close();

                BuriedPointBLL.BuriedPoint(new BuriedInfo()
                {
                    OBJCOD = "CBSExceptionLog",//对象编号
                    EVTCOD = "ERR",//事件编号
                    OBJTYP = "ERR",//对象类型
                    STATIM = DateTime.Now,//起始时间
                    ENDTIM = DateTime.Now,//结束时间
                    USRNBR = "",//条码
                    PRJCOD = "",//项目编号
                    OTHINF = ex.Message
                });
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// 写DEBUG日志
        /// </summary>
        /// <param name="msg">日志信息</param>
        public static void WriteDEBUGLog(string msg)
        {
            // Goes through WriteDebugLogEX, so the Debug level gate and the cbs7Log- file apply.
            WriteDebugLogEX(msg);
        }

        /// <summary>
        /// 写DEBUG日志
        /// </summary>
        /// <param name="msg">日志信息</param>
        public static void WriteDEBUGLog(string msg, string fileName)
        {
        }


        /// <summary>
        /// 写DEBUG日志
        /// </summary>
        /// <param name="msg">日志信息</param>
        public static void WriteAllLog(string msg)
        {
            // Gated at the Debug level like WriteDebugLogEX, but tagged [AllLog] and written
            // without milliseconds.
            if (IsWriteLog(LogLev.Debug))
            {
                try
                {
                    StreamWriter log = File.AppendText(Path.Combine(Path.GetTempPath(), cbsDebugLog +
                                                                     DateTime.Now.ToString("yyyyMMdd") + ".Log"));
                    log.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss: ") + "[AllLog]" + msg);
                    log.Close();
                }
                catch
                { }
            }
        }

        /// <summary>
        /// 写DEBUG日志
        /// </summary>
        /// <param name="msg">日志信息</param>
        public static void WriteDebugLogEX(string msg)
        {
            // The registry is read on each call, so a change of level takes effect without a
            // restart.
            if (IsWriteLog(LogLev.Debug))
            {
                try
                {
                    StreamWriter log = File.AppendText(Path.Combine(Path.GetTempPath(), cbsDebugLog +
                                                                     DateTime.Now.ToString("yyyyMMdd") + ".Log"));
                    log.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff ") + "[DebugLog]" + msg);
                    log.Close();
                }
                catch (Exception)
                {
                    ;
                }
            }
        }

        /// <summary>
        /// 写Info日志
        /// </summary>
        /// <param name="msg">日志信息</param>
        public static void WriteInfoLog(string msg)
        {
            if (IsWriteLog(LogLev.Info))
            {
                try
                {
                    // Info, debug, warn and all-log lines share one daily cbs7Log- file and are
                    // told apart by their bracketed tags.
                    StreamWriter log = File.AppendText(Path.Combine(Path.GetTempPath(), cbsDebugLog + DateTime.Now.ToString("yyyyMMdd") + ".Log"));
                    log.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss: fff") + "[InfoLog]" + msg);
                    log.Close();
                }
                catch
                { }
            }
        }

        /// <summary>
        /// 写Warn日志
        /// </summary>
        /// <param name="msg">日志信息</param>
        public static void WriteWarnLog(string msg)
        {
            if (IsWriteLog(LogLev.Warn))
            {
                try
                {
                    StreamWriter log = File.AppendText(Path.Combine(Path.GetTempPath(), cbsDebugLog +
                                                                     DateTime.Now.ToString("yyyyMMdd") + ".Log"));
                    log.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss: ") + "[WarnLog]" + msg);
                    log.Close();
                }
                catch { }
            }
        }

        public static void WriteTestLog(string msg)
        {
            try
            {
                // Has no level gate and writes to its own daily cbs7TestLog- file.
                System.IO.StreamWriter log = System.IO.File.AppendText(System.IO.Path.Combine(System.IO.Path.GetTempPath(), cbsTestLog +
                                                                        DateTime.Now.ToString("yyyyMMdd") + ".Log"));
                log.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss: ") + "[TestLog]" + msg);
                log.Close();
            }
            catch
            {

            }
        }

        /// <summary>
        /// 从注册表中获取日志等级
        /// </summary>
        /// <returns></returns>
        public static string GetLogLevelFromRegistry()
        {
            string tLogLevel = "";
            try
            {
                // The key is opened read-only. A missing key or value, or a failed open (through
                // the catch), gives "", which turns every levelled log off.
                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application", false);
                object tLogLevelObj = regKey?.GetValue("LogLev");
                if (tLogLevelObj != null)
                {
                    // Trimmed and lowercased, so values such as " Debug " and "DEBUG" both match
                    // the lowercase cases in GetLevInt.
                    tLogLevel = tLogLevelObj.ToString().Trim().ToLower();
                }
                return tLogLevel;
            }
            catch (Exception) { return tLogLevel; }
        }

        /// <summary>
        /// 判断是否需要写日志
        /// </summary>
        /// <param name="lev">写日志等级</param>
        /// <returns></returns>
        public static bool IsWriteLog(LogLev lev)
        {
            // Example: a registry value of Info becomes info, rank 3, and passes for any lev whose
            // integer value is 3 or less.
            return GetLevInt(GetLogLevelFromRegistry()) >= (int)lev;
        }

        public static int GetLevInt(string logLev)
        {
            // Unknown text, such as error, ranks 0 just like an empty value.
            if (string.IsNullOrEmpty(logLev))
                return 0;
            switch (logLev)
            {
                case "all": return 5;
                case "debug": return 4;
                case "info": return 3;
                case "warn": return 2;
                default: return 0;
            }
        }

    }

}
