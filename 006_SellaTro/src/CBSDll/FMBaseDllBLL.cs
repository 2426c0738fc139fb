/*
 * Exposes the native FMBaseDll functions as static methods that log each call, turn native results
 * into .NET values and decide what a failure looks like to the caller. Text results mostly arrive
 * as a pointer to an ANSI string. The wrapper first copies that string with
 * Marshal.PtrToStringAnsi and then passes the pointer to FreeBuffer, in that order. Many results
 * are records whose lines end in CRLF and whose fields are KEY=value pairs split by " ;", and the
 * parsing code turns them into entity objects such as BankState, OnlineFriend or BgroudPic.
 * getBizInf fetches one combined text, cuts it into bracket-tagged sections with BizInfoSubStr and
 * fills a LoginInitObj through the private parsing helpers. Some wrappers log and rethrow on
 * failure, others log and return "", -1, false or an empty list, and several also append the
 * message to the shared LoginExceptionMsg list.
 */
using SellaTro.Entity;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 描   述：调用FMBaseDll.dll公共函数
    /// </summary>
    public class FMBaseDllBLL
    {
        /// <summary>
        /// 描   述：登录异常信息列表
        /// </summary>
        private static System.Collections.Generic.List<string> loginexceptionmsg = new System.Collections.Generic.List<string>();
        /// <summary>
        /// 描   述：登录异常信息列表
        /// </summary>
        public static System.Collections.Generic.List<string> LoginExceptionMsg { get => loginexceptionmsg; set => loginexceptionmsg = value; }

        /// <summary>
        /// 初始化dll
        /// </summary>
        /// <param name="bCheckSign"></param>
        /// <param name="hAppHandle"></param>
        /// <returns></returns>
        public static int InitDll(bool bCheckSign, IntPtr hAppHandle)
        {
            // Passes the fixed application name "SellaTro", the signature-check flag and the
            // window handle to the native InitDll and returns its integer code unchanged. Unlike
            // the boolean wrappers below, no test against 1 is applied, so the caller decides
            // which codes mean success.
            try
            {               
                string str = "SellaTro";
                LogHelper.WriteDEBUGLog("InitDll start,应用程序名称:" + str);
                int re = FMBaseDll.InitDll(str, bCheckSign, hAppHandle);
                LogHelper.WriteDEBUGLog("InitDll end,result:" + re);
                // The code is returned even when it signals a failure. Only an exception thrown by
                // the native call or by the logging takes the catch path.
                return re;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                // The message stays in LoginExceptionMsg after the rethrow, so code that later
                // reads that list can still see why initialisation failed. Nothing in this class
                // removes entries, so the list only grows until a caller assigns a new one through
                // the property.
                loginexceptionmsg.Add(ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// 释放资源,程序关闭时调用
        /// </summary>
        public static void Release()
        {
            // Calls the native Release, which takes no arguments and returns nothing. The summary
            // places it at program close, and a failure there is logged and rethrown, so the
            // shutdown path that calls it gets the exception.
            try
            {
                LogHelper.WriteDEBUGLog("Release start");
                FMBaseDll.Release();
                LogHelper.WriteDEBUGLog("Release end");
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 登录验证
        /// </summary>
        /// <param name="szLgnNam"></param>
        /// <param name="szLgnPwd"></param>
        /// <param name="szIccPwd"></param>
        /// <param name="bCertLogin"></param>
        /// <returns></returns>
        public static bool Login(string szLgnNam, string szLgnPwd, string szIccPwd, bool bCertLogin)
        {
            // Only native code 1 counts as success, and 0, a negative value or any other code
            // yields false. The user name, the passwords and the certificate flag go straight to
            // the native call. Neither the start log line nor the end log line contains them; only
            // the boolean outcome is written.
            try
            {
                LogHelper.WriteDEBUGLog("Login start");
                int re = FMBaseDll.Login(szLgnNam, szLgnPwd, szIccPwd, bCertLogin);
                LogHelper.WriteDEBUGLog("Login end,result:" + (re == 1).ToString());
                return re == 1;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 返回FMBaseDll.dll的句柄
        /// </summary>
        /// <returns></returns>
        public static IntPtr GetDllHModule()
        {
            // The module handle is returned exactly as the native side gives it, with no test for
            // IntPtr.Zero, so a caller that needs a valid handle has to check it itself.
            try
            {
                LogHelper.WriteDEBUGLog("GetDllHModule start");
                IntPtr hand = FMBaseDll.GetDllHModule();
                LogHelper.WriteDEBUGLog("GetDllHModule end");
                return hand;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 开启登录窗体自动登录功能
        /// </summary>
        /// <returns></returns>
        public static bool InitLogin()
        {
            // Returns true only when the native InitLogin answers 1. The raw code is written to
            // the debug log first, so the exact value behind a false result can be found there.
            try
            {
                LogHelper.WriteDEBUGLog("InitLogin start");
                int re = FMBaseDll.InitLogin();
                LogHelper.WriteDEBUGLog("InitLogin end, result:" + re);
                return re == 1;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 检测新版本
        /// </summary>
        /// <returns></returns>
        public static bool GetUpdate()
        {
            // Uses the same mapping as InitLogin: a native 1 means true. The raw code is logged,
            // and the log is the only place where a value other than 0 or 1 stays visible, because
            // the caller receives just the boolean.
            try
            {
                LogHelper.WriteDEBUGLog("GetUpdate start");
                int re = FMBaseDll.GetUpdate();
                LogHelper.WriteDEBUGLog("GetUpdate end, result:" + re);
                return re == 1;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 是否证书登录
        /// </summary>
        /// <returns></returns>
        public static int IsCertLogin()
        {
            // Unlike Login and InitLogin, this wrapper returns the raw native integer instead of
            // testing it against 1, so callers decide which values mean certificate login.
            try
            {
                LogHelper.WriteDEBUGLog("IsCertLogin start");
                int result = FMBaseDll.IsCertLogin();
                LogHelper.WriteDEBUGLog("IsCertLogin end, result:" + result);
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the native pointer untouched. The pointer is not read as a string and is not
        /// passed to FreeBuffer here, so whatever it refers to is left for the caller to handle.
        /// </summary>
        public static IntPtr GetPcs()
        {
            try
            {
                LogHelper.WriteDEBUGLog("GetPcs start");
                IntPtr pPcs = FMBaseDll.GetPcs();
                LogHelper.WriteDEBUGLog("GetPcs end");
                return pPcs;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 获取用户类型
        /// </summary>
        public static string GetUserType()
        {
            try
            {
                
                LogHelper.WriteDEBUGLog("GetUserType start");
                // The out pointer starts at zero and the native call fills it. The ANSI text is
                // copied into a managed string before FreeBuffer runs, and the pointer is not read
                // again after that release, so the copy has to come first.
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetUserType(out tprt);
                // Marshal.PtrToStringAnsi returns null for a zero pointer. If the native side
                // leaves the pointer unset, this method therefore returns null rather than "".
                string userType = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("GetUserType end,userType:" + userType);
                return userType;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 打开客户端升级窗口
        /// </summary>
        public static void OpenAutoUpdateWin()
        {
            try
            {
                LogHelper.WriteDEBUGLog("OpenAutoUpdateWin start");
                FMBaseDll.OpenAutoUpdateWin();
                LogHelper.WriteDEBUGLog("OpenAutoUpdateWin end");
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 获取服务器地址列表
        /// </summary>
        public static string[] GetServerHosts()
        {
            try
            {
                // This wrapper writes no start or end log lines, so only a failure reaches the
                // log.
                IntPtr tprt = new IntPtr(0);
                 FMBaseDll.GetServerHosts(out tprt);
                // A zero pointer would give a null string here. The Replace call below would then
                // throw NullReferenceException, which is logged and rethrown.
                string lsHosts = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                // Turning CRLF into LF first means a Windows line break yields one split instead
                // of two. The split keeps empty entries: "h1\r\nh2\r\n" becomes "h1\nh2\n" and
                // then ["h1", "h2", ""], and an empty source gives an array holding one empty
                // string.
                return lsHosts.Replace("\r\n", "\n").Split(new char[] { '\r', '\n' });
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 获取服务器地址
        /// </summary>
        public static string GetSelectHost()
        {
            try
            {
                LogHelper.WriteDEBUGLog("GetSelectHost start");
                IntPtr tprt = new IntPtr(0);
                // Returns the one selected host as raw text, while GetServerHosts returns the
                // whole list split into lines. An unset pointer leads to a null return, since no
                // string method is called on the copy.
                FMBaseDll.GetSelectHost(out tprt);
                string host = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("GetSelectHost end,result:" + host);
                return host;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 获取支持的语种列表
        /// </summary>
        public static string[] GetSupportedLanguages()
        {
            try
            {
                LogHelper.WriteDEBUGLog("GetSupportedLanguages start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetSupportedLanguages(out tprt);
                string szResult = Marshal.PtrToStringAnsi(tprt);
                // Line handling matches GetServerHosts: CRLF becomes LF and the split keeps empty
                // entries, so a trailing line break leaves an empty last element. The split works
                // on the managed copy, so doing it before FreeBuffer does not touch the native
                // buffer.
                string[] arr = szResult.Replace("\r\n", "\n").Split(new char[] { '\r', '\n' });
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("GetSupportedLanguages end,result:" + szResult);
                return arr;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                // As in InitDll, a failure while reading the language list is also recorded in
                // LoginExceptionMsg before the exception is rethrown.
                loginexceptionmsg.Add(ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// 获取当前语言信息
        /// </summary>
        public static string GetCurrentLanguage()
        {
            try
            {
                LogHelper.WriteDEBUGLog("GetCurrentLanguage start");
                // Returns the current language as the native text. The numeric form comes from
                // GetCurrentLanguageCode, and the list of choices comes from
                // GetSupportedLanguages.
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetCurrentLanguage(out tprt);
                string szLng = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("GetCurrentLanguage end,result:" + szLng);
                return szLng;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 设置当前语言
        /// </summary>
        public static void SetCurrentLanguages(string szLanguageName)
        {
            try
            {
                LogHelper.WriteDEBUGLog("SetCurrentLanguages start");
                // The name is forwarded as given. It is not checked against GetSupportedLanguages
                // here, so any text reaches the native call. SetCurrentLanguagesForCode takes a
                // numeric code instead.
                FMBaseDll.SetCurrentLanguages(szLanguageName);
                LogHelper.WriteDEBUGLog("SetCurrentLanguages end");
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 取当前语言Code
        /// </summary>
        public static int GetCurrentLanguageCode()
        {
            try
            {
                LogHelper.WriteDEBUGLog("GetCurrentLanguageCode start");
                // The native integer is returned without any mapping. GetUserMenu takes such a
                // number as its argument and treats 936 and 950 specially.
                int code = FMBaseDll.GetCurrentLanguageCode();
                LogHelper.WriteDEBUGLog("GetCurrentLanguageCode end,result:" + code);
                return code;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 释放内存
        /// </summary>
        /// <param name="pBuf"></param>
        public static void FreeBuffer(IntPtr pBuf)
        {
            try
            {
                // Wrappers that read a native string pass its pointer here after copying it. A
                // failure in the native release is logged and rethrown, and when a wrapper called
                // it, the exception then goes through that wrapper's own catch and is logged a
                // second time.
                FMBaseDll.FreeBuffer(pBuf);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 转换返回码
        /// </summary>
        /// <param name="sMsgCode"></param>
        /// <returns></returns>
        public static string TranslateMsgCode(string sMsgCode)
        {
            try
            {
                IntPtr tprt = new IntPtr(0);
                // Turns a message code into its text through the native lookup. No log lines are
                // written on success, so a failing lookup shows up only as a logged exception.
                FMBaseDll.TranslateMsgCode(sMsgCode, out tprt);
                string meg = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                return meg;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 保存服务器/代理服务器配置信息
        /// </summary>
        /// <param name="szSelectHost">服务器列表中选中的服务器信息</param>
        /// <param name="szProxy">代理服务器</param>
        /// <param name="szProxyUser">代理服务器用户名</param>
        /// <param name="szProxyPswd">代理服务器密码</param>
        public static bool SaveCommCfg(string szSelectHost, string szProxy, string szProxyUser, string szProxyPswd)
        {
            try
            {
                // The proxy password is replaced by "******" in the start log line, while the
                // host, the proxy and the proxy user are written in plain text. The real password
                // is still passed to the native call.
                LogHelper.WriteDEBUGLog("SaveCommCfg start,szSelectHost:" + szSelectHost + ",szProxy:" + szProxy + ",szProxyUser:" + szProxyUser + ",szProxyPswd:******");
                int re = FMBaseDll.SaveCommCfg(szSelectHost, szProxy, szProxyUser, szProxyPswd);
                LogHelper.WriteDEBUGLog("SaveCommCfg end,result:" + re);
                // A native 1 means the settings were saved. Any other code returns false, and the
                // raw code remains only in the debug log.
                return re == 1;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 获取系统菜单
        /// </summary>
        /// <returns></returns>
        public static string GetSysMenu()
        {
            // Unlike GetSelectHost and the other rethrowing text wrappers, this one writes its
            // start line to both the debug log and the info log. On failure it returns "" instead
            // of rethrowing.
            try
            {
                LogHelper.WriteDEBUGLog("GetSysMenu start");
                LogHelper.WriteInfoLog("GetSysMenu start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetSysMenu(out tprt);
                string meg = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("GetSysMenu end,result:" + meg);
                return meg;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                loginexceptionmsg.Add(ex.Message);
                // An empty string is what callers get when the menu could not be read. The cause
                // is logged and also kept in LoginExceptionMsg.
                return "";
            }
        }

        /// <summary>
        /// 获取客户满意度调查问卷的URL
        /// </summary>
        /// <param name="szCltUid"></param>
        /// <returns></returns>
        public static string GetSurveyUrl(string szCltUid)
        {
            try
            {
                LogHelper.WriteDEBUGLog("GetSurveyUrl start");
                IntPtr tprt = new IntPtr(0);
                // Passes the client uid to the native lookup and returns the URL text. A failure
                // is rethrown, not turned into "" as it is for the menu wrappers.
                FMBaseDll.GetSurveyUrl(szCltUid, out tprt);
                string meg = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("GetSurveyUrl end,result:" + meg);
                return meg;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 取得一级菜单
        /// </summary>
        /// <param name="languageCode">语言选择，简体中文列表转换为繁体中文代码：936</param>
        /// <returns></returns>
        public static string GetUserMenu(int languageCode)
        {
            try
            {
                // One of two native menu functions fills this pointer. The code after it
                // post-processes the text for codes 936 and 950 and writes a log label that
                // matches the function that was used.
                IntPtr tprt = new IntPtr(0);
                // Code 936 selects the native GetUserMenuB. Every other code, 950 included, goes
                // to GetUserMenu.
                if (languageCode == 936)
                {
                    LogHelper.WriteInfoLog("GetUserMenuB start");
                    FMBaseDll.GetUserMenuB(out tprt);
                }
                else
                {
                    LogHelper.WriteInfoLog("GetUserMenu start");
                    FMBaseDll.GetUserMenu(out tprt);
                }
                // The text is copied and freed before any post-processing, so the parameter lookup
                // below only works on the managed copy.
                string meg = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                //当语言切换到台服并且是境外客户（境外客户标识::OVERSEAS.OVERSEAS.PRJCODES  存在prjcod）
                if (languageCode == 936 || languageCode == 950)
                {
                    // For codes 936 and 950 the system parameter OVERSEAS/OVERSEAS/PRJCODES is
                    // read. getPamInf creates a new PamInfo before its try block, so Oversea is
                    // never null after the call, even when the lookup fails.
                    PamInfo Oversea = new PamInfo();
                    int res = getPamInf("OVERSEAS", "OVERSEAS", "PRJCODES", out Oversea);
                    
                    // The menu is changed only when the lookup returned 1, PamNam is non-empty and
                    // PamNam contains the current project code. getPrjCod returns "" when its own
                    // call fails, and every string contains "", so in that case a non-empty PamNam
                    // is enough.
                    if (res == 1 && !string.IsNullOrEmpty(Oversea.PamNam) && Oversea.PamNam.Contains(getPrjCod()))
                    {
                        // Every occurrence of "境外" is removed from the menu text. Nothing else in
                        // the menu is changed.
                        meg = meg.Replace("境外", "");
                    }
                }
                // This second test on 936 only picks the log label, following the same branch that
                // chose the native function above.
                if (languageCode == 936)
                {
                    LogHelper.WriteDEBUGLog("GetUserMenuB end:" + meg);
                }
                else
                {
                    LogHelper.WriteDEBUGLog("GetUserMenu end:" + meg);
                }
                return meg;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                loginexceptionmsg.Add(ex.Message);
                // Any exception that reaches this point, whether from the native menu call or from
                // the string handling, makes the whole menu come back as "" and adds the message
                // to LoginExceptionMsg.
                return "";
            }
        }

        /// <summary>
        /// 根据ADMIN设置系统公用参数PAMROT='IECSET'的 PAMEXT='B1@Y@Y@Y@Y@Y@Y' 7位配置项决定是否重新登录
        /// 如果配置项PAMNAM='N'或系统公用参数不存在则释放APP中的缓存信息,
        /// 同时释放客户端的缓存信息IFBASDLL--FMBAS.DLL--FMSOCKET.COB--执行RE-SET-B = 'S'的数据指令
        /// 重新发起登入 此时系统抓取各页签的信息到GROUP层并以METHOD-ID=BILP-001的ECS:BUSDATE集合信息写入GROUP层中，APP请求BUSDATE的集合信息进行系统工作日的页签刷新
        /// </summary>
        public static bool ReLogin()
        {
            // Returns true only when the native ReLogin answers 1. The summary describes what
            // happens on the native side; this wrapper only forwards the call and logs the code.
            try
            {
                LogHelper.WriteDEBUGLog("ReLogin start");
                int res = FMBaseDll.ReLogin();
                LogHelper.WriteDEBUGLog("ReLogin end,result:" + res);
                return res == 1;
            }
            catch (Exception ex)
            {
                // This failure is written to the test log as well as the exception log before the
                // rethrow.
                LogHelper.WriteTestLog("FMBaseDll.ReLogin() ex:" + ex.Message);
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 退出系统
        /// </summary>
        /// <param name="bShowError">是否错误弹窗提醒</param>
        /// <returns></returns>
        public static bool Logout(bool bShowError=true)
        {
            // bShowError defaults to true and is forwarded unchanged, so a caller that does not
            // want the error prompt described in the parameter comment must pass false explicitly.
            try
            {
                LogHelper.WriteDEBUGLog("Logout start");
                int res = FMBaseDll.Logout(bShowError);
                LogHelper.WriteDEBUGLog("Logout end,result:" + res);
                return res == 1;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Fetches the help menu text the same way GetSysMenu fetches the system menu. Both write
        /// to two log levels on start, return "" on failure and add the message to
        /// LoginExceptionMsg.
        /// </summary>
        public static string GetHelpMenu()
        { 
            try
            {
                LogHelper.WriteDEBUGLog("GetHelpMenu start");
                LogHelper.WriteInfoLog("GetHelpMenu start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetHelpMenu(out tprt);
                string meg = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("GetHelpMenu end,result:" + meg);
                return meg;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                loginexceptionmsg.Add(ex.Message);
                return "";
            }
        }

        /// <summary>
        /// 根据菜单ID取得菜单URL
        /// </summary>
        /// <param name="strMenuId"></param>
        /// <returns></returns>
        public static string GetWebUrl(string strMenuId,string szCltUid,bool isToken)
        {
            // All three inputs, including the isToken flag, are written to the debug log before
            // the native call, and the returned URL is logged after it.
            try
            {
                LogHelper.WriteDEBUGLog("GetWebUrl start:strMenuId:" + strMenuId+"  szCltUid:"+ szCltUid+"  isToken:"+isToken);
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetWebUrl(strMenuId, szCltUid, isToken, out tprt);
                string meg = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("GetWebUrl end,result:" + meg);
                return meg;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 获取登录用户名称
        /// </summary>
        /// <returns></returns>
        public static string GetLoginUserName()
        {
            // Follows the same read-copy-free pattern as GetUserType. A failure is rethrown rather
            // than turned into "".
            try
            {
                LogHelper.WriteDEBUGLog("GetLoginUserName start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetLoginUserName(out tprt);
                string userName = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("GetLoginUserName end,result:" + userName);
                return userName;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 获取登录属组名称
        /// </summary>
        /// <returns></returns>
        public static string GetGroupName()
        {
            // Reads the group name text the same way GetLoginUserName reads the user name. A
            // failure is logged and rethrown.
            try
            {
                LogHelper.WriteDEBUGLog("GetGroupName start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetGroupName(out tprt);
                string userName = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("GetGroupName end,result:" + userName);
                return userName;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Unlike GetLoginUserName and GetGroupName, this wrapper does not rethrow. It logs the
        /// failure, adds the message to LoginExceptionMsg and returns "".
        /// </summary>
        public static string GetLoginUserID()
        {
            try
            {
                LogHelper.WriteDEBUGLog("GetLoginUserID start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetLoginUserID(out tprt);
                string userName = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("GetGroupName end,result:" + userName);
                return userName; 
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                loginexceptionmsg.Add(ex.Message);
                return "";
            }
        }

        /// <summary>
        /// 获取代办或提醒公告列表
        /// </summary>
        /// <param name="strQRYTYP"></param>
        public static System.Collections.Generic.List<UserNotices> GetNotices(string strQRYTYP)
        {
            // Each CRLF line of the native reply becomes one UserNotices object built by that
            // type's constructor. RemoveEmptyEntries drops blank lines, so "n1\r\n\r\nn2" gives
            // two notices.
            try
            {
                LogHelper.WriteDEBUGLog("GetNotices start");
                System.Collections.Generic.List<UserNotices> list = new System.Collections.Generic.List<UserNotices>();
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetNotices(strQRYTYP,out tprt);
                string userName = Marshal.PtrToStringAnsi(tprt);
                // A zero pointer gives a null string, and Split then throws
                // NullReferenceException, which is logged and rethrown.
                string[] result = userName.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var item in result)
                {
                    // Parsing a line is left to the UserNotices constructor. An exception thrown
                    // there ends the loop and is rethrown, so one bad line fails the whole call.
                    UserNotices entity = new UserNotices(item);
                    list.Add(entity);
                }
                LogHelper.WriteDEBUGLog("GetNotices end,result" + userName);
                return list;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 取消已读
        /// </summary>
        /// <param name="strMSGNBR">公告号</param>
        /// <param name="strMSGCOD">公告状态YC:已读,NY:未读</param>
        public static string SetNoticeRead(string strMSGNBR, string strMSGCOD)
        {
            // The notice number and the status code are both forwarded unchanged. The native reply
            // text is returned as is and is not treated as a success or failure flag.
            try
            {
                LogHelper.WriteDEBUGLog("SetNoticeRead start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.SetNoticeRead(strMSGNBR, strMSGCOD, out tprt);
                string userName = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("GetNotices end,result" + userName);
                return userName;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 公告更新时间
        /// </summary>
        /// <returns></returns>
        public static int GetNoticesTime()
        {
            // The native value is returned as a plain int, with no unit conversion here.
            try
            {
                LogHelper.WriteDEBUGLog("GetNoticesTime start");
                int t = FMBaseDll.GetNoticesTime();
                LogHelper.WriteDEBUGLog("GetNoticesTime end,result:" + t);
                return t;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 获取页面无操作等待时间(单位:分)
        /// </summary>
        /// <returns></returns>
        public static int GetIdleTime()
        {
            // The native reply is text, so it is parsed with int.Parse; for example the reply "15"
            // becomes 15.
            try
            {
                LogHelper.WriteDEBUGLog("GetIdleTime start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetIdleTime(out tprt);
                // A null reply makes int.Parse throw ArgumentNullException and a non-numeric reply
                // makes it throw FormatException. The catch logs and rethrows either one, so no
                // default value is ever returned.
                int second = int.Parse(Marshal.PtrToStringAnsi(tprt));
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("GetIdleTime end,result:" + second);
                return second;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// This method has no try/catch and writes no log lines, so any exception from the native
        /// call reaches the caller directly.
        /// </summary>
        public static void OpenUserCheckForm()
        {
            FMBaseDll.OpenUserCheckForm();
        }

        /// <summary>
        /// 用户头像上传
        /// </summary>
        /// <param name="sFilePath"></param>
        /// <returns></returns>
        public static bool UploadIMG(string sFilePath)
        {
            // The file path is passed to the native upload, and only a result of 1 counts as
            // success.
            try
            {
                LogHelper.WriteDEBUGLog("UploadIMG start");
                bool result = FMBaseDll.UploadIMG(sFilePath) == 1;
                LogHelper.WriteDEBUGLog("UploadIMG end ,result:" + result);
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 用户头像下载
        /// </summary>
        /// <returns></returns>
        public static byte[] DownloadIMG()
        {
            try
            {
                LogHelper.WriteDEBUGLog("DownloadIMG start");
                IntPtr pImg = new IntPtr(0);
                // Only a native return of 1 leads to reading the pointer. Any other code returns
                // an empty array, the same value as an empty reply.
                if (FMBaseDll.DownloadIMG(out pImg) == 1)
                {
                    string data = Marshal.PtrToStringAnsi(pImg);
                    FreeBuffer(pImg);
                    // A null or empty reply also yields an empty array, so callers can test Length
                    // == 0 for both "no picture" cases.
                    if (string.IsNullOrEmpty(data))
                    {
                        return new byte[] { };
                    }
                    else
                    {
                        char[] arrChar = data.ToCharArray();
                        // The reply is Base64 text that FromBase64CharArray turns into the image
                        // bytes; for example "AQID" becomes {1, 2, 3}. Text that is not valid
                        // Base64 throws FormatException, which is logged and rethrown.
                        byte[] backVal = Convert.FromBase64CharArray(arrChar, 0, arrChar.Length);
                        LogHelper.WriteDEBUGLog("DownloadIMG end," + data);
                        return backVal;
                    }
                }
                else
                {
                    return new byte[] { };
                }
                
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 返回好友列表
        /// </summary>
        public static System.Collections.Generic.List<OnlineFriend> GetUsreOnline()
        {
            try
            {
                LogHelper.WriteDEBUGLog("GetUsreOnline start");
                // The native reply lists one friend per CRLF line, and each line is a set of
                // KEY=value fields separated by " ;".
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetUsreOnline(out tprt);
                string result = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);

                string szEMLADR = string.Empty;
                string szUSRNAM = string.Empty;
                string szTELNBR = string.Empty;
                string szMOBILE = string.Empty;
                string szUSRNBR = string.Empty;
                string szIMGLOG = string.Empty;
                string szUSRFLG = string.Empty;
                string szIMGORG = string.Empty;


                System.Collections.Generic.List<OnlineFriend> list = new System.Collections.Generic.List<OnlineFriend>();
                // RemoveEmptyEntries drops blank lines, so no OnlineFriend is built for an empty
                // line.
                string[] lines = result.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in lines)//此循环表示一行记录
                {
                    // Each segment goes through an else-if chain, so it is assigned to the first
                    // key it contains. The value is the text after the key, trimmed; for example
                    // "USRNAM=A1 ;USRNBR=7" gives USRNAM "A1" and USRNBR "7".
                    string[] cols = s.Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string ss in cols)
                    {
                        if (ss.Contains("EMLADR="))
                        {
                            szEMLADR = ss.Substring("EMLADR=".Length).Trim();
                        }
                        else if (ss.Contains("MOBILE="))
                        {
                            szMOBILE = ss.Substring("MOBILE=".Length).Trim();
                        }
                        else if (ss.Contains("TELNBR="))
                        {
                            szTELNBR = ss.Substring("TELNBR=".Length).Trim();
                        }
                        else if (ss.Contains("USRNAM="))
                        {
                            szUSRNAM = ss.Substring("USRNAM=".Length).Trim();
                        }
                        else if (ss.Contains("USRNBR="))
                        {
                            szUSRNBR = ss.Substring("USRNBR=".Length).Trim();
                        }
                        else if (ss.Contains("USRFLG="))
                        {
                            szUSRFLG = ss.Substring("USRFLG=".Length).Trim();
                        }
                        else if (ss.Contains("IMGLOG="))
                        {
                            szIMGLOG = ss.Substring("IMGLOG=".Length).Trim();
                        }
                        else if (ss.Contains("IMGORG="))
                        {
                            szIMGORG = ss.Substring("IMGORG=".Length).Trim();
                        }
                    }
                    // The constructor takes its values in the order EMLADR, MOBILE, TELNBR,
                    // USRNAM, USRNBR, IMGLOG, IMGORG, USRFLG, which differs from the order in
                    // which the fields are tested above.
                    OnlineFriend friend = new OnlineFriend(szEMLADR, szMOBILE, szTELNBR, szUSRNAM, szUSRNBR, szIMGLOG, szIMGORG, szUSRFLG);
                    list.Add(friend);
                }
                LogHelper.WriteDEBUGLog("GetUsreOnline end");
                return list;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 设置登录主窗体Handle
        /// </summary>
        /// <param name="hHandle"></param>
        public static void SetLoginHandle(IntPtr hHandle)
        {
            // Hands the login window handle to the native library. Nothing is returned, and a
            // failure is logged and rethrown.
            try
            {
                LogHelper.WriteDEBUGLog("SetLoginHandle start");
                FMBaseDll.SetLoginHandle(hHandle);
                LogHelper.WriteDEBUGLog("SetLoginHandle end");
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 附件上传
        /// </summary>
        /// <param name="sFilePath"></param>
        /// <returns></returns>
        public static string UploadAttachFile(string sFilePath)
        {
            try
            {
                LogHelper.WriteDEBUGLog("UploadAttachFile start,sFilePath:" + sFilePath);
                IntPtr pFileNo = new IntPtr(0);
                // The pointer carries back the number assigned to the uploaded file, and that
                // number is returned as text.
                FMBaseDll.UploadAttachFile(sFilePath, out pFileNo);
                string fileNo = Marshal.PtrToStringAnsi(pFileNo);
                FreeBuffer(pFileNo);
                LogHelper.WriteDEBUGLog("UploadAttachFile start,fileNo:" + fileNo);
                return fileNo;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 上传用户个性化图片
        /// </summary>
        /// <param name="sPicturesInf">图片路径路径按顺序用;拼接</param>
        /// <returns></returns>
        public static bool UploadPersonalAdPictures(string sPicturesInf)
        {
            try
            {
                // sPicturesInf is the picture paths joined by ';' in order, as the parameter
                // comment says. It is forwarded as one string, and only a native 1 counts as
                // success.
                LogHelper.WriteDEBUGLog("UploadPersonalAdPictures start,sPicturesInf:" + sPicturesInf);
                bool result= FMBaseDll.UploadPersonalAdPictures(sPicturesInf)==1;
                LogHelper.WriteDEBUGLog("UploadPersonalAdPictures start,result:" + result);
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 查询用户个性化背景图
        /// </summary>
        public static System.Collections.Generic.List<BgroudPic> QueryPersonalAdPictures()
        {
            try
            {
                // Reads the stored background pictures as CRLF lines of " ;"-separated fields and
                // builds one BgroudPic per line.
                LogHelper.WriteDEBUGLog("QueryPersonalAdPictures start");
                System.Collections.Generic.List<BgroudPic> list = new System.Collections.Generic.List<BgroudPic>();
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.QueryPersonalAdPictures(out tprt);
                string szPersonalPictures = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                // A null reply would make Split throw, and that exception is logged and rethrown.
                string[] lines = szPersonalPictures.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in lines)//此循环表示一行记录
                {
                    string[] cols = s.Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
                    // A new BgroudPic is created for each line, so fields missing from a line keep
                    // the type's own initial values.
                    BgroudPic pic = new BgroudPic();
                    foreach (string ss in cols)
                    {
                        // These tests are independent ifs rather than an else-if chain, so each
                        // segment is checked against all three keys.
                        if (ss.Contains("FILNAM="))
                        {
                            pic.FILNAM = ss.Substring("FILNAM=".Length);
                        }
                        if (ss.Contains("LOCIND="))
                        {
                            pic.LOCIND = ss.Substring("LOCIND=".Length);
                        }
                        if (ss.Contains("FILENO="))
                        {
                            pic.FILENO = ss.Substring("FILENO=".Length);
                        }
                        // IsUpload is set inside the column loop, so any row with at least one
                        // segment ends up with IsUpload true.
                        pic.IsUpload = true;
                    }
                    list.Add(pic);
                }
                LogHelper.WriteDEBUGLog("QueryPersonalAdPictures end");
                // OrderBy on LOCIND compares strings, not numbers, so "1", "10", "2" stay in that
                // order rather than becoming 1, 2, 10. An empty list is returned as the same
                // instance, without sorting.
                return list.Count() == 0 ? list : list.OrderBy(r => r.LOCIND).ToList();
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 下载附件
        /// </summary>
        public static byte[] DownloadAttachFile(string sFileno, out string _tFileName)
        {
            try
            {
                LogHelper.WriteDEBUGLog("DownloadAttachFile start,sFileno" + sFileno);
                // Two out pointers are used: one carries the file content and the other carries
                // the file name.
                IntPtr fileinfo = IntPtr.Zero;
                IntPtr filename = IntPtr.Zero;
                // The array and the name get their empty values before the native call, so every
                // normal return gives a non-null array and a non-null name.
                byte[] temp_file = new byte[] { };
                _tFileName = "";
                FMBaseDll.DownloadAttachFile(sFileno, out fileinfo, out filename);
                string szResult = Marshal.PtrToStringAnsi(fileinfo);
                // A reply that contains "SERVER" is treated as a non-file answer. No decoding
                // happens, the name stays "" and an empty array is returned, just as for an empty
                // reply.
                if (!string.IsNullOrEmpty(szResult) && szResult.IndexOf("SERVER") < 0)
                {
                    // The content is handed to SysCom.base64StrToByteArr. Only on this path is the
                    // name read from the second pointer, and it is trimmed of surrounding white
                    // space.
                    temp_file = SysCom.base64StrToByteArr(szResult);
                    string szTNAME = Marshal.PtrToStringAnsi(filename).Trim();
                    _tFileName = szTNAME;
                    LogHelper.WriteDEBUGLog("DownloadAttachFile end");
                }
                return temp_file;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 设置App窗口句柄
        /// </summary>
        /// <param name="hHandle"></param>
        public static void SetAppHandle(IntPtr hHandle)
        {
            // Passes the application window handle to the native library, the way SetLoginHandle
            // passes the login window handle.
            try
            {
                LogHelper.WriteDEBUGLog("SetAppHandle start");
                FMBaseDll.SetAppHandle(hHandle);
                LogHelper.WriteDEBUGLog("SetAppHandle end");
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }

        }

        /// <summary>
        /// 获取登录名(科技中心生成控件选用)
        /// </summary>
        /// <returns></returns>
        public static string[] InitLoginNames()
        {
            try
            {                
                LogHelper.WriteDEBUGLog("InitLoginNames start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.InitLoginNames(out tprt);
                string userNames = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                // StringSplitOptions.None keeps empty entries, so "a\r\nb\r\n" gives ["a", "b",
                // ""], and a caller that fills a list from this result sees an empty last name.
                string[] list = userNames.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                LogHelper.WriteDEBUGLog("InitLoginNames end,usrName:" + list.ToString());
                return list;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                // As in InitDll, a failure here is recorded in LoginExceptionMsg and then
                // rethrown.
                loginexceptionmsg.Add(ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// 调用三方接口
        /// </summary>
        /// <param name="szProperty"></param>
        public static void CallFunc(string szProperty)
        {
            // szProperty is logged in full and forwarded. The native CallFunc returns nothing.
            try
            {
                LogHelper.WriteDEBUGLog("CallFunc start,szProperty：" + szProperty);
                FMBaseDll.CallFunc(szProperty);
                LogHelper.WriteDEBUGLog("CallFunc end");
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Takes the window handle as an int rather than an IntPtr and returns the caption text
        /// that the native side reports for it.
        /// </summary>
        public static string GetFormCaption(int iHandle)
        {
            try
            {
                LogHelper.WriteDEBUGLog("GetFormCaption start,iHandle：" + iHandle);
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetFormCaption(iHandle, out tprt);
                string szResult = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("GetFormCaption end,Caption：" + szResult);
                return szResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns>是否显示信小华社图标</returns>
        public static bool IsShowLogo()
        {
            // A native 1 means the first logo is shown, and any other value means false.
            try
            {
                LogHelper.WriteDEBUGLog("IsShowLogo start");
                bool result= FMBaseDll.IsShowLogo()==1;
                LogHelper.WriteDEBUGLog("IsShowLogo end,result:" + result);
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns>是否显示CMB图标</returns>
        public static bool IsShowBELBERIALogo()
        {
            // Uses the same mapping as IsShowLogo, here for the second logo flag.
            try
            {
                LogHelper.WriteDEBUGLog("IsShowBELBERIALogo start");
                bool result = FMBaseDll.IsShowBELBERIALogo()==1;
                LogHelper.WriteDEBUGLog("IsShowBELBERIALogo end,result:" + result);
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns>获取系统版本号</returns>
        public static string GetCBSVersion()
        {
            // Returns the version string as the native side reports it. It is not parsed or
            // compared here.
            try
            {
                LogHelper.WriteDEBUGLog("GetCBSVersion start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetCBSVersion(out tprt);
                string version = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("GetCBSVersion end,result:" + version);
                return version;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns>获取银行状态</returns>
        public static System.Collections.Generic.List<BankState> GetBnkSts()
        {
            try
            {
                // Builds the bank status list for display. It parses the native text, splits the
                // rows into a normal group and an abnormal group and returns them in a fixed
                // order.
                LogHelper.WriteDEBUGLog("GetBnkSts start");
                System.Collections.Generic.List<BankState> list = new System.Collections.Generic.List<BankState>();
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetBnkSts(out tprt);
                string tBanstrs = Marshal.PtrToStringAnsi(tprt);

                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("tBanstrs:" + tBanstrs);
                // Each CRLF line is one bank, and its fields are " ;"-separated KEY=value pairs.
                foreach (string LINE in tBanstrs.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // No defaults are set on this object, so a field missing from the line stays
                    // null.
                    BankState bnk = new BankState();
                    foreach (string COLS in LINE.Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // "C_BEITYP=" contains "BEITYP=" as a substring, so the second test stops
                        // a C_BEITYP segment from overwriting BEITYP. For "BEITYP=X ;C_BEITYP=Y",
                        // BEITYP ends as "X" and C_BEITYP as "Y".
                        if (COLS.Contains("BEITYP=") && !COLS.Contains("C_BEITYP="))
                        {
                            bnk.BEITYP = COLS.Substring("BEITYP=".Length);
                        }
                        if (COLS.Contains("C_BEITYP="))
                        {
                            bnk.C_BEITYP = COLS.Substring("C_BEITYP=".Length);
                        }
                        if (COLS.Contains("BNKSTS="))
                        {
                            bnk.BNKSTS = COLS.Substring("BNKSTS=".Length);
                        }
                        if (COLS.Contains("TRDNUM="))
                        {
                            bnk.TRDNUM = COLS.Substring("TRDNUM=".Length);
                        }
                        if (COLS.Contains("DCBSTS="))
                        {
                            bnk.DCBSTS = COLS.Substring("DCBSTS=".Length);
                        }
                        if (COLS.Contains("BNKCOT="))
                        {
                            bnk.BNKCOT = COLS.Substring("BNKCOT=".Length);
                        }
                    }
                    list.Add(bnk);
                }
                //处理调整集合排序显示问题

                System.Collections.Generic.List<BankState> tNewList = new System.Collections.Generic.List<BankState>();

                // Rows with BNKCOT "B" (BELBERIA excluded) count as normal only when both BNKSTS
                // and DCBSTS are "A". All other rows need only BNKSTS "A". The test is
                // case-insensitive.
                System.Collections.Generic.List<BankState> tOKGrpList = list.FindAll(x => (!x.BEITYP.Equals("BELBERIA") && x.BNKCOT != null && x.BNKCOT.ToUpper().Equals("B") && x.BNKSTS.ToUpper().Equals("A") && x.DCBSTS != null && x.DCBSTS.ToUpper().Equals("A")) || ((x.BNKCOT == null || !x.BNKCOT.ToUpper().Equals("B")) && x.BNKSTS.ToUpper().Equals("A")));//正常的银行列表
                // This is the exact complement of the normal group, so every row except BELBERIA
                // lands in one of the two lists. BEITYP and BNKSTS must be non-null, because they
                // are dereferenced without a check.
                System.Collections.Generic.List<BankState> terrGrpList = list.FindAll(x => (!x.BEITYP.Equals("BELBERIA") && x.BNKCOT != null && x.BNKCOT.ToUpper().Equals("B") && (!x.BNKSTS.ToUpper().Equals("A") || x.DCBSTS == null || !x.DCBSTS.ToUpper().Equals("A"))) || ((x.BNKCOT == null || !x.BNKCOT.ToUpper().Equals("B")) && !x.BNKSTS.ToUpper().Equals("A")));//异常的银行列表
                // When the status text holds several BELBERIA rows, only the first one is shown.
                // The others are dropped by the filters below.
                BankState BelberiaBankState = list.Find(x => x.BEITYP.Equals("BELBERIA"));

                // The final order is: the BELBERIA row first, then abnormal banks, then normal
                // banks.
                if (BelberiaBankState != null)
                {
                    tNewList.Add(BelberiaBankState);
                }

                // Ordering by a bool puts false before true, and OrderBy keeps equal keys in their
                // original order. Rows whose BNKCOT is "B" (in any case) or null get false and
                // come first, and other codes follow. For parse order C, B, null the result is B,
                // null, C.
                foreach (BankState state in terrGrpList.OrderBy(x => x.BNKCOT != null&&!x.BNKCOT.ToUpper().Equals("B")))
                {
                    // This check keeps the row already placed at the head from being added a
                    // second time.
                    if (!state.BEITYP.Equals("BELBERIA"))
                    {
                        tNewList.Add(state);
                    }
                }
                // Normal banks are appended after the abnormal ones, with the same B-or-null-first
                // ordering inside their group.
                foreach (BankState state in tOKGrpList.OrderBy(x => x.BNKCOT != null && !x.BNKCOT.ToUpper().Equals("B")))
                {
                    if (!state.BEITYP.Equals("BELBERIA"))
                    {
                        tNewList.Add(state);
                    }
                }
                LogHelper.WriteDEBUGLog("GetBnkSts end");
                return tNewList;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                // Any failure yields an empty list rather than an exception, so the caller cannot
                // tell an error apart from an empty status text.
                return new System.Collections.Generic.List<BankState>();
            }
        }

        /// <summary>
        /// 设置当前语言
        /// </summary>
        public static void SetCurrentLanguagesForCode(int iLanguageCode)
        {
            // Sets the language by numeric code. The code is logged and forwarded without
            // validation.
            try
            {
                LogHelper.WriteDEBUGLog("SetCurrentLanguagesForCode start,iLanguageCode:" + iLanguageCode);
                FMBaseDll.SetCurrentLanguagesForCode(iLanguageCode);
                LogHelper.WriteDEBUGLog("SetCurrentLanguagesForCode end");
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 重新下载客户端的全部文件
        /// </summary>
        public static void DownloadHostFiles()
        {
            // Failures are not passed on. The message is logged and added to LoginExceptionMsg,
            // and since the method returns nothing, the caller gets no signal.
            try
            {
                LogHelper.WriteDEBUGLog("DownloadHostFiles start");
                FMBaseDll.DownloadHostFiles();
                LogHelper.WriteDEBUGLog("DownloadHostFiles end");
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                loginexceptionmsg.Add(ex.Message);
            }
        }

        /// <summary>
        /// 根据dll名称设置dll的主窗体句柄
        /// </summary>
        /// <param name="szDllName"></param>
        /// <param name="hHandle"></param>
        /// <returns></returns>
        public static void SetDLLHandle(string szDllName, IntPtr hHandle)
        {
            // A failure is only logged. Unlike DownloadHostFiles, it is not added to
            // LoginExceptionMsg, and the caller is not told.
            try
            {
                LogHelper.WriteDEBUGLog("SetDLLHandle start,szDllName:" + szDllName);
                FMBaseDll.SetDLLHandle(szDllName, hHandle);
                LogHelper.WriteDEBUGLog("SetDLLHandle end");
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 取消IE自动检测代理
        /// </summary>
        public static void CancelIEAutoDetect()
        {
            // Uses the same log-only failure handling as SetDLLHandle.
            try
            {
                LogHelper.WriteDEBUGLog("CancelIEAutoDetect start");
                FMBaseDll.CancelIEAutoDetect();
                LogHelper.WriteDEBUGLog("CancelIEAutoDetect end");
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 是否证书连接
        /// </summary>
        /// <param name="bSetSC">是否设置服务器控件</param>
        /// <returns></returns>
        public static bool isCertConnection(bool bSetSC)
        {
            // The native function returns a bool directly, so no mapping from 1 is needed. bSetSC
            // is forwarded as given.
            try
            {
                LogHelper.WriteDEBUGLog("isCertConnection start");
                bool bResult = FMBaseDll.isCertConnection(bSetSC);
                LogHelper.WriteDEBUGLog("isCertConnection end,result:" + bResult);
                return bResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 校验新登录口令
        /// </summary>
        /// <param name="pwd">登录口令</param>
        /// <param name="errMsg">如果校验通过返回错误信息,否则返回弹出框提示信息</param>
        /// <returns> True:登录密码满足复杂度校验规则 False:不满足规则</returns>
        public static bool checkPassword(string pwd, out string errMsg)
        {
            // A result of 1 means the password meets the rules. Only that code is logged and the
            // password is not written anywhere here.
            try
            {
                LogHelper.WriteDEBUGLog("checkPassword start");
                IntPtr pError = System.IntPtr.Zero;
                int result = FMBaseDll.checkPassword(pwd, out pError);                
                // errMsg is filled whatever the result, as the parameter comment describes for
                // both outcomes. If the pointer stays zero, errMsg becomes null rather than "".
                errMsg = Marshal.PtrToStringAnsi(pError);
                LogHelper.WriteDEBUGLog("checkPassword end,result:" + result);
                return result == 1;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 获取输入框无操作时间限制
        /// </summary>
        /// <returns>输入框无操作时间限制,单位:秒</returns>
        public static int GetOnlineUserTime()
        {
            // The native limit is returned as a plain int, and the returns comment gives seconds
            // as its unit.
            try
            {
                LogHelper.WriteDEBUGLog("GetOnlineUserTime start");
                int iResult = FMBaseDll.GetOnlineUserTime();
                LogHelper.WriteDEBUGLog("GetOnlineUserTime end,result:" + iResult);
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the communication settings as one raw string, without parsing it.
        /// </summary>
        public static string GetCommCfg()
        {
            try
            {
                LogHelper.WriteDEBUGLog("GetCommCfg start");
                IntPtr ptrDat = IntPtr.Zero;
                FMBaseDll.GetCommCfg(out ptrDat);
                string strCom = Marshal.PtrToStringAnsi(ptrDat);
                FreeBuffer(ptrDat);
                LogHelper.WriteDEBUGLog("GetCommCfg end,strCom:" + strCom);
                return strCom;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 获取系统公告
        /// </summary>
        /// <returns></returns>
        public static System.Collections.Generic.List<SysNotice> GetSysNotice()
        {
            // Each non-empty CRLF line becomes a SysNotice through its constructor.
            try
            {
                LogHelper.WriteDEBUGLog("GetSysNotice start");
                IntPtr pos = new IntPtr(0);
                FMBaseDll.GetSysNotice(out pos);
                string szRsp = Marshal.PtrToStringAnsi(pos);
                FreeBuffer(pos);
                // A null reply makes Split throw, and the exception is logged and rethrown.
                string[] lines = szRsp.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                System.Collections.Generic.List<SysNotice> list = new System.Collections.Generic.List<SysNotice>();
                foreach (string s in lines)//此循环表示每一行的所有数据
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        SysNotice entity = new SysNotice(s);
                        list.Add(entity);
                    }
                }
                LogHelper.WriteDEBUGLog("GetSysNotice end");
                return list;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 银行排序动态控制
        /// </summary>
        /// <returns></returns>
        public static int GetBnkStsTime()
        {
            // Returns the native integer unchanged.
            try
            {
                LogHelper.WriteDEBUGLog("GetBnkStsTime start");
                int res = FMBaseDll.GetBnkStsTime();
                LogHelper.WriteDEBUGLog("GetBnkStsTime end,res:" + res);
                return res;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }            
        }

        /// <summary>
        /// 进行数字签名
        /// </summary>
        /// <returns></returns>
        public static string Sign(string szSourceStr)
        {
            try
            {
                // szSourceStr is Base64. It is decoded as UTF-8 only to look for markers, and the
                // native Sign then receives either this original Base64 or a re-encoded form of
                // it.
                LogHelper.WriteDEBUGLog("Sign start,szSourceStr:" + szSourceStr);
                string strConvertSourceStr = szSourceStr;
                // Convert.FromBase64String throws FormatException when szSourceStr is not valid
                // Base64. That exception reaches the catch and is rethrown before any native call.
                byte[] input = Convert.FromBase64String(szSourceStr);
                string strSourceStr = System.Text.Encoding.UTF8.GetString(input);
                bool isShowSign = false;
                // A "<Show>" marker sets SysCom.m_bIsWaittingSignAck before the native call, and
                // isShowSign records that the flag must be cleared afterwards.
                if (strSourceStr.Contains("<Show>"))
                {
                    isShowSign = true;
                    SysCom.m_bIsWaittingSignAck = true;
                }
                // Re-encoding happens only when the text contains "gbk" or "GBK" and also contains
                // "<Show>". A mixed-case "Gbk" does not match, and in every other case the
                // original argument is passed through untouched.
                if (strSourceStr.Contains("gbk") || strSourceStr.Contains("GBK"))
                {
                    if (strSourceStr.Contains("<Show>"))
                    {
                        // The decoded text is encoded as GBK bytes and then as Base64 again, so
                        // the native side receives GBK-encoded content instead of the caller's
                        // UTF-8 bytes.
                        strConvertSourceStr = Convert.ToBase64String(System.Text.Encoding.GetEncoding("gbk").GetBytes(strSourceStr));
                        LogHelper.WriteDEBUGLog("to GBK and base64:\r\n" + strConvertSourceStr);
                    }
                }
                IntPtr tprt = System.IntPtr.Zero;
                FMBaseDll.Sign(strConvertSourceStr, out tprt);
                if (isShowSign)
                {
                    // The flag is cleared as soon as the native call returns, before the result
                    // pointer is read.
                    SysCom.m_bIsWaittingSignAck = false;
                }
                string szResult = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("Sign end,result:" + szResult);
                return szResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 取得数字签名站点数组
        /// </summary>
        /// <returns></returns>
        public static string[] GetSignSite()
        {
            try
            {
                LogHelper.WriteDEBUGLog("GetSignSite start,");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetSignSite(out tprt);
                string szResult = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("GetSignSite end,"+szResult);
                // Empty segments are dropped, so "s1;s2;" gives ["s1", "s2"] and an empty reply
                // gives an empty array. A null reply would throw in Split, and that exception is
                // rethrown.
                return szResult.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 获取当前服务器地址
        /// </summary>
        /// <returns></returns>
        public static string GetHost()
        {
            // Reads the current host without writing any log lines. The pointer is released
            // through FMBaseDll.FreeBuffer directly rather than the FreeBuffer wrapper, so a
            // failure there is logged once, by this catch.
            try
            {
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetHost(out tprt);
                string szResult = Marshal.PtrToStringAnsi(tprt);
                FMBaseDll.FreeBuffer(tprt);
                return szResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// The pattern values are logged in full and forwarded. A failure is rethrown without being
        /// logged here.
        /// </summary>
        public static void SetPatternVals(string szPatternVals)
        {
            try
            {
                LogHelper.WriteDEBUGLog("SetPatternVals Start:" + szPatternVals);
                FMBaseDll.SetPatternVals(szPatternVals);
                LogHelper.WriteDEBUGLog("SetPatternVals end" );
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns "" on failure instead of rethrowing, and releases the buffer through
        /// FMBaseDll.FreeBuffer directly.
        /// </summary>
        public static string GetCidUrl()
        {
            try
            {
                LogHelper.WriteDEBUGLog("getCidUrl Start:");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getCidUrl(out tprt);
                string szResult = Marshal.PtrToStringAnsi(tprt);
                FMBaseDll.FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("getCidUrl End:"+szResult);
                return szResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// This public, parameterless GetUsResSet returns the native text unparsed. The private
        /// overload that takes a string extracts only the RESATT value from a getBizInf section.
        /// </summary>
        public static string GetUsResSet()
        {
            try
            {
                LogHelper.WriteDEBUGLog("GetUsResSet Start:");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getUsResSet(out tprt);
                string szResult = Marshal.PtrToStringAnsi(tprt);
                FMBaseDll.FreeBuffer(tprt);
                LogHelper.WriteInfoLog("GetUsResSet end:"+szResult);
                return szResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return "";
            }
        }

        public static System.Collections.Generic.List<PanElsPam> getPanElsPamList()
        {
            try
            {
                // Fetches panel parameters and keeps only those that pass the filter below. The
                // private overload of the same name applies the same filter to a string it is
                // given.
                LogHelper.WriteDEBUGLog("getPanElsPamList Start:");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getPanElsPam(out tprt);
                string result = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                // A null reply makes Split throw. This public version rethrows, unlike the parsers
                // used by getBizInf.
                string[] lines = result.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                System.Collections.Generic.List<PanElsPam> list = new System.Collections.Generic.List<PanElsPam>();
                foreach (string s in lines)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        PanElsPam panel = new PanElsPam(s);
                        // A panel is kept when PamPamExt starts with "T1,M,", has something after
                        // that prefix and PamPamNam is "Y". "T1,M," alone is 5 characters long and
                        // is dropped, while "T1,M,A" with "Y" is kept.
                        if (panel.PamPamExt.StartsWith("T1,M,") && panel.PamPamExt.Length > 5 && panel.PamPamNam=="Y")
                        {
                            list.Add(panel);
                        }
                    }
                }
                LogHelper.WriteInfoLog("getPanElsPamList end:" + result);
                return list;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Looks up one user resource by type and code and returns the raw reply, or "" if anything
        /// fails.
        /// </summary>
        public static string getUserRes(string szRESTYP,string szRESCOD)
        {
            try
            {
                LogHelper.WriteInfoLog("getUserRes start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getUserRes(szRESTYP,szRESCOD, out tprt);
                string result = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);                
                LogHelper.WriteInfoLog("getUserRes end=" + result);
                return result;
            }catch(Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// The reply is parsed by getUserNoticesCountInfo, the same parser getBizInf uses for its
        /// notice-count section, so both produce the same VIEWTP/TOLMSG records.
        /// </summary>
        public static System.Collections.Generic.List<UserNoticesCountInfo> getNoticesQuantity()
        {
            try
            {
                LogHelper.WriteInfoLog("getNoticesQuantity start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getNoticesQuantity(out tprt);
                string result = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("getNoticesQuantity end=" + result);
                return getUserNoticesCountInfo(result);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return new System.Collections.Generic.List<UserNoticesCountInfo>();
            }
        }
        
        public static LoginInitObj getBizInf(string szCltUid)
        {
            // Every section comes from one native getBizInf reply. BizInfoSubStr returns "" for a
            // missing tag, and each parser catches its own errors, so a bad or missing section
            // leaves only that one property empty or default while the others are still filled.
            try
            {
                LogHelper.WriteInfoLog("getBizInf start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getBizInf(szCltUid, out tprt);
                string result = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                // Each of the eleven tags is eleven characters long, and the fixed offset in
                // BizInfoSubStr relies on that. A tag of any other length would shift where its
                // section starts.
                string bankStateStr = BizInfoSubStr("[DCQRYBKSZ]", result);
                string picListStr = BizInfoSubStr("[SFCPIQRYY]", result);
                string syncinfo = BizInfoSubStr("[SYNTCINFY]", result);
                string webinfo = BizInfoSubStr("[SYSSOTKNY]", result);
                string onlineInfo = BizInfoSubStr("[USUSRLSTZ]", result);
                string uPower = BizInfoSubStr("[USHASAUTY]", result);
                string uCountInfo = BizInfoSubStr("[USUSRONLZ]", result);
                string uSet = BizInfoSubStr("[USRESATTY]", result);
                string SUVURL = BizInfoSubStr("[SVSUVYURL]", result);
                string uNoticesCountInfo = BizInfoSubStr("[NMTOLQRYY]", result);
                string loginUser = BizInfoSubStr("[USCHNOPNY]", result);
                LoginInitObj entity = new LoginInitObj();
                entity.BankStateList = getBankStateList(bankStateStr);
                entity.BgroudPicList = getBgroundPicList(picListStr);
                entity.SysNoticeList = getSysNoticeList(syncinfo);
                entity.OnlineFriendList = getOnlineInfoList(onlineInfo);
                // getWebPageInfo reads the token, the server URL and the language from the
                // [SYSSOTKNY] section.
                entity.WebPageInfo = getWebPageInfo(webinfo);
                entity.UserPower = getUserPower(uPower);
                entity.UserCountInfo = getUserContInfo(uCountInfo);
                // The private GetUsResSet overload is chosen here because it takes the section
                // string and returns only its RESATT value.
                entity.UserSet = GetUsResSet(uSet);
                entity.SUVURL = getSUVURL(SUVURL);
                entity.UserNoticesCountList = getUserNoticesCountInfo(uNoticesCountInfo);
                entity.LoginUser= getLoginUser(loginUser);
                LogHelper.WriteInfoLog("getBizInf end:" + result);
                return entity;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                // Only an exception outside the section parsers, such as one from the native call
                // or the string copy, reaches this catch. The message goes to LoginExceptionMsg
                // and an empty LoginInitObj is returned.
                loginexceptionmsg.Add(ex.Message);
                return new LoginInitObj();
            }
        }

        /// <summary>
        /// 获取handy签退时间
        /// </summary>
        /// <param name="szCltUid"></param>
        /// <returns></returns>
        public static string getMobileDATTIM(string szCltUid,out string strMOBSTA)
        {
            // strMOBSTA gets a value before the try, so the out parameter is set even when the
            // catch returns.
            strMOBSTA = "N";
            try
            {
                LogHelper.WriteInfoLog("getBizInf start");
                IntPtr tprt = new IntPtr(0);
                // Calls the same native getBizInf as the method above but keeps only the
                // [USCHNOPNY] section, from which it reads DATTIM and MOBSTA.
                FMBaseDll.getBizInf(szCltUid, out tprt);
                string result = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                string loginUserDATTIM = getLoginUserDATTIM(BizInfoSubStr("[USCHNOPNY]", result), out strMOBSTA );
                LogHelper.WriteInfoLog("getBizInf end:" + result);

                return loginUserDATTIM;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                // On failure "" is returned, and strMOBSTA keeps "N" unless a value had already
                // been read.
                return "";
            }
        }

        /// <summary>
        /// 截取登录返回值
        /// </summary>
        /// <param name="bizInfo"></param>
        /// <returns></returns>
        private static string BizInfoSubStr(string strStart, string bizInfo)
        { 
            // The tag is found with IndexOf, so only its first occurrence counts. A null or empty
            // bizInfo, or a missing tag, returns "".
            if (!string.IsNullOrEmpty(bizInfo) && bizInfo.IndexOf(strStart)>-1)
            {
                // 8 + 3 is 11, the length of each tag such as "[DCQRYBKSZ]", so start points just
                // past the tag. For "[DCQRYBKSZ]abc[SFCPIQRYY]x", start is 11, the next '[' is at
                // 14 and the section is "abc".
                int start = bizInfo.IndexOf(strStart) + (8 + 3);
                // The search for '[' starts at start, so the tag's own opening bracket is not
                // found again.
                int end = bizInfo.IndexOf("[", start);
                // The slice stops at the next '[' when that bracket lies at or after start.
                // Otherwise the whole remainder of bizInfo is taken.
                int length = (end - start) >= 0 ? (end - start) : (bizInfo.Length - start);
                return bizInfo.Substring(start, length);
            }
            return "";
        }

        /// <summary>
        /// Builds the bank list for getBizInf from a section string, and "" gives an empty list.
        /// Only BEITYP, C_BEITYP, BNKSTS and TRDNUM are read here, while GetBnkSts also reads
        /// DCBSTS and BNKCOT.
        /// </summary>
        private static System.Collections.Generic.List<BankState> getBankStateList(string bankstateStr)
        {
            try
            {
                System.Collections.Generic.List<BankState> list = new System.Collections.Generic.List<BankState>();
                if (string.IsNullOrEmpty(bankstateStr))
                {
                    return list;
                }
                foreach (string LINE in bankstateStr.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    BankState bnk = new BankState();
                    // SysCom.SetDefault runs before parsing, so fields not found in the line keep
                    // whatever that call assigned.
                    SysCom.SetDefault(bnk);
                    foreach (string COLS in LINE.Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (COLS.Contains("BEITYP=") && !COLS.Contains("C_BEITYP="))
                        {
                            bnk.BEITYP = COLS.Substring("BEITYP=".Length);
                        }
                        if (COLS.Contains("C_BEITYP="))
                        {
                            bnk.C_BEITYP = COLS.Substring("C_BEITYP=".Length);
                        }
                        if (COLS.Contains("BNKSTS="))
                        {
                            bnk.BNKSTS = COLS.Substring("BNKSTS=".Length);
                        }
                        if (COLS.Contains("TRDNUM="))
                        {
                            bnk.TRDNUM = COLS.Substring("TRDNUM=".Length);
                        }
                    }
                    list.Add(bnk);
                }

                // Only the first BELBERIA row found is moved, and any later ones keep their
                // positions.
                foreach (BankState state in list)
                {
                    // This overload only moves the BELBERIA row to the front. It does not group
                    // rows by status the way GetBnkSts does.
                    if (state.BEITYP == "BELBERIA")
                    {
                        list.Remove(state);
                        list.Insert(0, state);
                        // The break is required because the list was just changed inside its own
                        // foreach. Letting the enumerator move on would throw
                        // InvalidOperationException.
                        break;
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return new System.Collections.Generic.List<BankState>();
            }
        }

        /// <summary>
        /// Parses the same way as QueryPersonalAdPictures and sorts by LOCIND as a string, but it
        /// starts from a getBizInf section and applies SysCom.SetDefault to each picture.
        /// </summary>
        private static System.Collections.Generic.List<BgroudPic> getBgroundPicList(string strPicList)
        {
            try
            {
                System.Collections.Generic.List<BgroudPic> list = new System.Collections.Generic.List<BgroudPic>();
                // IsNullOrWhiteSpace also treats a section made only of spaces or line breaks as
                // empty.
                if (string.IsNullOrWhiteSpace(strPicList))
                { 
                    return list;
                }
                string[] lines = strPicList.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in lines)//此循环表示一行记录
                {
                    string[] cols = s.Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
                    BgroudPic pic = new BgroudPic();
                    SysCom.SetDefault(pic);
                    foreach (string ss in cols)
                    {
                        if (ss.Contains("FILNAM="))
                        {
                            pic.FILNAM = ss.Substring("FILNAM=".Length);
                        }
                        if (ss.Contains("LOCIND="))
                        {
                            pic.LOCIND = ss.Substring("LOCIND=".Length);
                        }
                        if (ss.Contains("FILENO="))
                        {
                            pic.FILENO = ss.Substring("FILENO=".Length);
                        }
                        pic.IsUpload = true;
                    }
                    list.Add(pic);
                }
                return list.Count() == 0 ? list : list.OrderBy(r => r.LOCIND).ToList();
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return new System.Collections.Generic.List<BgroudPic>();
            }
        }

        /// <summary>
        /// Splits the notice section into lines and builds one SysNotice per line.
        /// SysCom.SetDefault runs after the constructor here, so it is applied after the
        /// constructor has parsed the line.
        /// </summary>
        private static System.Collections.Generic.List<SysNotice> getSysNoticeList(string strNotice)
        {
            try
            {
                System.Collections.Generic.List<SysNotice> list = new System.Collections.Generic.List<SysNotice>();
                if (string.IsNullOrWhiteSpace(strNotice))
                {
                    return list;
                }
                string[] lines = strNotice.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in lines)//此循环表示每一行的所有数据
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        SysNotice entity = new SysNotice(s);
                        SysCom.SetDefault(entity);
                        list.Add(entity);
                    }
                }

                return list;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return new System.Collections.Generic.List<SysNotice>();
            }
        }

        /// <summary>
        /// Reads TKNNBR, SVRURL and LANGUE as a single record. For "" there are no segments, and
        /// the object with its defaults is returned.
        /// </summary>
        private static WebPageInfo getWebPageInfo(string strWebInfo)
        {
            try
            {
                WebPageInfo entity = new WebPageInfo();
                SysCom.SetDefault(entity);
                // CRLF is removed before splitting. Without that, a trailing line break would stay
                // in the last value, for example LANGUE "zh-cn\r\n".
                string[] cols = strWebInfo.Replace("\r\n", "").Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string ss in cols)
                {
                    if (ss.Contains("TKNNBR="))
                    {
                        entity.Token = ss.Substring("TKNNBR=".Length);
                    }
                    if (ss.Contains("SVRURL="))
                    {
                        entity.SvrURL = ss.Substring("SVRURL=".Length);
                    }
                    if (ss.Contains("LANGUE="))//zh-cn,en-us,zh-tw
                    {
                        entity.Language = ss.Substring("LANGUE=".Length);
                    }
                }
                return entity;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return new WebPageInfo();
            }
        }

        /// <summary>
        /// Builds a LoginInitObj from a URL-style string rather than from a getBizInf reply. The
        /// part before "?" becomes the server URL, and the token, lang and userType query values
        /// are cut out with the three-argument BizInfoSubStr.
        /// </summary>
        public static LoginInitObj getWebPageInfoFormate(string strWebInfo)
        {
            try
            {
                LoginInitObj loginInitObj = new LoginInitObj();
                WebPageInfo entity = new WebPageInfo();
                SysCom.SetDefault(entity);
                // Without a "?", the server URL is not set here and keeps the value
                // SysCom.SetDefault gave it.
                int ssPar = strWebInfo.IndexOf("?");
                if (ssPar > -1)
                {
                    entity.SvrURL = strWebInfo.Substring(0, ssPar);
                    if (entity.SvrURL.IndexOf("common!topage.do") < 0)
                    {
                        // The page path is appended only when missing.
                        // "svr/app?token=abc&lang=en&userType=1" yields SvrURL
                        // "svr/app/common!topage.do", Token "abc", Language "en" and UserType "1";
                        // the last value runs to the end because no "&" follows it.
                        entity.SvrURL = entity.SvrURL + "/common!topage.do";
                    }
                }
                
                entity.Token = BizInfoSubStr("token=", strWebInfo,"&");
                entity.Language= BizInfoSubStr("lang=", strWebInfo, "&");
                loginInitObj.UserType = BizInfoSubStr("userType=", strWebInfo, "&");
                
                loginInitObj.WebPageInfo = entity;
                
                return loginInitObj;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                // A failure, for example a null strWebInfo, is recorded in LoginExceptionMsg and
                // an empty LoginInitObj is returned.
                loginexceptionmsg.Add(ex.Message);
                return new LoginInitObj();
            }
        }

        /// <summary>
        /// 截取登录返回值
        /// </summary>
        /// <param name="bizInfo"></param>
        /// <returns></returns>
        private static string BizInfoSubStr(string strStart, string bizInfo, string endFlag)
        {
            // Works like the two-argument overload, but the offset is the key's own length and the
            // end marker comes from the caller. The value runs from just after strStart up to the
            // next endFlag, or to the end of the text if none follows.
            if (!string.IsNullOrEmpty(bizInfo) && bizInfo.IndexOf(strStart) > -1)
            {
                int start = bizInfo.IndexOf(strStart) + strStart.Length;
                int end = bizInfo.IndexOf(endFlag, start);
                // When endFlag is not found, IndexOf gives -1, end - start is negative and the
                // rest of the string is taken. For "a=1&b=2" with key "b=", start is 6, no "&"
                // follows and the result is "2".
                int length = (end - start) >= 0 ? (end - start) : (bizInfo.Length - start);
                return bizInfo.Substring(start, length);
            }
            return "";
        }

        /// <summary>
        /// A private twin of the public getPanElsPamList that parses a given string instead of
        /// calling the native function, with the same "T1,M,"/"Y" filter.
        /// </summary>
        private static System.Collections.Generic.List<PanElsPam> getPanElsPamList(string strPanElsPam)
        {
            try
            {
                LogHelper.WriteDEBUGLog("getPanElsPamListFormate Start:");
                // A null input makes Split throw. Unlike the parsers getBizInf uses, this one
                // rethrows the exception after logging it.
                string[] lines = strPanElsPam.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                System.Collections.Generic.List<PanElsPam> list = new System.Collections.Generic.List<PanElsPam>();
                foreach (string s in lines)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        PanElsPam panel = new PanElsPam(s);
                        if (panel.PamPamExt.StartsWith("T1,M,") && panel.PamPamExt.Length > 5 && panel.PamPamNam == "Y")
                        {
                            list.Add(panel);
                        }
                    }
                }
                LogHelper.WriteInfoLog("getPanElsPamListFormate end:" + strPanElsPam);
                return list;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Reads AUTCOD and AUTFLG from the rights section. Each key is tested with its own if, so
        /// a later duplicate overwrites an earlier one.
        /// </summary>
        private static UserPower getUserPower(string strupower)
        { 
            try
            {
                UserPower entity = new UserPower();
                SysCom.SetDefault(entity);
                // CRLF is removed first so that all fields are treated as one record and no line
                // break ends up inside a value.
                string[] cols = strupower.Replace("\r\n", "").Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string ss in cols)
                {
                    if (ss.Contains("AUTCOD="))
                    {
                        entity.AUTCOD = ss.Substring("AUTCOD=".Length);
                    }
                    if (ss.Contains("AUTFLG="))
                    {
                        entity.AUTFLG = ss.Substring("AUTFLG=".Length);
                    }
                }
                return entity;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return new UserPower();
            }
        }

        /// <summary>
        /// Parses friends the same way as GetUsreOnline, but from a getBizInf section. Blank input
        /// returns an empty list, and a failure returns an empty list instead of rethrowing.
        /// </summary>
        private static System.Collections.Generic.List<OnlineFriend> getOnlineInfoList(string tFriendInfoStr)
        {
            try
            {
                System.Collections.Generic.List<OnlineFriend> list = new System.Collections.Generic.List<OnlineFriend>();
                if (string.IsNullOrWhiteSpace(tFriendInfoStr))
                {
                    return list;
                }
                string szEMLADR = string.Empty;
                string szUSRNAM = string.Empty;
                string szTELNBR = string.Empty;
                string szMOBILE = string.Empty;
                string szUSRNBR = string.Empty;
                string szIMGLOG = string.Empty;
                string szUSRFLG = string.Empty;
                string szIMGORG = string.Empty;
                var lines = tFriendInfoStr.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);//这里根据换行符将行数据全部读出存为数组
                foreach (string s in lines)//此循环表示一行记录
                {
                    string[] cols = s.Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string ss in cols)
                    {
                        if (ss.Contains("EMLADR="))
                        {
                            szEMLADR = ss.Substring("EMLADR=".Length).Trim();
                        }
                        else if (ss.Contains("MOBILE="))
                        {
                            szMOBILE = ss.Substring("MOBILE=".Length).Trim();
                        }
                        else if (ss.Contains("TELNBR="))
                        {
                            szTELNBR = ss.Substring("TELNBR=".Length).Trim();
                        }
                        else if (ss.Contains("USRNAM="))
                        {
                            szUSRNAM = ss.Substring("USRNAM=".Length).Trim();
                        }
                        else if (ss.Contains("USRNBR="))
                        {
                            szUSRNBR = ss.Substring("USRNBR=".Length).Trim();
                        }
                        else if (ss.Contains("USRFLG="))
                        {
                            szUSRFLG = ss.Substring("USRFLG=".Length).Trim();
                        }
                        else if (ss.Contains("IMGLOG="))
                        {
                            szIMGLOG = ss.Substring("IMGLOG=".Length).Trim();
                        }
                        else if (ss.Contains("IMGORG="))
                        {
                            szIMGORG = ss.Substring("IMGORG=".Length).Trim();
                        }
                    }
                    OnlineFriend friend = new OnlineFriend(szEMLADR, szMOBILE, szTELNBR, szUSRNAM, szUSRNBR, szIMGLOG, szIMGORG, szUSRFLG);
                    list.Add(friend);
                }
                return list;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return new System.Collections.Generic.List<OnlineFriend>();
            }
        }

        /// <summary>
        /// Reads four counters as text from one record. "CBSUSO=" and "PRJUSO=" do not contain each
        /// other, and neither do the two USR keys, so the independent ifs cannot assign a value to
        /// the wrong field.
        /// </summary>
        private static UserContInfo getUserContInfo(string struCout)
        {
            try
            {
                UserContInfo entity = new UserContInfo();
                SysCom.SetDefault(entity);
                string[] cols = struCout.Replace("\r\n", "").Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string ss in cols)
                {
                    if (ss.Contains("CBSUSO="))
                    {
                        entity.CBSUSO = ss.Substring("CBSUSO=".Length);
                    }
                    if (ss.Contains("CBSUSR="))
                    {
                        entity.CBSUSR = ss.Substring("CBSUSR=".Length);
                    }
                    if (ss.Contains("PRJUSO="))
                    {
                        entity.PRJUSO = ss.Substring("PRJUSO=".Length);
                    }
                    if (ss.Contains("PRJUSR="))
                    {
                        entity.PRJUSR = ss.Substring("PRJUSR=".Length);
                    }
                }
                return entity;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return new UserContInfo();
            } 
        }

        /// <summary>
        /// Returns the RESATT value from the section. If the key appears more than once the last
        /// one wins, and "" is returned when it is absent.
        /// </summary>
        private static string GetUsResSet(string strUsResSet)
        {
            try
            {
                string atrtStr = "";
                string[] cols = strUsResSet.Replace("\r\n", "").Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string ss in cols)
                {
                    if (ss.Contains("RESATT="))
                    {
                        atrtStr = ss.Substring("RESATT=".Length);
                    }
                }
                return atrtStr;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Uses the same pattern for SUVURL: the last occurrence wins and a missing key gives "".
        /// </summary>
        private static string getSUVURL(string strSUVURL)
        {
            try
            {
                string atrtStr = "";
                string[] cols = strSUVURL.Replace("\r\n", "").Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string ss in cols)
                {
                    if (ss.Contains("SUVURL="))
                    {
                        atrtStr = ss.Substring("SUVURL=".Length);
                    }
                }
                return atrtStr;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Each CRLF line becomes one UserNoticesCountInfo, with VIEWTP and TOLMSG read as text. A
        /// null or empty input gives an empty list.
        /// </summary>
        private static System.Collections.Generic.List<UserNoticesCountInfo> getUserNoticesCountInfo(string strUserNoticeCntInfo)
        {
            try
            {
                System.Collections.Generic.List<UserNoticesCountInfo> list = new System.Collections.Generic.List<UserNoticesCountInfo>();
                if (string.IsNullOrEmpty(strUserNoticeCntInfo))
                {
                    return list;
                }
                var lines = strUserNoticeCntInfo.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);//这里根据换行符将行数据全部读出存为数组
                for (int i = 0; i < lines.Length; i++)//此循环表示一行记录
                {
                    UserNoticesCountInfo noticesCountInfo = new UserNoticesCountInfo();
                    SysCom.SetDefault(noticesCountInfo);
                    // Fields are split on " ;" and tested with independent ifs, so a line that
                    // repeats a key keeps its last value.
                    string[] cols = lines[i].Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string ss in cols)
                    {
                        if (ss.Contains("VIEWTP="))
                        {
                            noticesCountInfo.VIEWTP = ss.Substring("VIEWTP=".Length);
                        }
                        if (ss.Contains("TOLMSG="))
                        {
                            noticesCountInfo.TOLMSG = ss.Substring("TOLMSG=".Length);
                        }
                    }
                    list.Add(noticesCountInfo);
                }
                return list;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return new System.Collections.Generic.List<UserNoticesCountInfo>();
            }
        }

        /// @>FM-LOGIN|firmflow.dll|getKeyIdAndCheckPwd|输入明文password
        public static string getKeyIdAndCheckPwd(string strPwd)
        {
            // The plain-text password is forwarded to the native call, and only the returned key
            // id is logged. A failure returns "" rather than rethrowing.
            try
            {
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getKeyIdAndCheckPwd(strPwd,out tprt);
                string result = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("KeyId=" + result);
                return result;

            } catch(Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Reads the [USCHNOPNY] section as one record of " ;"-separated fields into a LoginUser.
        /// Each key is tested independently, so a later duplicate overwrites an earlier one.
        /// </summary>
        private static LoginUser getLoginUser(string strLoginUser)
        {
            try
            {
                LoginUser entity = new LoginUser();
                SysCom.SetDefault(entity);
                // The split runs on the raw section, so a line break stays inside whichever value
                // it follows.
                string[] cols = strLoginUser.Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string ss in cols)
                {
                    if (ss.Contains("USRNBR="))
                    {
                        // CRLF is stripped from USRNBR and DATTIM only. The other values keep any
                        // line break that sits next to them in the section.
                        entity.USRNBR = ss.Substring("USRNBR=".Length).Replace("\r\n", "");
                    }
                    if (ss.Contains("EMLADR="))
                    {
                        entity.EMLADR = ss.Substring("EMLADR=".Length);
                    }
                    if (ss.Contains("IMGDTA="))
                    {
                        entity.IMGDTA = ss.Substring("IMGDTA=".Length);
                    }
                    if (ss.Contains("IMGLOG="))
                    {
                        entity.IMGLOG = ss.Substring("IMGLOG=".Length);
                    }
                    if (ss.Contains("IMGORG="))
                    {
                        entity.IMGORG = ss.Substring("IMGORG=".Length);
                    }
                    if (ss.Contains("LGNNAM="))
                    {
                        entity.LGNNAM = ss.Substring("LGNNAM=".Length);
                    }
                    if (ss.Contains("MBLNBR="))
                    {
                        entity.MBLNBR = ss.Substring("MBLNBR=".Length);
                    }

                    if (ss.Contains("MCHNBR="))
                    {
                        entity.MCHNBR = ss.Substring("MCHNBR=".Length);
                    }
                    if (ss.Contains("DATTIM="))
                    {
                        // The CRLF is removed before the key is cut off, so "DATTIM=X\r\n" yields
                        // "X".
                        entity.DATTIM = ss.Replace("\r\n", "");
                        entity.DATTIM = entity.DATTIM.Substring("DATTIM=".Length);
                    }
                    if (ss.Contains("MCHTIM="))
                    {
                        entity.MCHTIM = ss.Substring("MCHTIM=".Length);
                    }
                    if (ss.Contains("STSMOB="))
                    {
                        entity.STSMOB = ss.Substring("STSMOB=".Length);
                    }
                    if (ss.Contains("STSWEB="))
                    {
                        entity.STSWEB = ss.Substring("STSWEB=".Length);
                    }
                    if (ss.Contains("TELNBR="))
                    {
                        entity.TELNBR = ss.Substring("TELNBR=".Length);
                    }
                    if (ss.Contains("USRNAM="))
                    {
                        entity.USRNAM = ss.Substring("USRNAM=".Length);
                    }
                }
                return entity;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return new LoginUser();
            }
        }

        /// <summary>
        /// Reads just DATTIM and MOBSTA from the same section format. strMOBSTA stays "N" unless a
        /// MOBSTA field is present, and DATTIM keeps whatever SysCom.SetDefault gave it when the
        /// field is absent.
        /// </summary>
        private static string getLoginUserDATTIM(string strLoginUser , out string strMOBSTA)
        {
            strMOBSTA = "N";
            try
            {
                LoginUser entity = new LoginUser();
                SysCom.SetDefault(entity);
                string[] cols = strLoginUser.Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string ss in cols)
                {
                    if (ss.Contains("DATTIM="))
                    {
                        entity.DATTIM = ss.Replace("\r\n", "");
                        entity.DATTIM = entity.DATTIM.Substring("DATTIM=".Length);
                    }
                    if (ss.Contains("MOBSTA="))
                    {
                        strMOBSTA = ss.Replace("\r\n", "");
                        strMOBSTA= strMOBSTA.Substring("MOBSTA=".Length);
                    }
                }
                return entity.DATTIM;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// 上传附件并返回附件编号
        /// </summary>
        /// <param name="sFilePath"></param>
        /// <returns></returns>
        public static bool UploadIMGAndRetFileNo(string sFilePath,out string szFileNo)
        {
            try
            {
                LogHelper.WriteDEBUGLog("UploadIMGAndRetFileNo Start:");
                IntPtr tprt = new IntPtr(0);
                // The out value is set before the call and again in the catch, so callers get ""
                // on every failure path.
                szFileNo = "";
                bool result = FMBaseDll.UploadIMGAndRetFileNo(sFilePath, out tprt) == 1;

                // Trim on a null string throws NullReferenceException. A missing file number
                // therefore sends the method into the catch, which returns false even if the
                // upload itself reported 1.
                szFileNo = Marshal.PtrToStringAnsi(tprt).Trim();
                FreeBuffer(tprt);
                LogHelper.WriteDEBUGLog("UploadIMGAndRetFileNo End: result=" + result+ "  图片附件编号="+ szFileNo);
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                szFileNo = "";
                return false;
            }
        }

        /// <summary>
        /// 获取菜单地址(扩展行内中台业务菜单接口)
        /// </summary>
        /// <param name="szMenuId">菜单id</param>
        /// <returns></returns>
        public static string GetMenuUrl(string szMenuId)
        {
            // Logs the menu id and the resulting URL at info level, and returns "" on failure.
            try
            {
                LogHelper.WriteInfoLog("szMenuId=" + szMenuId);
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.GetMenuUrl(szMenuId, out tprt);
                string MenuUrl = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("MenuUrl=" + MenuUrl);
                return MenuUrl;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// 根据口令获取UKEY类型、状态(当前为常工口令0或者空时，不做任何返回；非常工口令时才返回ukey信息)
        /// </summary>
        /// <returns>-1 常工口令 1:USB型 2:微型</returns>
        public static int GetCardType()
        {
            try
            {
                // The native code is returned as is, and the catch returns -1.
                int Result = FMBaseDll.GetCardType();
                LogHelper.WriteInfoLog("GetCardType=" + Result);
                return Result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        #region 分支相关
        /// <summary>
        /// 取得客户机构区域
        /// </summary>
        /// <returns></returns>
        public static System.Collections.Generic.List<Branch> getBranchInfo()
        {
            try
            {
                // Parses a single line of " ;"-separated "id=name" pairs; for example "01=North
                // ;02=South" gives two Branch objects.
                System.Collections.Generic.List<Branch> BranchList = new System.Collections.Generic.List<Branch>();
                LogHelper.WriteInfoLog("getBranchInfo start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getBranchInfo(out tprt);
                string strReturn = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("getBranchInfo end=" + strReturn);

                string[] strBranch = strReturn.Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string strTemp in strBranch)
                {
                    // Splitting on "=" and using only the first two parts means a name that
                    // contains "=" is cut at that point. An entry with nothing after "=" gives one
                    // part, index 1 then throws, and the catch returns an empty list for the whole
                    // call.
                    string[] strTemp1 = strTemp.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                    Branch entity = new Branch();
                    entity.BranchId = strTemp1[0];
                    entity.BranchName = strTemp1[1];
                    BranchList.Add(entity);
                }
                return BranchList;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return new System.Collections.Generic.List<Branch>();
            }

        }

        /// <summary>
        /// 取得客户项目信息
        /// </summary>
        /// <returns></returns>
        public static System.Collections.Generic.List<ProjectInfo> getPrjInfo(string szPrjcod, string szBranchNo, string szPrjNam)
        {
            // All three filters are forwarded to the native query, and each CRLF line of the reply
            // becomes one ProjectInfo.
            try
            {
                System.Collections.Generic.List<ProjectInfo> Projectlist = new System.Collections.Generic.List<ProjectInfo>();
                LogHelper.WriteInfoLog("getPrjInfo start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getPrjInfo(szPrjcod, szBranchNo, szPrjNam, out tprt);
                string strReturn = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("getPrjInfo end=" + strReturn);

                string[] lines = strReturn.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);//这里根据换行符将行数据全部读出存为数组
                foreach (string s in lines)//此循环表示一行记录
                {
                    ProjectInfo entity = new ProjectInfo();
                    SysCom.SetDefault(entity);
                    string[] cols = s.Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string ss in cols)
                    {
                        // No key here is a substring of another key, so the independent ifs assign
                        // each segment to exactly one field.
                        if (ss.Contains("PRJCOD="))
                        {
                            entity.PRJCOD = ss.Substring("PRJCOD=".Length);
                        }
                        if (ss.Contains("PRJNAM="))
                        {
                            entity.PRJNAM = ss.Substring("PRJNAM=".Length);
                        }
                        if (ss.Contains("VBNKNAM="))
                        {
                            entity.VBNKNAM = ss.Substring("VBNKNAM=".Length);
                        }
                        if (ss.Contains("OPNDAT="))
                        {
                            entity.OPNDAT = ss.Substring("OPNDAT=".Length);
                        }
                        if (ss.Contains("VSTSCOD="))
                        {
                            entity.VSTSCOD = ss.Substring("VSTSCOD=".Length);
                        }
                    }
                    Projectlist.Add(entity);
                }
                return Projectlist;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return new System.Collections.Generic.List<ProjectInfo>();
            }
        }

        /// <summary>
        /// 取得项目的企业Logo附件编号（带恢复默认）
        /// </summary>
        /// <param name="szPrjcod"></param>
        /// <returns></returns>
        public static string getPrjLogoFileNo(string szPrjcod)
        {
            // Returns the logo attachment number for the given project code, or "" on failure.
            try
            {
                LogHelper.WriteInfoLog("szPrjcod=" + szPrjcod);
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getPrjLogoFileNo(szPrjcod, out tprt);
                string strReturn = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("LogoFileNo=" + strReturn);
                return strReturn;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// 首页客户企业Logo展示以及登录框面板的位置是否固定
        /// </summary>
        /// <returns></returns>
        public static int IsMenuIndex()
        {
            // Returns the native flag unchanged, or 0 on failure.
            try
            {
                LogHelper.WriteInfoLog("IsMenuIndex start");
                int isShow = FMBaseDll.IsMenuIndex();
                LogHelper.WriteInfoLog("IsMenuIndex end"+ isShow);
                return isShow;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return 0;
            }
        }

        /// <summary>
        /// 上传系统默认企业Logo或客户个性化企业Logo
        /// </summary>
        /// <param name="szFilePath">附件文件地址</param>
        /// <param name="szPersonalizedLogo">Y为个性化,N为非个性化</param>
        /// <param name="szPrjcod">项目代码</param>
        /// <returns></returns>
        public static bool UploadPrjLogo(string szFilePath,string szPersonalizedLogo,string szPrjcod)
        {
            // A native 1 means the logo was uploaded, and a failure gives false.
            try
            {
                LogHelper.WriteInfoLog("UploadPrjLogo start");
                int isSucc=FMBaseDll.UploadPrjLogo(szFilePath, szPersonalizedLogo, szPrjcod);
                LogHelper.WriteInfoLog("UploadPrjLogo end");
                return isSucc == 1;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return false;
            }           
        }

        /// <summary>
        /// 获取当前登录岗位信息
        /// </summary>
        /// <returns></returns>
        public static string getLogoAut()
        {
            // Returns the native text unparsed, or "" on failure.
            try
            {
                LogHelper.WriteInfoLog("getLogoAut start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getLogoAut(out tprt);
                string LogoAut = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("getLogoAut end=" + LogoAut);
                return LogoAut;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// IsShow 显示标识Y：显示  N：不显示；ProNo项目名称；LogoFileNo附件编码；IsPersonalized是否个性化Logo Y：是 N：不是；IsAllowDel还原按钮是否显示 Y:显示,N:不显示
        /// </summary>
        /// <returns></returns>
        public static string getShowPrjLogo()
        {
            // Returns the combined logo display text described in the summary without splitting
            // it, or "" on failure.
            try
            {
                LogHelper.WriteInfoLog("getShowPrjLogo start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getShowPrjLogo(out tprt);
                string szShowPrjLogo = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("getShowPrjLogo end=" + szShowPrjLogo);
                return szShowPrjLogo;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// （1）当前用户都没个性化logo则返回空，（2）当前用户有个性化logo则返回以"Y;个性化logo的附件号码"（3）当前用户是admin管理员，没个性化logo依然返回空，个性化logo返回"Y;个性化logo的附件号码"
        /// </summary>
        /// <returns></returns>
        public static string getPersonalizedLogo()
        {
            // The "Y;number" form described in the summary is returned exactly as the native side
            // gives it, and no splitting happens here.
            try
            {
                LogHelper.WriteInfoLog("getPersonalizedLogo start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getPersonalizedLogo(out tprt);
                string szPersonalizedLogo = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("getPersonalizedLogo end=" + szPersonalizedLogo);
                return szPersonalizedLogo;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// （1）当前用户都没个性化logo则返回空，（2）当前用户有个性化logo则返回以"Y;个性化logo的附件号码"
        /// </summary>
        /// <returns></returns>
        public static string getPersonalizedLogoForAdmin(string strProNo)
        {
            // Works like getPersonalizedLogo but for the given project number, and also returns ""
            // on failure.
            try
            {
                LogHelper.WriteInfoLog("getPersonalizedLogoForAdmin start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getPersonalizedLogoForAdmin(strProNo,out tprt);
                string szPersonalizedLogo = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("getPersonalizedLogoForAdmin end=" + szPersonalizedLogo);
                return szPersonalizedLogo;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// 显隐项目Logo
        /// </summary>
        /// <param name="isShow"></param>
        public static void setShowPrjLogo(string isShow)
        {
            // Forwards the show flag. A failure is only logged.
            try
            {
                FMBaseDll.setShowPrjLogo(isShow);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion

        /// <summary>
        /// GetUserMenu calls this for its overseas check. It returns "" on failure instead of
        /// rethrowing.
        /// </summary>
        public static string getPrjCod()
        {
            try
            {
                LogHelper.WriteInfoLog("getProCod start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getPrjCod( out tprt);
                string strReturn = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("getProCod end=" + strReturn);
                return strReturn;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return "";
            }
        }

        public static bool GetUpdateAndVer(out string szUpdateVersion)
        {
            // szUpdateVersion is set before the try so that it has a value on the false path from
            // the catch. The version text is read whatever the native result, but the method
            // returns true only for 1.
            szUpdateVersion = "";
            try
            {
                IntPtr tprt = new IntPtr(0);
                int isSucc= FMBaseDll.GetUpdateAndVer(out tprt);
                szUpdateVersion = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("GetUpdateAndVer end=" + szUpdateVersion);
                return isSucc == 1;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 注册用户
        /// </summary>
        /// <returns></returns>
        public static bool LoginAndGetUrl(string szLgnNam, string szLgnPwd, string szIccPwd, string szCltUid,bool bCertLogin)
        {
            // Forwards all the credentials and the client uid, and only a native 1 counts as true.
            // A failure returns false instead of rethrowing, and its log line is prefixed with the
            // method name.
            try
            {
                LogHelper.WriteInfoLog("LoginAndGetUrl start");
                int isSucc = FMBaseDll.LoginAndGetUrl(szLgnNam,szLgnPwd,szIccPwd,szCltUid,bCertLogin);
                LogHelper.WriteInfoLog("LoginAndGetUrl end");
                return isSucc == 1;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("LoginAndGetUrl" + ex.Message + "\r\n" + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 取得网络检测名字符串
        /// </summary>
        /// <returns></returns>
        public static string getDetectionName()
        {
            // Returns the native detection name text, or "" on failure.
            try
            {
                LogHelper.WriteInfoLog("getDetectionName start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getDetectionName(out tprt);
                string strDetectionName = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("getDetectionName end=" + strDetectionName);
                return strDetectionName;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// 取得相应的网络检测的检测结果
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="CheckNetResultRes"></param>
        /// <param name="CheckNetResultDetailRes"></param>
        /// <returns></returns>
        public static int getDetectionCheckByID(int ID, out string CheckNetResultRes, out string CheckNetResultDetailRes)
        {
            try
            {
                LogHelper.WriteInfoLog("getDetectionCheckByID start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                // Both result texts are copied before either buffer is released. The raw native
                // code is returned, or -1 with two empty strings on failure.
                int isSucc = FMBaseDll.getDetectionCheckByID(ID, out tprt1, out tprt2);
                CheckNetResultRes = Marshal.PtrToStringAnsi(tprt1);
                CheckNetResultDetailRes = Marshal.PtrToStringAnsi(tprt2);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("getDetectionCheckByID end=" + CheckNetResultRes + CheckNetResultDetailRes);                
                return isSucc;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                CheckNetResultRes = "";
                CheckNetResultDetailRes = "";
                return -1;
            }

        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="szLgnNam">登录名</param>
        /// <param name="szLgnPwd">登录口令,当szUniPwd非空时,此字段不使用</param>
        /// <param name="szIccPwd">UKey口令</param>
        /// <param name="szCltUid">指定登录属组</param>
        /// <param name="szPsmSiz">手机短信方式发送的RDM码报文</param>
        /// <param name="szLoginType">登录方式:空-常工登录 A-复核通过自动登录 B-复核登录 C-重发RDM</param>
        /// <param name="szUniPwd">统一登录密码,当szUniPwd非空时,异常登录RDM码失效</param>
        /// <returns></returns>
        public static bool LoginbyPsmAndGetUrl(string szLgnNam, string szLgnPwd, string szIccPwd, string szCltUid, string szPsmSiz, string szLoginType, string szUniPwd, string szVerCod)
        {
            // Forwards the eight login arguments in order, and only a native 1 counts as true. A
            // failure is recorded in LoginExceptionMsg and the method returns false.
            try
            {
                LogHelper.WriteInfoLog("LoginbyPsmAndGetUrl start");
                int isSucc = FMBaseDll.LoginbyPsmAndGetUrl(szLgnNam, szLgnPwd, szIccPwd, szCltUid, szPsmSiz, szLoginType, szUniPwd, szVerCod);
                LogHelper.WriteInfoLog("LoginbyPsmAndGetUrl end");
                return isSucc == 1;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                loginexceptionmsg.Add(ex.Message);
                return false;
            }
        }

        public static int getUserChnRtv(out MobileInfo mobileinfo)
        {
            // These locals are set before the try because the catch reads strResultErrMsg. When
            // the failure happens before the error pointer is read, that value is still "".
            string strResultErrMsg = "";
            int iResult = -1;
            IntPtr tprt = new IntPtr(0);
            IntPtr tprtErrMsg = new IntPtr(0);

            iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("getUserChnRtv start");
                tprt = new IntPtr(0);
                tprtErrMsg = new IntPtr(0);

                iResult = FMBaseDll.getUserChnRtv(out tprt, out tprtErrMsg);
                // A zero pointer gives null and Split then throws. The catch then returns -1 with
                // an empty MobileInfo.
                string strChnRtv = Marshal.PtrToStringAnsi(tprt);
                // Fields in this reply are separated by a single ';', not by " ;" as in the other
                // record parsers, and each segment is trimmed before its key offset is computed.
                string[] paramers = strChnRtv.Split(';');
                LogHelper.WriteInfoLog("strChnRtv =" + strChnRtv);

                mobileinfo = new MobileInfo();
                // The else-if chain assigns each segment to the first key it contains. "MBLNBR=1;
                // STSMOB=Y" gives MBLNBR "1" and STSMOB "Y" after trimming.
                foreach (string param in paramers)
                {
                    if (param.Contains("MBLNBR="))
                    {
                        int istart = param.Trim().IndexOf("MBLNBR=") + ("MBLNBR=").Length;
                        mobileinfo.MBLNBR = param.Trim().Substring(istart);
                    }
                    else if (param.Contains("STSMOB="))
                    {
                        int istart = param.Trim().IndexOf("STSMOB=") + ("STSMOB=").Length;
                        mobileinfo.STSMOB = param.Trim().Substring(istart);
                    }
                    else if (param.Contains("IMGDTA="))
                    {
                        int istart = param.Trim().IndexOf("IMGDTA=") + ("IMGDTA=").Length;
                        mobileinfo.IMGDTA = param.Trim().Substring(istart);
                    }
                    else if (param.Contains("MCHNBR="))
                    {
                        int istart = param.Trim().IndexOf("MCHNBR=") + ("MCHNBR=").Length;
                        mobileinfo.MCHNBR = param.Trim().Substring(istart);
                    }
                    else if (param.Contains("CANCLR="))
                    {
                        int istart = param.Trim().IndexOf("CANCLR=") + ("CANCLR=").Length;
                        mobileinfo.CANCLR = param.Trim().Substring(istart);
                    }
                }

                strResultErrMsg  = Marshal.PtrToStringAnsi(tprtErrMsg);
                FreeBuffer(tprt);
                FreeBuffer(tprtErrMsg);
                LogHelper.WriteInfoLog("getUserChnRtv end=" + tprt.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "FMBaseDll.dll ErrMsg:"+ strResultErrMsg + "\r\n" +ex.StackTrace);
                // mobileinfo is an out parameter and must be assigned on every path, so the catch
                // hands back an empty MobileInfo.
                mobileinfo = new MobileInfo();
                strResultErrMsg = "";
                return -1;
            }
        }

        /// <summary>
        /// 当前用户对于银企直种类的图片信息
        /// </summary>
        /// <param name="Imgdat"></param>
        /// <returns></returns>
        public static int getUserChnRtvImg(out string Imgdat)
        {
            string strResultErrMsg ="";
            Imgdat = "";
            int iResult = -1;
            IntPtr tprt = new IntPtr(0);
            IntPtr tprtErrMsg = new IntPtr(0);

            iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("getUserChnRtv start");
                tprt = new IntPtr(0);
                tprtErrMsg = new IntPtr(0);

                // Calls the same native getUserChnRtv as the method above but keeps only the
                // IMGDTA value.
                iResult = FMBaseDll.getUserChnRtv(out tprt, out tprtErrMsg);
                string strChnRtvImgdat = Marshal.PtrToStringAnsi(tprt);
                string[] paramers = strChnRtvImgdat.Split(';');
                LogHelper.WriteInfoLog("strChnRtvImgdat =" + strChnRtvImgdat);

                foreach (string param in paramers)
                {
                    if (param.Contains("IMGDTA="))
                    {
                        int istart = param.Trim().IndexOf("IMGDTA=") + ("IMGDTA=").Length;
                        Imgdat = param.Trim().Substring(istart);
                        // The break stops at the first IMGDTA segment, so a later duplicate is
                        // ignored.
                        break;
                    }
                }

                strResultErrMsg = Marshal.PtrToStringAnsi(tprtErrMsg);
                FreeBuffer(tprt);
                FreeBuffer(tprtErrMsg);
                LogHelper.WriteInfoLog("getUserChnRtv end=" + tprt.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "FMBaseDll.dll ErrMsg:" + strResultErrMsg + "\r\n" + ex.StackTrace);
                Imgdat = "";
                strResultErrMsg = "";
                return -1;
            }
        }

        /// <summary>
        /// 请求服务器端开启或者关闭用户对于银企直联的指定类型
        /// </summary>
        /// <param name="strMBLNBR"></param>
        /// <param name="strSTSMOB"></param>
        /// <param name="strResultErrMsg"></param>
        /// <returns></returns>
        public static int setUserChnOpn(string strMBLNBR, string strSTSMOB, out string strResultErrMsg)
        {
            string psResult = "";
            try
            {
                LogHelper.WriteInfoLog("setUserChnOpn start");
                IntPtr tprt = new IntPtr(0);
                // The native reply text is passed back as strResultErrMsg whatever the code. The
                // raw code is returned, or -1 with "" on failure.
                int iResult = FMBaseDll.setUserChnOpn(strMBLNBR, strSTSMOB, out tprt);
                psResult = Marshal.PtrToStringAnsi(tprt);

                strResultErrMsg = psResult;
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("setUserChnOpn end=" + tprt.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "FMBaseDll.dll ErrMsg:" + psResult + "\r\n" + ex.StackTrace);
                psResult = "";
                strResultErrMsg = "";
                return -1;
            }
        }

        public static int setUserMobUlk(out string strErrMsg)
        {
            strErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("setUserMobUlk start");
                IntPtr tprt = new IntPtr(0);
                // The native reply becomes strErrMsg. The code is returned unchanged, or -1 on
                // failure.
                int iResult = FMBaseDll.setUserMobUlk(out tprt);
                strErrMsg = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("setUserMobUlk end=" + tprt.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "FMBaseDll.dll ErrMsg:" + strErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 获取当前服务器地址
        /// </summary>
        /// <returns>https:///cbs/icbs/:服务器端请求的根地址
        /// {'Mo_sContextPath=/cbs/icbs','Mo_sUrRootPath=https:'}</returns>
        public static string getServerUrl()
        {
            // strServerUrl starts empty, so a failure before the native reply is read returns "".
            string strServerUrl = string.Empty;
            try
            {
                LogHelper.WriteInfoLog("getServerUrl start");
                IntPtr tprt = new IntPtr(0);
                FMBaseDll.getServerUrl(out tprt);
                strServerUrl = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("getServerUrl end=" + strServerUrl);
                // The URL is also stored in SysCom.strServerUrl so other code can read it without
                // another native call. This store happens only on success.
                SysCom.strServerUrl = strServerUrl;
                return strServerUrl;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                loginexceptionmsg.Add(ex.Message);
                return strServerUrl;
            }
        }

        /// <summary>
        /// 登录报文签退
        /// </summary>
        /// <param name="TKNNBR"></param>
        /// <param name="IMGDTA"></param>
        /// <param name="strResultErrMsg"></param>
        /// <returns></returns>
        public static int getMobQrc(out string TKNNBR, out string IMGDTA, out string strResultErrMsg)
        {
            string strMobQrc = "";
            string strErrMsg = "";
            // The token and image outputs are set before the try because the catch does not set
            // them.
            TKNNBR = "";
            IMGDTA = "";
            IntPtr tprt = new IntPtr(0);
            IntPtr tprtErrMsg = new IntPtr(0);
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("getMobQrc start");
                strResultErrMsg = string.Empty;
                tprt = new IntPtr(0);
                tprtErrMsg = new IntPtr(0);
        
                // Both texts are copied right after the call, so the error message is also
                // available on the failure path.
                iResult = FMBaseDll.getMobQrc(out tprt, out tprtErrMsg);
                strErrMsg    = Marshal.PtrToStringAnsi(tprtErrMsg);
                strMobQrc  = Marshal.PtrToStringAnsi(tprt);
                // The reply is parsed only for a return of 1. Any other code is reported as -1,
                // with the native error text in strResultErrMsg.
                if (iResult == 1)
                {
                    // Parsing uses the same single ';' separator and trim-then-offset logic as
                    // getUserChnRtv; "TKNNBR=T1; IMGDTA=D" gives TKNNBR "T1" and IMGDTA "D".
                    string[] strMobQrcs = strMobQrc.Split(';');
                    LogHelper.WriteInfoLog("strMobQrc =" + strMobQrc);

                    foreach (string param in strMobQrcs)
                    {
                        if (param.Contains("TKNNBR="))
                        {
                            int istart = param.Trim().IndexOf("TKNNBR=") + ("TKNNBR=").Length;
                            TKNNBR = param.Trim().Substring(istart);
                        }
                        else if (param.Contains("IMGDTA="))
                        {
                            int istart = param.Trim().IndexOf("IMGDTA=") + ("IMGDTA=").Length;
                            IMGDTA = param.Trim().Substring(istart);
                        }
                    }
                    FreeBuffer(tprtErrMsg);
                    FreeBuffer(tprt);
                    LogHelper.WriteInfoLog("getMobQrc end=" + tprtErrMsg.ToString());
                }
                else
                {
                    LogHelper.WriteExceptionLog("getMobQrc ErrMsg:" + strErrMsg);
                    strResultErrMsg = strErrMsg;
                    strErrMsg = "";
                    return -1;
                }
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "getMobQrc ErrMsg:" + strErrMsg + "\r\n" + ex.StackTrace);
                strResultErrMsg = strErrMsg;
                strErrMsg = "";
                return -1;
            }
        }

        /// <summary>
        /// 用户签退摄供查询
        /// </summary>
        /// <param name="strTKNNBR"></param>
        /// <param name="strStsCod"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public static int getMobQrq(string strTKNNBR, out string strStsCod, out string strErrMsg)
        {
            strErrMsg = "";
            strStsCod = "";
            try
            {
                LogHelper.WriteInfoLog("getMobQrq start");
                IntPtr tprt = new IntPtr(0);
                IntPtr tprtStsCod = new IntPtr(0);
                // The native function takes the status pointer before the error pointer, and the
                // assignments below follow that order.
                int iResult = FMBaseDll.getMobQrq(strTKNNBR, out tprtStsCod, out tprt);

                strErrMsg = Marshal.PtrToStringAnsi(tprt);
                strStsCod = Marshal.PtrToStringAnsi(tprtStsCod);
                FreeBuffer(tprt);
                FreeBuffer(tprtStsCod);
                LogHelper.WriteInfoLog("getMobQrq end=" + tprt.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "getMobQrq ErrMsg:" + strErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 获取系统公用参数
        /// </summary>
        /// <param name="strPAMROT"></param>
        /// <param name="strPAMFAT"></param>
        /// <param name="strPAMSUB"></param>
        /// <param name="paminfo"></param>
        /// <returns></returns>
        public static int getPamInf(string strPAMROT, string strPAMFAT, string strPAMSUB, out PamInfo paminfo)
        {
            string strPamInf = string.Empty;
            string strErrMsg = string.Empty;
            // paminfo is created before the try, so the out parameter holds an empty PamInfo when
            // the call fails or the reply is empty.
            paminfo = new PamInfo();
            IntPtr tprt = new IntPtr(0);
            IntPtr tprtErrMsg = new IntPtr(0);
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("getPamInf start");
                tprt = new IntPtr(0);
                tprtErrMsg = new IntPtr(0);
                iResult = FMBaseDll.getPamInf(strPAMROT, strPAMFAT, strPAMSUB, out tprt, out tprtErrMsg);
                strErrMsg = Marshal.PtrToStringAnsi(tprtErrMsg);
                strPamInf = Marshal.PtrToStringAnsi(tprt);
                // The reply is parsed only for code 1 with non-empty text. For any other code the
                // buffers are still freed and the code is returned.
                if (iResult == 1 && !string.IsNullOrEmpty(strPamInf))
                {
                    // Fields are split on a single ';', so a value that itself contains ';' is
                    // broken apart. The List<string> overload splits on " ;" instead and keeps
                    // such values whole.
                    string[] pamInfs = strPamInf.Split(';');
                    LogHelper.WriteInfoLog("strPamInf =" + strPamInf);

                    foreach (string param in pamInfs)
                    {
                        // The else-if chain checks PAMROT, PAMFAT, PAMSUB, PAMNAM, PAMTAG, PAMEXT
                        // and PAMRMK in that order, and each trimmed segment sets one field.
                        // "PAMNAM=X; PAMEXT=Y" gives PamNam "X" and PamExt "Y".
                        if (param.Contains("PAMROT="))
                        {
                            int istart = param.Trim().IndexOf("PAMROT=") + ("PAMROT=").Length;
                            paminfo.PamRot = param.Trim().Substring(istart);
                        }
                        else if (param.Contains("PAMFAT="))
                        {
                            int istart = param.Trim().IndexOf("PAMFAT=") + ("PAMFAT=").Length;
                            paminfo.PamFat = param.Trim().Substring(istart);
                        }
                        else if (param.Contains("PAMSUB="))
                        {
                            int istart = param.Trim().IndexOf("PAMSUB=") + ("PAMSUB=").Length;
                            paminfo.PamSub = param.Trim().Substring(istart);
                        }
                        else if (param.Contains("PAMNAM="))
                        {
                            int istart = param.Trim().IndexOf("PAMNAM=") + ("PAMNAM=").Length;
                            paminfo.PamNam = param.Trim().Substring(istart);
                        }
                        else if (param.Contains("PAMTAG="))
                        {
                            int istart = param.Trim().IndexOf("PAMTAG=") + ("PAMTAG=").Length;
                            paminfo.PamTag = param.Trim().Substring(istart);
                        }
                        else if (param.Contains("PAMEXT="))
                        {
                            int istart = param.Trim().IndexOf("PAMEXT=") + ("PAMEXT=").Length;
                            paminfo.PamExt = param.Trim().Substring(istart);
                        }
                        else if (param.Contains("PAMRMK="))
                        {
                            int istart = param.Trim().IndexOf("PAMRMK=") + ("PAMRMK=").Length;
                            paminfo.PamRmk = param.Trim().Substring(istart);
                        }
                    }
                }
                // Both buffers are freed whether or not the reply was parsed.
                FreeBuffer(tprtErrMsg);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("getPamInf end=" + tprtErrMsg.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "getPamInf ErrMsg:" + strErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 获取系统公用参数
        /// </summary>
        /// <param name="strPAMROT"></param>
        /// <param name="strPAMFAT"></param>
        /// <param name="strPAMSUB"></param>
        /// <param name="pamList"></param> 
        /// PAMSUB 配置项包含用户信息；业务属组（判断机构）；业务类型属组；一级菜单；页签菜单菜单
        /// <returns></returns>
        public static int getPamInf(string strPAMROT, string strPAMFAT, string strPAMSUB, out System.Collections.Generic.List<string> pamList)
        {
            string strPamInf = string.Empty;
            string strErrMsg = string.Empty;
            // Collects list items from the PAMNAM and PAMEXT values of the reply instead of
            // filling a PamInfo. The list is created before the try, so it is empty rather than
            // null on failure.
            pamList = new System.Collections.Generic.List<string>();
            IntPtr tprt = new IntPtr(0);
            IntPtr tprtErrMsg = new IntPtr(0);
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("getPamInf start");
                tprt = new IntPtr(0);
                tprtErrMsg = new IntPtr(0);
                iResult = FMBaseDll.getPamInf(strPAMROT, strPAMFAT, strPAMSUB, out tprt, out tprtErrMsg);
                strErrMsg = Marshal.PtrToStringAnsi(tprtErrMsg);
                strPamInf = Marshal.PtrToStringAnsi(tprt);
                if (iResult == 1 && !string.IsNullOrEmpty(strPamInf))
                {
                    // Fields are separated by " ;", and each PAMNAM or PAMEXT value is then split
                    // on ';' with empty items dropped and appended. "PAMNAM=A;B ;PAMEXT=C" gives
                    // ["A", "B", "C"].
                    string[] pamInfs = strPamInf.Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
                    LogHelper.WriteInfoLog("strPamInf =" + strPamInf);

                    foreach (string param in pamInfs)
                    {
                        if (param.Contains("PAMNAM="))
                        {
                            int istart = param.Trim().IndexOf("PAMNAM=") + ("PAMNAM=").Length;
                            string strPamNam = param.Trim().Substring(istart);
                            if (!string.IsNullOrEmpty(strPamNam))
                            {
                                System.Collections.Generic.List<string> pamlist =
                                    strPamNam.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                                if (pamlist.Count > 0)
                                {
                                    pamList.AddRange(pamlist);
                                }
                            }                           
                        }

                        // This is a plain if, not an else-if, so within each segment the PAMNAM
                        // items are added before the PAMEXT items.
                        if (param.Contains("PAMEXT="))
                        {
                            int istart = param.Trim().IndexOf("PAMEXT=") + ("PAMEXT=").Length;
                            string strPamExt = param.Trim().Substring(istart);
                            if (!string.IsNullOrEmpty(strPamExt))
                            {
                                System.Collections.Generic.List<string> pamlist =
                                    strPamExt.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                                if (pamlist.Count > 0)
                                {
                                    pamList.AddRange(pamlist);
                                }
                            }
                        }
                    }
                }
                FreeBuffer(tprtErrMsg);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("getPamInf end=" + tprtErrMsg.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "getPamInf ErrMsg:" + strErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 获取系统公用参数
        /// </summary>
        /// <param name="strPAMROT"></param>
        /// <param name="strPAMFAT"></param>
        /// <param name="strPAMSUB"></param>
        /// <param name="paminfo"></param>
        /// PAMSUB 配置项包含用户信息；业务属组（判断机构）；业务类型属组；一级菜单；页签菜单菜单
        /// <returns></returns>
        public static int getPamInfV3(string strPAMROT, string strPAMFAT, string strPAMSUB, out PamInfo paminfo)
        {
            string strPamInf = string.Empty;
            string strErrMsg = string.Empty;
            paminfo = new PamInfo();
            IntPtr tprt = new IntPtr(0);
            IntPtr tprtErrMsg = new IntPtr(0);
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("getPamInfV3 start");
                tprt = new IntPtr(0);
                tprtErrMsg = new IntPtr(0);
                // Same flow and parsing as the PamInfo overload of getPamInf, including the single
                // ';' split, but it goes through the native getPamInfV3.
                iResult = FMBaseDll.getPamInfV3(strPAMROT, strPAMFAT, strPAMSUB, out tprt, out tprtErrMsg);
                strErrMsg = Marshal.PtrToStringAnsi(tprtErrMsg);
                strPamInf = Marshal.PtrToStringAnsi(tprt);
                if (iResult == 1 && !string.IsNullOrEmpty(strPamInf))
                {
                    string[] pamInfs = strPamInf.Split(';');
                    LogHelper.WriteInfoLog("strPamInf =" + strPamInf);

                    foreach (string param in pamInfs)
                    {
                        if (param.Contains("PAMROT="))
                        {
                            int istart = param.Trim().IndexOf("PAMROT=") + ("PAMROT=").Length;
                            paminfo.PamRot = param.Trim().Substring(istart);
                        }
                        else if (param.Contains("PAMFAT="))
                        {
                            int istart = param.Trim().IndexOf("PAMFAT=") + ("PAMFAT=").Length;
                            paminfo.PamFat = param.Trim().Substring(istart);
                        }
                        else if (param.Contains("PAMSUB="))
                        {
                            int istart = param.Trim().IndexOf("PAMSUB=") + ("PAMSUB=").Length;
                            paminfo.PamSub = param.Trim().Substring(istart);
                        }
                        else if (param.Contains("PAMNAM="))
                        {
                            int istart = param.Trim().IndexOf("PAMNAM=") + ("PAMNAM=").Length;
                            paminfo.PamNam = param.Trim().Substring(istart);
                        }
                        else if (param.Contains("PAMTAG="))
                        {
                            int istart = param.Trim().IndexOf("PAMTAG=") + ("PAMTAG=").Length;
                            paminfo.PamTag = param.Trim().Substring(istart);
                        }
                        else if (param.Contains("PAMEXT="))
                        {
                            int istart = param.Trim().IndexOf("PAMEXT=") + ("PAMEXT=").Length;
                            paminfo.PamExt = param.Trim().Substring(istart);
                        }
                        else if (param.Contains("PAMRMK="))
                        {
                            int istart = param.Trim().IndexOf("PAMRMK=") + ("PAMRMK=").Length;
                            paminfo.PamRmk = param.Trim().Substring(istart);
                        }
                    }
                }
                FreeBuffer(tprtErrMsg);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("getPamInfV3 end=" + tprtErrMsg.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "getPamInfV3 ErrMsg:" + strErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 发送参数信息给日志文件
        /// </summary>
        /// <param name="strBuriedInf"></param>
        /// <returns></returns>
        public static int setBuriedPoint(string strBuriedInf, out string strErrMsg)
        {
            strErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("setBuriedPoint start");
                IntPtr tprt = new IntPtr(0);
                int iResult = -1;
                // The native reply text is returned as strErrMsg and is logged only when it is
                // non-empty.
                iResult = FMBaseDll.setBuriedPoint(strBuriedInf, out tprt);
                strErrMsg = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("setBuriedPoint end=" + iResult.ToString());
                if (!string.IsNullOrEmpty(strErrMsg))
                {
                    LogHelper.WriteInfoLog("strErrMsg =" + strErrMsg);
                }
                return iResult;
            }
            catch (Exception ex)
            {
                // This catch uses WriteExceptionLogNoBuried rather than the WriteExceptionLog used
                // by the other wrappers here.
                LogHelper.WriteExceptionLogNoBuried(ex.Message + "setBuriedPoint ErrMsg:" + strErrMsg+ "\r\n" + ex.StackTrace);
                return -1;
            }   
        }

        /// <summary>
        /// 头像附件上传及设置用户图片
        /// </summary>
        /// <param name="szFilePath">上传附件地址</param>
        /// <param name="szTELNBR">电话</param>
        /// <param name="szEMLADR">邮箱地址</param>
        /// <param name="szLGNNAM">登录名</param>
        /// <param name="szUsrNam">姓名</param>
        /// <param name="szMobilePhone">MobilePhone</param>
        /// <param name="strFileNoMsg"></param>
        /// <returns></returns>
        public static bool UpIMGAndSetUIF(string szFilePath, string szTELNBR, string szEMLADR
             , string szLGNNAM, string szUsrNam, string szMobilePhone, out string strFileNoMsg)
        {
            strFileNoMsg = "";
            try
            {
                LogHelper.WriteInfoLog("UpIMGAndSetUIF start");
                IntPtr tprt = new IntPtr(0);
                int iResult = -1;
                // Sends the file path and the profile fields to the native ModUserINfo in one
                // call. The reply text comes back in strFileNoMsg, and only a native 1 counts as
                // true.
                iResult = FMBaseDll.ModUserINfo(szFilePath, szTELNBR, szEMLADR, szLGNNAM, szUsrNam, szMobilePhone, out tprt);
                strFileNoMsg = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("UpIMGAndSetUIF end=" + iResult.ToString());
                return iResult == 1;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("UpIMGAndSetUIF :" + ex.Message + "\r\n" + ex.StackTrace);
                return false;
            }  
        }

        /// <summary>
        /// 取得常工口令对应的项目名称
        /// </summary>
        /// <param name="strPrjNam"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public static int getPrjNam(out string strPrjNam, out string strErrMsg)
        {
            strPrjNam = "";
            strErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("getPrjNam start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                int iResult = -1;
                // Uses the two-pointer pattern: the result text and the error text are both
                // copied, both buffers are freed and the raw code is returned. On failure -1 is
                // returned, with the out values left as they were set at the top.
                iResult = FMBaseDll.getPrjNam(out tprt1, out tprt2);
                strPrjNam = Marshal.PtrToStringAnsi(tprt1);
                strErrMsg = Marshal.PtrToStringAnsi(tprt2);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("getPrjNam end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "getPrjNam ErrMsg:" + strErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 获取绑定的IC卡或(微型Key终端机号IC卡号)号码
        /// </summary>
        /// <param name="strICNO"></param>
        /// <param name="strErrMsg"></param>
        /// <returns>获取绑定的IC卡或微型Key后半部分码--终端机号IC卡号码</returns>
        public static int GetICNO(out string strICNO, out string strErrMsg)
        {
            strICNO = "";
            strErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("GetICNO start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                int iResult = -1;
                // Uses the same two-pointer pattern as getPrjNam, and the card number is also
                // written to the info log.
                iResult = FMBaseDll.GetICNO(out tprt1, out tprt2);
                strICNO = Marshal.PtrToStringAnsi(tprt1);
                strErrMsg = Marshal.PtrToStringAnsi(tprt2);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("GetICNO end=" + iResult.ToString() +", strICNO:"+strICNO);
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "GetICNO ErrMsg:" + strErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// （专用）取得检测钥匙的插入到故障的时间
        /// </summary>
        /// <param name="strCetStsTime"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public static int getCetStsTime(out string strCetStsTime, out string strErrMsg)
        {
            strCetStsTime = "";
            strErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("getCetStsTime start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                int iResult = -1;
                // Returns the time text and the error text through the two out strings, both set
                // to "" at the top so the catch path leaves them empty.
                iResult = FMBaseDll.getCetStsTime(out tprt1, out tprt2);
                strCetStsTime = Marshal.PtrToStringAnsi(tprt1);
                strErrMsg = Marshal.PtrToStringAnsi(tprt2);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("getCetStsTime end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "getCetStsTime ErrMsg:" + strErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// （专用）clientcore.dll与pvadriver.cs间的交互检测连接状态的标志
        /// </summary>
        /// <param name="strCetStsFlag"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public static int getCetStsFlag(out string strCetStsFlag, out string strErrMsg)
        {
            strCetStsFlag = "";
            strErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("getCetStsFlag start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                int iResult = -1;
                // Follows the same pattern: the flag text and the error text are copied, both
                // buffers are released and the native code is returned, or -1 on failure.
                iResult = FMBaseDll.getCetStsFlag(out tprt1, out tprt2);
                strCetStsFlag = Marshal.PtrToStringAnsi(tprt1);
                strErrMsg = Marshal.PtrToStringAnsi(tprt2);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("getCetStsFlag end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "getCetStsFlag ErrMsg:" + strErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 读取基础IP:TitleShowMode的参数值
        /// </summary>
        /// <param name="szTitleShowMode"></param>
        /// <param name="szErrMsg"></param>
        /// <returns></returns>
        public static int getTitleShowMode(out string szTitleShowMode, out string szErrMsg)
        {
            szTitleShowMode = "";
            szErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("getTitleShowMode start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                int iResult = -1;
                // The mode value comes back as text, and this wrapper does not interpret it.
                iResult = FMBaseDll.getTitleShowMode(out tprt1, out tprt2);
                szTitleShowMode = Marshal.PtrToStringAnsi(tprt1);
                szErrMsg = Marshal.PtrToStringAnsi(tprt2);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("getTitleShowMode end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "getTitleShowMode ErrMsg:" + szErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 获取UKey状态 0-正常 1-警告 2-异常
        /// </summary>
        /// <param name="szIccNbr"></param>
        /// <param name="szCetSts"></param>
        public static void GetUKeySts(string szIccNbr, out string szCetSts)
        {
            szCetSts = "";
            try
            {
                LogHelper.WriteInfoLog("GetUKeySts start");
                IntPtr tprt1 = new IntPtr(0);
                // Returns nothing. The status comes back only through szCetSts, which stays "" on
                // failure; the summary lists its values.
                FMBaseDll.GetUKeySts(szIccNbr, out tprt1);
                szCetSts = Marshal.PtrToStringAnsi(tprt1);
                FreeBuffer(tprt1);
                LogHelper.WriteInfoLog("GetUKeySts szCetSts：" + szCetSts);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 取得Ukey检测证书的路径
        /// </summary>
        /// <param name="strCetChkCrt"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public static int getCetChkCrt(out string strCetChkCrt, out string strErrMsg)
        {
            strCetChkCrt = "";
            strErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("getCetChkCrt start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                int iResult = -1;
                // The certificate path is returned as text with the raw native code, or -1 on
                // failure.
                iResult = FMBaseDll.getCetChkCrt(out tprt1, out tprt2);
                strCetChkCrt = Marshal.PtrToStringAnsi(tprt1);
                strErrMsg = Marshal.PtrToStringAnsi(tprt2);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("getCetChkCrt end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "getCetChkCrt ErrMsg:" + strErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 获取Ukey重试时间
        /// </summary>
        /// <param name="strCetRtyTim"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public static int getCetRtyTim(out string strCetRtyTim, out string strErrMsg)
        {
            strCetRtyTim = "";
            strErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("getCetRtyTim start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                int iResult = -1;
                // The retry time stays text, so callers that need a number must parse it
                // themselves.
                iResult = FMBaseDll.getCetRtyTim(out tprt1, out tprt2);
                strCetRtyTim = Marshal.PtrToStringAnsi(tprt1);
                strErrMsg = Marshal.PtrToStringAnsi(tprt2);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("getCetRtyTim end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "getCetRtyTim ErrMsg:" + strErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }
        /// <summary>
        /// 获取Ukey检测时间
        /// </summary>
        /// <param name="strCetChkTim"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public static int getCetChkTim(out string strCetChkTim, out string strErrMsg)
        {
            strCetChkTim = "";
            strErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("getCetChkTim start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                int iResult = -1;
                // The check time is also returned as text, with the same two-pointer and -1
                // handling as getCetRtyTim.
                iResult = FMBaseDll.getCetChkTim(out tprt1, out tprt2);
                strCetChkTim = Marshal.PtrToStringAnsi(tprt1);
                strErrMsg = Marshal.PtrToStringAnsi(tprt2);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("getCetChkTim end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "getCetChkTim ErrMsg:" + strErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 设置Ukey状态 仅2N需要处理
        /// </summary>
        /// <param name="szIccNbr"></param>
        /// <param name="szState">0或者N：插入故障  1或者Y：状态正常</param>
        public static bool SetUKeyStatus(string szIccNbr, string szState)
        {
            bool isSuccess = false;
            try
            {
                // A native exception leaves isSuccess false, so false covers both a refused change
                // and a failed call.
                isSuccess= FMBaseDll.SetUKeyStatus(szIccNbr, szState);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
            return isSuccess;
        }

        /// <summary>
        /// 获取系统公用参数
        /// </summary>
        /// <param name="strPAMROT"></param>
        /// <param name="strPAMFAT"></param>
        /// <param name="strPAMSUB"></param>
        /// <param name="listPanElsPam"></param>
        /// PAMSUB 配置项包含用户信息；业务属组（判断机构）；业务类型属组；一级菜单；页签菜单菜单
        /// <returns></returns>
        public static int getPamInfList(string strPAMROT, string strPAMFAT, string strPAMSUB, out System.Collections.Generic.List<PanElsPam> listPanElsPam)
        {
            string strPamInf = string.Empty;
            string strErrMsg = string.Empty;
            listPanElsPam = new System.Collections.Generic.List<PanElsPam>();
            IntPtr tprt = new IntPtr(0);
            IntPtr tprtErrMsg = new IntPtr(0);
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("getPamInfList start");
                tprt = new IntPtr(0);
                tprtErrMsg = new IntPtr(0);
                iResult = FMBaseDll.getPamInfList(strPAMROT, strPAMFAT, strPAMSUB, out tprt, out tprtErrMsg);
                strErrMsg = Marshal.PtrToStringAnsi(tprtErrMsg);
                strPamInf = Marshal.PtrToStringAnsi(tprt);
                if (iResult == 1 && !string.IsNullOrEmpty(strPamInf))
                {
                    LogHelper.WriteInfoLog("strPamInf =" + strPamInf);
                    // Unlike getPanElsPamList, every non-empty line becomes a PanElsPam here, with
                    // no filter applied.
                    string[] tStr = strPamInf.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string s in tStr)//此循环表示每一行的所有数据
                    {
                        if (!string.IsNullOrEmpty(s))
                        {
                            PanElsPam entity = new PanElsPam(s);
                            listPanElsPam.Add(entity);
                        }
                    }
                }
                FreeBuffer(tprtErrMsg);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("getPamInfList end=" + tprtErrMsg.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "getPamInfList ErrMsg:" + strErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 获取系统公用参数
        /// </summary>
        /// <param name="strPAMROT"></param>
        /// <param name="paminfo"></param>
        /// PAMSUB 配置项包含用户信息；业务属组（判断机构）；业务类型属组；一级菜单；页签菜单菜单
        /// <returns></returns>
        public static int getPamInfList2(string strPAMROT, out PamInfo paminfo)
        {
            string strPamInf = string.Empty;
            string strErrMsg = string.Empty;
            paminfo = new PamInfo();
            IntPtr tprt = new IntPtr(0);
            IntPtr tprtErrMsg = new IntPtr(0);
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("getPamInfList2 start");
                tprt = new IntPtr(0);
                tprtErrMsg = new IntPtr(0);
                // Returns the native code. The reply text is only written to the info log here.
                iResult = FMBaseDll.getPamInfList2(strPAMROT, out tprt, out tprtErrMsg);
                strErrMsg = Marshal.PtrToStringAnsi(tprtErrMsg);
                strPamInf = Marshal.PtrToStringAnsi(tprt);
                if (iResult == 1 && !string.IsNullOrEmpty(strPamInf))
                {
                    LogHelper.WriteInfoLog("strPamInf =" + strPamInf);
                }
                FreeBuffer(tprtErrMsg);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("getPamInfList2 end=" + tprtErrMsg.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "getPamInfList2 ErrMsg:" + strErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        ///<summary>
        /// 登录前获取验证口令 GETVC-AGT报文使用
        ///</summary>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int GetTokenBeforeLogin(out string szReqTxt, out string szReqSig, out string szErrMsg)
        {
            szReqTxt = "";
            szReqSig = "";
            szErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("GetTokenBeforeLogin start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                IntPtr tprt3 = new IntPtr(0);
                int iResult = -1;
                // Three out pointers carry the request text, its signature and the error text. All
                // three are copied before any of them is freed.
                iResult = FMBaseDll.GetTokenBeforeLogin(out tprt1, out tprt2, out tprt3);
                szReqTxt = Marshal.PtrToStringAnsi(tprt1);
                szReqSig = Marshal.PtrToStringAnsi(tprt2);
                szErrMsg = Marshal.PtrToStringAnsi(tprt3);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                FreeBuffer(tprt3);
                LogHelper.WriteInfoLog("GetTokenBeforeLogin end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "GetTokenBeforeLogin ErrMsg:" + szErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        ///<summary>
        /// 登录后获取token ,GetUserInfo 报文使用
        ///</summary>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int GetTokenAfterLogin(out string szDataToken, out string szSigToken, out string szErrMsg)
        {
            szDataToken = "";
            szSigToken = "";
            szErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("GetTokenAfterLogin start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                IntPtr tprt3 = new IntPtr(0);
                int iResult = -1;
                // Uses the same three-pointer pattern as GetTokenBeforeLogin, here for the data
                // token and its signature after login.
                iResult = FMBaseDll.GetTokenAfterLogin(out tprt1, out tprt2, out tprt3);
                szDataToken = Marshal.PtrToStringAnsi(tprt1);
                szSigToken = Marshal.PtrToStringAnsi(tprt2);
                szErrMsg = Marshal.PtrToStringAnsi(tprt3);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                FreeBuffer(tprt3);
                LogHelper.WriteInfoLog("GetTokenAfterLogin end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "GetTokenAfterLogin ErrMsg:" + szErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        ///<summary>
        /// 安全登录与常工切换标识，为空表示常工登录，非空表示安全登录，可设置：1 统一登录 2 证书登录
        ///</summary>
        public static int GetUniLgnFlg(out string szUniLgnFlg,out string szErrMsg)
        {
            szUniLgnFlg = "";
            szErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("GetUniLgnFlg start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                int iResult = -1;
                // The flag text and the error text are returned together with the raw code.
                iResult = FMBaseDll.GetUniLgnFlg(out tprt1, out tprt2);
                szUniLgnFlg = Marshal.PtrToStringAnsi(tprt1);
                szErrMsg = Marshal.PtrToStringAnsi(tprt2);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("GetUniLgnFlg end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "GetUniLgnFlg ErrMsg:" + szErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        ///<summary>
        /// 获取短信验证码、UniPwd
        ///</summary>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int GetVerCod(string szUsrMob , string szUsrIpa, out string szErrMsg)
        {
            szErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("GetVerCod start");
                IntPtr tprt = new IntPtr(0);
                int iResult = -1;
                // Sends the mobile number and the IP address and returns the native code. The
                // reply text is the only error detail the caller gets.
                iResult = FMBaseDll.GetVerCod(szUsrMob, szUsrIpa, out tprt);
                szErrMsg = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("GetVerCod result："+ iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "GetVerCod ErrMsg:" + szErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        } 
        
        /// <summary>
        /// 获取短信验证码、UniPwd
        ///</summary>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int GetVerCod2(string szUsrMob, string szUsrIpa, out string szErrMsg)
        {
            szErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("GetVerCod start");
                IntPtr tprt = new IntPtr(0);
                int iResult = -1;
                // Works like GetVerCod but through the native GetVerCod2. Its log labels are the
                // same, so the log does not show which of the two ran.
                iResult = FMBaseDll.GetVerCod2(szUsrMob, szUsrIpa, out tprt);
                szErrMsg = Marshal.PtrToStringAnsi(tprt);
                FreeBuffer(tprt);
                LogHelper.WriteInfoLog("GetVerCod result："+ iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "GetVerCod ErrMsg:" + szErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        ///<summary>
        /// 生成二维码  GetQRCode报文使用
        ///</summary>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int GetQRCode(out string szQrcNbr, out string szQrCode, out string szErrMsg)
        {
            szQrcNbr = "";
            szQrCode = "";
            szErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("GetQRCode start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                IntPtr tprt3 = new IntPtr(0);
                int iResult = -1;
                // The QR number, the QR content and the error text come back through three
                // pointers.
                iResult = FMBaseDll.GetQRCode(out tprt1, out tprt2, out tprt3);
                szQrcNbr = Marshal.PtrToStringAnsi(tprt1);
                szQrCode = Marshal.PtrToStringAnsi(tprt2);
                szErrMsg = Marshal.PtrToStringAnsi(tprt3);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                FreeBuffer(tprt3);
                LogHelper.WriteInfoLog("GetQRCode end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "GetQRCode ErrMsg:" + szErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        ///<summary>
        ///生成二维码状态 GetQRCodeStatus 报文使用
        ///</summary>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int GetQRCodeStatus(string szQrcNbr, out string szQrcSts, out string szUsHead, out string szErpDoc, out string szErrMsg)
        {
            szQrcSts = string.Empty;
            szUsHead = string.Empty;
            szErrMsg = string.Empty;
            szErpDoc = string.Empty;
            try
            {
                LogHelper.WriteInfoLog("GetQRCodeStatus start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                IntPtr tprt3 = new IntPtr(0);
                IntPtr tprt4 = new IntPtr(0);
                int iResult = -1;
                // The four outputs follow the native order: szQrcSts, szUsHead, szErpDoc and then
                // szErrMsg.
                iResult = FMBaseDll.GetQRCodeStatus(szQrcNbr, out tprt1, out tprt2, out tprt3, out tprt4);
                szQrcSts = Marshal.PtrToStringAnsi(tprt1);
                szUsHead = Marshal.PtrToStringAnsi(tprt2);
                szErpDoc = Marshal.PtrToStringAnsi(tprt3);
                szErrMsg = Marshal.PtrToStringAnsi(tprt4);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                FreeBuffer(tprt3);
                FreeBuffer(tprt4);
                LogHelper.WriteInfoLog("GetQRCodeStatus end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "GetQRCodeStatus ErrMsg:" + szErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        ///<summary>
        /// 生成二级码(动态随机码) GetRdmCod 报文使用
        ///</summary>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int GetRdmCod(out string szRdmCod, out string szErrMsg)
        {
            szRdmCod = "";
            szErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("GetRdmCod start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                int iResult = -1;
                // The random code and the error text are returned with the raw code, or -1 on
                // failure.
                iResult = FMBaseDll.GetRdmCod( out tprt1, out tprt2);
                szRdmCod = Marshal.PtrToStringAnsi(tprt1);
                szErrMsg = Marshal.PtrToStringAnsi(tprt2);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("GetRdmCod end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "GetRdmCod ErrMsg:" + szErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        ///<summary>
        /// 生成二级码状态 GetRdmCodStatus 报文使用
        ///</summary>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int GetRdmCodStatus(out string szRdmCod, out string szRdmCodSts, out string szErrMsg)
        {
            szRdmCodSts = "";
            szRdmCod = "";
            szErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("GetRdmCodStatus start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                IntPtr tprt3 = new IntPtr(0);
                int iResult = -1;
                // The random code, its status and the error text are copied from three pointers in
                // that order.
                iResult = FMBaseDll.GetRdmCodStatus(out tprt1, out tprt2, out tprt3);
                szRdmCod = Marshal.PtrToStringAnsi(tprt1);
                szRdmCodSts = Marshal.PtrToStringAnsi(tprt2);
                szErrMsg = Marshal.PtrToStringAnsi(tprt3);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                FreeBuffer(tprt3);
                LogHelper.WriteInfoLog("GetRdmCodStatus end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "GetRdmCodStatus ErrMsg:" + szErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        ///<summary>
        /// 获取一级菜单 GetNotDisplayUserMenu 报文使用
        ///</summary>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int GetNotDisplayUserMenu(out string szUsrMnu)
        {
            szUsrMnu = "";
            // result is fixed at 1 and the native return is not captured. 1 therefore only means
            // no exception was thrown, and -1 means one was.
            int result = 1;
            try
            {
                LogHelper.WriteInfoLog("GetNotDisplayUserMenu start");
                IntPtr tprt1 = new IntPtr(0);
                FMBaseDll.GetNotDisplayUserMenu(out tprt1);
                szUsrMnu = Marshal.PtrToStringAnsi(tprt1);
                FreeBuffer(tprt1);
                LogHelper.WriteInfoLog("GetNotDisplayUserMenu end=" + result.ToString());
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "GetNotDisplayUserMenu ErrMsg:\r\n" + ex.StackTrace);
                return -1;
            }
        }

        ///<summary>
        /// 登录后二维码、二级通讯口令 GetRdmCodFlgAfterLogin 报文使用
        ///</summary>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int GetRdmCodFlgAfterLogin(out string szRdmCodFlg, out string szRdmCod, out string szErrMsg)
        {
            szRdmCodFlg = "";
            szRdmCod = "";
            szErrMsg = "";
            try
            {
                LogHelper.WriteInfoLog("GetRdmCodFlgAfterLogin start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                IntPtr tprt3 = new IntPtr(0);
                int iResult = -1;
                // The flag, the random code and the error text are returned in the native order.
                iResult = FMBaseDll.GetRdmCodFlgAfterLogin( out tprt1, out tprt2, out tprt3);
                szRdmCodFlg = Marshal.PtrToStringAnsi(tprt1);
                szRdmCod = Marshal.PtrToStringAnsi(tprt2);
                szErrMsg = Marshal.PtrToStringAnsi(tprt3);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                FreeBuffer(tprt3);
                LogHelper.WriteInfoLog("GetRdmCodFlgAfterLogin end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "GetRdmCodFlgAfterLogin ErrMsg:" + szErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        ///<summary>
        /// SetAllowLogin
        ///</summary>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int SetAllowLogin(string szCltUid)
        {
           
            try
            {
                LogHelper.WriteInfoLog("SetAllowLogin start");
                int iResult = -1;
                // The native code is returned without an end log line.
                iResult = FMBaseDll.SetAllowLogin(szCltUid);
               
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "SetAllowLogin ErrMsg:\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 头像附件上传OK
        /// </summary>
        /// <param name="szFilePath">上传附件地址</param>
        /// <param name="szFileNo">返回文件编号</param>
        /// <param name="szFileLength">返回文件长度</param>
        /// <returns></returns>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int UploadFile(string szFilePath, out string szFileNo, out string szFileLength)
        {
            szFileNo = string.Empty;
            szFileLength = string.Empty;

            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("UploadFile start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                // The file number and its length both come back as text, and the length is not
                // parsed into a number here.
                iResult = FMBaseDll.UploadFile(szFilePath, out tprt1, out tprt2);
                szFileNo = Marshal.PtrToStringAnsi(tprt1);
                szFileLength  = Marshal.PtrToStringAnsi(tprt2);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("UploadFile end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "UploadFile ErrMsg:\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 根据客户编号、项目代码、页面位置、横幅从系统公用参数读取广告位配置信息
        /// </summary>
        /// <param name="szInBNRNBR">banrno入参：若入参有传值，即以入参为准</param>
        /// <param name="szPRJCOD">项目代码</param>
        /// <param name="szPOSDIR">广告位置</param>
        /// <param name="szBANRAG">广告横幅</param>
        /// <param name="szUPTADV">最新修改日期时间</param>
        /// <param name="szOutBNRNBR">banrno出参：若入参没有传值，则以项目代码及广告渠道对应查询到的banrno为准</param>
        /// <param name="szErrMsg">错误信息</param>
        /// <returns></returns>
        public static int GetAdvertInfo(string szInBNRNBR,string szPRJCOD, string szPOSDIR, string szBANRAG
            , out string szUPTADV,out string szOutBNRNBR,out System.Collections.Generic.List<AdvertImage> lstADVTIMGEO, out string szErrMsg)
        {
            szUPTADV = string.Empty;
            szOutBNRNBR = string.Empty;
            string strADVTIMGEO = string.Empty;
            // The list starts empty and is replaced only when the image text is non-empty, so
            // callers always get a list rather than null.
            lstADVTIMGEO = new System.Collections.Generic.List<AdvertImage>();
            szErrMsg = "";
            int iResult = -1;

            try
            {
                LogHelper.WriteInfoLog("GetAdvertInfo start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                IntPtr tprt3 = new IntPtr(0);
                IntPtr tprt4 = new IntPtr(0);
                // The four outputs come back in this order: update time, output banner number,
                // image text and error text.
                iResult = FMBaseDll.GetAdvertInfo(szInBNRNBR, szPRJCOD, szPOSDIR, szBANRAG, out tprt1, out tprt2, out tprt3, out tprt4);
                szUPTADV = Marshal.PtrToStringAnsi(tprt1);
                szOutBNRNBR = Marshal.PtrToStringAnsi(tprt2);
                strADVTIMGEO = Marshal.PtrToStringAnsi(tprt3);
                szErrMsg = Marshal.PtrToStringAnsi(tprt4);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                FreeBuffer(tprt3);
                FreeBuffer(tprt4);

                if (!string.IsNullOrEmpty(strADVTIMGEO))
                {
                    System.Collections.Generic.List<AdvertImage> tlist = new System.Collections.Generic.List<AdvertImage>();
                    // Each CRLF line becomes one AdvertImage with DTLNAM, IMGEPG and NORDER read
                    // as text. NORDER stays a string, and the list keeps the reply order instead
                    // of being sorted.
                    string[] lines = strADVTIMGEO.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);//这里根据换行符将行数据全部读出存为数组
                    foreach (string s in lines)//此循环表示一行记录
                    {
                        string[] cols = s.Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
                        AdvertImage advertImage = new AdvertImage();
                        foreach (string ss in cols)
                        {
                            if (ss.Contains("DTLNAM="))
                            {
                                advertImage.DTLNAM = ss.Substring("DTLNAM=".Length);
                            }
                            if (ss.Contains("IMGEPG="))
                            {
                                advertImage.IMGEPG = ss.Substring("IMGEPG=".Length);
                            }
                            if (ss.Contains("NORDER="))
                            {
                                advertImage.NORDER = ss.Substring("NORDER=".Length);
                            }
                        }
                        tlist.Add(advertImage);
                    }
                    lstADVTIMGEO = tlist;
                }
                LogHelper.WriteInfoLog("GetAdvertInfo end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("[WarnLog] "+ex.Message + "GetAdvertInfo ErrMsg:" + szErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }
        
        /// <summary>
        /// 内部用户统一登录
        ///</summary>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int UniLogin(int loginType, string accessKey,out string szErrMsg)
        {
            szErrMsg = "";
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("UniLogin start");
                IntPtr tprt1 = new IntPtr(0);
                // loginType and accessKey are forwarded, and only the error text and the code come
                // back.
                iResult = FMBaseDll.UniLogin(loginType, accessKey, out tprt1);
                 
                szErrMsg = Marshal.PtrToStringAnsi(tprt1);
                FreeBuffer(tprt1);

                LogHelper.WriteInfoLog("UniLogin end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("[WarnLog] "+ex.Message + "UniLogin \r\n" + ex.StackTrace);
                return -1;
            }
        }

        ///<summary>
        /// 获取手机端登录标识并同步本地缓存中的UNIFLG、MBLNBR信息
        ///</summary>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int GetMblFlg(out string szMblFlg,out string szErrMsg)
        {
            szMblFlg = string.Empty;
            szErrMsg = string.Empty;
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("GetMblFlg start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                iResult = FMBaseDll.GetMblFlg(out tprt1,out tprt2);
                // The two texts are read only when the code is 1. On any other code both out
                // values stay empty, even if the native side wrote an error message.
                if (iResult == 1)
                {
                    szMblFlg = Marshal.PtrToStringAnsi(tprt1);
                    szErrMsg = Marshal.PtrToStringAnsi(tprt2);
                }
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("GetMblFlg end=" + iResult.ToString() + ",val=" + szMblFlg);
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("[WarnLog] "+ex.Message + "GetMblFlg \r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 统一登录续期
        ///</summary>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int RenewalUnifiedToken()
        {
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("RenewalUnifiedToken start");
                // Returns the native renewal code unchanged, or -1 on failure.
                iResult = FMBaseDll.RenewalUnifiedToken();
                LogHelper.WriteInfoLog("RenewalUnifiedToken end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "RenewalUnifiedToken ErrMsg:\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 获取通道运行情况
        ///</summary>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int GetFepStatus(out string szResponse, out string szErrMsg)
        {
            int iResult = -1;
            szErrMsg = "";
            szResponse = string.Empty;
            try
            {
                LogHelper.WriteInfoLog("GetFepStatus start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                iResult = FMBaseDll.GetFepStatus(out tprt1,out tprt2);

                // Both texts are read whatever the code, unlike in GetMblFlg.
                szResponse  = Marshal.PtrToStringAnsi(tprt1);
                szErrMsg = Marshal.PtrToStringAnsi(tprt2);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("GetFepStatus end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("[WarnLog] "+ex.Message + "GetFepStatus ErrMsg:"+ szErrMsg + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 取得网卡地址
        /// </summary>
        /// <param name="szMac"></param>
        /// <param name="szErrMsg"></param>
        /// <returns></returns>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int GetMacAddress(out string szMac, out string szErrMsg)
        {
            szMac = string.Empty;
            szErrMsg = string.Empty;
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("GetMacAddress start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                iResult = FMBaseDll.GetMacAddress(out tprt1, out tprt2);
                // Follows the same read-only-on-1 rule as GetMblFlg, so a failed call leaves the
                // MAC address empty.
                if (iResult == 1)
                {
                    szMac = Marshal.PtrToStringAnsi(tprt1);
                    szErrMsg = Marshal.PtrToStringAnsi(tprt2);
                }
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("GetMacAddress end=" + iResult.ToString() + ",val=" + szMac);
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("[WarnLog] "+ex.Message + "GetMacAddress \r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 获取网络本机IP及本机MAC
        /// </summary>
        /// <param name="szIP"></param>
        /// <param name="szMAC"></param>
        /// <returns></returns>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int SetIpMac(string szIP,string szMAC)
        {
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("SetIpMac start");
                // Forwards the IP address and the MAC address and returns the native code.
                iResult = FMBaseDll.SetIpMac(szIP, szMAC);
                LogHelper.WriteInfoLog("SetIpMac end=" + iResult.ToString() );
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("[WarnLog] "+ex.Message + "SetIpMac \r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        ///  检查驱动版本信息及版本强制升级
        /// </summary>
        /// <param name="szSMSVerifyFlg"></param>
        /// <param name="szErrMsg"></param>
        /// <returns></returns>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int CertUsrSMSVerifyFlg(out string szSMSVerifyFlg,out string szMblnbr, out string szErrMsg)
        {
            szSMSVerifyFlg = string.Empty;
            szMblnbr = string.Empty;
            szErrMsg = string.Empty;
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("CertUsrSMSVerifyFlg start");
                IntPtr tprt = new IntPtr(0);
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                iResult = FMBaseDll.CertUsrSMSVerifyFlg(out tprt,out tprt1,out tprt2);
                // On 1 the flag and the mobile number are read, and on any other code only the
                // error text is read. All three buffers are freed in either case.
                if (iResult == 1)
                {
                    szSMSVerifyFlg = Marshal.PtrToStringAnsi(tprt);
                    szMblnbr = Marshal.PtrToStringAnsi(tprt1);
                }                
                else
                {
                    szErrMsg = Marshal.PtrToStringAnsi(tprt2);
                }
                FreeBuffer(tprt);
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("CertUsrSMSVerifyFlg end=" + iResult.ToString() + ",val=" + szSMSVerifyFlg);
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("[WarnLog] "+ex.Message + "CertUsrSMSVerifyFlg \r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 基础信息上送
        /// </summary>
        /// <param name="szCPUNBR"></param>
        /// <param name="szDVCNAM"></param>
        /// <param name="szMBDMFC"></param>
        /// <param name="szMBDNBR"></param>
        /// <returns></returns>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int SetDevBaseBoard(string szCPUNBR, string szDVCNAM, string szMBDMFC, string szMBDNBR)
        {
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("SetDevBaseBoard start");
                // Forwards the four device values and returns the native code.
                iResult = FMBaseDll.SetDevBaseBoard(szCPUNBR, szDVCNAM, szMBDMFC, szMBDNBR);
                LogHelper.WriteInfoLog("SetDevBaseBoard end=" + iResult.ToString() );
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("[WarnLog] "+ex.Message + "SetDevBaseBoard \r\n" + ex.StackTrace);
                return -1;
            }
        }
        
        /// <summary>
        /// 获取二级码工作区标识
        /// </summary>
        /// <param name="szC9Msg"></param>
        /// <returns></returns>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int GetC9Msg(out string szC9Msg, out string szErrMsg)
        {
            szC9Msg = string.Empty;
            szErrMsg = string.Empty;
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("GetC9Msg start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                iResult = FMBaseDll.GetC9Msg(out tprt1, out tprt2);
                // Follows the same read-only-on-1 rule as GetMblFlg.
                if (iResult == 1)
                {
                    szC9Msg = Marshal.PtrToStringAnsi(tprt1);
                    szErrMsg = Marshal.PtrToStringAnsi(tprt2);
                }
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("GetC9Msg end=" + iResult.ToString() + ",val=" + szC9Msg);
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("[WarnLog] "+ex.Message + "GetC9Msg \r\n" + ex.StackTrace);
                return -1;
            }
        }
        
        /// <summary>
        /// 强制刷新二级码工作区token
        /// </summary>
        /// <returns></returns>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int RenewalC9Token()
        {
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("RenewalC9Token start");
                // Returns the native token renewal code unchanged, or -1 on failure.
                iResult = FMBaseDll.RenewalC9Token();
                LogHelper.WriteInfoLog("RenewalC9Token end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "RenewalC9Token ErrMsg:\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 返回代办公告数量及用到的token
        /// </summary>
        /// <param name="szC9Msg"></param>
        /// <param name="szErrMsg"></param>
        /// <returns></returns>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int GetUnreadMsgNum(out string szC9Msg, out string szErrMsg)
        {
            szC9Msg = string.Empty;
            szErrMsg = string.Empty;
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("GetUnreadMsgNum start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                iResult = FMBaseDll.GetUnreadMsgNum(out tprt1, out tprt2);
                // Follows the same read-only-on-1 rule, so both texts stay empty for any code
                // other than 1.
                if (iResult == 1)
                {
                    szC9Msg = Marshal.PtrToStringAnsi(tprt1);
                    szErrMsg = Marshal.PtrToStringAnsi(tprt2);
                }
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("GetUnreadMsgNum end=" + iResult.ToString() + ",val=" + szC9Msg);
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("[WarnLog] "+ex.Message + "GetUnreadMsgNum \r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 0.51及以上客户端迁移到1.0时点击后台检测到
        /// </summary>
        /// <param name="szC9Msg"></param>
        /// <param name="szErrMsg"></param>
        /// <returns></returns>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int QueryMigratedModule(out string szC9Msg, out string szErrMsg)
        {
            szC9Msg = string.Empty;
            szErrMsg = string.Empty;
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("QueryMigratedModule start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                iResult = FMBaseDll.QueryMigratedModule(out tprt1, out tprt2);
                // Follows the same read-only-on-1 rule as GetC9Msg and GetUnreadMsgNum.
                if (iResult == 1)
                {
                    szC9Msg = Marshal.PtrToStringAnsi(tprt1);
                    szErrMsg = Marshal.PtrToStringAnsi(tprt2);
                }
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("QueryMigratedModule end=" + iResult.ToString() + ",val=" + szC9Msg);
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("[WarnLog] "+ex.Message + "QueryMigratedModule \r\n" + ex.StackTrace);
                return -1;
            }
        }
        
        /// <summary>
        /// 获取是否绑定UKey,半软住软反馈未绑定
        /// </summary>
        /// <param name="szKeyNo"></param>
        /// <param name="szErrMsg"></param>
        /// <returns></returns>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int GetKeyNo(out string szKeyNo, out string szErrMsg)
        {
            szKeyNo = string.Empty;
            szErrMsg = string.Empty;
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("GetKeyNo start");
                IntPtr tprt1 = new IntPtr(0);
                IntPtr tprt2 = new IntPtr(0);
                iResult = FMBaseDll.GetKeyNo(out tprt1, out tprt2);
                // The key number is read only on 1, so an empty szKeyNo can mean either no bound
                // key or a failed call.
                if (iResult == 1)
                {
                    szKeyNo = Marshal.PtrToStringAnsi(tprt1);
                    szErrMsg = Marshal.PtrToStringAnsi(tprt2);
                }
                FreeBuffer(tprt1);
                FreeBuffer(tprt2);
                LogHelper.WriteInfoLog("GetKeyNo end=" + iResult.ToString() + ",val=" + szKeyNo);
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("[WarnLog] "+ex.Message + "GetKeyNo \r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 上送手机设备相关信息
        /// </summary>
        /// <param name="szCLTVSN"></param>
        /// <param name="szBRWSER"></param>
        /// <param name="szDVCEOS"></param>
        /// <param name="szDVCOSV"></param>
        /// <returns></returns>
        /// 01:Succeeded
        /// -01：Invalid outBuf
        /// -02：Invalid outBufLen
        /// -11：Cannot read FI File,you should install the app again!
        /// -99: Error occurred:System Error,程序抛异常需要获取异常情况
        public static int SetUserVersionInfo(string szCLTVSN, string szBRWSER, string szDVCEOS, string szDVCOSV)
        {
            int iResult = -1;
            try
            {
                LogHelper.WriteInfoLog("SetUserVersionInfo start");
                // Forwards the four version and device values and returns the native code.
                iResult = FMBaseDll.SetUserVersionInfo(szCLTVSN, szBRWSER, szDVCEOS, szDVCOSV);
                LogHelper.WriteInfoLog("SetUserVersionInfo end=" + iResult.ToString());
                return iResult;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("[WarnLog] "+ex.Message + "SetUserVersionInfo \r\n" + ex.StackTrace);
                return -1;
            }
        }
    }
}
