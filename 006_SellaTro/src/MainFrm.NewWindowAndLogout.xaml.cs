/*
 * Routes the main window's popup requests and tears down a session at logout. New-window events
 * from the embedded IE control, the BI browser and the Chromium control are sorted by URL. Each
 * one goes to an external IE process, an in-app tab built from a synthetic SystemMenu, a download
 * in the same browser, or a modal NewWebWindows dialog, and newWindowTab caches each tab URL by
 * menu id. The home page's first complete load arms a one-second timer that reveals the home
 * panel, and Commitem_MouseDown refuses clicks while loading panels are still shown. LoginOut runs
 * once FMBaseDllBLL.Logout reports success; on the UI thread it saves layout, detaches handlers,
 * frees browsers and hands control back to loginFrm, while CloseAllTimer stops the window's
 * timers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Schema;
using SellaTro.CBSControl;
using SellaTro.CBSControl.CBS6Control;
using SellaTro.CBSDll;


using SellaTro.Entity;
using System.Net.WebSockets;
using System.Runtime.Serialization.Json;
using System.Text.RegularExpressions;
using System.Security.Cryptography.X509Certificates;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using CefSharp;

namespace SellaTro
{
    /// <summary>
    /// MainFrm.xaml 的交互逻辑
    /// </summary>
    public partial class MainFrm : BaseWindow
    {

        /// <summary>
        /// 跳转统一认证界面，如果已有统一认证验证结果，则直接跳转
        /// </summary>
        /// <param name="menuId">统一认证跳转界面菜单号</param>
        public void JumpUnifiedUser(string menuId)
        {
            // There are three outcomes: jump at once when unified login is already flagged, ask
            // for verification through ShowUnifiedUserLock when a usable stored number exists, or
            // show an error message. Any exception is only logged, so the caller never sees a
            // failure.
            try
            {
                // Either the login-time flag "1" or a success earlier in this session counts as
                // authenticated, so after the first successful dialog every later call takes this
                // branch.
                if (m_strUniLgnFlg.Equals("1") || isUniLoginSuccess)
                {
                    //已统一认证，有菜单URL
                    UrlJump(menuId);
                }
                else if (!string.IsNullOrEmpty(lgObj.LoginUser.MBLNBR) && Regex.IsMatch(lgObj.LoginUser.MBLNBR, @"^[1][3,4,5,6,7,8,9][0-9]{9}$"))
                {
                    // The dialog is queued on the UI dispatcher, so this method returns before the
                    // user answers and can be called from a worker thread.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                     {
                         MainFromSize mainFromSize = this.GetMainFrmParam();
                         ShowUnifiedUserLock showUnifiedUserLock = new ShowUnifiedUserLock(lgObj.LoginUser.MBLNBR, m_strMblFlg, this, mainFromSize, false);
                         // ShowDialog returns a nullable bool; only an explicit true counts as
                         // success, and closing or cancelling the dialog skips the jump entirely.
                         if ((bool)showUnifiedUserLock.ShowDialog())
                         {
                             // The flag is set before the renewal timer starts and before the jump
                             // is queued, so a second menu request arriving meanwhile goes
                             // straight to UrlJump.
                             isUniLoginSuccess = true;
                             this.InitRenewalUniTknTimer();
                             // The jump is posted to WorkThread rather than run inside the dialog
                             // callback, which keeps the local browser launch off the UI thread.
                             WorkThread.SendWorkMessage(delegate (object[] acObjArray_pa)
                             {
                                 this.UrlJump(menuId);

                             }, null);
                         }
                     }));
                }
                else
                {
                    // A missing number, or one that fails the pattern (for example 12812345678,
                    // whose second digit is 2), ends here with only a message box and no jump.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MsgBox.Show(2, LanguageStr.getTranStr("ACIMP06"), true, LanguageStr.getTranStr("UNLG001"), this, true);
                    }));

                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("JumpUnifiedUser Exception:" + ex.Message);
            }
        }

        /// <summary>
        /// 根据菜单Id 获取菜单访问URL,外部使用
        /// </summary>
        /// <param name="menuId"></param>
        /// <returns></returns>
        public string UrlJump(string menuId)
        {
            // When FMBaseDllBLL has no URL for the menu id, the method returns an empty string and
            // opens nothing; otherwise it returns whatever OpenLinkInLocalBrowser returns for the
            // "1" mode.
            string str = string.Empty;
            string url = FMBaseDllBLL.GetMenuUrl(menuId);
            if (!string.IsNullOrEmpty(url))
            {
                str = CommFunc.OpenLinkInLocalBrowser(url, "1");
            }
            return str;
        }

        /// <summary>
        /// Runs on a separate thread. It waits for loginFrm to report the web page loaded, then
        /// builds the menu content through an Operation using the object[] passed as parms.
        /// </summary>
        private void WebLoadThreadStart(Object parms)
        {
            LogHelper.WriteInfoLog("item_MouseDown -WebLoadThreadStart ");
            bool isPageLoading = false;
            // Polls every 100 ms and gives up five minutes after menuClickTime, which is at most
            // about 3000 polls. After a timeout the content is still created even though the page
            // never reported loaded.
            while (!loginFrm.webPageLoaded)
            {
                isPageLoading = true;
                Thread.Sleep(100);
                //打开菜单时间超过5分钟直接跳出
                if (System.DateTime.Now > menuClickTime.AddMinutes(5))
                {
                    break;
                }
            }
            // The extra 700 ms applies only when the loop actually waited; if the page was already
            // loaded, content is created at once.
            if (isPageLoading)
            {
                Thread.Sleep(700);
            }
            // A parms value that is not an object[] becomes null here. The default "web" operation
            // is replaced whenever loginFrm supplies exWebPageOperation.
            object[] myParms = parms as object[]; SellaTro.CBSDll.Operation operation = OperationFactory.CreateOperate("web");
            if (loginFrm.exWebPageOperation != null)
            {
                operation = loginFrm.exWebPageOperation;
            }
            operation.CreatContent(myParms);
            LogHelper.WriteInfoLog("item_MouseDown -WebLoadThreadEnd ");
        }

        /// <summary>
        /// Reacts only to the home IE browser finishing its top-level document, and only the first
        /// time, by starting a one-shot timer that shows the home panel a second later.
        /// </summary>
        public void winform_webBrowser_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            ExtendedWebBrowser naviWeb = sender as ExtendedWebBrowser;
            // Comparing the event URL with the browser's own URL and checking ReadyState filters
            // out completions of frames and intermediate documents.
            if (e.Url.Equals(naviWeb.Url) && this.homeWebBrowser_ie.ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
            {
                //rvs工作台已初始化
                if (homeIEComplete == true)//主页面加载
                {
                    // homeIEComplete is set below, so any later DocumentCompleted (for example a
                    // reload) leaves the home panel and timer alone.
                    return;
                }
                // The timer is created once and reused; Tick is attached only at creation, so
                // restarting it never stacks handlers.
                if (closeHomeLoadTimer == null)
                {
                    closeHomeLoadTimer = new System.Windows.Threading.DispatcherTimer();
                    closeHomeLoadTimer.Interval = new System.TimeSpan(0, 0, 0, 1, 0);
                    closeHomeLoadTimer.Tick += HomeLoadtimer_Tick;
                }
                closeHomeLoadTimer.Start();
                // InitCompleteDate is set to the current time, so the InitCompleteDate >
                // DateTime.Now guard in Commitem_MouseDown is already false by the time any later
                // click arrives.
                InitCompleteDate = DateTime.Now.AddSeconds(0);

                homeIEComplete = true;

            }
        }

        /// <summary>
        /// Stops itself after the first tick, making the one-second interval a single delay rather
        /// than a repeating timer.
        /// </summary>
        private void HomeLoadtimer_Tick(object sender, EventArgs e)
        {
            ShowHomeWebPan();//主页面加载
            closeHomeLoadTimer.Stop();
        }

        /// <summary>
        /// Decides how the IE control handles a popup. Each branch sets ex.Cancel, and true keeps
        /// the browser from opening its own window. The only path with Cancel false is about:blank
        /// outside tab AMW00037.
        /// </summary>
        public void winform_webBrowser_NewWindow(object sender, EventArgs e)
        {
            LogHelper.WriteInfoLog("IE主页面打开新窗口事件！ Start:");
            ExtendedWebBrowser naviWeb = sender as ExtendedWebBrowser;
            WebBrowserExtendedNavigatingEventArgs ex = e as WebBrowserExtendedNavigatingEventArgs;
            string url = SysCom.DecodeUrl(ex.Url);
            //当弹出新窗体页面、对url进行后缀截图，根据不同的后缀进行相应的弹出新窗口处理方式

            int pos = url.ToLower().LastIndexOf('.');
            string urlSuffix = string.Empty;
            if (pos > 1)
            {
                urlSuffix = url.ToLower().Substring(pos);
            }
            LogHelper.WriteInfoLog("弹出新窗体页面事件截取url后缀" + urlSuffix);
            LogHelper.WriteTestLog(url);

            // The selected tab is read before any branch because both the about:blank rule and the
            // external-IE rule depend on whether it is AMW00037.
            TabItem tabItem = null;
            if (TabContainer.MenuShowPan != null)
            {
                tabItem = TabContainer.MenuShowPan.SelectedItem as TabItem;
            }

            // A blank popup is let through to the browser, except when tab AMW00037 is selected;
            // that case falls to the external-IE branch below.
            if (url.Equals("about:blank"))
            {
                if (tabItem == null || tabItem.Name != "AMW00037")
                {
                    ex.Cancel = false;
                    return;
                }
            }

            //是否用IE打开 主页面选项卡上面离线程序框
            if (this.ShowHome == false && tabItem != null && tabItem.Name == "AMW00037")
            {
                // The shared process field is reconfigured and started again on each such popup,
                // so the window reuses one Process object for every external IE launch. The
                // indexSingleBrowserLoadModul.html page is replaced by a blank page.
                process.StartInfo.FileName = "iexplore.exe";
                process.StartInfo.Verb = "open";
                process.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
                if (url.IndexOf("indexSingleBrowserLoadModul.html") > -1)
                {
                    process.StartInfo.Arguments = "about:blank"; ;
                }
                else
                {
                    process.StartInfo.Arguments = url;
                }
                process.Start();//打开外部程序。
                ex.Cancel = true;
                return;
            }

            //不属于CBS平台服务器的域名
            if (!SysCom.checkDomain(url, this.lgObj.WebPageInfo.SvrURL))
            {
                // URLs outside the server domain from lgObj open in a modal NewWebWindows with no
                // comBasic, and lastNewWindowTim records when the popup happened. Cancel is set on
                // both paths of the time check.
                if (SysCom.Time() - this.lastNewWindowTim < 500)
                {
                    ex.Cancel = true;
                }
                this.lastNewWindowTim = SysCom.Time();
                ex.Cancel = true;
                NewWebWindows newWebWin = new NewWebWindows(url, null, this.lgObj.WebPageInfo.SvrURL);
                newWebWin.Owner = this;
                newWebWin.ShowInTaskbar = false;
                newWebWin.ShowDialog();
                return;
            }
            // Export-file suffixes and any URL containing "fileup?" are navigated in the same
            // browser, so the file request stays with the page that raised it instead of opening a
            // window.
            if ((exportFileSuffix.Contains(urlSuffix) && !string.IsNullOrEmpty(urlSuffix)) || url.ToLower().IndexOf("fileup?") > -1)
            {
                LogHelper.WriteTestLog("fileup?");
                naviWeb.Navigate(url);
                ex.Cancel = true;
                return;
            }
            else if (url.IndexOf("OpenTab") > -1)
            {
                LogHelper.WriteTestLog("new window 111111111111111");
                ex.Cancel = true;
                // Everything before "OpenTab" is dropped so the query parser sees only that
                // segment. For example "…/OpenTab?eloadtype=/AB12/&tabtitle=X" gives menuId "AB12"
                // and title "X".
                url = url.Substring(url.IndexOf("OpenTab"));
                NameValueCollection urlParams = SysCom.GetQueryString(url);
                string menuId = urlParams["eloadtype"] == null ? "" : urlParams["eloadtype"].Replace("/", ""); ;
                string tabTitle = urlParams["tabtitle"] == null ? "" : (urlParams["tabtitle"]);
                // Without both a menu id and a title nothing opens, yet the popup stays cancelled,
                // so such a request is silently dropped.
                if (!string.IsNullOrEmpty(menuId) && !string.IsNullOrEmpty(tabTitle))
                {
                    if (newWindowTab.Keys.Contains(menuId))
                    {
                        // newWindowTab keeps one URL per menu id, with the latest request
                        // replacing the earlier one, so reopening a tab uses the newest URL.
                        newWindowTab[menuId] = url;
                    }
                    else
                    {
                        newWindowTab.Add(menuId, url);
                    }

                    // A synthetic web menu entry (MnuWebFlg "Y", PAGURL set to the trimmed URL) is
                    // built so the popup opens through the same item_MouseDown path as a real menu
                    // click, placed at "Top".
                    LowerMenuItem menuItem = new LowerMenuItem();
                    SystemMenu sysmnu = new SystemMenu();
                    sysmnu.MnuMnuDsp = tabTitle;
                    sysmnu.MnuMnuSub = menuId.Replace("/", "");
                    sysmnu.PAGURL = url;
                    sysmnu.MnuWebFlg = "Y";
                    menuItem.Value = sysmnu;
                    this.item_MouseDown(menuItem, null, "Top");
                }
            }
            else//其他页面在新窗体中打开
            {
                // The dialog is queued with BeginInvoke while Cancel is set right after, so the
                // handler returns with the cancellation before the modal window starts blocking.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    NewWebWindows newWebWin = new NewWebWindows(url, comBasic, this.lgObj.WebPageInfo.SvrURL);
                    newWebWin.Owner = this;
                    newWebWin.ShowInTaskbar = false;
                    newWebWin.ShowDialog();
                }));
                ex.Cancel = true;
            }

        }

        //BI相关
        public void BI_webBrowser_NewWindow(object sender, EventArgs e)
        {
            // Dispatcher.Invoke runs synchronously, so ex.Cancel is set inside the delegate before
            // the browser reads it when this handler returns.
            this.Dispatcher.Invoke(new Action(() =>
            {
                WebBrowserExtendedNavigatingEventArgs ex = e as WebBrowserExtendedNavigatingEventArgs;
                ShowMenuShowLoadPan();
                // The "!t!2" marker is stripped and the URL is decoded before parsing, so encoded
                // query parameters become readable; MnuDsp is decoded once more for the tab title.
                string url = ex.Url.Replace("!t!2", "");
                NameValueCollection urlParams = SysCom.GetQueryString(System.Web.HttpUtility.UrlDecode(url));
                // Missing parameters fall back to "BITAB" for both id and title, so every BI popup
                // without MnuSub shares a single tab slot; dashes are removed from the id.
                string menuId = urlParams["MnuSub"] == null ? "BITAB" : urlParams["MnuSub"].Replace("-", ""); ;
                string menuTitle = urlParams["MnuDsp"] == null ? "BITAB" : System.Web.HttpUtility.UrlDecode(urlParams["MnuDsp"]);

                // An existing tab is only selected; TabContainer replaces HomePan in MainPan so
                // the tab area becomes visible even when the home view was showing.
                if (dicFrm.ContainsKey(menuId))
                {
                    ShowMenuShowPan();
                    TabItem tabThird = dicFrm[menuId] as TabItem;
                    TabContainer.MenuShowPan.SelectedItem = tabThird;
                    if (!MainPan.Children.Contains(this.TabContainer))
                    {
                        MainPan.Children.Add(this.TabContainer);
                    }
                    if (MainPan.Children.Contains(this.HomePan))
                    {
                        MainPan.Children.Remove(this.HomePan);
                    }
                }
                else
                {
                    // New BI tabs have their URL cached the same way as OpenTab popups before
                    // BIBLL opens the tab.
                    if (newWindowTab.Keys.Contains(menuId))
                    {
                        newWindowTab[menuId] = url;
                    }
                    else
                    {
                        newWindowTab.Add(menuId, url);
                    }
                    BIBLL.openBIWebTab(url, menuId, menuTitle, this);
                }
                ex.Cancel = true;
            }));
        }

        //Cwb弹出新窗口事件
        public void cwb_BrowserNewWindow(object sender, Sashulin.NewWindowEventArgs e)
        {
            LogHelper.WriteInfoLog("Chrome主页面打开新窗口事件！ Start:");
            // Chromium raises this event on its own thread, so all UI work is queued to the
            // dispatcher. Unlike the IE handler there is no Cancel flag, domain check or
            // export-suffix routing here.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                string url = SysCom.DecodeUrl(e.NewUrl);

                TabItem tabItem = null;
                if (TabContainer.MenuShowPan != null)
                {
                    tabItem = TabContainer.MenuShowPan.SelectedItem as TabItem;
                }

                //是否用IE打开 主页面选项卡上面离线程序框
                if (this.ShowHome == false && tabItem != null && tabItem.Name == "AMW00037")
                {
                    // This branch and the final dialog use the raw e.NewUrl, while the OpenTab
                    // branch works on the decoded url.
                    LogHelper.WriteInfoLog("Chrome主页面打开新窗口事件！ Start:" + e.NewUrl);
                    process.StartInfo.FileName = "iexplore.exe";
                    process.StartInfo.Verb = "open";
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
                    if (e.NewUrl.IndexOf("indexSingleBrowserLoadModul.html") > -1)
                    {
                        process.StartInfo.Arguments = "about:blank"; ;
                    }
                    else
                    {
                        process.StartInfo.Arguments = e.NewUrl;
                    }
                    process.Start();//打开外部程序。
                    return;
                }

                // Same OpenTab handling as the IE handler: both eloadtype and tabtitle are
                // required, the URL is cached by menu id, and a synthetic menu click opens the
                // tab.
                if (url.IndexOf("OpenTab") > -1)
                {
                    url = url.Substring(url.IndexOf("OpenTab"));
                    NameValueCollection urlParams = SysCom.GetQueryString(url);
                    string menuId = urlParams["eloadtype"] == null ? "" : urlParams["eloadtype"].Replace("/", ""); ;
                    string tabTitle = urlParams["tabtitle"] == null ? "" : (urlParams["tabtitle"]);
                    if (!string.IsNullOrEmpty(menuId) && !string.IsNullOrEmpty(tabTitle))
                    {
                        if (newWindowTab.Keys.Contains(menuId))
                        {
                            newWindowTab[menuId] = url;
                        }
                        else
                        {
                            newWindowTab.Add(menuId, url);
                        }

                        LowerMenuItem menuItem = new LowerMenuItem();
                        SystemMenu sysmnu = new SystemMenu();
                        sysmnu.MnuMnuDsp = tabTitle;
                        sysmnu.MnuMnuSub = menuId.Replace("/", "");
                        sysmnu.PAGURL = url;
                        sysmnu.MnuWebFlg = "Y";
                        menuItem.Value = sysmnu;
                        this.item_MouseDown(menuItem, null, "Top");
                    }
                }
                else
                {
                    // Every other Chromium popup opens in a modal NewWebWindows owned by this
                    // window and hidden from the taskbar.
                    NewWebWindows newWebWin = new NewWebWindows(e.NewUrl, comBasic, this.lgObj.WebPageInfo.SvrURL);
                    newWebWin.Owner = this;
                    newWebWin.ShowInTaskbar = false;
                    newWebWin.ShowDialog();
                }
            }));

        }

        /// <summary>
        /// Rebuilds the OpenMenu panel from scratch out of dicCommMenu, in dictionary order. Every
        /// item is new, so handlers are attached to fresh objects and never stack.
        /// </summary>
        public void InitOftenMenu(SystemMenu sysMnu)
        {
            this.OftenMenu.Children.Clear();
            int i = 0;
            // The limit comes from CommandMenuManager based on the window Height.
            int maxCount = CommandMenuManager.getMaxCountOfOfenMenuContainer(Height);
            foreach (SystemMenu menu in dicCommMenu.Values)
            {
                // The check runs before each add, so items with index 0 through maxCount are
                // added: with maxCount 5, six items appear.
                if (i > maxCount)
                {
                    return;
                }
                OftenMenuItem oftenitem = new OftenMenuItem();
                oftenitem.SysMenu = menu;
                oftenitem.MenuValue = menu.MnuMnuDsp.Trim();
                if (lgObj.LanguageCode == SysCom.LANG_CODE_EN)
                {
                    // English captions of 22 or more characters show the first 19 plus "...", 22
                    // characters in total; other languages cut at 9 or more to 8 plus "...". For
                    // example a 10-character caption shows 8 characters and the ellipsis.
                    if (menu.MnuMnuDsp.Trim().Length >= 22)
                    {
                        oftenitem.MenuValue = menu.MnuMnuDsp.Trim().Substring(0, 19) + "...";
                    }
                    else
                    {
                        oftenitem.MenuValue = menu.MnuMnuDsp.Trim();
                    }
                }
                else
                {
                    if (menu.MnuMnuDsp.Trim().Length >= 9)
                    {
                        oftenitem.MenuValue = menu.MnuMnuDsp.Trim().Substring(0, 8) + "...";
                    }
                    else
                    {
                        oftenitem.MenuValue = menu.MnuMnuDsp.Trim();
                    }
                }

                // The tooltip always carries the full trimmed caption, so truncated names can
                // still be read.
                oftenitem.ToolTip = new System.Windows.Controls.ToolTip()
                {
                    Placement = System.Windows.Controls.Primitives.PlacementMode.Right,
                    PlacementRectangle = new Rect(50, 0, 0, 0),
                    HorizontalOffset = 10,
                    VerticalOffset = 30,
                    Content = menu.MnuMnuDsp.Trim()
                };

                // IsFixed 1 gets the grey background and the "ungd" icon; every other value gets
                // the "gd" icon with the default background.
                if (menu.IsFixed == 1)
                {
                    oftenitem.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#EBECF0"));
                    oftenitem.imgSet.Source = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_sidebar_ungd.png", UriKind.Absolute));
                }
                else
                {
                    oftenitem.imgSet.Source = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_sidebar_gd.png", UriKind.Absolute));
                }

                oftenitem.Height = 40;
                // Fix, open, tracking and delete clicks on the item are routed to this window's
                // handlers; opening reuses item_MouseDown like the left menu.
                oftenitem.FixedClickEvent += new OftenMenuItem.FixedClick(oftenitem_FixedClickEvent);
                oftenitem.CommonMenuClickEvent += new OftenMenuItem.CommonMenuClick(item_MouseDown);
                oftenitem.BuriedPointClickEvent += new OftenMenuItem.BuriedPointClick(BuriedPointMouseDown);
                i++;
                oftenitem.DelClickEvent += new OftenMenuItem.DelClick(oftenitem_DelClickEvent);
                this.OftenMenu.Children.Add(oftenitem);
                LogHelper.WriteInfoLog("oftenitem, MenuId:" + oftenitem.MenuId + ", MenuValue:" + oftenitem.MenuValue + ", Height:" + oftenitem.Height.ToString() + ", ActualHeight:" + oftenitem.ActualHeight.ToString());
            }
        }

        /// <summary>
        /// 删除常用菜单
        /// </summary>
        /// <param name="sysMenu"></param>
        private void oftenitem_DelClickEvent(SystemMenu sysMenu)
        {
            try
            {
                // The entry is removed by its untrimmed MnuMnuSub key while the tracking code uses
                // the trimmed one. The panel is not rebuilt here, so the item stays on screen
                // until InitOftenMenu runs again.
                dicCommMenu.Remove(sysMenu.MnuMnuSub);
                // Start and end time are the same instant because deletion is tracked as a single
                // click event.
                BuriedPointBLL.BuriedPoint(new BuriedInfo
                {
                    OBJCOD = "homeMainPan-RightMenu-" + sysMenu.MnuMnuSub.Trim() + "-Delete",
                    EVTCOD = "click",
                    OBJTYP = "EVT",
                    STATIM = System.DateTime.Now,
                    ENDTIM = System.DateTime.Now,
                    USRNBR = lgObj.LoginUser.USRNBR.ToString(),
                    PRJCOD = loginFrm.ProjectNum.ToString(),
                    OTHINF =  ""
                });
            }
            catch (Exception ex)
            {
                // Failures in removal or tracking are shown to the user rather than logged.
                MessageBox.Show(ex.Message);
            }
        }

        ///<summary>
        ///固定常用菜单点击事件
        ///</summary>
        private void oftenitem_FixedClickEvent(SystemMenu sysMnu)
        {
            try
            {
                // Both home browsers are passed, so ClientToWeb can reach whichever one is in use.
                ClientToWeb.fixCommenu(sysMnu.MnuMnuSub, homeWebBrowser_ie, homeCwb);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 点击常用菜单、自定义菜单等事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Commitem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks are refused with message WSMB033 while either home loading panel is shown or
            // before InitCompleteDate.
            if (HomeWebPan.Children.Contains(HomeWebLoadPan)|| bgHomePan.Children.Contains(bgHomeLoadPan) || InitCompleteDate > DateTime.Now)
            {
                MsgBox.Show(1, "WSMB001", false, "WSMB033", this, true);
                return;
            }
            OftenMenuItem oftenitem = sender as OftenMenuItem;
            object[] param = new object[] { oftenitem.SysMenu, "", this };
            // The click is counted before deciding whether the tab exists, so reopening an
            // existing tab also counts.
            CommandMenuManager.AddClickCount(this.homeWebBrowser_ie, this.homeCwb,oftenitem.SysMenu);
            // An already-open tab in dicFrm is only selected; otherwise a new one is created
            // through the "cform" operation with the menu, an empty string and this window.
            if (dicFrm.ContainsKey(oftenitem.SysMenu.MnuMnuSub.Trim()))
            {
                TabItem tabThird = dicFrm[oftenitem.MenuId.Trim()] as TabItem;
                TabContainer.MenuShowPan.SelectedItem = tabThird;
            }
            else
            {
                OperationFactory.CreateOperate("cform").CreatContent(param);
            }
        }

        /// <summary>
        /// 点击关闭cbs页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExit_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Does not close anything: it asks autoLockManage to lock, and skips that while the
            // home loading panel is still shown.
            if (autoLockManage != null )
            {
                if (!HomeWebPan.Children.Contains(this.HomeWebLoadPan))
                {
                    autoLockManage.SetLockStatues(true, false);
                }
            }
        }

        /// <summary>
        /// 退出登录 主要是销毁本次会话
        /// </summary>
        private void LoginOut(object[] param)
        {

            try
            {
                // param[0] optionally tells Logout whether to send the logout request. A missing
                // or non-bool value leaves the default true, because the cast error is swallowed.
                bool senLogoutRequest = true;
                try
                {
                    if (param != null && param.Length > 0)
                    {
                        senLogoutRequest = (bool)param[0];
                    }
                }
                catch (Exception) { }
                // All teardown depends on Logout returning true; on false the window stays open
                // and message WSMB024 is shown.
                if (FMBaseDllBLL.Logout(senLogoutRequest) == true)
                {

                    // Invoke is synchronous, so the whole teardown finishes on the UI thread
                    // before LoginOut returns.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            // Layout is saved first while lgObj, LeftPan and myZoom are still
                            // alive; all three are nulled or disposed further down.
                            CommandMenuManager.SaveMenuLayout(this.lgObj.LoginUser.USRNBR, this.LeftPan.IsMini, this.myZoom.ZoomVal);
                            loginFrm.webPageLoaded = false;
                            loginFrm.homePageLoaded = false;
                            // Clearing the cache keeps tab URLs from this session out of the next
                            // login's OpenTab and BI handling.
                            this.newWindowTab.Clear();//清空Tab二次打开缓存
                            if (this.homeWebBrowser_ie != null)
                            {
                                // Handlers are detached before the browsers are freed, so no popup
                                // or load event reaches this closing window.
                                homeWebBrowser_ie.BeforeNewWindow -= winform_webBrowser_NewWindow;
                                homeWebBrowser_ie.DocumentCompleted -= winform_webBrowser_DocumentCompleted;
                                LogHelper.WriteTestLog("free111111111111111111111");
                            }
                            if (this.homeCwb != null)
                            {
                                this.homeCwb.FrameLoadStart -= Cwb_FrameLoadStart;
                                this.homeCwb.FrameLoadEnd -= CwbWeb_FrameLoadEnd;
                                LogHelper.WriteTestLog("free222222222222222222222");
                            }
                            if (webBrowser_ie != null)
                            {
                                webBrowser_ie.DocumentCompleted -= webBrowser_ieWeb_DocumentCompleted;
                                webBrowser_ie.BeforeNewWindow -= winform_webBrowser_NewWindow;
                                LogHelper.WriteTestLog("free33333333333333333");
                            }
                            if (this.cwb != null)
                            {
                                this.cwb.FrameLoadStart -= Cwb_FrameLoadStart;
                                LogHelper.WriteTestLog("free4444444444444444");
                            }

                            BIBLL.Dispose();
                            // The first-level menu order is saved only for eight or fewer entries
                            // and when IsintMenuSort is non-zero, and it must happen before lgObj
                            // is nulled.
                            if (this.LeftPan.DicFirstMenu.Count <= 8 && this.LeftPan.IsintMenuSort != 0)
                            {
                                MenuContainer.SaveFirstMenuToLocal(lgObj.LoginUser.USRNBR, this.LeftPan.DicFirstMenu);
                            }

                            //释放打印预览实例
                            ExtendedWebBrowser ieCall = this.webPrintViewHost.Child as ExtendedWebBrowser;
                            // The print preview browser is taken from webPrintViewHost.Child and
                            // freed before the IE branch below disposes and nulls that host.
                            BrowserManager.FreeBrowser(null, ieCall);
                            this.imgHelp.StpnlHelpMouseLeftButtonDownEvent -= StpnlHelpMouseLeftButtonDown;

                            LogHelper.WriteTestLog("free5555555555555555555");
                            if (isUserIE)
                            {
                                hostBrowser.Dispose();
                                webPrintViewHost.Dispose();
                                frm.Dispose();
                                hostBrowser = null;
                                webPrintViewHost = null;
                                frm = null;
                            }
                            // dicUsrMnu, comBasic and later lgObj are set to null, so any handler
                            // still running after logout that reads them will throw.
                            this.dicUsrMnu.Clear();
                            this.dicUsrMnu = null;
                            this.comBasic = null;
                            LogHelper.WriteTestLog("free666666666666666666666");
                            this.LeftPan.MenuItemClickEvent -= new MenuContainer.MenuItemClick(this.item_MouseDown);
                            this.LeftPan.MenuHeadClickEvent -= new MenuContainer.MenuHeadClick(this.Label_MouseLeftButtonUp);
                            this.LeftPan.MenuItemGuideClickEvent -= new MenuContainer.MenuItemGuideClick(this.menuItemGuide_LeftMouseDown);

                            this.LeftPanCopy.MenuItemGuideClickEvent -= new MenuContainer.MenuItemGuideClick(this.menuItemGuide_LeftMouseDown);
                            this.LeftPanCopy.MenuItemClickEvent -= new MenuContainer.MenuItemClick(this.item_MouseDown);
                            this.LeftPanCopy.MenuHeadClickEvent -= new MenuContainer.MenuHeadClick(this.Label_MouseLeftButtonUp);
                            this.LeftPan.CloseLeftMenuBeginEvent -= new MenuContainer.CloseLeftMenuBegin(this.LeftPan_CloseLeftMenuBeginEvent);//菜单关闭事件
                            this.LeftPan.CloseLeftMenuEndEvent -= new MenuContainer.CloseLeftMenuEnd(this.LeftPan_CloseLeftMenuEndEvent);//菜单关闭事件
                            this.LeftPan.OpenLeftMenuEndEvent -= new MenuContainer.OpenLeftMenuEnd(this.LeftPan_OpenLeftMenuEndEvent);//菜单打开事件  


                            this.LeftPanCopy.CloseLeftMenuBeginEvent -= new MenuContainer.CloseLeftMenuBegin(this.LeftPan_CloseLeftMenuBeginEvent);//菜单关闭事件
                            this.LeftPanCopy.CloseLeftMenuEndEvent -= new MenuContainer.CloseLeftMenuEnd(this.LeftPan_CloseLeftMenuEndEvent);//菜单关闭事件
                            this.LeftPanCopy.OpenLeftMenuEndEvent -= new MenuContainer.OpenLeftMenuEnd(this.LeftPan_OpenLeftMenuEndEvent);//菜单打开事件  

                            this.lbSysStatus.LabelVisibleEvent -= new ScrollingTextControl.LabelVisible(this.SetLabelVisibleClickEvent);
                            LogHelper.WriteTestLog("free77777777777777777");
                            this.imgHelp.Dispose();
                            this.imgHelp = null;
                            LogHelper.WriteTestLog("free888888888888888");
                            this.dp_foot.Children.Clear();
                            this.TopMinPan.Children.Clear();
                            this.lgObj = null;
                            try
                            {
                                if (!isUserIE)
                                {
                                    // Cookie deletion through the global cookie manager only
                                    // applies to the Chromium path, and its result is only logged.
                                    // Failures closing dev tools or unregistering JavaScript
                                    // objects are logged without stopping the logout.
                                    bool resultCefClearCookie = CefSharp.Cef.GetGlobalCookieManager().DeleteCookies("", "", null);
                                    LogHelper.WriteInfoLog("Cef.GetGlobalCookieManager().DeleteCookies() return:" + resultCefClearCookie.ToString());

                                    try
                                    {
                                        if (this.homeCwb != null)
                                        {
                                            this.homeCwb.CloseDevTools();
                                            this.homeCwb.JavascriptObjectRepository.UnRegisterAll();
                                        }
                                        if (this.cwb != null)
                                        {
                                            this.cwb.CloseDevTools();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LogHelper.WriteExceptionLog("LogOUt chrome CloseDevTools exception:" + ex.Message + "\r\n" + ex.StackTrace);
                                    }
                                }

                                // Both browser pairs go to BrowserManager regardless of mode, with
                                // null for whichever kind was not created.
                                BrowserManager.FreeBrowser(this.homeCwb, this.homeWebBrowser_ie);
                                BrowserManager.FreeBrowser(this.cwb, this.webBrowser_ie);

                                this.LeftPan.Dispose();
                                this.LeftPanCopy.Dispose();
                                this.LeftPan = null;
                                this.LeftPanCopy = null;
                                // dicFrm is replaced rather than cleared, so old tab lookups find
                                // nothing. An exception earlier in this try skips the remaining
                                // disposals but still lets the return to login run.
                                this.dicFrm = new Dictionary<string, Control>();
                            }
                            catch (Exception ex)
                            {
                                LogHelper.WriteExceptionLog("LogOUt chrome clear exception:" + ex.Message + "\r\n" + ex.StackTrace);
                            }
                            // ReInitLogin runs before this window closes and the login form is
                            // shown, so the login screen is reset when it appears.
                            loginFrm.IsRelogin = true;//重新登陆默认为true
                            loginFrm.ReInitLogin();
                            this.Close();
                            loginFrm.Show();
                            LogHelper.WriteTestLog("free99999999999999999");
                            // loginFrm is nulled only after Show, because every line above still
                            // uses it.
                            loginFrm = null;
                            LogHelper.WriteTestLog("free00000000000000000");
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteExceptionLog("LogOUt exception:" + ex.Message + "\r\n" + ex.StackTrace);
                        }

                    }));
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                       {
                           MsgBox.Show(1, "WSMB001", true, "WSMB024", this, true);
                       }));
                }
            }
            catch (Exception ex)
            {
                // Errors from Logout itself or from queuing the UI work end up here as a plain
                // message box.
                System.Windows.MessageBox.Show(ex.Message + "   private void LoginOut(object[] param)");
            }
        }

        /// <summary>
        /// Both frame handlers only log; they are attached for tracing and removed in LoginOut.
        /// </summary>
        private void CwbWeb_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            LogHelper.WriteInfoLog("CwbWeb_FrameLoadEnd Start");
        }

        private void Cwb_FrameLoadStart(object sender, FrameLoadStartEventArgs e)
        {
            LogHelper.WriteInfoLog("Cwb_FrameLoadStart Start");
        }

        /// <summary>
        /// 关闭所有定时器timer
        /// </summary>
        private void CloseAllTimer()
        {
            // Stops the window's timers; optional DispatcherTimers are checked for null first.
            try
            {
                // The first four managers are called without null checks. An exception from any
                // line skips every timer after it and is only logged.
                autoLockManage.SetTimerState(false);
                useMsg.SetGetNoticeTimeStatues(false);
                bankStatueManage.SetGetBankInfoStatues(false);
                showNetStatus.SetTimerState(false);
                if (this.closeLoadTimer != null && this.closeLoadTimer.IsEnabled)
                {
                    this.closeLoadTimer.Stop();
                    this.closeLoadTimer.IsEnabled = false;
                }
                if (this.closeHomeLoadTimer != null && this.closeHomeLoadTimer.IsEnabled)
                {
                    this.closeHomeLoadTimer.Stop();
                }
                if (this.shutdownTimer != null && shutdownTimer.IsEnabled)
                {
                    shutdownTimer.Stop();
                }
                if (this.LableShowTimer != null && LableShowTimer.IsEnabled)
                {
                    LableShowTimer.Stop();
                }

                if (this.SaveCBSinfoTimer != null && SaveCBSinfoTimer.IsEnabled)
                {
                    SaveCBSinfoTimer.Stop();
                }
                // Turns off the home loading panel's state before the left-menu animation timers
                // are stopped.
                this.HomeWebLoadPan.SetStatues = false;
                // Move timers are stopped and also set to null, so a later menu animation must
                // create a new timer.
                if (this.LeftPan.moveTimer != null)
                {
                    this.LeftPan.moveTimer.Stop();
                    this.LeftPan.moveTimer = null;
                }
                if (this.LeftPanCopy.moveTimer != null)
                {
                    this.LeftPanCopy.moveTimer.Stop();
                    this.LeftPanCopy.moveTimer = null;
                }
                if (this.getCetStsTimer != null)
                {
                    this.getCetStsTimer.Stop();
                }
                if (this.HomeWebLoadedTimer != null)
                {
                    this.HomeWebLoadedTimer.Stop();
                }
                if (this.getCetPullOutTimer != null)
                {
                    this.getCetPullOutTimer.Stop();
                }
                // The token renewal timers are stopped but kept, so they can be started again if
                // needed.
                if (this.renewalUniTknTimer != null)
                {
                    this.renewalUniTknTimer.Stop();
                }
                if (this.renewalC9TknTimer != null)
                {
                    this.renewalC9TknTimer.Stop();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("CloseAllTimer error:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

    }
}
