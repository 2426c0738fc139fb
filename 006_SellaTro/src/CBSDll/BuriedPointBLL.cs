/*
 * Builds tracking records and passes them to WorkEventTracking.addData. Static properties hold
 * session, user, project and machine details that callers set beforehand. SetSystemInfoBuried
 * turns four of those machine details into records. Each record then goes through BuriedPoint,
 * which adds a session key and elapsed time, cleans the free text, and sends it unless the user
 * type is "A". Errors are logged, not thrown.
 */
using SellaTro.Entity;
using System;
using System.Linq.Expressions;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 埋点数据
    /// </summary>
    public class BuriedPointBLL
    {
        /// <summary>
        /// Each property only reads and writes the private field below; strProjectNum1 maps to
        /// strprojectnum.
        /// </summary>
        public static DateTime ShowLoginStartTime { get => showloginstarttime; set => showloginstarttime = value; }
        public static String BuriedSesion { get => buriedsesion; set => buriedsesion = value; }
        public static String strLastSesionID { get => strlastsesionid; set => strlastsesionid = value; }
        public static String OSversion { get => osversion; set => osversion = value; }
        public static String OSbit { get => osbit; set => osbit = value; }
        public static String SysPageSize { get => syspagesize; set => syspagesize = value; }
        public static String IEversion { get => ieversion; set => ieversion = value; }
        public static String strUserNum { get => strusernum; set => strusernum = value; }
        public static String strProjectNum1 { get => strprojectnum; set => strprojectnum = value; }
        public static String ScreenSize { get => screensize; set => screensize = value; }
        public static string UserType { get => usertype; set => usertype = value; }

        /// <summary>
        /// The strings start empty, so the records and the session key work before any setter runs.
        /// If UserType is set to null, the check in BuriedPoint throws, and the catch logs it.
        /// </summary>
        private static DateTime showloginstarttime = new DateTime();
        private static String buriedsesion = "";
        private static String strlastsesionid = "";
        private static String osversion = "";
        private static String osbit = "";
        private static String syspagesize = "";
        private static String ieversion = "";

        /// <summary>
        /// 用户编号
        /// </summary>
        private static String strusernum = "";

        /// <summary>
        /// 项目(操盘线编号)
        /// </summary>
        private static String strprojectnum = "";

        /// <summary>
        /// 屏幕分辨率
        /// </summary>
        private static String screensize = "";

        /// <summary>
        /// 用户类型（U代表普通用户 A代表超级用户）
        /// </summary>
        private static String usertype = "";

        //操作系统信息
        public static void SetSystemInfoBuried()
        {
            //屏幕分辨率
            BuriedInfo buried1 = new BuriedInfo();
            // All four records share event RUN and type SYS, and their start and end times are
            // both taken at once, so the computed elapsed time is about 0.
            buried1.OBJCOD = "CBS-SystemInfo-ScreenSize"; //对象编码
            buried1.EVTCOD = "RUN";
            buried1.OBJTYP = "SYS";//对象类型
            buried1.STATIM = DateTime.Now;
            buried1.ENDTIM = DateTime.Now;
            buried1.USRNBR = strusernum;
            buried1.PRJCOD = strprojectnum;
            buried1.OTHINF = "";
            buried1.KEYVA1 = screensize;
            BuriedPoint(buried1);
            //操作系统版本
            BuriedInfo buried2 = new BuriedInfo();
            buried2.OBJCOD = "CBS-SystemInfo-OSversion"; //对象编码
            buried2.EVTCOD = "RUN";
            buried2.OBJTYP = "SYS";//对象类型
            buried2.STATIM = DateTime.Now;
            buried2.ENDTIM = DateTime.Now;
            buried2.USRNBR = strusernum;
            buried2.PRJCOD = strprojectnum;
            buried2.OTHINF = "";
            // OS version and bitness are joined by one space into a single value.
            buried2.KEYVA1 = osversion+" "+osbit;
            BuriedPoint(buried2);
            //系统页面缩放
            BuriedInfo buried3 = new BuriedInfo();
            buried3.OBJCOD = "CBS-SystemInfo-SysPageSize"; //对象编码
            buried3.EVTCOD = "RUN";
            buried3.OBJTYP = "SYS";//对象类型
            buried3.STATIM = DateTime.Now;
            buried3.ENDTIM = DateTime.Now;
            buried3.USRNBR = strusernum;
            buried3.PRJCOD = strprojectnum;
            buried3.OTHINF = "";
            buried3.KEYVA1 = syspagesize;
            BuriedPoint(buried3);
            //IE版本
            BuriedInfo buried4 = new BuriedInfo();
            buried4.OBJCOD = "CBS-SystemInfo-IEversion"; //对象编码
            buried4.EVTCOD = "RUN";
            buried4.OBJTYP = "SYS";//对象类型
            buried4.STATIM = DateTime.Now;
            buried4.ENDTIM = DateTime.Now;
            buried4.USRNBR = strusernum;
            buried4.PRJCOD = strprojectnum;
            buried4.OTHINF = "";
            buried4.KEYVA1 = ieversion;
            BuriedPoint(buried4);

        }
        public static void BuriedPoint(BuriedInfo buriedinfo)
        {
            try
            {
                // For user type "A" nothing is sent, and the last session id is left unchanged.
                if(usertype.Equals("A")) { return ; }
                // With project P1 and session S9 the key is "C-P1-S9". It is stored on the record
                // and kept as the last session id.
                String strUserLogSes = "C-" + buriedinfo.PRJCOD + "-" + buriedsesion;
                buriedinfo.USRSES = strUserLogSes;

                strlastsesionid = strUserLogSes;
                //时间差
                String strtimespan = "0";
                strtimespan = CalTimeSpan(buriedinfo.STATIM, buriedinfo.ENDTIM);
                buriedinfo.ESPTIM = strtimespan;
                if (!string.IsNullOrEmpty(buriedinfo.OTHINF))
                {
                    // Line breaks are dropped, ";" becomes "[fh]", "=" becomes "[dh]" and
                    // backslashes become "|". This is done before the length check, so the length
                    // measured is that of the cleaned text.
                    buriedinfo.OTHINF = buriedinfo.OTHINF.Replace("\r\n", "");
                    buriedinfo.OTHINF = buriedinfo.OTHINF.Replace(";", "[fh]");
                    buriedinfo.OTHINF = buriedinfo.OTHINF.Replace("=", "[dh]");
                    buriedinfo.OTHINF = buriedinfo.OTHINF.Replace("\\", "|");
                    //截取前512
                    int intByteCount = 0;
                    // The text is trimmed and cut to the count that getStringLength reports only
                    // when the measured length is over 512; shorter text is left untrimmed.
                    if (StringLengthCal.getStringLength(buriedinfo.OTHINF.Trim(), 512, out intByteCount) > 512)
                    {
                        buriedinfo.OTHINF = buriedinfo.OTHINF.Trim().Substring(0, intByteCount);
                    }
                }
                WorkEventTracking.addData(buriedinfo);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLogNoBuried("BuriedPoint:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// A start of 10:00:00.000 and an end of 10:00:01.250 give "1250". The int cast drops
        /// fractional milliseconds, and the result is negative when the end comes before the start.
        /// </summary>
        private static String CalTimeSpan(DateTime STATIM, DateTime ENDTIM)
        {
            String strTimespan = "0";

            TimeSpan timeSpan = ENDTIM - STATIM;
            strTimespan = ((int)timeSpan.TotalMilliseconds).ToString();

            return strTimespan;
        }
    }
}
