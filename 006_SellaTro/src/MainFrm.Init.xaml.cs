/*
 * Builds the main window after login and starts its background setup. Init copies the login
 * objects into fields and chooses the mini or full layout. It fills both menu panels and records a
 * buried-point event. Window_Loaded hooks the native window, then queues many parameter lookups on
 * WorkThread; those delegates write member fields and reach controls through Dispatcher.Invoke.
 * DispatcherTimers are created once and reused: one polls Fep status every five minutes, and
 * another polls every 200 ms until the home page is shown and its advertising script answers, then
 * may call FirstLoginMsg.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using SellaTro.CBSDll;
using SellaTro.Entity;
using CefSharp;
using CefSharp.WinForms;
using Microsoft.Win32;
using System.Windows.Forms;
using Ctrls = System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media.Animation;
using System.Security.Cryptography;

namespace SellaTro
{
    /// <summary>
    /// MainFrm.xaml 的互動邏輯
    /// </summary>
    public partial class MainFrm : BaseWindow
    {
        /// <summary>
        /// 窗體初始化
        /// </summary>
        public void Init(LoginInitObj _lgObj, LoginCBS6 _loginFrm)
        {
            // Copies the login window's state into fields that later work items read, so it must
            // run before anything that uses lgObj or loginFrm; Window_Loaded still guards lgObj
            // against null before reading IsSafeLogin.
            LogHelper.WriteInfoLog("登录开始 MainFrm");
            // The session key is the 17-digit timestamp from yyyyMMddHHmmssfff, a hyphen, then
            // whatever GenerateRandomNumber(8) returns, so two sessions started in the same
            // millisecond differ only by the random part.
            BuriedPointBLL.BuriedSesion = String.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now) + "-" + SysCom.GenerateRandomNumber(8);
            ShowHomeStartTime = DateTime.Now;
            lgObj = _lgObj;
            loginFrm = _loginFrm;
            PageSessionId = _loginFrm.PAGESessionId;

            LinearGradientBrush lgb = new LinearGradientBrush();

            // Both menu panels get the same flags so they render the same menu variant; the search
            // box only needs IsTT.
            LeftPan.IsMiniVersion = loginFrm.IsMini;
            LeftPan.IsCBSTT = loginFrm.IsTT;
            LeftPanCopy.IsMiniVersion = loginFrm.IsMini;
            LeftPanCopy.IsCBSTT = loginFrm.IsTT;
            mySearch.IsCBSTT = loginFrm.IsTT;
            // In the mini layout the right pane is collapsed and the connection and Fep indicators
            // are hidden, but a later GetFepStatus call sets FepStatus visible again whenever its
            // parsed list is non-empty.
            if (loginFrm.IsMini)
            {
                grdRow3.Height = new GridLength(40);
                RightPan.Width = 0;
                RightPan.Visibility = Visibility.Collapsed;
                DplBottom.Height = 40;
                DplBottom.Visibility = Visibility.Visible;
                DplBottom.Visibility = Visibility.Visible;
                ConState.Visibility = Visibility.Hidden;
                FepStatus.Visibility = Visibility.Hidden;
                
                
                // Each change below is repeated on LeftPanCopy with the same values, so the two
                // panels stay identical.
                LeftPan.imgCloseRight.Width = 105;
                LeftPan.imgCloseLeft.Visibility = Visibility.Collapsed;
                LeftPan.DplFill.Visibility = Visibility.Visible;
                LeftPan.image_scrollDown.Visibility = Visibility.Collapsed;
                LeftPan.Img1.Visibility = Visibility.Collapsed;
                LeftPan.lbqjsc.Content = LanguageStr.getTranStr("WSLG044");

                LeftPanCopy.imgCloseRight.Width = 105;
                LeftPanCopy.imgCloseLeft.Visibility = Visibility.Collapsed;
                LeftPanCopy.DplFill.Visibility = Visibility.Visible;
                LeftPanCopy.image_scrollDown.Visibility = Visibility.Collapsed;
                LeftPanCopy.Img1.Visibility = Visibility.Collapsed;
                LeftPanCopy.lbqjsc.Content = LanguageStr.getTranStr("WSLG044");
            }
            else
            {
                // The bottom row is 40 high in both layouts; the full layout differs mainly in
                // keeping the right pane and collapsing the fill panel.
                grdRow3.Height = new GridLength(40);
                DplBottom.Height = 40;
                DplBottom.Visibility = Visibility.Visible;
                LeftPan.DplFill.Visibility = Visibility.Collapsed;

                LeftPanCopy.DplFill.Visibility = Visibility.Collapsed;
            }
            // The survey button is shown only when a survey URL exists; Hidden, unlike Collapsed,
            // still reserves its space in the layout.
            if (!string.IsNullOrEmpty(lgObj.SUVURL))
            {
                BtnQuesSurvey.Visibility = Visibility.Visible;
            }
            else
            {
                BtnQuesSurvey.Visibility = Visibility.Hidden;
            }

            // The web page server URL is handed to the network status control as its proxy URL,
            // while the login window's server URL becomes its server URL.
            string pwdExtendurl = _lgObj.WebPageInfo.SvrURL;
            showNetStatus.strProxyHttpUrl = pwdExtendurl;
            showNetStatus.strServerUrl = _loginFrm.STRServerUrl;

            LoadZoomVal();

            // Runs on the worker thread and fills strUrlRules; HomeWebLoadedTimer_Tick will not
            // show the home page while strUrlRules is still null.
            WorkThread.SendWorkMessage(new InvokeWrok(GetSignSiteStr));

            InitSizeAndLocation(_loginFrm);

            initLanguage();


            // A null Tag on the version text becomes an empty patch version, so SetMenuSource
            // never receives null here.
            string _patchVersion = loginFrm.updatePnl.txtVersion2.Tag == null ? "" : loginFrm.updatePnl.txtVersion2.Tag.ToString();

            LeftPan.SetMenuSource(lgObj, loginFrm.updatePnl.IsUpdate, _patchVersion);
            LeftPanCopy.SetMenuSource(lgObj, loginFrm.updatePnl.IsUpdate, _patchVersion);

            // Reads IsMini rather than the IsMiniVersion set above; the mini menu is 50 wide and
            // both other branches use 220.
            if (LeftPan.IsMini)
            {
                dpMenu.Width = 50;
            }
            else if (lgObj.LanguageCode == SysCom.LANG_CODE_EN)
            {
                dpMenu.Width = 220;

            }
            else
                dpMenu.Width = 220;
            // The popup is as tall as the window and shifted up by the full window height from its
            // placement point, with no horizontal shift.
            popMenu.Height = this.Height;
            popMenu.VerticalOffset = -this.Height;
            popMenu.HorizontalOffset = 0;

            // The event spans from the login click time to now, and PREOBJ links it to the
            // previous session id.
            BuriedPointBLL.BuriedPoint(new BuriedInfo
            {
                OBJCOD = "Show-LoginToMain-Open",
                EVTCOD = "click",
                OBJTYP = "EVT",
                STATIM = loginFrm.dtLoginClickStartTime,
                ENDTIM = DateTime.Now,
                USRNBR = lgObj.LoginUser.USRNBR.ToString(),
                PRJCOD = loginFrm.ProjectNum.ToString(),
                PREOBJ = BuriedPointBLL.strLastSesionID,
                OTHINF = ""
            });
        }

        /// <summary>
        /// Runs on the worker thread with parames[0] as a bool-like value that decides whether to
        /// report a missing survey, and an optional parames[1] bool passed to QuestionFrm;
        /// Window_Loaded queues it with { false, true }.
        /// </summary>
        public void GetSurvey(object[] parames)
        {
            try
            {
                string SurveyUrl = lgObj.SUVURL;

                if (!string.IsNullOrEmpty(lgObj.SUVURL))
                {
                    // Invoke is synchronous and the form is shown modally, so the worker thread
                    // stays blocked until the survey dialog closes.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            QuestionFrm SurveyFrm;
                            // The three-argument constructor is used only when a second element
                            // exists and is not null; a non-bool value there makes the cast throw,
                            // which the inner catch logs.
                            if (parames.Length >= 2)
                            {
                                if (parames[1] != null)
                                {
                                    SurveyFrm = new QuestionFrm(SurveyUrl, isUserIE, (bool)parames[1]);
                                }
                                else
                                {
                                    SurveyFrm = new QuestionFrm(SurveyUrl, isUserIE);
                                }
                            }
                            else
                            {
                                SurveyFrm = new QuestionFrm(SurveyUrl, isUserIE);
                            }
                            // The dialog takes its caption and window title from the main window's
                            // own survey title label.
                            SurveyFrm.lb_title.Content = lbQuestionTitle.Content.ToString();
                            SurveyFrm.Title = lbQuestionTitle.Content.ToString();
                            SurveyFrm.ShowInTaskbar = false;
                            SurveyFrm.Owner = this;

                            SurveyFrm.ShowDialog();                            
                        }
                        catch(Exception ex)
                        {
                            LogHelper.WriteLog(LogFile.Error, "GetSurvey/Dispatcher.Invoke\n" + ex.StackTrace);
                        }
                    }));
                }

                // With no survey URL, the message box appears only when parames[0] parses as true;
                // for the { false, true } call from Window_Loaded nothing is shown.
                if (string.IsNullOrEmpty(SurveyUrl))
                {
                    if (Boolean.Parse(parames[0].ToString()))
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MsgBox.Show(1, "WSMB001", false, "WSMB026", this, true);
                        }));
                    }
                }
            }
            catch(Exception ex)
            {
                // Only the stack trace is logged, not the exception message.
                LogHelper.WriteLog(LogFile.Error, "GetSurvey\n" + ex.StackTrace);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The native handle is read here because WindowInteropHelper only has a valid
                // handle once the window exists; StartErp later passes intHand to the plugin.
                SysCom.m_bRun = true;
                intHand = (new WindowInteropHelper(this)).Handle;
                SysCom.addMinMax(intHand);

                LogHelper.WriteDEBUGLog("Window_Loaded: Activate=" + IsActive.ToString() + ";ShowActivated=" + ShowActivated.ToString() + ";focus=" + IsFocused.ToString());

                /// 激活MainFrm窗体
                Activate();

                WindowState = System.Windows.WindowState.Normal;

                // WndProc receives the window's native messages only when the visual has an
                // HwndSource.
                HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
                if (source != null)
                {
                    source.AddHook(WndProc);
                }
                // Removes the tab container and the menu loading panel from MainPan if they are
                // present; the loading panel's status is cleared before removal.
                if (MainPan.Children.Contains(TabContainer) == true)
                {
                    MainPan.Children.Remove(TabContainer);
                }

                if (HomeWebPan.Children.Contains(HomeWebPan) == true)
                {
                    HomeWebPan.Children.Remove(HomeWebPan);
                }

                if (MainPan.Children.Contains(MenuShowLoadPan) == true)
                {
                    MenuShowLoadPan.SetStatues = false;
                    MainPan.Children.Remove(MenuShowLoadPan);
                }

                // Queued with SendLowWorkMessage, unlike every later item in this method, which
                // use SendWorkMessage.
                WorkThread.SendLowWorkMessage(new InvokeWrok(Init));
                WorkThread.SendWorkMessage(new InvokeWrok(UploadHeadPhoto));
                // The false suppresses the no-survey message and the true is passed to QuestionFrm
                // as its extra flag.
                WorkThread.SendWorkMessage(new InvokeWrok(GetSurvey), new object[] { false,true });

                exportFileSuffix = SysCom.GetFileSufficStr();

                initLoginEx();

                WorkThread.SendWorkMessage(new InvokeWrok(getCBSVersion));

                WorkThread.SendWorkMessage(new InvokeWrok(getBuriedPointParam));
                CreateSaveCBSinfoTimer();
                // getSysNotice is called directly on the UI thread, not queued like its
                // neighbours.
                getSysNotice(null);
                // StartErp relies on intHand, which was assigned at the start of this method.
                WorkThread.SendWorkMessage(new InvokeWrok(StartErp));
                // The ICNO work item is queued only for a safe login flag of exactly 1; a null
                // lgObj skips it.
                if (lgObj != null && 1 == lgObj.IsSafeLogin)
                {
                //Get ICNO
                WorkThread.SendWorkMessage(new InvokeWrok(delegate(object[] para)
                {
                    string strICNO = string.Empty;
                    string _response = string.Empty;
                    int res = FMBaseDllBLL.GetICNO(out strICNO, out _response);
                    // A zero result is logged but does not stop the item; only an empty ICNO
                    // returns early, before either timer is started.
                    if (res == 0)
                    {
                        LogHelper.WriteInfoLog("GetICNO error:" + _response);
                    }
                    LogHelper.WriteInfoLog("Window_Loaded strICNO:" + strICNO);
                    m_sICNO = strICNO;
                    if (string.IsNullOrEmpty(m_sICNO))
                    {
                        LogHelper.WriteExceptionLog("Error:ICNO is empty! ErrMsg:" + _response);
                        return;
                    }
                    InitGetCetStsTimer();
                    InitGetCetPullOutTimer();

                }));
                }
                WorkThread.SendWorkMessage(new InvokeWrok(delegate(object[] para)
                {
                    // The file size limit is fixed at 10; the file name length comes from the
                    // FILNAM parameter, and an unparsable value leaves m_maxFileNameLen unchanged
                    // because the exception is swallowed.
                    m_maxFileSize = 10;
                    PamInfo tempPam = new PamInfo();
                    int resP = FMBaseDllBLL.getPamInf("ADVFLNAM", "ADVFLNAM", "FILNAM", out tempPam);
                    if (resP == CbsModel.SUCCEED)
                    {
                        try
                        {
                            m_maxFileNameLen = Int32.Parse(tempPam.PamNam);
                        }
                        catch (Exception)
                        {
                            ;
                        }
                    }
                }));
                WorkThread.SendWorkMessage(new InvokeWrok(delegate(object[] para)
                {
                    try
                    {
                        List<string> lstUsr = new List<string>();
                        // Fep status polling starts only when the logged-in user number appears in
                        // the DOCKUSRS list; a failed lookup or an absent user hides the indicator
                        // instead. The first fetch runs at once and the timer repeats it.
                        int resP = FMBaseDllBLL.getPamInf("DOCKUSRS", "DOCKUSRS", "USERID", out lstUsr);
                        if (resP == CbsModel.SUCCEED)
                        {
                            if (lstUsr.Contains(lgObj.LoginUser.USRNBR))
                            {
                                CreateGetFepStatusTimer();
                                GetFepStatus(null);
                            }
                            else
                            {
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    FepStatus.Visibility = Visibility.Hidden;
                                }));
                            }
                        }
                        else
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                FepStatus.Visibility = Visibility.Hidden;
                            }));
                        }

                    }
                    catch (Exception)
                    {
                        ;
                    }
                }));
                WorkThread.SendWorkMessage(new InvokeWrok(delegate(object[] para)
                {
                    try
                    {
                        string strRes = string.Empty;
                        string _response = string.Empty;
                        int isOK = FMBaseDllBLL.GetUniLgnFlg(out strRes, out _response);
                        if (isOK == CbsModel.SUCCEED)
                        {
                            // An empty result is stored as "0", so the flag is set to a value
                            // whenever the call succeeds; on failure the field keeps its previous
                            // value.
                            m_strUniLgnFlg = string.IsNullOrEmpty(strRes) ? "0" : strRes;
                        }
                    }
                    catch (Exception)
                    {
                        ;
                    }
                }));
                WorkThread.SendWorkMessage(new InvokeWrok(delegate(object[] para)
                {
                    PamInfo pamInfo = new PamInfo();
                    // A failed lookup or a parse error leaves m_iRenewalUniTkn at its previous
                    // value, which is then logged.
                    int resPam = FMBaseDllBLL.getPamInf("UNIFIEDU", "UNIFIEDU", "RESTKN", out pamInfo);
                    if (resPam == CbsModel.SUCCEED)
                    {
                        try
                        {
                            m_iRenewalUniTkn = int.Parse(pamInfo.PamNam);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteInfoLog("getPamInf UNIFIEDU Exception:" + ex.Message);
                        }
                    }
                    LogHelper.WriteInfoLog("RenewalUniTkn time:" + m_iRenewalUniTkn.ToString());
                    // Reads m_strUniLgnFlg, which the previous work item sets, and starts the
                    // renewal timer only when it is exactly "1".
                    if (m_strUniLgnFlg.Equals("1"))
                    {
                        InitRenewalUniTknTimer();
                    }
                }));
                WorkThread.SendWorkMessage(new InvokeWrok(delegate(object[] para)
                {
                    try
                    {
                        string strRes = string.Empty;
                        string _response = string.Empty;
                        int isOK = FMBaseDllBLL.GetMblFlg(out strRes, out _response);
                        if (isOK == CbsModel.SUCCEED)
                        {
                            // Same rule as the login flag above: an empty result becomes "0" and a
                            // failed call leaves m_strMblFlg unchanged.
                            m_strMblFlg = string.IsNullOrEmpty(strRes) ? "0" : strRes;
                        }
                    }
                    catch (Exception)
                    {
                        ;
                    }
                }));
                // Created here on the UI thread because a DispatcherTimer ticks on the dispatcher
                // of the thread that creates it, and its tick handler calls into the browser
                // controls.
                CreateHomeWebLoadedTimer();
                WorkThread.SendWorkMessage(new InvokeWrok(delegate(object[] para)
                {
                    PamInfo pamInfo = new PamInfo();
                    int resPam = FMBaseDllBLL.getPamInf("NANHCAME", "NANHCAME", "HCAMEUSE", out pamInfo);
                    LogHelper.WriteInfoLog("NANHCAME-NANHCAME-HCAMEUSE is:" + pamInfo.PamNam);
                    // The camera flag is only ever set to true here, and only when the lookup
                    // succeeds and the value is exactly "Y"; the log line runs even when the
                    // lookup fails.
                    if (resPam == CbsModel.SUCCEED && !string.IsNullOrEmpty(pamInfo.PamNam) && pamInfo.PamNam.Equals("Y"))
                    {
                        m_bNTCameraEnable = true;
                    }
                }));
                WorkThread.SendWorkMessage(new InvokeWrok(delegate(object[] para)
                {
                    PamInfo pamInfo = new PamInfo();
                    int resPam = FMBaseDllBLL.getPamInf("SLAWFINF", "SLAWFINF", "TYPE", out pamInfo);
                    LogHelper.WriteInfoLog("SLAWFINF-SLAWFINF-TYPE is:" + pamInfo.PamNam);
                    // Same rule as the camera flag: only a successful lookup returning exactly "Y"
                    // turns on opening third-party pages in Chrome.
                    if (resPam == CbsModel.SUCCEED && !string.IsNullOrEmpty(pamInfo.PamNam) && pamInfo.PamNam.Equals("Y"))
                    {
                        m_bOpenThirdPartyWebInChrome = true;
                    }
                }));
                WorkThread.SendWorkMessage(new InvokeWrok(delegate(object[] para)
                {
                    if (SysCom.m_bGetC9Tkn)//Email过柜整改1、2
                    {
                        InitRenewalC9TknTimer();

                        // Cleared first so a true left from an earlier session does not survive a
                        // failed or negative migration query.
                        SysCom.m_bNoticeHasMigrated = false;
                        string strRes = string.Empty;
                        string _response = string.Empty;
                        int isOK = FMBaseDllBLL.QueryMigratedModule(out strRes, out _response);
                        if (isOK == CbsModel.SUCCEED)
                        {
                            SysCom.m_sHasMigrated = strRes;
                            // Unread counts are merged only when the migrated module list contains
                            // "PLT-NTC".
                            if (!string.IsNullOrEmpty(strRes) && strRes.Contains("PLT-NTC"))
                            {
                                SysCom.m_bNoticeHasMigrated = true;

                                isOK = FMBaseDllBLL.GetUnreadMsgNum(out strRes, out _response);
                                if (isOK == CbsModel.SUCCEED)
                                {
                                    if (!string.IsNullOrEmpty(strRes))
                                    {
                                        SysCom.m_sUnreadMsgNumC9 = strRes;
                                        // The badge shows the sum of both unread counts; for
                                        // example "3" in the C7 count and "5" from this call
                                        // display 8.
                                        int iUnreadMsg = Int32.Parse(SysCom.m_sUnreadMsgNumC7);
                                        iUnreadMsg += Int32.Parse(SysCom.m_sUnreadMsgNumC9);
                                        this.Dispatcher.Invoke(new Action(() =>
                                        {
                                            minMyNotice.NoticesCount = iUnreadMsg;
                                        }));
                                    }
                                }
                                else
                                    LogHelper.WriteExceptionLog("QueryMigratedModule error: " + _response);
                            }
                        }
                        else
                        {
                            LogHelper.WriteExceptionLog("QueryMigratedModule error: " + _response);
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                // Only exceptions thrown while this handler itself runs reach this box; work items
                // catch or log their own failures.
                System.Windows.MessageBox.Show(ex.Message + "----Window_Loaded");
            }
        }

        /// <summary>
        /// 创建刷新Fep状态timer
        /// </summary>
        private void CreateGetFepStatusTimer()
        {
            // The timer is created and its handler attached once, so repeated calls only restart
            // it without doubling the ticks; it fires every five minutes.
            if (null == getFepStatusTimer)
            {
                getFepStatusTimer = new DispatcherTimer();
                getFepStatusTimer.Interval = new TimeSpan(0, 5, 0);
                getFepStatusTimer.Tick += GetFepStatusTimer_Tick;
            }
            getFepStatusTimer.Start();
        }

        private void GetFepStatusTimer_Tick(object sender, EventArgs e)
        {
            // The tick only queues the fetch, so the status query runs on WorkThread rather than
            // on the timer's thread.
            WorkThread.SendWorkMessage(new InvokeWrok(GetFepStatus));
        }

        /// <summary>
        /// 获取Fep列表
        /// </summary>
        /// <param name="ajArray"></param>
        private void GetFepStatus(object[] ajArray)
        {
            // Queries only while SysCom reports a connection. On success the parsed list replaces
            // m_listFepStatus, is bound on the UI thread, and the indicator is shown only when the
            // list is non-empty. A disconnect, a failed call or an exception instead marks the
            // existing icons unknown without rebinding the list.
            try
            {
                if (SysCom.m_bIsConnected)
                {
                    string strRes = string.Empty;
                    string _response = string.Empty;
                    int isOK = FMBaseDllBLL.GetFepStatus(out strRes, out _response);
                    if (isOK == CbsModel.SUCCEED)
                    {
                        m_listFepStatus = ParseFepList(strRes);
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            FepStatus.BindList(m_listFepStatus);
                            if (m_listFepStatus.Count > 0)
                            {
                                FepStatus.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                FepStatus.Visibility = Visibility.Hidden;
                            }
                        }));
                    }
                    else
                    {
                        SetFepStatus();
                    }
                }
                else
                {
                    SetFepStatus();
                }
            }
            catch (Exception ex)
            {
                SetFepStatus();
                LogHelper.WriteExceptionLog("GetFepStatus:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Resets every icon already in the Fep list to unknown: each child is cast to Image, its
        /// Tag must hold a FepState whose DCKSTS becomes "U", and the picture is loaded from the
        /// type name, so type ERP gives FepStatus/ERP_Unknown.png.
        /// </summary>
        private void SetFepStatus()
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    foreach (Image item in FepStatus.wrpFepLst.Children)
                    {
                        if (item != null)
                        {
                            FepState fs = (FepState)item.Tag;
                            if (fs != null)
                            {
                                fs.DCKSTS = "U";
                                item.Source = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/FepStatus/" + fs.Type + @"_Unknown.png", UriKind.Absolute));
                            }
                        }
                    }
                }));

            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("SetFepStatus:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Each CRLF-separated line becomes one FepState, even if none of its fields is recognised,
        /// and an empty response gives an empty list. Fields are split on " ;" (space, then
        /// semicolon), and the value is the text after the first key in the trimmed field.
        /// </summary>
        private List<FepState> ParseFepList(string strResponse)
        {
            List<FepState> lstFepState = new List<FepState>();
            int erpCnt = 0;
            int otherCnt = 0;
            FepState fepState = null;
            string[] array = strResponse.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < array.Length; i++)
            {
                fepState = new FepState();
                string[] arr = array[i].Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in arr)
                {
                    if (item.Contains("ENTCOD="))
                    {
                        int indexF = item.Trim().IndexOf("ENTCOD=") + "ENTCOD=".Length;
                        fepState.ENTCOD = item.Trim().Substring(indexF);
                    }
                    else if (item.Contains("USIPAD="))
                    {
                        int indexF = item.Trim().IndexOf("USIPAD=") + "USIPAD=".Length;
                        fepState.USIPAD = item.Trim().Substring(indexF);
                    }
                    else if (item.Contains("SEVNAM="))
                    {
                        int indexF = item.Trim().IndexOf("SEVNAM=") + "SEVNAM=".Length;
                        string fepType = item.Trim().Substring(indexF);
                        fepState.Type = fepType;
                        // ERP entries and all other types are numbered separately, and only the
                        // second and later of a kind get a two-digit suffix; types ERP, X, ERP
                        // give the YCUI144 text, the YCUI145 text, then the YCUI144 text followed
                        // by "02".
                        if (fepType.Equals(FEP.ERP.ToString()))
                        {
                            erpCnt++;
                            if (erpCnt > 1)
                                fepState.Name = LanguageStr.getLocalTrans("YCUI144") + erpCnt.ToString().PadLeft(2, '0');
                            else
                                fepState.Name = LanguageStr.getLocalTrans("YCUI144");
                        }
                        else
                        {
                            otherCnt++;
                            if (otherCnt > 1)
                                fepState.Name = LanguageStr.getLocalTrans("YCUI145") + otherCnt.ToString().PadLeft(2, '0');
                            else
                                fepState.Name = LanguageStr.getLocalTrans("YCUI145");
                        }
                    }
                    else if (item.Contains("DCKSTS="))
                    {
                        int indexF = item.Trim().IndexOf("DCKSTS=") + "DCKSTS=".Length;
                        fepState.DCKSTS = item.Trim().Substring(indexF);
                    }
                }
                lstFepState.Add(fepState);
            }
            return lstFepState;
        }

        /// <summary>
        /// Reads six SFAPICFG parameters for event tracking.
        /// </summary>
        private void getBuriedPointParam(object[] ajArray)
        {
            try
            {
                PamInfo url1Param = new PamInfo();
                int res1 = FMBaseDllBLL.getPamInf("SFAPICFG", "SFAPICFG", "URLRT1", out url1Param);
                PamInfo url2Param = new PamInfo();
                int res2 = FMBaseDllBLL.getPamInf("SFAPICFG", "SFAPICFG", "URLRT2", out url2Param);
                PamInfo urlPathParam = new PamInfo();
                int res3 = FMBaseDllBLL.getPamInf("SFAPICFG", "SFAPICFG", "URLPTH", out urlPathParam);
                PamInfo appIDParam = new PamInfo();
                int res4 = FMBaseDllBLL.getPamInf("SFAPICFG", "SFAPICFG", "APPID", out appIDParam);
                PamInfo appSecretParam = new PamInfo();
                int res5 = FMBaseDllBLL.getPamInf("SFAPICFG", "SFAPICFG", "APPSEC", out appSecretParam);
                PamInfo saveLocParam = new PamInfo();
                int res6 = FMBaseDllBLL.getPamInf("SFAPICFG", "SFAPICFG", "SAVLOC", out saveLocParam);

                // The send URL, app id and secret are set together only when all five of the first
                // lookups succeed; the send URL is the three parts joined with no separator, so
                // "a", "b" and "c" give "abc". The save location is applied on its own result.
                if (res1==CbsModel.SUCCEED && res2 == CbsModel.SUCCEED && res3 == CbsModel.SUCCEED && res4 == CbsModel.SUCCEED && res5 == CbsModel.SUCCEED)
                {
                    SendEventTracking.SendUrl = url1Param.PamNam + url2Param.PamNam + urlPathParam.PamNam;
                    SendEventTracking.Appid = appIDParam.PamNam;
                    SendEventTracking.Secret = appSecretParam.PamNam;
                }
                if (res6 == CbsModel.SUCCEED)
                {
                    SendEventTracking.SaveTo = saveLocParam.PamNam;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("getBuriedPointParam:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        private void StartErp(object[] ajArray)
        {
            try
            {
                IntPtr intHandle = new IntPtr(0);
                // The plugin path is built from the base directory by dropping the last four
                // characters before its final backslash; "C:\App\Bin\" gives index 10, keeps
                // "C:\App", and yields "C:\App\Plugin\FCErp.dll".
                string strPath = System.AppDomain.CurrentDomain.BaseDirectory;
                int intIndex = strPath.LastIndexOf("\\");
                strPath = strPath.Substring(0, intIndex - 4) + "\\Plugin\\FCErp.dll";
                // The plugin is loaded only if the file exists; it receives the main window handle
                // and the IsRelogin flag.
                if (System.IO.File.Exists(strPath))
                {
                    LogHelper.WriteDEBUGLog("StartErp intHand=" + intHand.ToString());
                    ERPDLL = new DllInvoke(strPath, intHand);
                    ERPDLL.GetERPInterface(intHand, false, IsRelogin);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("StartErp:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 创建Timer
        /// </summary>
        private void CreateHomeWebLoadedTimer()
        {
            // Created once and restarted on each call; it ticks every 200 ms until one of the stop
            // conditions in the tick handler is met.
            if (null == HomeWebLoadedTimer)
            {
                HomeWebLoadedTimer = new DispatcherTimer();
                HomeWebLoadedTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
                HomeWebLoadedTimer.Tick += new EventHandler(HomeWebLoadedTimer_Tick);
            }
            HomeWebLoadedTimer.Start();
        }

        private void HomeWebLoadedTimer_Tick(object sender, EventArgs e)
        {
            // Runs once, when the login window reports the home page loaded and the sign-site
            // rules are present; setting the flag first keeps later ticks from showing the page
            // again.
            if (null != loginFrm && loginFrm.homePageLoaded && null != strUrlRules && !setShowHomePage)
            {
                setShowHomePage = true;
                //不加载完成，不能把颜色和位置改变，会显示黑色屏，用户体验非常不好
                SetShowHomePage(true);
                ClientToWeb.refreshMessage(homeWebBrowser_ie, homeCwb);
            }
            if (setShowHomePage && advertisingIsShowReturn)
            {
                // The flag is cleared during the script call and restored afterwards, so a tick
                // arriving while the call runs skips this block.
                advertisingIsShowReturn = false;
                string result = ClientToWeb.advertisingIsShow(homeWebBrowser_ie, homeCwb);
                advertisingIsShow_callCnt += 1;
                advertisingIsShowReturn = true;
                // 返回“-1”：JS方法异常 “0”:可遮住首次消息、“1”：认证开关关闭
                if (result != "-1")
                {
                    SellaTro.CBSDll.LogHelper.WriteInfoLog("HomeWebLoadedTimer_Tick HomeWebLoadedTimer.Stop() - advertisingIsShow");
                    HomeWebLoadedTimer.Stop();
                    if (result == "0")
                    {
                        FirstLoginMsg();
                    }
                }
                else
                    if (advertisingIsShow_callCnt > 200)
                    {
                        HomeWebLoadedTimer.Stop();
                    }
            }
        }

        public void FirstLoginMsg()
        {
            try
            {
                // When the IsFirstLogin setting is exactly "T" the tip is shown to every user;
                // otherwise it is shown only to a user number missing from the UserName setting.
                if (SellaTro.CBSDll.SysCom.GetAppSetting("IsFirstLogin") == "T")
                {
                    ShowHomeTooltipWin showHomeTip = new ShowHomeTooltipWin("WSSH026", lgObj.LoginUser.USRNBR);
                    showHomeTip.Owner = this;
                    showHomeTip.WindowStartupLocation = WindowStartupLocation.Manual;
                    showHomeTip.ClosedClickEvent += new ShowHomeTooltipWin.ClosedEvent(SetFirstWebEvent);
                    // With manual startup the position is in screen units, so the tip sits 30 left
                    // of the screen edge and 40 from the top, not relative to this window.
                    showHomeTip.Left = -30;
                    showHomeTip.Top = 40;
                    showHomeTip.lab.Foreground = loginFrm.IsTT ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#B18441")) : new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1B7CF8"));
                    this.Activate();
                    // ShowDialog blocks until the tip closes, and SetFirstWebEvent is attached to
                    // the tip's close event before it is shown.
                    showHomeTip.ShowDialog();
                }
                else
                {
                    string users = SellaTro.CBSDll.SysCom.GetAppSetting("UserName");
                    string[] userNames = new string[] { };
                    if (!string.IsNullOrEmpty(users))
                    {
                        // The setting is a semicolon-separated list with empty items dropped, so
                        // "u1;u2;" gives two names and a user "u3" still sees the tip.
                        userNames = users.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    if (!userNames.Contains(lgObj.LoginUser.USRNBR))
                    {
                        ShowHomeTooltipWin showHomeTip = new ShowHomeTooltipWin("WSSH026", lgObj.LoginUser.USRNBR);
                        showHomeTip.Owner = this;
                        showHomeTip.WindowStartupLocation = WindowStartupLocation.Manual;
                        showHomeTip.ClosedClickEvent += new ShowHomeTooltipWin.ClosedEvent(SetFirstWebEvent);
                        showHomeTip.Left = -30;
                        showHomeTip.Top = 40;
                        showHomeTip.lab.Foreground = loginFrm.IsTT ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#B18441")) :
                        new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1B7CF8"));
                        this.Activate();
                        showHomeTip.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                SellaTro.CBSDll.LogHelper.WriteExceptionLog("FirstLoginMsg ex:" + ex.Message + "\r\n" + ex.StackTrace);
                System.Windows.MessageBox.Show(ex.Message + "----FirstLoginMsg");
            }
        }

        private void GetSignSiteStr(object[] pbjs)
        {
            // Whatever GetSignSite returns becomes strUrlRules, and the home page timer keeps
            // waiting while it is null.
            strUrlRules = FMBaseDllBLL.GetSignSite();
        }

        /// <summary>
        /// 聯絡人數據有變化事件
        /// </summary>
        private void onlineManage_OnlineFriendDataChangedEvent(SellaTro.CBSDll.OnlineFriendManage sender)
        {
            // A null friend list shows a count of "0", but it is still passed to the friend
            // container when one exists.
            lblCount.Content = sender.OnlineFrinedList == null ? "0" : sender.OnlineFrinedList.Count.ToString();
            if (null != friendContainer)
            {
                friendContainer.UpFriendList(sender.OnlineFrinedList);
            }
        }

        /// <summary>
        /// 載入動畫初始化
        /// </summary>
        private void CloseLoadTimeInit()
        {
            // Creates the one-second timer and attaches its handler only on the first call; it
            // does not start the timer.
            if (null == closeLoadTimer)
            {
                closeLoadTimer = new System.Windows.Threading.DispatcherTimer();
                closeLoadTimer.Interval = new TimeSpan(0, 0, 1);
                closeLoadTimer.Tick += new EventHandler(closeLoadTimer_Tick); ;
            }
        }
    }
}
