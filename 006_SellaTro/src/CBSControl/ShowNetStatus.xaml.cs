/*
 * Shows how good the network connection to a server is in a WPF control, and raises events that
 * open or close a no-network window. On load, proxy settings and the check interval are read on a
 * worker thread, and then a one-second DispatcherTimer starts on the UI thread. Each tick counts
 * toward the interval; when the interval is reached, GetNetNew times an HTTP request for an index
 * page. The request callback turns size and elapsed time into a speed and passes it to
 * SetdynamicNet on the UI thread, which sets icon, text and colours by latency band and counts
 * failed results to decide when to raise the no-network events. Opening the detail popup switches
 * to one check per tick with a three-sample moving average, and closing it restores the configured
 * interval.
 */
namespace SellaTro.CBSControl
{
    #region

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;

    using SellaTro.CBSDll;
    using SellaTro.Entity;

    #endregion

    public partial class ShowNetStatus : UserControl
    {
        public ShowNetStatus()
        {
            this.InitializeComponent();

            // The label is localised before any check runs, so it has text until the first result
            // arrives.
            LanguageStr.ChangeLanguage_ContentControl1("WSNS003", this.sudu, this.Dispatcher);

            // A request from the detail control to show its check window is passed on through
            // ShowNetCheckWinEvent.
            this.dynamicNet.OpenNetStatusWinEvent += this.showNetStatus_OpenStatusNetWinEvent;
        }

        #region 本地参数定义
        /// <summary>
        /// Counts consecutive results with no network while the no-network window is not shown. A
        /// good result resets it to 0, and SetdynamicNet compares it with NoNetspeedTime, or 30 in
        /// popup mode, before raising ShowNoNetWinEvent.
        /// </summary>
        private int m_timeTip;

        public int M_TimeTip
        {
            get { return this.m_timeTip; }

            set { this.m_timeTip = value; }
        }

        /// <summary>
        /// The handler gets the speed (0 or less means no network), the last latency in
        /// milliseconds and the server address.
        /// </summary>
        public delegate void ShowNoNetWin(int intspeed, int intNetSendTime, string strServerUrl); //定义一个带参数的委托
        public delegate void ShowNetCheckWin();
        public delegate void CloseNoNetWin();
        public event ShowNoNetWin ShowNoNetWinEvent;
        public event ShowNetCheckWin ShowNetCheckWinEvent;
        public event CloseNoNetWin CloseNoNetWinEvent;

        public DispatcherTimer GetNetStatus;

        /// <summary>
        /// This class only reads this flag. While it is true, failed results are not counted, and a
        /// good result in normal mode raises CloseNoNetWinEvent.
        /// </summary>
        public bool NoNetWindowExisted;

        private bool isproxy;

        private int testTime;

        private GifImage gifImage;

        private string strHostAddresee = string.Empty;
        private string NoNetStr = string.Empty;
        private string GoodNetStr = string.Empty;
        private string BestNetStr = string.Empty;
        private string strNetGreat = string.Empty;
        private string strNetGood = string.Empty;
        private string strNetNumal = string.Empty;
        private string strNetBad = string.Empty;
        private string strTitleNetGreat = string.Empty;
        private string strTitleNetGood = string.Empty;
        private string strTitleNetNumal = string.Empty;
        private string strTitleNetBad = string.Empty;
        private string strNetGreatDetail = string.Empty;
        private string strNetGoodDetail = string.Empty;
        private string strNetNumalDetail = string.Empty;
        private string strNetBadDetail = string.Empty;
        private string strNoNetDetail = string.Empty;

        /// <summary>
        /// Latency in milliseconds of the last check. GetNetNew sets it to -1 before a check, and
        /// -1 means no latency was measured.
        /// </summary>
        private int NetSendTime = -1;

        /// <summary>
        /// 网速集合
        /// </summary>
        private List<int> listOfNet = new List<int>();
        /// <summary>
        /// Rounded-up average of the three-sample window before its newest sample was added, set by
        /// GetAverageNetSpeed. It starts at 1. A value of 0 or less lets a good result close the
        /// no-network window even in popup mode.
        /// </summary>
        private int showOrCloseWindowNet = 1;
        /// <summary>
        /// Consecutive failed pings in GetNet. A success resets it.
        /// </summary>
        private int failedCount = 0;

        private string strHttpUrl = string.Empty;

        private string strIp = string.Empty;

        private string strPort = string.Empty;

        private string strUser = string.Empty;

        private string strPassPort = string.Empty;

        /// <summary>
        /// Must be set before GetAddress runs, because GetAddress turns it into the index page
        /// address used by every HTTP check.
        /// </summary>
        public string strProxyHttpUrl
        {
            get { return this.strHttpUrl; }

            set { this.strHttpUrl = value; }
        }

        public string strServerUrl
        {
            get { return this.strserverurl; }

            set { this.strserverurl = value; }
        }

        private string strserverurl = "";

