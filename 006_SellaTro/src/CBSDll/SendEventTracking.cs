/*
 * Turns a batch of tracking events into a payload and delivers it either over HTTP or through a
 * database call, depending on SaveTo. sendData is the entry point: when SysCom.m_bIsConnected is
 * set, SaveTo "S" selects the JSON builder and sendToHttp, and any other value selects the
 * line-based text builder and sendToServer. The static SendUrl, Appid, Secret and SaveTo are read
 * on every call, so they must be set before the first batch; Appid and Secret go through
 * DecodeParam when they are assigned. Both builders return an empty string on failure, and errors
 * along the way are written to the debug log, not thrown.
 */
using System;
using System.Linq;
using System.Text;
using SellaTro.Entity;
using System.IO;
using System.Net;
using ICSharpCode.SharpZipLib.Zip;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Threading;
using System.Security.Cryptography.X509Certificates;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 本地方法，发送到服务器
    /// 宿主程序需加载Encoding.GetEncoding(936)
    /// </summary>
    public class SendEventTracking
    {
        /// <summary>
        /// sendToHttp appends "?" and the sign string to this value, so it is used as a base URL
        /// with no query of its own.
        /// </summary>
        static string sendUrl;
        public static string SendUrl
        {
            set { sendUrl = value; }
            get { return sendUrl; }
        }
        static string secret;
        public static string Secret
        {
            // Stored after DecodeParam has rearranged it, and this stored form goes into the
            // request signature.
            set { secret = DecodeParam(value); }
            get { return secret; }
        }
        static string appid;
        public static string Appid
        {
            // Also rearranged by DecodeParam; the stored form is sent in the appid header and
            // included in the signed text.
            set { appid = DecodeParam(value); }
            get { return appid; }
        }
        /// <summary>
        /// sendData compares this with "S", and any other non-null value routes to sendToServer; if
        /// it is null, that comparison throws and the batch is only logged.
        /// </summary>
        static string saveto;/// 发送到 S 服务器  D 数据库 
        public static string SaveTo
        {
            set { saveto = value; }
            get { return saveto; }
        }
        //第三方发布JS事件累计
        static string buriedsesion;

        /// <summary>
        /// 发送方法
        /// </summary>
        /// <param name="sendData"></param>
        public static void sendData(EventTracking[] sendData)
        {
            try
            {
                // When not connected, the batch is neither sent nor kept; the caller in
                // WorkEventTracking has already emptied its queue.
                if (SysCom.m_bIsConnected)
                {
                    if (saveto.Equals("S"))
                    {
                        sendToHttp(eventTrackingToAPIString(sendData));
                    }
                    else
                    {
                        sendToServer(eventTrackingToServerString(sendData));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteDEBUGLog("SendEventTracking sendData:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 发送到WEB服务器
        /// </summary>
        /// <param name="sendData"></param>
        static void sendToHttp(string sendData)
        {
            try
            {
                string verifystr = "MD5verify";
                // Seconds and milliseconds since the Unix epoch converted to local time, both
                // truncated by the casts; a span of 12.3456 s gives timestamp 12 and reqTims
                // 12345.
                TimeSpan ts = DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                long timestamp = (long)ts.TotalSeconds;
                string strTimestamp = timestamp.ToString();
                long reqTims = (long)ts.TotalMilliseconds;
                string reqTimsStr = reqTims.ToString();
                // The sign string is used three times: as the URL query, as the sign header and
                // inside the signed text, so all three must stay identical.
                string sginStr = "CSCAPPUID=cbslog&CSCPRJCOD=00000000&CSCUSRNBR=A0001&CSCREQTIM=" + reqTimsStr;
                // The signed text joins appid, secret, the sign string and the seconds timestamp
                // in this fixed order; changing the order or the separators changes apisign.
                string apisign = SysCom.md5Encryp("appid=" + appid + "&secret=" + secret + "&sign=" + sginStr + "&timestamp=" + strTimestamp);
                string linkUrl = sendUrl + "?" + sginStr;

                // The callback is set on ServicePointManager, so from here on it applies to every
                // HTTPS request in the process, not just this one.
                if (linkUrl.StartsWith("https", StringComparison.CurrentCultureIgnoreCase))
                {
                    //HTTPS加密
                    ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                }
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(linkUrl);
                //这里设置了发送以后服务器没有返回直接关闭的时间是1.5秒
                req.Timeout = 1500;
                req.Method = "POST";
                req.Headers.Add("appid", appid);
                req.Headers.Add("verify", verifystr);
                req.Headers.Add("sign", sginStr);
                req.Headers.Add("timestamp", strTimestamp);
                req.Headers.Add("apisign", apisign);

                // The body is the JSON from eventTrackingToAPIString encoded as UTF-8;
                // ContentLength is the byte count, so multi-byte text is measured correctly.
                byte[] reqBytes = Encoding.UTF8.GetBytes(sendData);
                req.ContentType = "application/json";//指定传输的内容类型是json
                req.ContentLength = reqBytes.Length;
                using (Stream stream = req.GetRequestStream())
                {
                    stream.Write(reqBytes, 0, reqBytes.Length);
                }
                // The response is never read; the callback only aborts the request. A failed
                // delivery shows up only as an exception from GetRequestStream or Write, which the
                // catch below logs. An asynchronous request does not apply Timeout by itself, so
                // the wait registered below aborts a request the server never answers.
                IAsyncResult result = req.BeginGetResponse((IAsyncResult ar) =>
                {
                    try
                    {
                        req.Abort();
                    }
                    catch (Exception Ex)
                    {
                        req.Abort();
                        LogHelper.WriteDEBUGLog("sendToHttp-BeginGetResponse" + Ex.Message + "\r\n" + Ex.StackTrace);
                    }
                }, null);
                // The final true makes the wait fire only once, after req.Timeout, which is 1500
                // ms here.
                ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, (state, timedOut) => { if (timedOut) req.Abort(); }, null, req.Timeout, true);
            }
            catch (Exception ex)
            {
                LogHelper.WriteDEBUGLog("sendToHttp" + ex.Message + "\r\n" + ex.StackTrace);
            }

        }

        /// <summary>
        /// 发送到服务器SERVER
        /// </summary>
        /// <param name="sendData"></param>
        static void sendToServer(string sendData)
        {
            // The lambda captures this as the out target of setBuriedPoint, so it carries the
            // error text into the log call.
            string strResultErrMsg;
            try
            {
                strResultErrMsg = string.Empty;
                //写到数据库
                WorkThread.SendWorkMessage(new InvokeWrok(new Action<object[]>((para) =>
                {
                    try
                    {
                        // An empty payload, which eventTrackingToServerString returns on failure,
                        // skips the call.
                        if (!string.IsNullOrEmpty(sendData))
                        {
                            int result = SellaTro.CBSDll.FMBaseDllBLL.setBuriedPoint(sendData, out strResultErrMsg);
                            // A return of 1 is logged with the result; any other value is logged
                            // with the error message.
                            if (result == 1)
                            {
                                LogHelper.WriteInfoLog("sendToServer result=" + result.ToString());
                            }
                            else
                            {
                                LogHelper.WriteInfoLog("sendToServer strResultErrMsg=" + strResultErrMsg);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteDEBUGLog("sendToServer:" + ex.Message + "\r\n" + ex.StackTrace);
                    }
                })), null);
            }
            catch (Exception ex)
            {
                LogHelper.WriteDEBUGLog("sendToServer:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 事件记录队列转发送数据格式JSON
        /// </summary>
        /// <param name="sendData"></param>
        /// <returns></returns>
        static string eventTrackingToAPIString(EventTracking[] sendData)
        {
            try
            {
                StringBuilder sendStrB = new StringBuilder();
                // The opening text is 14 characters long, so Length > 14 below means a record is
                // already written and a comma must come before the next. An empty batch gives
                // {"SYCLTLGAX":[]}.
                sendStrB.Append("{\"SYCLTLGAX\":[");
                foreach (SellaTro.Entity.EventTracking item in sendData)
                {
                    // Web items contribute their WebStr text as it is, without escaping, and a
                    // null or empty WebStr is skipped; items of neither type are skipped as well.
                    if (item is SellaTro.Entity.WebBuriedInfo)
                    {
                        SellaTro.Entity.WebBuriedInfo iWeb = item as SellaTro.Entity.WebBuriedInfo;
                        if (iWeb.WebStr != null && iWeb.WebStr != "")
                        {
                            if (sendStrB.Length > 14)
                            {
                                sendStrB.Append(",");
                            }
                            sendStrB.Append(iWeb.WebStr);
                        }
                    }
                    else if (item is SellaTro.Entity.BuriedInfo)
                    {
                        SellaTro.Entity.BuriedInfo ei = item as SellaTro.Entity.BuriedInfo;
                        if (sendStrB.Length > 14)
                        {
                            sendStrB.Append(",");
                        }
                        sendStrB.Append("{");
                        // Dates use a 24-hour pattern, so 2:05 pm becomes 14:05:00; string values
                        // go through JavaScriptStringEncode, which escapes any quotes and
                        // backslashes in them.
                        sendStrB.Append("\"ENDTIM\":\"" + ei.ENDTIM.ToString("yyyy-MM-dd HH:mm:ss") + "\",");
                        sendStrB.Append("\"ESPTIM\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(ei.ESPTIM) + "\",");
                        sendStrB.Append("\"EVTCOD\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(ei.EVTCOD) + "\",");
                        sendStrB.Append("\"KEYVA1\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(ei.KEYVA1) + "\",");
                        sendStrB.Append("\"KEYVA2\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(ei.KEYVA2) + "\",");
                        sendStrB.Append("\"OBJCOD\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(ei.OBJCOD) + "\",");
                        sendStrB.Append("\"OBJTYP\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(ei.OBJTYP) + "\",");
                        sendStrB.Append("\"OTHINF\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(ei.OTHINF) + "\",");
                        sendStrB.Append("\"PREOBJ\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(ei.PREOBJ) + "\",");
                        sendStrB.Append("\"STATIM\":\"" + ei.STATIM.ToString("yyyy-MM-dd HH:mm:ss") + "\",");
                        // CHNCOD is the fixed value CS for every record.
                        sendStrB.Append("\"CHNCOD\":\"CS\",");
                        sendStrB.Append("\"PRJCOD\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(ei.PRJCOD) + "\",");
                        sendStrB.Append("\"USRNBR\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(ei.USRNBR) + "\",");
                        sendStrB.Append("\"USRSES\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(ei.USRSES) + "\"\r\n");
                        sendStrB.Append("}");
                    }
                }
                sendStrB.Append("]}");
                return sendStrB.ToString();
            }
            catch (Exception Ex)
            {
                LogHelper.WriteDEBUGLog("SendEventTracking eventTrackingToAPIString:" + Ex.Message + "\r\n" + Ex.StackTrace);
                // sendToHttp then posts an empty body.
                return "";
            }
        }
        /// <summary>
        /// 事件记录队列转发送数据格式STRING,S格式
        /// </summary>
        /// <param name="sendData"></param>
        /// <returns></returns>
        static string eventTrackingToServerString(EventTracking[] sendData)
        {
            try
            {
                StringBuilder sendStrB = new StringBuilder();
                StringBuilder strBld = new StringBuilder();
                foreach (SellaTro.Entity.EventTracking item in sendData)
                {
                    strBld.Clear();
                    // Every item is treated as BuriedInfo; for any other type ei is null, the next
                    // line throws, and the catch returns an empty string for the whole batch.
                    SellaTro.Entity.BuriedInfo ei = item as SellaTro.Entity.BuriedInfo;
                    // Unset times (DateTime.MinValue) are replaced by the current time, and the
                    // assignment writes back into the caller's objects.
                    ei.STATIM = (ei.STATIM == DateTime.MinValue ? DateTime.Now : ei.STATIM);
                    ei.ENDTIM = (ei.ENDTIM == DateTime.MinValue ? DateTime.Now : ei.ENDTIM);
                    strBld.Append("ENDTIM=" + ei.ENDTIM.ToString("yyyy-MM-dd HH:mm:ss"));
                    // Fields are written as NAME=value, joined by " ;", and values are not
                    // escaped.
                    strBld.Append(" ;ESPTIM=" + ei.ESPTIM);
                    strBld.Append(" ;EVTCOD=" + ei.EVTCOD);
                    strBld.Append(" ;KEYVA1=" + ei.KEYVA1);
                    strBld.Append(" ;KEYVA2=" + ei.KEYVA2);
                    strBld.Append(" ;OBJCOD=" + ei.OBJCOD);
                    strBld.Append(" ;OBJTYP=" + ei.OBJTYP);
                    strBld.Append(" ;OTHINF=" + ei.OTHINF);
                    strBld.Append(" ;PREOBJ=" + ei.PREOBJ);
                    strBld.Append(" ;STATIM=" + ei.STATIM.ToString("yyyy-MM-dd HH:mm:ss"));
                    strBld.Append(" ;CHNCOD=CS");
                    strBld.Append(" ;PRJCOD=" + ei.PRJCOD);
                    strBld.Append(" ;USRNBR=" + ei.USRNBR);
                    strBld.Append(" ;USRSES=" + ei.USRSES + "\r\n");
                    // Each record ends with the "\r\n" after USRSES plus this one, so records are
                    // separated by a blank line.
                    sendStrB.Append(strBld + "\r\n");
                }
                return sendStrB.ToString();
            }
            catch (Exception Ex)
            {
                LogHelper.WriteDEBUGLog("SendEventTracking eventTrackingToServerString:" + Ex.Message + "\r\n" + Ex.StackTrace);
                return "";
            }
        }

        private static string CalTimeSpan(DateTime STATIM, DateTime ENDTIM)
        {
            // Returns ENDTIM minus STATIM in whole milliseconds as text, truncated by the int
            // cast; 1.5 s gives "1500", and a negative span gives a negative number.
            string timeSpan = "0";
            TimeSpan tsp = ENDTIM - STATIM;
            timeSpan = ((int)tsp.TotalMilliseconds).ToString();
            return timeSpan;
        }

        private static void sendTo()
        {
        }

        /// <summary>  
        /// 远程证书检验回调函数，用于Web服务请求 
        /// </summary>  
        /// <param name="send"></param>  
        /// <param name="cert"></param>  
        /// <param name="chain"></param>  
        /// <param name="error"></param>  
        /// <returns></returns>  
        private static bool CheckValidationResult(object send, X509Certificate cert, X509Chain chain, System.Net.Security.SslPolicyErrors error)
        {
            // A certificate is accepted only when the standard checks reported no error, so any
            // name, chain or availability problem fails the request.
            return error == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// 编Г码解析密钥
        /// </summary>
        /// <param name="strIn"></param>
        /// <returns></returns>
        private static string DecodeParam(string strIn)
        {
            try
            {
                // Null or empty input is stored as an empty string.
                if (string.IsNullOrEmpty(strIn))
                {
                    return "";
                }
                // Inputs shorter than 20 characters are kept unchanged, because they cannot hold
                // two separate 10-character end blocks.
                if (strIn.Length < 20)
                {
                    return strIn;
                }

                // The first 10 and last 10 characters trade places and the middle stays put; for a
                // 25-character input, characters 15–24 come first, then 10–14, then 0–9. Applying
                // this twice restores the input.
                string qst = strIn.Substring(0, 10);
                string mdl = strIn.Substring(10, strIn.Length - 20);
                string hst = strIn.Substring(strIn.Length - 10, 10);
                return hst + mdl + qst;
            }
            catch (Exception Ex)
            {
                LogHelper.WriteExceptionLogNoBuried("DecodeParam:" + Ex.Message + "\r\n" + Ex.StackTrace);
                return strIn;
            }
        }
    }
}
