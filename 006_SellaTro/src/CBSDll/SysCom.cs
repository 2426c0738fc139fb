using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 客户端公共方法及共享状态
    /// </summary>
    public static partial class SysCom
    {
        #region 常量

        /// <summary>
        /// 内部Chrome浏览器对象名称(m_lstCwbInternal中按此名称查找)
        /// </summary>
        public const string CHROME_OBJ_NAME = "cwbInternal";

        /// <summary>
        /// 内部Chrome页面的TabItem.Tag前缀
        /// </summary>
        public const string INTERNAL_CHROME_WEB_PAGE = "InternalChromeWebPage";

        public const string CURRENT_BROWSER_IE = "IE";
        public const string CURRENT_BROWSER_CHROME = "Chrome";

        /// <summary>
        /// 英文语言代码(与LanguageStr、SkinBll中的代码页一致)
        /// </summary>
        public const int LANG_CODE_EN = 437;

        /// <summary>
        /// C9四级菜单的打开方式
        /// </summary>
        public const string MENU_TYPE_C9_FOURTH_LEVEL = "C9Fourth";

        /// <summary>
        /// 消息页面的菜单编号
        /// </summary>
        public const string MNUMNUSUB_C7_MSG = "C7MSG";
        public const string MNUMNUSUB_C9_MSG = "C9MSG";

        /// <summary>
        /// 客户端注册表主键
        /// </summary>
        private const string APP_REG_KEY = @"SOFTWARE\BELBERIA\SellaTro\Application";

        #endregion

        #region 共享状态

        public static bool m_bRun = false;
        public static bool m_bIsConnected = false;
        public static bool m_bIsWaittingSignAck = false;
        public static bool m_bChangeEnv = false;
        public static bool m_bCustomHomeBackground = false;
        public static bool m_bGetC9Tkn = false;
        public static bool m_bNoticeHasMigrated = false;
        /// <summary>
        /// 0: C7升级包, 1: C9安装包
        /// </summary>
        public static int m_iInstallType = 0;
        public static int m_languageCode = 0;
        public static string m_sC9Tkn = string.Empty;
        public static string m_sC9WebUrl = string.Empty;
        public static string m_sC9UpdateText = string.Empty;
        public static string m_sC9FourthMenuParam = string.Empty;
        public static string m_sSyMsgParam = string.Empty;
        public static string m_sHasMigrated = string.Empty;
        public static string m_sHideFirstMenuList = string.Empty;
        public static string m_sUnreadMsgNumC7 = "0";
        public static string m_sUnreadMsgNumC9 = "0";
        public static string strServerUrl = string.Empty;
        public static object vs = null;

        #endregion

        #region Win32

        [DllImport("kernel32.dll")]
        private static extern bool SetProcessWorkingSetSize(IntPtr process, int minSize, int maxSize);

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        private static extern bool SetProcessDPIAware();

        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x00010000;
        private const int WS_MINIMIZEBOX = 0x00020000;

        /// <summary>
        /// 释放内存: 回收后把工作集交还系统
        /// </summary>
        public static void SetProcessWorkingSetSize()
        {
            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLogNoBuried("SetProcessWorkingSetSize:" + ex.Message);
            }
        }

        /// <summary>
        /// 给窗口加上最小化、最大化按钮样式
        /// </summary>
        public static void addMinMax(IntPtr fp_hWnd)
        {
            int style = GetWindowLong(fp_hWnd, GWL_STYLE);
            SetWindowLong(fp_hWnd, GWL_STYLE, style | WS_MINIMIZEBOX | WS_MAXIMIZEBOX);
        }

        /// <summary>
        /// 设置DPI缩放为1: 进程自行处理DPI, 系统不再拉伸窗口
        /// </summary>
        public static void SetAlignment()
        {
            try
            {
                SetProcessDPIAware();
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLogNoBuried("SetAlignment:" + ex.Message);
            }
        }

        /// <summary>
        /// 强制退出
        /// </summary>
        public static void ForceQuit()
        {
            Process.GetCurrentProcess().Kill();
        }

        #endregion

        #region 时间、随机数

        private static readonly DateTime m_dtUnixStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 当前时间戳(毫秒)
        /// </summary>
        public static long Time()
        {
            return (long)(DateTime.UtcNow - m_dtUnixStart).TotalMilliseconds;
        }

        private static readonly Random m_random = new Random();

        /// <summary>
        /// 生成指定位数的随机数字串
        /// </summary>
        public static string GenerateRandomNumber(int fp_length)
        {
            StringBuilder sb = new StringBuilder(fp_length);
            lock (m_random)
            {
                for (int i = 0; i < fp_length; i++)
                {
                    sb.Append(m_random.Next(0, 10));
                }
            }
            return sb.ToString();
        }

        #endregion

        #region IE版本、客户端版本

        /// <summary>
        /// 读取IE版本(注册表Internet Explorer\Version, IE9以上主版本号大于8); 读不到时为0.0
        /// </summary>
        public static Version GetIeVersion()
        {
            try
            {
                string keyPath = Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node\Microsoft\Internet Explorer" : @"SOFTWARE\Microsoft\Internet Explorer";
                RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath);
                object ver = key == null ? null : key.GetValue("Version");
                if (ver != null)
                {
                    return new Version(ver.ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLogNoBuried("GetIeVersion:" + ex.Message);
            }
            return new Version(0, 0);
        }

        public static string GetIeVersionstr()
        {
            return GetIeVersion().ToString();
        }

        private static object GetAppRegValue(string fp_name)
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(APP_REG_KEY);
            return key == null ? null : key.GetValue(fp_name);
        }

        /// <summary>
        /// 当前客户端版本
        /// </summary>
        public static object getCurrtVersion()
        {
            object ver = GetAppRegValue("Version");
            return ver == null ? string.Empty : ver.ToString();
        }

        /// <summary>
        /// 客户端名称及版本
        /// </summary>
        public static string getClientNameAndVersion()
        {
            object name = GetAppRegValue("AppInfo");
            return (name == null ? string.Empty : name.ToString()) + " " + getCurrtVersion();
        }

        /// <summary>
        /// 读取客户端底层通过注册表传递的消息参数(如WM_WEBURL)
        /// </summary>
        public static string GetMessageLParam(string fp_name)
        {
            object val = GetAppRegValue(fp_name);
            return val == null ? string.Empty : val.ToString();
        }

        #endregion

        #region 安装、卸载交给安装程序

        /// <summary>
        /// 设置默认安装: 安装程序启动时读到DefaultInstall=Y即直接默认安装
        /// </summary>
        public static void setDefaultInstall()
        {
            try
            {
                RegistryKey key = Registry.LocalMachine.CreateSubKey(APP_REG_KEY);
                key.SetValue("DefaultInstall", "Y");
                key.Close();
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("setDefaultInstall:" + ex.Message);
            }
        }

        /// <summary>
        /// 去除默认安装的自启动标记DefaultInstall
        /// </summary>
        public static void uninstallAuto()
        {
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(APP_REG_KEY, true);
                if (key != null)
                {
                    key.DeleteValue("DefaultInstall", false);
                    key.Close();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("uninstallAuto:" + ex.Message);
            }
        }

        /// <summary>
        /// 注册控件, 仅当regsvr32返回0时为true
        /// </summary>
        public static bool RegDll_reg32(string fp_path)
        {
            try
            {
                Process pc = new Process();
                pc.StartInfo.FileName = @"regsvr32.exe";
                pc.StartInfo.Arguments = "/s  \"" + (fp_path ?? string.Empty).Trim('"') + "\"";
                pc.StartInfo.UseShellExecute = false;
                pc.StartInfo.CreateNoWindow = false;
                pc.Start();
                pc.WaitForExit();
                return pc.HasExited && pc.ExitCode == 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("RegDll_reg32():" + ex.Message);
                return false;
            }
        }

        #endregion

        #region 配置

        /// <summary>
        /// 读取exe配置文件appSettings中的值, 没有时为null
        /// </summary>
        public static string GetAppSetting(string fp_key)
        {
            return ConfigurationManager.AppSettings[fp_key];
        }

        /// <summary>
        /// 写入exe配置文件appSettings并刷新
        /// </summary>
        public static void SetAppSetting(string fp_key, string fp_value)
        {
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                if (config.AppSettings.Settings[fp_key] == null)
                {
                    config.AppSettings.Settings.Add(fp_key, fp_value);
                }
                else
                {
                    config.AppSettings.Settings[fp_key].Value = fp_value;
                }
                config.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("SetAppSetting:" + ex.Message);
            }
        }

        /// <summary>
        /// 是否屏蔽网页脚本错误(ScriptErrorsSuppressed): 配置ShowWebError为1时显示
        /// </summary>
        public static bool getShowWebError()
        {
            return GetAppSetting("ShowWebError") != "1";
        }

        /// <summary>
        /// 网页中按下载处理的导出文件后缀
        /// </summary>
        public static string GetFileSufficStr()
        {
            return ".xls|.xlsx|.csv|.txt|.pdf|.doc|.docx|.zip|.rar";
        }

        #endregion

        #region 文字

        /// <summary>
        /// 错误信息格式: 去掉首尾空白, null为空串
        /// </summary>
        public static string ErrorFormate(string fp_error)
        {
            return string.IsNullOrEmpty(fp_error) ? string.Empty : fp_error.Trim();
        }

        /// <summary>
        /// 文字原样返回(XML已按Unicode读出, 与系统代码页无关; 同安装程序), null为空串
        /// </summary>
        public static string changeEncode(string fpStr_str)
        {
            return fpStr_str ?? string.Empty;
        }

        public static byte[] base64StrToByteArr(string fp_base64)
        {
            return Convert.FromBase64String(fp_base64);
        }

        /// <summary>
        /// MD5(UTF-8), 32位小写
        /// </summary>
        public static string md5Encryp(string fp_str)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(fp_str ?? string.Empty));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// 从fp_start起取第一个fp_beginTag到其后第一个fp_endTag(含)的片段, 找不到为空串
        /// </summary>
        public static string getTargetHtml(int fp_start, string fp_beginTag, string fp_endTag, string fp_html)
        {
            int begin = fp_html.IndexOf(fp_beginTag, fp_start);
            if (begin < 0)
            {
                return string.Empty;
            }
            int end = fp_html.IndexOf(fp_endTag, begin + fp_beginTag.Length);
            if (end < 0)
            {
                return string.Empty;
            }
            return fp_html.Substring(begin, end + fp_endTag.Length - begin);
        }

        /// <summary>
        /// 缩放百分比换算为Chrome的ZoomLevel(每级1.2倍, 100%为0)
        /// </summary>
        public static double getZoomVal(double fp_percent)
        {
            return Math.Log(fp_percent / 100.0) / Math.Log(1.2);
        }

        #endregion

        #region 实体默认值

        /// <summary>
        /// 实体默认值: 可写的字符串属性为null时设为空串, 解析服务器数据缺字段时不留null
        /// </summary>
        public static void SetDefault(object fp_entity)
        {
            if (fp_entity == null)
            {
                return;
            }
            foreach (System.Reflection.PropertyInfo item in fp_entity.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
            {
                if (item.PropertyType == typeof(string) && item.CanRead && item.CanWrite
                    && item.GetIndexParameters().Length == 0 && item.GetValue(fp_entity, null) == null)
                {
                    item.SetValue(fp_entity, string.Empty, null);
                }
            }
        }

        #endregion

        #region URL

        public static string DecodeUrl(string fp_url)
        {
            return string.IsNullOrEmpty(fp_url) ? string.Empty : System.Web.HttpUtility.UrlDecode(fp_url);
        }

        /// <summary>
        /// 取URL中?后的参数(不解码), 没有?时为空集合
        /// </summary>
        public static NameValueCollection GetQueryString(string fp_url)
        {
            NameValueCollection result = new NameValueCollection();
            if (string.IsNullOrEmpty(fp_url))
            {
                return result;
            }
            int pos = fp_url.IndexOf('?');
            if (pos < 0)
            {
                return result;
            }
            string query = fp_url.Substring(pos + 1);
            int hash = query.IndexOf('#');
            if (hash > -1)
            {
                query = query.Substring(0, hash);
            }
            foreach (string pair in query.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                if (key.Length > 0)
                {
                    result[key] = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                }
            }
            return result;
        }

        /// <summary>
        /// URL是否属于服务器地址的主机
        /// </summary>
        public static bool checkDomain(string fp_url, string fp_serverUrl)
        {
            Uri url, server;
            if (!Uri.TryCreate(fp_url, UriKind.Absolute, out url) || !Uri.TryCreate(fp_serverUrl, UriKind.Absolute, out server))
            {
                return false;
            }
            return string.Equals(url.Host, server.Host, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// URL是否在可信站点规则内: 规则带协议时协议、主机和端口都须一致; 不带协议时比较主机(及写出的端口)
        /// </summary>
        public static bool CheckUrlVailed(string[] fp_rules, string fp_url)
        {
            Uri url;
            if (fp_rules == null || !Uri.TryCreate(fp_url, UriKind.Absolute, out url))
            {
                return false;
            }
            foreach (string item in fp_rules)
            {
                string rule = item == null ? string.Empty : item.Trim().TrimEnd('/');
                if (rule.Length == 0)
                {
                    continue;
                }
                if (rule.Contains("://"))
                {
                    Uri site;
                    if (Uri.TryCreate(rule, UriKind.Absolute, out site)
                        && string.Equals(site.GetLeftPart(UriPartial.Authority), url.GetLeftPart(UriPartial.Authority), StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                else if (string.Equals(rule, rule.Contains(":") ? url.Host + ":" + url.Port : url.Host, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// IE设置检查: 访问认证地址后IE应保存了Cookie
        /// </summary>
        public static bool CheckIEsetInfo(string fp_cookie)
        {
            return !string.IsNullOrEmpty(fp_cookie);
        }

        #endregion

        #region 文件、打印

        /// <summary>
        /// 目录中名称(不含扩展名)为fp_fileId的文件名, 没有时为空串
        /// </summary>
        public static string IsFileExistsInPath(string fp_fileId, string fp_path)
        {
            if (string.IsNullOrEmpty(fp_fileId) || !Directory.Exists(fp_path))
            {
                return string.Empty;
            }
            foreach (string file in Directory.GetFiles(fp_path))
            {
                if (Path.GetFileNameWithoutExtension(file) == fp_fileId)
                {
                    return Path.GetFileName(file);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 打印文件: 打印机为空时用默认打印机
        /// </summary>
        public static void PrintFile(string fp_file, string fp_printer)
        {
            ProcessStartInfo info = new ProcessStartInfo(fp_file);
            info.UseShellExecute = true;
            info.CreateNoWindow = true;
            info.WindowStyle = ProcessWindowStyle.Hidden;
            if (string.IsNullOrEmpty(fp_printer))
            {
                info.Verb = "print";
            }
            else
            {
                info.Verb = "printto";
                info.Arguments = "\"" + fp_printer + "\"";
            }
            Process.Start(info);
        }

        /// <summary>
        /// 把fp_attr(如src=、href=)后的相对地址补成服务器地址, 从fp_start起逐个处理
        /// </summary>
        public static string ReplaceExtend(int fp_start, string fp_attr, string fp_html, string fp_baseUrl)
        {
            int pos = fp_html.IndexOf(fp_attr, fp_start, StringComparison.OrdinalIgnoreCase);
            if (pos < 0)
            {
                return fp_html;
            }
            int valueStart = pos + fp_attr.Length;
            if (valueStart < fp_html.Length && (fp_html[valueStart] == '"' || fp_html[valueStart] == '\''))
            {
                valueStart++;
            }
            string rest = fp_html.Substring(valueStart);
            if (!IsAbsoluteRef(rest))
            {
                string baseUrl = fp_baseUrl.TrimEnd('/') + "/";
                if (rest.StartsWith("/"))
                {
                    rest = rest.Substring(1);
                }
                fp_html = fp_html.Substring(0, valueStart) + baseUrl + rest;
                valueStart += baseUrl.Length;
            }
            return ReplaceExtend(valueStart, fp_attr, fp_html, fp_baseUrl);
        }

        private static bool IsAbsoluteRef(string fp_ref)
        {
            string lower = fp_ref.ToLower();
            return lower.StartsWith("http:") || lower.StartsWith("https:") || lower.StartsWith("data:")
                || lower.StartsWith("javascript:") || lower.StartsWith("file:") || lower.StartsWith("#")
                || lower.StartsWith("mailto:");
        }

        /// <summary>
        /// IE9以下不显示data:内嵌图片: 写成临时文件后改为文件地址, 从fp_start起逐个处理
        /// </summary>
        public static string ReplaceFileUp(string fp_html, int fp_start)
        {
            const string mark = "data:image/";
            int pos = fp_html.IndexOf(mark, fp_start, StringComparison.OrdinalIgnoreCase);
            if (pos < 0)
            {
                return fp_html;
            }
            int comma = fp_html.IndexOf(',', pos);
            int semi = fp_html.IndexOf(";base64", pos, StringComparison.OrdinalIgnoreCase);
            if (comma < 0 || semi < 0 || semi > comma)
            {
                return ReplaceFileUp(fp_html, pos + mark.Length);
            }
            int end = comma + 1;
            while (end < fp_html.Length && fp_html[end] != '"' && fp_html[end] != '\'' && fp_html[end] != ')' && !char.IsWhiteSpace(fp_html[end]))
            {
                end++;
            }
            string ext = fp_html.Substring(pos + mark.Length, semi - pos - mark.Length);
            string file = Path.Combine(Path.GetTempPath(), "cbsPrint" + GenerateRandomNumber(8) + "." + ext);
            File.WriteAllBytes(file, Convert.FromBase64String(fp_html.Substring(comma + 1, end - comma - 1)));
            string fileUrl = new Uri(file).AbsoluteUri;
            fp_html = fp_html.Substring(0, pos) + fileUrl + fp_html.Substring(end);
            return ReplaceFileUp(fp_html, pos + fileUrl.Length);
        }

        /// <summary>
        /// 保存最近一次打印的页面到临时目录
        /// </summary>
        public static void SavePrintStr(string fp_html)
        {
            try
            {
                File.WriteAllText(Path.Combine(Path.GetTempPath(), "cbsPrint.html"), fp_html, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("SavePrintStr:" + ex.Message);
            }
        }

        #endregion
    }
}