        /*测试网速间隔*/
        private int testSpeed = 30;
        /// <summary>
        /// Keeps the configured interval in seconds while testSpeed is changed to 1 by the open
        /// popup, so dynamicNetPopup_Closed can restore it. A value of 90 or more also switches the
        /// tick to a 30-tick cadence while an outage is being counted.
        /// </summary>
        private int testSpeedParam = 30;
        /// <summary>
        /// Number of consecutive failed results needed in normal mode before ShowNoNetWinEvent is
        /// raised.
        /// </summary>
        private int NoNetspeedTime = 6;

        public int TestTime
        {
            get { return this.testTime; }

            set { this.testTime = value; }
        }

        /// <summary>
        /// How many times the no-network window has been raised during the current outage. At most
        /// three raises happen before a good result resets it.
        /// </summary>
        private int ShowNoNetwindowsTimes;
        #endregion

        public void SetPopupHorizontalOffset(double dbHorizontal)
        {
            this.dynamicNetPopup.HorizontalOffset = dbHorizontal;
        }

        #region Private Method

        /// <summary>
        /// 显示网络状态
        /// </summary>
        private void showNetStatus_OpenStatusNetWinEvent() // from DynamicNetStatus
        {
            // The event is raised only if a handler is attached, so without one the request is
            // dropped.
            if (this.ShowNetCheckWinEvent!=null)
            {
                this.ShowNetCheckWinEvent();
            }
        }

        // 线程发送

        /// <summary>
        /// 网速检测
        /// </summary>
        /// <param name="sender">Sender参数</param>
        /// <param name="e">Routed Event数据</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // 获取代理启用
            WorkThread.SendWorkMessage(this.GetIsProxyValue, null);

            // 获取连接地址
            WorkThread.SendWorkMessage(GetAddress, null);
        }

