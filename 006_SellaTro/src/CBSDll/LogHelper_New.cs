using SellaTro;

namespace SellaTro.CBSDll
{
    public enum LogFile
    {
        Trace = 0,     // trace log file
        Warning = 1,   // warning log file
        Error = 2,      // error log file
        Test = 3,         // test Log file
        SQL = 4,         // SQL Log 
    }

    /// <summary>
    /// A larger value enables more levels, from Warn (2) up to All (5).
    /// </summary>
    public enum LogLev
    {
        All = 5,         //支持所有级别
        Debug = 4,       //支持Debug、Info、Warn、Erro级别
        Info = 3,        //支持Info、Warn、Erro级别
        Warn = 2,        //支持Warn、Erro级别
    }
}
