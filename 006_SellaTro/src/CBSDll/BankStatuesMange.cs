/*
 * Keeps a list of bank line states for the UI and refreshes it on a timer. The constructor queues
 * one fetch and a timer setup through WorkThread. Each fetch either posts to the direct-status
 * HTTP endpoint and converts its JSON, or calls FMBaseDllBLL.GetBnkSts. It then swaps the list and
 * raises UpdateBanksStateEvent on the application dispatcher. The DispatcherTimer ticks on that
 * same dispatcher, and isDoWork stops a tick from queuing a new fetch while the previous tick's
 * fetch is unfinished. SetBankStatuesInfo lets callers push a list directly.
 */
using SellaTro.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace SellaTro.CBSDll
{
    public class BankStatuesMange
    {
        /// <summary>
        /// Parameterless signature; subscribers read BankStateList to get the new data.
        /// </summary>
        public delegate void UpdateBanksState();

        /// <summary>
        /// 行名列表更行事件
        /// </summary>
        public event UpdateBanksState UpdateBanksStateEvent;

        private System.Windows.Threading.DispatcherTimer bakTimer;     //行名列表状态定时更新计时器

        /// <summary>
        /// Set by a tick before it queues a fetch. Cleared when the fetch finishes or finds no
        /// connection, so ticks arriving in between are skipped.
        /// </summary>
        private bool isDoWork = false;

        /// <summary>
        /// Null until the first fetch completes or SetBankStatuesInfo is called. Each update
        /// replaces the whole list rather than editing it.
        /// </summary>
        private List<BankState> bankStateList;

        private long timerKey;

        /// <summary>
        /// Refresh interval in milliseconds from FMBaseDllBLL.GetBnkStsTime; 0 or less means no
        /// timer is created.
        /// </summary>
        private int reGetTime = 0;

        public BankStatuesMange(string usrType)
        {
            // User types "a" and "n", in any case, get neither a fetch nor a timer. For them
            // bakTimer stays null, and BankStateList stays null unless SetBankStatuesInfo fills
            // it. A null usrType throws here.
            if (!usrType.ToLower().Equals("a") && !usrType.ToLower().Equals("n"))
            {
                // The first fetch is queued directly rather than through a tick, so isDoWork is
                // not set for it.
                WorkThread.SendWorkMessage(backWork_getBankStatuesInfo, null);
                WorkThread.SendWorkMessage(backWork_initBankStatuesInfo, null);
            }
        }

        public List<BankState> BankStateList
        {
            get { return bankStateList; }
        }

        /// <summary>
        /// 设置获取行名状态的开关
        /// </summary>
        /// <param name="fpStatues"></param>
        public void SetGetBankInfoStatues(bool fpStatues)
        {
            // Until the dispatcher has created the timer, calls are ignored and not remembered.
            // The timer is never created when the interval is 0 or less, or for user types "a" and
            // "n".
            if (bakTimer != null)
            {
                if (fpStatues)
                {
                    bakTimer.Start();
                }
                else
                {
                    bakTimer.Stop();
                }
            }
        }

        /// <summary>
        /// 获取行名信息
        /// </summary>
        /// <param name="fpObjArray"></param>
        private void backWork_getBankStatuesInfo(object[] fpObjArray)
        {
            List<BankState> tBankStateList;
            // Without a connection nothing is fetched and the existing list is kept; only the busy
            // flag is cleared.
            if (SysCom.m_bIsConnected)
            {
                tBankStateList = new List<BankState>();

                // The HTTP path is taken only when the token flag is set and m_sHasMigrated
                // contains "DTC-DTC"; otherwise the list comes from FMBaseDllBLL.GetBnkSts.
                if (SysCom.m_bGetC9Tkn && !string.IsNullOrEmpty(SysCom.m_sHasMigrated) && SysCom.m_sHasMigrated.Contains("DTC-DTC"))
                {
                    string webUrl = string.Empty;

                    try
                    {
                        // Emptied on every fetch along this path before the parameter lookup, even
                        // when the lookup then fails.
                        SysCom.m_sHideFirstMenuList = string.Empty;

                        PamInfo pamInfo = new PamInfo();

                        // A return of 1 with a non-null PamNam counts as success. Any other
                        // result, or an exception, leaves webUrl empty, so the request fails
                        // inside getDirectStatus and the fetch ends with an empty list.
                        int flag = FMBaseDllBLL.getPamInf("SSOCBSUL", "SSOCBSUL", "PRDURL", out pamInfo);

                        if (flag == 1 && pamInfo.PamNam != null)
                        {
                            webUrl = pamInfo.PamNam;

                            if (string.IsNullOrEmpty(webUrl))
                            {
                                LogHelper.WriteWarnLog("获取的C9前端域名地址为空！");
                            }
                            else
                            {
                                LogHelper.WriteInfoLog("获取C9前端域名地址：" + webUrl);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteExceptionLog("获取SSOCBSUL参数失败：" + ex.Message);
                    }

                    // Every failure along this chain ends as an empty list. getDirectStatus
                    // returns an empty string on error, and parseBankStateJson returns null unless
                    // the reply is SUC0000 with a body. transBankState then turns null into an
                    // empty list, which still replaces the previous one.
                    string strJson = getDirectStatus(webUrl, SysCom.m_sC9Tkn);

                    List<BankStateInfo> bankStateInfos = parseBankStateJson(strJson);

                    tBankStateList = transBankState(bankStateInfos);
                }
                else
                {
                    tBankStateList = FMBaseDllBLL.GetBnkSts();
                }

                // The list swap, the flag reset and the event all run on the application
                // dispatcher, the thread the timer ticks on. UI subscribers can therefore read
                // BankStateList directly inside their handler.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    UpdateBankStats(tBankStateList);
                    isDoWork = false;
                    if (UpdateBanksStateEvent != null)
                    {
                        UpdateBanksStateEvent();
                    }
                }));
            }
            else
            {
                isDoWork = false;
            }
        }

        /// <summary>
        /// Replaces the reference without raising the event; the caller raises it.
        /// </summary>
        private void UpdateBankStats(List<BankState> newList)
        {
            bankStateList = newList;
        }

        /// <summary>
        /// 获取C9直联状态
        /// </summary>
        /// <param name="webUrl"></param>
        /// <param name="c9Tkn"></param>
        /// <returns></returns>
        private string getDirectStatus(string webUrl, string c9Tkn)
        {
            // Stays empty when any step below throws, which the caller's parsing turns into a
            // failed query.
            string strJson = string.Empty;

            try
            {
                // 直联状态 http:// WEBIP + : WEBPORT + /directCenter/dccenter/web/c7/direct-status/query

                string path = "/directCenter/dccenter/web/c7/direct-status/query";

                Uri baseUri = new Uri(webUrl);
                Uri requestUri = new Uri(baseUri, path.TrimStart('/'));

                LogHelper.WriteInfoLog("获取C9直联状态请求地址：" + requestUri.ToString());

                // The token is masked in the log; only whether one is present shows.
                LogHelper.WriteInfoLog("请求头authorization：" + (string.IsNullOrEmpty(c9Tkn) ? "" : "******"));
                HttpWebRequest request = WebRequest.Create(requestUri) as HttpWebRequest;
                CookieContainer cookieContainer = new CookieContainer();
                request.CookieContainer = cookieContainer;
                request.AllowAutoRedirect = true;
                // The value is in kilobytes, so response headers may total up to 1 MB.
                request.MaximumResponseHeadersLength = 1024;
                request.Method = "POST";
                request.AllowAutoRedirect = true;
                request.ContentType = "application/json";
                // The token is sent unchanged in the authorization header; no request body is
                // written.
                request.Headers.Add("authorization", c9Tkn);
                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (System.Net.WebException webEx)
                {
                    // HTTP error statuses still carry a response, so its body is read and logged
                    // like a success. A connection failure leaves Response null; the next line
                    // then throws, and the outer catch returns an empty string.
                    response = (HttpWebResponse)webEx.Response;
                }
                
                System.IO.Stream s = response.GetResponseStream();
                System.IO.StreamReader readStream = new System.IO.StreamReader(s);
                strJson = readStream.ReadToEnd();
                LogHelper.WriteInfoLog("响应内容content：" + strJson);

                response.Close();
                readStream.Close();
                s.Close();
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("getDirectStatus Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }

            return strJson;
        }

        private List<BankStateInfo> parseBankStateJson(string json)
        {

            try
            {
                BankStateNew bankStateNew = new BankStateNew();
                bankStateNew.body = new List<BankStateInfo>();
                bankStateNew = JSONHelper.JSONToObject<BankStateNew>(json);

                // Null means the deserializer produced no object. A reply whose returnCode is not
                // exactly "SUC0000", or which has no body, also falls through to null below.
                if (bankStateNew == null)
                {
                    LogHelper.WriteExceptionLog("C9直联状态返回内容是非法json");
                    return null;
                }

                if (bankStateNew.returnCode == "SUC0000")
                {
                    if (bankStateNew.body != null)
                    {
                        return bankStateNew.body;
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteExceptionLog("JSON解析错误: " + e.Message);
                return null;
            }

            return null;
        }

        /// <summary>
        /// 转换成BankState 列表
        /// </summary>
        /// <param name="bankStateInfos"></param>
        /// <returns></returns>
        private List<BankState> transBankState(List<BankStateInfo> bankStateInfos)
        {
            List<BankState> bankStates = new List<BankState>();

            try
            { 
                // A null input makes this foreach throw, and the catch then returns an empty list.
                // The same happens if any directNo is null when the BELBERIA checks below run.
                foreach (BankStateInfo bankStateInfo in bankStateInfos)
                {
                    // A status of "0" maps to "A"; anything else, including null, maps to "C".
                    // BNKCOT is always "B". Example: frontStatus "0" and directStatus "1" give
                    // BNKSTS "A" and DCBSTS "C", which the filters below count as abnormal.
                    BankState bankState = new BankState()
                    {
                        BEITYP = bankStateInfo.directNo,
                        C_BEITYP = bankStateInfo.directName,
                        BNKSTS = bankStateInfo.frontStatus == "0" ? "A" : "C",
                        DCBSTS = bankStateInfo.directStatus == "0" ? "A" : "C",
                        BNKCOT = "B"
                    };

                    bankStates.Add(bankState);
                }

                List<BankState> noDirectBankState = new List<BankState>();
                // An entry counts as healthy when both its front and direct states are "A". The
                // BELBERIA entry is handled separately.
                List<BankState> directBankState = bankStates.FindAll(x => (!x.BEITYP.Equals("BELBERIA") && x.BNKCOT != null && x.BNKCOT.ToUpper().Equals("B") && x.BNKSTS.ToUpper().Equals("A") && x.DCBSTS != null && x.DCBSTS.ToUpper().Equals("A")) || ((x.BNKCOT == null || !x.BNKCOT.ToUpper().Equals("B")) && x.BNKSTS.ToUpper().Equals("A")));
                // For every entry except BELBERIA this predicate is the exact complement of the
                // one above, so each such entry lands in exactly one of the two lists.
                List<BankState> exceptionBankState = bankStates.FindAll(x => (!x.BEITYP.Equals("BELBERIA") 
                                                                && x.BNKCOT != null && x.BNKCOT.ToUpper().Equals("B") 
                                                                && (!x.BNKSTS.ToUpper().Equals("A") || x.DCBSTS == null || !x.DCBSTS.ToUpper().Equals("A"))) 
                                                                || ((x.BNKCOT == null || !x.BNKCOT.ToUpper().Equals("B")) && !x.BNKSTS.ToUpper().Equals("A")));

                // Output order: the BELBERIA entry first (if present), then the abnormal banks,
                // then the healthy ones. OrderBy on a bool puts false before true and keeps the
                // original order within each group.
                BankState crossBankState = bankStates.Find(x => x.BEITYP.Equals("BELBERIA"));

                if (crossBankState != null)
                {
                    noDirectBankState.Add(crossBankState);
                }

                foreach (BankState bank in exceptionBankState.OrderBy(x => x.BNKCOT != null && !x.BNKCOT.ToUpper().Equals("B")))
                {
                    if (!bank.BEITYP.Equals("BELBERIA"))
                    {
                        noDirectBankState.Add(bank);
                    }
                }

                foreach (BankState bank in directBankState.OrderBy(x => x.BNKCOT != null && !x.BNKCOT.ToUpper().Equals("B")))
                {
                    if (!bank.BEITYP.Equals("BELBERIA"))
                    {
                        noDirectBankState.Add(bank);
                    }
                }
                LogHelper.WriteDEBUGLog("GetBnkSts end");
                return noDirectBankState;
            }
            catch (Exception e)
            {
                LogHelper.WriteExceptionLog(e.Message + "\r\n" + e.StackTrace);

                return new List<BankState>();
            }
        }

        /// <summary>
        /// 设置行名状态到队列
        /// </summary>
        /// <param name="tBankStateList"></param>
        public void SetBankStatuesInfo(List<BankState> tBankStateList)
        {
            // Runs on the caller's thread and raises the event synchronously there, unlike the
            // fetch path, which goes through the dispatcher.
            bankStateList = tBankStateList;
            if (UpdateBanksStateEvent != null)
            {
                UpdateBanksStateEvent();
            }
        }

        /// <summary>
        /// 初始化更新行名状态计时器
        /// </summary>
        /// <param name="fpObjArray"></param>
        private void backWork_initBankStatuesInfo(object[] fpObjArray)
        {
            // The interval is read once per setup. Example: 60000 gives a fetch attempt every 60
            // seconds.
            reGetTime = FMBaseDllBLL.GetBnkStsTime();

            if (reGetTime > 0)
            {
                // The timer is created on the application dispatcher, so its Tick handler runs on
                // the same thread as the fetch completion code.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    bakTimer = new System.Windows.Threading.DispatcherTimer();
                    bakTimer.Interval = TimeSpan.FromMilliseconds(reGetTime);
                    bakTimer.Tick += new EventHandler(bakTimer_Tick);
                    bakTimer.Start();
                }));
            }
        }

        private void bakTimer_Tick(object sender, EventArgs e)
        {
            // A tick that finds a fetch still running is dropped, not deferred; the next attempt
            // comes one full interval later.
            if (isDoWork == false)
            {
                isDoWork = true;
                WorkThread.SendWorkMessage(backWork_getBankStatuesInfo, new object[] { DateTime.Now.AddMilliseconds(reGetTime) });
            }
        }
    }
}