        /// <summary>
        /// Reads the semicolon-separated communication settings from the native library and copies
        /// the proxy flag, proxy host, port and user credentials into fields. If the pointer is
        /// zero, PtrToStringAnsi returns null, Split throws, and the exception is logged, so the
        /// fields keep their empty defaults.
        /// </summary>
        private void GetIsProxyValue(object[] objParam)
        {
            try
            {
                IntPtr ptr = IntPtr.Zero;
                FMBaseDll.GetCommCfg(out ptr);

                // 成功返回SQL配置字符串; 如果连接读取不成功,返回空字符串
                string param = Marshal.PtrToStringAnsi(ptr);
                string[] paralist = param.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                // Segments are matched with Contains but cut from the start by key length, so a
                // value is read correctly only when its key begins the segment, for example
                // "PROXYPORT= 8080" gives "8080".
                foreach (string str in paralist)
                {
                    if (str.Contains("PROXYAUTO="))
                    {
                        this.isproxy = str.Substring("PROXYAUTO=".Length).Trim().Equals("1");
                    }
                    else if (str.Contains("PROXYIP="))
                    {
                        this.strIp = str.Substring("PROXYIP=".Length).Trim();
                    }
                    else if (str.Contains("PROXYPORT="))
                    {
                        this.strPort = str.Substring("PROXYPORT=".Length).Trim();
                    }
                    else if (str.Contains("USERNAME="))
                    {
                        this.strUser = str.Substring("USERNAME=".Length).Trim();
                    }
                    else if (str.Contains("USERPSWD="))
                    {
                        this.strPassPort = str.Substring("USERPSWD=".Length).Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace + "\r\n---GetIsProxyValue");
            }
        }

        /// <summary>
        /// Runs on the worker thread. It builds the HTTP check address, reads the check interval
        /// and the host, and loads every localised text before it schedules the first check and the
        /// timer on the UI thread.
        /// </summary>
        public void GetAddress(object[] parms)
        {
            // Replaces the last path segment with index.html, for example ".../a/b.aspx" becomes
            // ".../a/index.html". A second call gives the same result. With no slash in the
            // address, only "index.html" remains.
            if (!string.IsNullOrEmpty(this.strHttpUrl))
            {
                this.strHttpUrl = this.strHttpUrl.Substring(0, this.strHttpUrl.LastIndexOf("/") + 1) + "index.html";
            }

            PamInfo pam = new PamInfo();
            // The interval is configured in minutes. It only takes effect when the lookup returns
            // 1 and the value parses; otherwise the defaults of 30 seconds and 6 failures stay.
            if (FMBaseDllBLL.getPamInf("SYTESPIN", "SYTESPIN", "TIMINT", out pam) == 1)
            {
                if (!string.IsNullOrEmpty(pam.PamNam))
                {
                    double iminute = 0.0;
                    if (double.TryParse(pam.PamNam, out iminute))
                    {
                        // Under half a minute the defaults apply, so testSpeed is never below 30
                        // outside popup mode.
                        if (iminute < 0.5)
                        {
                            this.NoNetspeedTime = 6;
                            this.testSpeed = 30;
                        }
                        else
                        {
                            this.testSpeed = (int)(iminute * 60);
                            // Fewer consecutive failures are needed when checks are further apart.
                            // For example, 1 minute gives 60 seconds and 3 failures, 1.5 minutes
                            // gives 90 seconds and 2 failures, and anything longer also gives 2.
                            this.NoNetspeedTime = iminute <= 1.5 ? (int)(3 / iminute) : 2;
                        }

                        this.testSpeedParam = this.testSpeed;
                    }
                    else
                    {
                        this.NoNetspeedTime = 6;
                        this.testSpeed = 30;
                    }
                }
            }

            // An empty host makes every later GetNetNew call report no network without sending a
            // request.
            this.strHostAddresee = FMBaseDllBLL.GetHost();
            this.NoNetStr = LanguageStr.getTranStr("WSNS001");
            this.GoodNetStr = LanguageStr.getTranStr("WSNS002");
            this.BestNetStr = LanguageStr.getTranStr("WSNS003");
            this.strNetGreat = LanguageStr.getTranStr("WSNS015");
            this.strNetGood = LanguageStr.getTranStr("WSNS016");
            this.strNetNumal = LanguageStr.getTranStr("WSNS017");
            this.strNetBad = LanguageStr.getTranStr("WSNS018");
            this.strNetGreatDetail = LanguageStr.getTranStr("WSNS019");
            this.strNetGoodDetail = LanguageStr.getTranStr("WSNS020");
            this.strNetNumalDetail = LanguageStr.getTranStr("WSNS021");
            this.strNetBadDetail = LanguageStr.getTranStr("WSNS022");
            this.strNoNetDetail = LanguageStr.getTranStr("WSNS023");

            this.strTitleNetGreat = LanguageStr.getTranStr("WSNS013");
            this.strTitleNetGood = LanguageStr.getTranStr("WSNS014");
            this.strTitleNetNumal = LanguageStr.getTranStr("WSNS003");
            this.strTitleNetBad = LanguageStr.getTranStr("WSNS002");

            /*对象及其内部成员，线程不能访问,DispatcherTimer是创建这个对象的线程中UI线程上运行*/
            this.Dispatcher.BeginInvoke(
                new Action(
                    () =>
                        {
                            // The first check runs at once instead of waiting for the first full
                            // interval.
                            this.GetNetNew(); // 网速检测
                            this.CreateTimer(); // 周期检测
                        }),
                null);
        }

        // 建立网速和断网检测时钟
        public void CreateTimer()
        {
            // The timer is reused on later calls, so the Tick handler is attached only once and
            // CreateTimer only restarts it.
            if (this.GetNetStatus == null)
            {
                this.GetNetStatus = new DispatcherTimer();

                // Each tick is one second, so testTime and testSpeed count seconds.
                this.GetNetStatus.Interval = new TimeSpan(0, 0, 0, 1);

                this.GetNetStatus.Tick += this.GetNetStatus_Tick;
            }

            this.GetNetStatus.Start(); // 进入周期
        }

        /// <summary>
        /// 用于自动网络测试
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void GetNetStatus_Tick(object sender, EventArgs e)
        {
            // testSpeed is 1 only while the detail popup is open, and then every tick runs a
            // check.
            if (this.testSpeed > 1)
            {
                // While an outage is being counted and the configured interval is 90 seconds or
                // more, checks run every 31 ticks: testTime counts 0 to 30 and the check runs on
                // the tick after that.
                if (this.testSpeedParam >= 90 && this.m_timeTip > 0)
                {
                    if (this.testTime == 30)
                    {
                        this.GetNetNew();
                        this.testTime = 0;
                    }
                    else
                    {
                        this.testTime++;
                    }
                }
                else
                {
                    // A check runs when testTime reaches testSpeed. Because the counter then
                    // restarts at 0, the spacing is testSpeed plus one ticks, for example 31
                    // seconds for a testSpeed of 30.
                    if (this.testTime == this.testSpeed)
                    {
                        this.GetNetNew(); // 网速检测
                        this.testTime = 0;
                    }
                    else
                    {
                        this.testTime++;
                    }
                }
            }
            else
            {
                this.GetNetNew();
            }
        }

        /// <summary>
        /// Sends the dictionary as a flat JSON object of strings and returns the response body as
        /// UTF-8 text. JavaScriptStringEncode with quotes turns {a=1} into {"a":"1"}.
        /// </summary>
        public string Post(string url, Dictionary<string, string> param)
        {
            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;

            CookieContainer cookie = new CookieContainer();
            req.CookieContainer = cookie;

            req.AllowAutoRedirect = true;
            req.MaximumResponseHeadersLength = 1024;
            req.Method = "POST";
            req.AllowAutoRedirect = true;
            req.ContentType = "application/json";
            Dictionary<string, string> paramNew = new Dictionary<string, string>();
            if (param.Count != 0)
            {
                foreach (KeyValuePair<string, string> item in param)
                {
                    paramNew.Add(item.Key, item.Value);
                }
            }

            string contentStr = "{" + string.Join(",", paramNew.Select(item => System.Web.HttpUtility.JavaScriptStringEncode(item.Key, true) + ":" + System.Web.HttpUtility.JavaScriptStringEncode(item.Value, true))) + "}";
            byte[] postBytes = Encoding.UTF8.GetBytes(contentStr);

            // 创建输出流,将报文写入
            Stream reqstream = req.GetRequestStream();
            reqstream.Write(postBytes, 0, postBytes.Length);
            reqstream.Close();
            HttpWebResponse rsp;
            try
            {
                // An HTTP error status arrives as a WebException, and its response body is read
                // instead of the exception being passed on.
                rsp = (HttpWebResponse)req.GetResponse();
            }
            catch (WebException ex)
            {
                rsp = (HttpWebResponse)ex.Response;
            }

            return new StreamReader(rsp.GetResponseStream(), System.Text.Encoding.UTF8).ReadToEnd();
        }

        /// <summary>
        /// 通过Ping命令获取网络信号
        /// </summary>
        /// <param name="hostAddress">
        /// The host Address.
        /// </param>
        /// <returns>
        /// The System.Int32.
        /// </returns>
        public int GetNet(string hostAddress)
        {
            try
            {
                Ping pingSender = new Ping();
                PingOptions options = new PingOptions();
                options.DontFragment = true;

                byte[] buffer = Enumerable.Repeat((byte)8, 1024).ToArray();
                int timeout = 3 * 1000;

                PingReply reply = pingSender.Send(hostAddress, timeout, buffer, options);

                int bufLength = reply.Buffer.Length;
                long time = reply.RoundtripTime;
                this.NetSendTime = (int)time;
                if (reply.Status == IPStatus.Success)
                {
                    this.failedCount = 0;
                    // A round trip of 1 ms or less cannot be divided into a meaningful speed, so a
                    // random value from 1000 to 1899 stands for a very fast link.
                    if (time <= 1)
                    {
                        return new Random().Next(1000, 1900);
                    }
                    else
                    {
                        // Bytes per millisecond times 1000/1024 gives KB per second, for example
                        // 1024 bytes in 10 ms gives 100. Any result below 1 is raised to 1, so a
                        // success never reads as no network.
                        int speedrt = Convert.ToInt32(Math.Round((float)bufLength / (float)time * 1000 / 1024));
                        return speedrt <= 1 ? 1 : speedrt;
                    }
                }
                else
                {
                    this.failedCount++;
                    // A single failed ping reports speed 1 with a random latency of 101 to 199 ms,
                    // which shows the slow state. Only the second failure in a row returns 0.
                    if (this.failedCount >= 2)
                    {
                        return 0;
                    }
                    else
                    {
                        this.NetSendTime = new Random().Next(101, 200);
                        return 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // The timer is restarted so a ping exception does not stop later checks. The
                // exception counts as a failure and returns 0.
                if (this.GetNetStatus != null)
                {
                    this.GetNetStatus.Start();
                }

                this.failedCount++;
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace + "\r\n---GetNet");
                return 0;
            }
        }

        /// <summary>
        /// 日期相差(毫秒)
        /// </summary>
        /// <param name="dateBegin">
        /// The date begin.
        /// </param>
        /// <param name="dateEnd">
        /// The date end.
        /// </param>
        /// <returns>
        /// The System.Double.
        /// </returns>
        private double ExecDateDiff(DateTime dateBegin, DateTime dateEnd)
        {
            // Returns the absolute gap in milliseconds, so the order of the two dates does not
            // change the result.
            TimeSpan dateDiff = new TimeSpan(dateBegin.Ticks);
            TimeSpan dateDiff2 = new TimeSpan(dateEnd.Ticks);
            TimeSpan dateDiff3 = dateDiff.Subtract(dateDiff2).Duration();
            return dateDiff3.TotalMilliseconds;
        }

        /// <summary>
        /// 速度检测
        /// </summary>
        private void GetNetByHTTP()
        {
            double time = 0;
            long startPosition = 0;
            long contentSize = 0;
            DateTime dtStart = DateTime.Now;
            int speed = 0;

            // time:耗时;contentSize文件大小;speed速度;
            try
            {
                HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(this.strHttpUrl);

                if (!string.IsNullOrEmpty(this.strIp) && !string.IsNullOrEmpty(this.strPort))
                {
                    // Convert.ToInt32 throws on a port that is not a number, and the outer catch
                    // then reports no network at once.
                    WebProxy proxy = new WebProxy(this.strIp, Convert.ToInt32(this.strPort));

                    if (!string.IsNullOrEmpty(this.strUser) && !string.IsNullOrEmpty(this.strPassPort))
                    {
                        proxy.Credentials = new NetworkCredential(this.strUser, this.strPassPort);
                    }
                    else
                    {
                        proxy.Credentials = CredentialCache.DefaultCredentials;
                    }

                    myRequest.Proxy = proxy;
                }

                // The 3 s timeout is set before the request starts. An asynchronous request does
                // not apply it by itself, so the wait registered below aborts the request when it
                // runs out, and the callback then reports the network as down.
                myRequest.Timeout = 3000;
                IAsyncResult result = myRequest.BeginGetResponse(ar =>
                    {
                        try
                        {
                            HttpWebResponse response = (HttpWebResponse)myRequest.EndGetResponse(ar);
                            if (response.StatusCode == HttpStatusCode.OK)
                            {
                                DateTime dtEnd = DateTime.Now;
                                // Time runs from before the request was created to the arrival of
                                // the response headers. It becomes the latency that SetdynamicNet
                                // uses to choose the quality band.
                                time = this.ExecDateDiff(dtStart, dtEnd);
                                this.NetSendTime = (int)time;
                                string targetBase64 = string.Empty;
                                if (startPosition > 0)
                                {
                                    myRequest.AddRange((int)startPosition);
                                }

                                Stream ns = myRequest.GetResponse().GetResponseStream();
                                StreamReader ss = new StreamReader(ns);
                                targetBase64 = ss.ReadToEnd();
                                ss.Close();
                                ss.Dispose();

                                // The size is counted in characters of the decoded body, not in
                                // bytes on the wire.
                                contentSize = targetBase64.Length;
                                targetBase64 = "";
                                ns.Close();
                            }

                            response.Close();

                            myRequest.Abort();

                            /*取得网速服务器返回时间*/
                            if (time <= 1)
                            {
                                speed = new Random().Next(1000, 1900);
                            }
                            else
                            {
                                // For example, 20480 characters in 200 ms gives
                                // 20480/200*1000/1024 = 100.
                                int speedrt = Convert.ToInt32(Math.Round((float)contentSize / time * 1000 / 1024));
                                speed = speedrt <= 1 ? 1 : speedrt;
                            }

                            // The callback runs on a thread-pool thread, and the controls can only
                            // be changed on the dispatcher's thread.
                            base.Dispatcher.Invoke(() => { SetdynamicNet(speed); });
                        }
                        catch (Exception ex)
                        {
                            myRequest.Abort();
                            base.Dispatcher.Invoke(
                                      () => { SetdynamicNet(0); });
                            LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                        }
                    },
                    null);
                ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, (state, timedOut) => { if (timedOut) myRequest.Abort(); }, null, myRequest.Timeout, true);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace + "\r\n---GetNetByHTTP");
                this.SetdynamicNet(0);
            }
        }

        /// <summary>
        /// Starts one check. It is called from the UI thread by the timer and by the first
        /// scheduled run. With no host it shows the no-network state directly, without going
        /// through SetdynamicNet, so m_timeTip and the moving average are not changed.
        /// </summary>
        public void GetNetNew()
        {
            try
            {
                LogHelper.WriteTestLog("执行获取网络速度");
                if (string.IsNullOrEmpty(this.strHostAddresee))
                {
                    // On this path the window is raised without the failure threshold, but only
                    // after three samples have been averaged and while the last window average was
                    // positive.
                    if (this.showOrCloseWindowNet > 0 && this.listOfNet.Count >= 3)
                    {
                        this.ShowNoNetWinEvent(0, this.NetSendTime, this.strserverurl);
                    }

                    this.Dispatcher.Invoke(
                        new Action(
                            () =>
                                {
                                    this.NetImg.Source =
                                        new BitmapImage(
                                            new Uri("pack://application:,,,/SellaTro;component/Images/NetImg/noNet.png"));
                                    this.sudu.Content = this.NoNetStr;
                                }));

                    LogHelper.WriteInfoLog("未获取到主机地址:无网络连接");
                }
                else
                {
                    // The latency is cleared so a value from an earlier check is never shown for
                    // this one.
                    this.NetSendTime = -1;

                    // Either value of isproxy leads to the HTTP check. The proxy itself is applied
                    // inside GetNetByHTTP from the PROXYIP and PROXYPORT settings.
                    if (this.isproxy)
                    {
                        this.GetNetByHTTP();
                    }
                    else
                    {
                        this.GetNetByHTTP();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + " StackTrace:" + ex.StackTrace + "\r\n---GetNetNew");
            }
        }


        /// <summary>
        /// Runs on the UI thread with one speed result. It optionally smooths the speed, shows the
        /// no-network state or one of four latency bands, updates the failure counters, raises or
        /// closes the no-network window, and passes the result to the chart control.
        /// </summary>
        private void SetdynamicNet(int speednum)
        {
            try
            {
                int speed = speednum;
                // testSpeed is below 30 only while the popup is open, so only one-second checks
                // are smoothed.
                if (this.testSpeed < 30)
                {
                    speed = this.GetAverageNetSpeed(speed);
                }

                if (speed <= 0)
                {
                    this.dplNetStatusGif.Visibility = Visibility.Collapsed;
                    this.dplNetStatus.Visibility = Visibility.Visible;
                    this.NetImg.Source =
                        new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/NetImg/ic_network_state_05.png"));
                    this.sudu.Content = this.NoNetStr;

                    this.dynamicNet.lbNettype.Content = this.NoNetStr;
                    this.dynamicNet.tbkNetDetail.Text = this.strNoNetDetail;
                    this.dynamicNet.tbkNetDetail.Padding = new Thickness(0, 0, 0, 2);
                    this.dynamicNet.ImgNetStatus.Source =
                        new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/NetImg/ic_network_state_5.png"));

                    Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ED3E2D"));
                    this.dynamicNet.lbNetLater.Visibility = Visibility.Hidden;
                    this.dynamicNet.lbNetLater.Margin = new Thickness(0, 20, 0, 0);
                    this.dynamicNet.lbnetSpeedlater.Visibility = Visibility.Collapsed;
                    this.dynamicNet.lbnetSpeedMS.Visibility = Visibility.Collapsed;
                    this.dynamicNet.lbNettype.Foreground = Foreground;
                    this.dynamicNet.lbNettype.Padding = new Thickness(0, 0, 0, 2);
                    this.dynamicNet.lbNettype.Margin = new Thickness(0);

                    // 断开
                    if (!this.NoNetWindowExisted) // 没有无网络时间阈值计数
                    {
                        // Failures are not counted while the window is open, so closing it does
                        // not cause it to reopen at once from an old count.
                        this.m_timeTip++;
                    }
                }
                else
                {
                    this.m_timeTip = 0;
                    this.ShowNoNetwindowsTimes = 0; // 无网络窗口阈值,清零
                    this.dynamicNet.tbkNetDetail.Padding = new Thickness(0);
                    this.dynamicNet.lbNettype.Padding = new Thickness(0);
                    SolidColorBrush infoBrush =
                        new SolidColorBrush((Color)ColorConverter.ConvertFromString("#04B6A5"));
                    // Bands by latency in milliseconds: 0 to 30 great, 31 to 50 good, 51 to 100
                    // normal, and above 100 or unmeasured (-1) bad.
                    if (this.NetSendTime >= 0 && this.NetSendTime <= 30)
                    {
                        this.dplNetStatusGif.Visibility = Visibility.Collapsed;
                        this.dplNetStatus.Visibility = Visibility.Visible;
                        this.NetImg.Source =
                            new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/NetImg/ic_network_state_01.png"));
                        this.sudu.Content = this.strTitleNetGreat;

                        this.dynamicNet.lbNettype.Content = this.strNetGreat;
                        this.dynamicNet.tbkNetDetail.Text = this.strNetGreatDetail;
                        this.dynamicNet.ImgNetStatus.Source =
                           new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/NetImg/ic_network_state_1.png"));

                        infoBrush =
                           new SolidColorBrush((Color)ColorConverter.ConvertFromString("#04B6A5"));

                        this.dynamicNet.lbNetLater.Visibility = Visibility.Visible;
                        this.dynamicNet.lbnetSpeedlater.Visibility = Visibility.Visible;
                        this.dynamicNet.lbnetSpeedMS.Visibility = Visibility.Visible;
                        this.dynamicNet.lbNetLater.Margin = new Thickness(0, 26, 0, 0);
                        this.dynamicNet.lbNetLater.Foreground = infoBrush;
                        this.dynamicNet.lbnetSpeedlater.Foreground = infoBrush;
                        this.dynamicNet.lbnetSpeedMS.Foreground = infoBrush;
                        this.dynamicNet.lbNettype.Foreground = infoBrush;
                        this.dynamicNet.lbNettype.Padding = new Thickness(10, 0, 0, 0);
                    }
                    else if (this.NetSendTime > 30 && this.NetSendTime <= 50)
                    {
                        this.dplNetStatusGif.Visibility = Visibility.Collapsed;
                        this.dplNetStatus.Visibility = Visibility.Visible;
                        this.NetImg.Source =
                            new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/NetImg/ic_network_state_02.png"));
                        this.sudu.Content = this.strTitleNetGood;

                        this.dynamicNet.lbNettype.Content = this.strNetGood;
                        this.dynamicNet.tbkNetDetail.Text = this.strNetGoodDetail;
                        this.dynamicNet.ImgNetStatus.Source =
                           new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/NetImg/ic_network_state_2.png"));
                        infoBrush =
                           new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1B7CF8"));
                        this.dynamicNet.lbNetLater.Visibility = Visibility.Visible;
                        this.dynamicNet.lbnetSpeedlater.Visibility = Visibility.Visible;
                        this.dynamicNet.lbnetSpeedMS.Visibility = Visibility.Visible;
                        this.dynamicNet.lbNetLater.Margin = new Thickness(0, 26, 0, 0);
                        this.dynamicNet.lbNetLater.Foreground = infoBrush;
                        this.dynamicNet.lbnetSpeedlater.Foreground = infoBrush;
                        this.dynamicNet.lbnetSpeedMS.Foreground = infoBrush;
                        this.dynamicNet.lbNettype.Foreground = infoBrush;
                        this.dynamicNet.lbNettype.Padding = new Thickness(10, 0, 0, 0);
                    }
                    else if (this.NetSendTime > 50 && this.NetSendTime <= 100)
                    {
                        this.dplNetStatusGif.Visibility = Visibility.Collapsed;
                        this.dplNetStatus.Visibility = Visibility.Visible;
                        this.NetImg.Source =
                            new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/NetImg/ic_network_state_03.png"));
                        this.sudu.Content = this.strTitleNetNumal;

                        this.dynamicNet.lbNettype.Content = this.strNetNumal;
                        this.dynamicNet.tbkNetDetail.Text = this.strNetNumalDetail;
                        this.dynamicNet.ImgNetStatus.Source =
                           new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/NetImg/ic_network_state_3.png"));
                        infoBrush =
                           new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FD8523"));
                        this.dynamicNet.lbNetLater.Visibility = Visibility.Visible;
                        this.dynamicNet.lbnetSpeedlater.Visibility = Visibility.Visible;
                        this.dynamicNet.lbnetSpeedMS.Visibility = Visibility.Visible;
                        this.dynamicNet.lbNetLater.Margin = new Thickness(0, 26, 0, 0);
                        this.dynamicNet.lbNetLater.Foreground = infoBrush;
                        this.dynamicNet.lbnetSpeedlater.Foreground = infoBrush;
                        this.dynamicNet.lbnetSpeedMS.Foreground = infoBrush;
                        this.dynamicNet.lbNettype.Foreground = infoBrush;
                        this.dynamicNet.lbNettype.Padding = new Thickness(10, 0, 0, 0);
                    }
                    else if (this.NetSendTime > 100 || this.NetSendTime < 0)
                    {
                        if (this.NetSendTime < 0)
                        {
                            // An unmeasured latency is shown as a random 101 to 199 ms, matching
                            // the bad band chosen for it.
                            this.NetSendTime = new Random().Next(101, 200);
                        }

                        string strImgPath = AppDomain.CurrentDomain.BaseDirectory;
                        int lastindex = strImgPath.LastIndexOf("\\");
                        // The folder above the application directory is found by dropping the
                        // trailing separator and a three-character folder name, for example
                        // "C:\App\bin\" becomes "C:\App\Images\ic_network_state_04.gif".
                        strImgPath = strImgPath.Substring(0, lastindex - 4) + "\\Images\\ic_network_state_04.gif";
                        if (File.Exists(strImgPath))
                        {
                            // The animated image is created only once. Later slow results take the
                            // else branch and only switch it back into view.
                            if (this.gifImage == null && !this.dplNetStatusGif.Children.Contains(this.gifImage))
                            {
                                try
                                {
                                    this.dplNetStatusGif.Children.Clear();
                                    this.dplNetStatusGif.Visibility = Visibility.Visible;
                                    this.gifImage = new GifImage(strImgPath);
                                    this.gifImage.Width = 23;
                                    this.gifImage.Height = 23;
                                    this.gifImage.HorizontalAlignment = HorizontalAlignment.Left;
                                    this.gifImage.StartAnimate();
                                    this.dplNetStatus.Visibility = Visibility.Collapsed;
                                    this.dplNetStatusGif.Children.Add(this.gifImage);
                                }
                                catch (Exception ex)
                                {
                                    LogHelper.WriteExceptionLog(ex.Message + " StackTrace:" + ex.StackTrace);
                                }
                            }
                            else
                            {
                                // The gif made for an earlier slow check is shown again.
                                this.dplNetStatusGif.Visibility = Visibility.Visible;
                                this.dplNetStatus.Visibility = Visibility.Collapsed;
                            }
                        }

                        this.sudu.Content = this.strTitleNetBad;

                        this.dynamicNet.lbNettype.Content = this.strNetBad;
                        this.dynamicNet.tbkNetDetail.Text = this.strNetBadDetail;
                        this.dynamicNet.ImgNetStatus.Source =
                          new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/NetImg/ic_network_state_4.png"));
                        infoBrush =
                           new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ED3E2D"));
                        this.dynamicNet.lbNetLater.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F64507"));
                        this.dynamicNet.lbNetLater.Visibility = Visibility.Visible;
                        this.dynamicNet.lbnetSpeedlater.Visibility = Visibility.Visible;
                        this.dynamicNet.lbnetSpeedMS.Visibility = Visibility.Visible;
                        this.dynamicNet.lbNetLater.Margin = new Thickness(0, 26, 0, 0);
                        this.dynamicNet.lbnetSpeedlater.Foreground = infoBrush;
                        this.dynamicNet.lbnetSpeedMS.Foreground = infoBrush;
                        this.dynamicNet.lbNettype.Foreground = infoBrush;
                        this.dynamicNet.lbNettype.Padding = new Thickness(10, 0, 0, 0);
                    }

                    // A latency of 0 would show as 0 ms, so it is shown as "<1".
                    this.dynamicNet.lbnetSpeedlater.Content = this.NetSendTime > 0 ? this.NetSendTime.ToString() : "<1"; // 网速时延
                }

                if (speed <= 0)
                {
                    // In normal mode no samples are recorded, so none is needed. In the popup's 1 s
                    // mode, three samples are required before the window can be raised.
                    if (this.listOfNet.Count >= (this.testSpeed > 1 ? 0 : 3))
                    {
                        // In normal mode the threshold is NoNetspeedTime failures, and in popup
                        // mode it is 30 one-second failures. The window is raised at most three
                        // times per outage, because ShowNoNetwindowsTimes is only cleared by a
                        // good result or by closing the window.
                        if (this.m_timeTip >= (this.testSpeed > 1 ? this.NoNetspeedTime : 30) && !this.NoNetWindowExisted && this.ShowNoNetwindowsTimes <= 2) 
                        {
                            // 断网一分钟,且断网提示窗口不存在,且断网提示框弹出次数不作多于3轮;清零计数启动断网提示框显示
                            LogHelper.WriteInfoLog("触发断网提示框事件");
                            this.ShowNoNetWinEvent(speed, this.NetSendTime, this.strserverurl);
                            this.m_timeTip = 0; // 只显示一次,清零
                            this.ShowNoNetwindowsTimes++;
                        }
                    }
                }

                // 网速检测
                if (this.testSpeed >= 30 || this.showOrCloseWindowNet <= 0)
                {
                    if (speed > 0 && this.NoNetWindowExisted)
                    {
                        // 恢复连接时
                        LogHelper.WriteInfoLog("触发关闭断网提示框事件");
                        this.CloseNoNetWinEvent();
                        this.m_timeTip = 0; // 只显示一次
                        this.ShowNoNetwindowsTimes = 0; // 无网络窗口阈值,清零
                    }
                }

                // Runs on every path, including no network, so the chart receives each result
                // together with the current interval.
                this.dynamicNet.moveLine(speed, this.testSpeed);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + " StackTrace:" + ex.StackTrace + "\r\n---SetdynamicNet");
            }
        }

        /// <summary>
        /// The set timer state.
        /// </summary>
        /// <param name="state">
        /// The state.
        /// </param>
        public void SetTimerState(bool state)
        {
            // The call does nothing before CreateTimer has created the timer.
            if (this.GetNetStatus != null)
            {
                if (state)
                {
                    // open
                    this.GetNetStatus.Start();
                }
                else
                {
                    // close
                    this.GetNetStatus.Stop();
                }
            }
        }

        /// <summary>
        /// 移动平均值
        /// </summary>
        /// <param name="i">
        /// The i.
        /// </param>
        private int GetAverageNetSpeed(int i)
        {
            int speed = 0;
            if (this.listOfNet.Count >= 3)
            {
                // The average is taken before the oldest sample is dropped, so it describes the
                // window without the newest result.
                this.showOrCloseWindowNet = Convert.ToInt32(Math.Ceiling(this.listOfNet.Average()));
                this.listOfNet.RemoveAt(0);
                this.listOfNet.Add(i);
                speed = Convert.ToInt32(Math.Ceiling(this.listOfNet.Average()));
            }
            else
            {
                this.listOfNet.Add(i);
                if (this.listOfNet.Count == 3)
                {
                    speed = Convert.ToInt32(Math.Ceiling(this.listOfNet.Average()));
                }
                else
                {
                    speed = i;
                }
            }

            return speed;
        }
        #endregion

        /// <summary>
        /// Restores the configured interval and restarts the tick count, so the next normal check
        /// is a full interval away.
        /// </summary>
        private void dynamicNetPopup_Closed(object sender, EventArgs e)
        {
            this.dynamicNet.DynamicNetPopupIsOpen = false;
            this.testSpeed = this.testSpeedParam;
            this.testTime = 0;
            // After the window has been raised in this outage, the count restarts at 1 instead of
            // 0, so one fewer failure is needed to raise it again.
            this.m_timeTip = this.ShowNoNetwindowsTimes == 0 ? 0 : 1;
            this.dynamicNet.drawRealTimeBezier();
            this.dynamicNet.ISListNull = false;
        }

        /// <summary>
        /// Sets the interval to 1, so GetNetStatus_Tick checks on every tick and SetdynamicNet
        /// averages samples while the popup is open.
        /// </summary>
        public void dynamicNetPopup_open()
        {
            this.dynamicNet.DynamicNetPopupIsOpen = true;
            this.testSpeed = 1;
            this.testTime = 0;
            this.m_timeTip = this.ShowNoNetwindowsTimes == 0 ? 0 : 1;
            this.dynamicNet.ENDTime = DateTime.Now;
        }

        /// <summary>
        /// Must only be called after CreateTimer has created the timer. Unlike SetTimerState, it
        /// does not check for null.
        /// </summary>
        public void StopTimer()
        {
            this.GetNetStatus.Stop();
            this.GetNetStatus.IsEnabled = false;
        }
    }
}
