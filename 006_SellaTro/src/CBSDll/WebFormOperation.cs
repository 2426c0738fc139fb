/*
 * Builds and attaches the embedded browsers of the client: an IE-based WebBrowser or a Chromium
 * browser for the home page and for each opened menu page. CreatContent reads the layout of its
 * parameter array and routes the call to one of five loaders: home page at login, home page on the
 * main form, web page at login, menu page, or menu page in a per-menu internal Chrome. The
 * login-time loaders store homeCwb, homeWebBrowser_ie and _loginFrm on this instance, and the
 * main-form loaders read them later. So the login calls must come first, on the same instance. A
 * script bridge object is bound to a page only when SysCom.CheckUrlVailed accepts its address. The
 * screen-scale helpers turn WPF sizes into physical pixels for sizing the Chromium controls.
 */
using CefSharp;
using CefSharp.WinForms;
using SellaTro.CBSControl;
using SellaTro.Chrome;
using static SellaTro.Chrome.ChromeEvent;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Media.Media3D;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// Operation subclass whose CreatContent override is the single entry point, and whose fields
    /// carry browsers and the login form from the login-time calls to the main-form calls.
    /// </summary>
    public class WebFormOperation : Operation
    {
        /// <summary>
        /// IE home browser made by LoginLoadHomePage when IE is used; LoadHomePage later hands this
        /// same object to the main form.
        /// </summary>
        public ExtendedWebBrowser homeWebBrowser_ie;
        /// <summary>
        /// Chromium home browser made by LoginLoadHomePage; its handlers and JS binding are set
        /// there, and LoadHomePage reattaches it to the main form.
        /// </summary>
        public ChromiumWebBrowser homeCwb;
        /// <summary>
        /// Set by LoginLoadHomePage and by the preload branch of LoginLoadWebPage. The Chromium
        /// branch of LoadWebPage and LoadWebPageInternalChrome dereference it, so one of those
        /// login calls must have run first.
        /// </summary>
        private LoginCBS6 _loginFrm;
        /// <summary>
        /// Overwritten from objParm[5] by the menu loaders, and from objParm[2] by LoadHomePage
        /// when no home address exists yet.
        /// </summary>
        public string sessionId = string.Empty;

        #region 相关受限类库
        /// <summary>
        /// With IntPtr.Zero, GetDC returns a device context for the whole screen, which
        /// GetScreenByDevice queries.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr GetDC(IntPtr ptr);

        /// <summary>
        /// Returns one device capability, chosen by the index constants below.
        /// </summary>
        [DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(IntPtr hDc, int nIndex);
        #endregion


        #region 
        /// <summary>
        /// GetDeviceCaps index for the desktop's vertical resolution in physical pixels, unaffected
        /// by DPI scaling.
        /// </summary>
        private const int DESKTOPVERTRES = 0x75;

        /// <summary>
        /// GetDeviceCaps index for the desktop's horizontal resolution in physical pixels.
        /// </summary>
        private const int DESKTOPHORZRES = 0x76;
     

        /// <summary>
        /// 屏幕缩放比例
        /// </summary>
        public class ScreenScale
        {
            /// <summary>
            /// Physical pixels per WPF unit. For example, a 1920-pixel-wide desktop reported by WPF
            /// as 1536 units wide gives 1.25.
            /// </summary>
            public double scaleX { get; set; }
            public double scaleY { get; set; }
        }
        #endregion


        /// <summary>
        /// Web页面创建方法
        /// </summary>
        public override void CreatContent(object[] parames)
        {
            // Element 0 is "syhome" for home-page calls; otherwise it holds a menu id or a user
            // number, depending on the branch.
            string loadType = parames[0].ToString();

            LogHelper.WriteDEBUGLog("CreatContent start,LoadType:" + (loadType == "syhome" ? "首页" : "web页"));

            // The meaning of each array slot depends on the branch taken, so each loader reads its
            // own layout, described where it casts its values.
            if (loadType == "syhome")
            {
                // Slot 2 holds a bool (the IE flag) only on login-time calls. On main-form calls
                // it holds something else, such as the session id, and LoadHomePage is used.
                if (parames[2] is bool)
                {
                    //登录成功首页页面加载过程
                    LoginLoadHomePage(parames);
                }
                else
                {
                    LoadHomePage(parames);
                }
            }
            else if (parames[2] is bool)
            {
                // Login-time page fetch: slot 0 user number, 1 login form, 2 IE flag, 3 address, 4
                // page name, optional 5 bridge object.
                LoginLoadWebPage(parames);
            }
            else
            {
                // The same value as loadType; here it is the menu id, which is compared to one
                // fixed menu below.
                string demoType = parames[0].ToString();

                string webOcxVersion = string.Empty;
                // The web component version is optional and sits in slot 7. Without it the string
                // stays empty, so the "E" test fails.
                if (parames.Length >= 8)
                {
                    webOcxVersion = parames[7].ToString();
                }

                // The internal Chrome path is only considered when the IE major version is 8 or
                // lower. With a newer IE, every menu goes to LoadWebPage, which makes the same
                // version test again to choose IE or Chromium.
                if (SysCom.GetIeVersion().Major <= 8)
                {
                    if (demoType.Equals("ALW10019") || webOcxVersion.Equals("E"))//web组件版本为E，内部chrome 
                    {
                        LoadWebPageInternalChrome(parames);
                    }
                    else
                    {
                        LoadWebPage(parames);

                    }
                }
                else
                {
                    LoadWebPage(parames);
                }
            }

            LogHelper.WriteDEBUGLog("CreatContent end");
        }

        /// <summary>
        /// 访问web页面
        /// </summary>
        private void LoadWebPage(object[] objParm)
        {
            // Slot 5 is the session id. When it is empty, no tab is opened and nothing on the form
            // changes.
            if (string.IsNullOrEmpty(objParm[5].ToString()))
            {
                return;
            }

            LogHelper.WriteInfoLog("LoadWebPage Start:");

            // This cast sits outside the try, so a wrong slot type reaches the caller instead of
            // the error box below.
            MainFrm mFrm = (MainFrm)objParm[4];

            if (mFrm.Tag != null)
            {
                LogHelper.WriteInfoLog("[WebFormOperation-LoadWebPage] ClientMainFrm.Tag=" + mFrm.Tag.ToString());
            }

            try
            {
                // Bridge object that page script can call, bound only if the address passes the
                // URL rules.
                ComBasic comBasic = (ComBasic)objParm[3];
                sessionId = objParm[5].ToString();

                // mnuId is the key later used in dicFrm and dicFrmState.
                mFrm.mnuId = objParm[0].ToString();
                mFrm.mnuName = objParm[1].ToString();

                // With as, any slot 2 value that is not a string array yields null rather than
                // throwing here.
                string[] strUrlRules = objParm[2] as string[];

                // The address cached on the form is reused for every menu; it is rebuilt only in
                // the case below.
                string strUrl = mFrm.strWebUrl;

                // Rebuilt only when there is no cached address and the login-time page preload has
                // not finished.
                if (string.IsNullOrEmpty(strUrl) && !mFrm.loginFrm.webPageLoaded)
                {
                    LogHelper.WriteInfoLog("exWebPageLoaded = false--------重新获取web地址-----------异常");

                    // For example, SvrURL ".../common!topage.do" gives
                    // ".../common!topage.do?token=T&lang=L&page=single" before the edits below.
                    strUrl = mFrm.lgObj.WebPageInfo.SvrURL + "?token=" + mFrm.lgObj.WebPageInfo.Token + "&lang=" + mFrm.lgObj.WebPageInfo.Language + "&page=single";

                    strUrl = strUrl.Replace("common!topage.do", "indexSingleBrowserLoadModul.html");

                    // With a SvrURL that has no '&', index1 is the '&' before lang and index2 the
                    // '&' before page. Joining the part before the first with the part from the
                    // last drops the lang pair and gives
                    // "...indexSingleBrowserLoadModul.html?token=T&page=single".
                    int index1 = strUrl.IndexOf('&');
                    int index2 = strUrl.LastIndexOf('&');
                    string endUrl = strUrl.Substring(index2);
                    string startUrl = strUrl.Remove(index1);
                    strUrl = startUrl + endUrl;
                    strUrl = strUrl + "&menuid=" + mFrm.mnuId;

                    // Cached so later menu opens skip this rebuild.
                    mFrm.strWebUrl = strUrl;
                }

                // Every control change runs synchronously on the main form's WPF dispatcher
                // thread.
                mFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    // mFrm.frm is one host reused by every tab. It is detached from the presenter
                    // showing it now so it can become the new tab's content.
                    System.Windows.DependencyObject d = mFrm.frm.Parent;
                    if (d != null)
                    {
                        d.SetValue(System.Windows.Controls.ContentPresenter.ContentProperty, null);
                    }

                    // The factory's object keeps its Tag across calls; the Tag test below tells a
                    // first setup apart from reuse.
                    ExtendedWebBrowser webBrowser_ieWeb = WebBrowserFactory.CreateExtendedWebBrowser();

                    // A newer IE uses the IE control; otherwise a Chromium browser is used.
                    if (SysCom.GetIeVersion().Major > 8)
                    {
                        // Full setup runs only when the Tag is not yet a bool and the login
                        // preload has not finished; it ends with a Navigate. Otherwise the browser
                        // is reused: only its handlers and scripting object are refreshed, and no
                        // navigation is started here.
                        if (!(webBrowser_ieWeb.Tag is Boolean) && !mFrm.loginFrm.webPageLoaded)
                        {
                            LogHelper.WriteInfoLog("!(webBrowser_ieWeb.Tag is Boolean) && !mFrm.loginFrm.webPageLoaded");
                            // Detaches the login-time session handler so this navigation's
                            // completion does not run login logic.
                            webBrowser_ieWeb.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(mFrm.loginFrm.cid_IE_documentCompleted);
                            webBrowser_ieWeb.IsWebBrowserContextMenuEnabled = false;
                            webBrowser_ieWeb.ScriptErrorsSuppressed = SysCom.getShowWebError();
                            webBrowser_ieWeb.Dock = DockStyle.Fill;
                            // A bool Tag marks the browser as configured, so later calls take the
                            // reuse branch.
                            webBrowser_ieWeb.Tag = true;

                            webBrowser_ieWeb.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(mFrm.webBrowser_ieWeb_DocumentCompleted);
                            webBrowser_ieWeb.BeforeNewWindow += new EventHandler(mFrm.winform_webBrowser_NewWindow);

                            if (SysCom.CheckUrlVailed(strUrlRules, strUrl))
                            {
                                webBrowser_ieWeb.ObjectForScripting = comBasic;
                            }

                            webBrowser_ieWeb.Navigate(strUrl);
                        }
                        else
                        {
                            // Each handler is removed before it is added, so repeated reuse leaves
                            // exactly one subscription of the new-window handler.
                            webBrowser_ieWeb.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(mFrm.loginFrm.menu_IE_DocumentCompleted);
                            webBrowser_ieWeb.BeforeNewWindow -= new EventHandler(mFrm.winform_webBrowser_NewWindow);
                            webBrowser_ieWeb.BeforeNewWindow += new EventHandler(mFrm.winform_webBrowser_NewWindow);

                            LogHelper.WriteTestLog("LoadWebPage-strUrlRules Length:" + strUrlRules.Length.ToString());
                            foreach (string rule in strUrlRules)
                            {
                                LogHelper.WriteTestLog("LoadWebPage-strUrlRules url:" + rule);
                            }
                            LogHelper.WriteTestLog("LoadWebPage strUrl:" + strUrl);

                            // A failed rule check clears the scripting object, so an object bound
                            // for an earlier page does not stay reachable.
                            if (SysCom.CheckUrlVailed(strUrlRules, strUrl))
                            {
                                LogHelper.WriteTestLog("Open menu web page , and set ObjectForScripting");
                                webBrowser_ieWeb.ObjectForScripting = comBasic;
                            }
                            else
                            {
                                LogHelper.WriteExceptionLog("Open menu web page , cannt set ObjectForScripting");
                                webBrowser_ieWeb.ObjectForScripting = null;
                            }

                            // Tag false still counts as a bool, so every later call keeps taking
                            // this branch.
                            webBrowser_ieWeb.Tag = false;
                        }

                        mFrm.webBrowser_ie = webBrowser_ieWeb;
                        mFrm.frm.Child = webBrowser_ieWeb;
                    }
                    else
                    {
                        // Lazily creates the bridge object kept on the login form and shares it
                        // across calls. Throws if _loginFrm was never set by a login-time call.
                        if (_loginFrm.jsObjMenu == null)
                        {
                            _loginFrm.jsObjMenu = new ComBasic();
                        }

                        ChromiumWebBrowser cwbWeb = WebBrowserFactory.CreateChromiumWebBrowser_Login(strUrl, _loginFrm.jsObjMenu);

                        // The internal list holds Chromium browsers by Name; the shared login
                        // browser is added once, under CHROME_OBJ_NAME.
                        ChromiumWebBrowser fn2 = mFrm.m_lstCwbInternal.Find(delegate (ChromiumWebBrowser x) { return x.Name.ToString().Equals(SysCom.CHROME_OBJ_NAME); });

                        if (fn2 == null)
                        {
                            cwbWeb.Name = SysCom.CHROME_OBJ_NAME;
                            mFrm.m_lstCwbInternal.Add(cwbWeb);
                        }

                        ClientToWeb.setProJectNum(mFrm.loginFrm.ProjectNum, null, cwbWeb);

                        // Same first-setup versus reuse test as in the IE branch, here on the
                        // Chromium control's Tag.
                        if (!(cwbWeb.Tag is Boolean) && !mFrm.loginFrm.webPageLoaded)
                        {
                            cwbWeb.FrameLoadEnd -= new EventHandler<FrameLoadEndEventArgs>(mFrm.loginFrm.CwbWeb_FrameLoadEnd);

                            // Registers only for an allowed address and only if nothing is bound
                            // yet, so a reused browser never gets "callCSharpMethod" registered
                            // twice. PrintChromiumState logs the state before and after.
                            if (SysCom.CheckUrlVailed(strUrlRules, strUrl) && !cwbWeb.JavascriptObjectRepository.HasBoundObjects)
                            {
                                PrintChromiumState(cwbWeb);
                                // A global CefSharp setting, not per browser: it lets pages reach
                                // bound objects directly by name without binding them first in
                                // script.
                                CefSharpSettings.LegacyJavascriptBindingEnabled = true;
                                // Synchronous binding (isAsync false), and method names keep their
                                // C# casing because camel-casing is turned off.
                                cwbWeb.JavascriptObjectRepository.Register("callCSharpMethod", comBasic, false, new BindingOptions { CamelCaseJavascriptNames = false });
                                PrintChromiumState(cwbWeb);
                            }

                            cwbWeb.Dock = DockStyle.Fill;
                            cwbWeb.Tag = true;
                            cwbWeb.FrameLoadStart += Cwb_FrameLoadStart;
                            cwbWeb.Dock = DockStyle.Fill;
                            cwbWeb.MenuHandler = new MenuHandler();
                        }
                        else
                        {
                            // Reuse path: the login handler is dropped, and the start handler is
                            // removed before being added so only one copy stays subscribed.
                            cwbWeb.FrameLoadEnd -= new EventHandler<FrameLoadEndEventArgs>(mFrm.loginFrm.CwbWeb_FrameLoadEnd);
                            cwbWeb.FrameLoadStart -= Cwb_FrameLoadStart;
                            cwbWeb.FrameLoadStart += Cwb_FrameLoadStart;

                            if (SysCom.CheckUrlVailed(strUrlRules, strUrl) && !cwbWeb.JavascriptObjectRepository.HasBoundObjects)
                            {
                                PrintChromiumState(cwbWeb);
                                CefSharpSettings.LegacyJavascriptBindingEnabled = true;
                                cwbWeb.JavascriptObjectRepository.Register("callCSharpMethod", comBasic, false, new BindingOptions { CamelCaseJavascriptNames = false });
                                PrintChromiumState(cwbWeb);
                            }

                            cwbWeb.Tag = false;
                        }

                        // Sizes the control in physical pixels from the WPF panel size; see
                        // SetCwbSize.
                        SetCwbSize(cwbWeb, mFrm.HomePan.ActualWidth, mFrm.HomePan.ActualHeight);
                        mFrm.cwb = cwbWeb;
                        mFrm.frm.Child = cwbWeb;
                    }

                    // Each open adds a new tab with the menu name as header and the menu id as
                    // Name, then selects it.
                    System.Windows.Controls.TabItem tabItem = new System.Windows.Controls.TabItem();
                    tabItem.MouseLeftButtonDown += mFrm.tab_MouseLeftButtonDown;
                    tabItem.Header = objParm[1].ToString();
                    tabItem.Name = objParm[0].ToString();
                    tabItem.Content = mFrm.frm;
                    mFrm.TabContainer.MenuShowPan.Items.Add(tabItem);
                    tabItem.Focus();
                    mFrm.TabContainer.MenuShowPan.SelectedItem = tabItem;
                    LogHelper.WriteInfoLog(" mFrm.TabContainer.MenuShowPan.SelectedItem");
                    // Reapplies the current zoom level to the page just shown.
                    mFrm.myZoom_ZoomValueChangeEvent(mFrm.myZoom.ZoomVal);
                    // dicFrm keeps one tab per menu id; reopening replaces the stored tab instead
                    // of adding a duplicate key.
                    if (mFrm.dicFrm.ContainsKey(mFrm.mnuId))
                    {
                        mFrm.dicFrm[mFrm.mnuId] = tabItem;
                    }
                    else
                    {
                        mFrm.dicFrm.Add(mFrm.mnuId, tabItem);
                    }

                    // Clears any state kept for this menu id now that its tab exists.
                    mFrm.dicFrmState.Remove(mFrm.mnuId);
                }));

            }
            catch (Exception ex)
            {
                // Any failure in this method is shown to the user as error WSMB001 with the
                // exception text.
                MsgBox.Show(MsgBoxType.Error, "WSMB001", true, ex.Message, mFrm, true);
            }
        }

        /// <summary>
        /// 访问web页面，内部Chrome
        /// </summary>
        private void LoadWebPageInternalChrome(object[] objParm)
        {
            // Same session-id guard as LoadWebPage: an empty slot 5 opens nothing.
            if (string.IsNullOrEmpty(objParm[5].ToString()))
            {
                return;
            }

            LogHelper.WriteInfoLog("LoadWebPage Start:");

            MainFrm mFrm = (MainFrm)objParm[4];

            if (mFrm.Tag != null)
            {
                LogHelper.WriteInfoLog("[WebFormOperation-LoadWebPageInternalChrome] ClientMainFrm.Tag=" + mFrm.Tag.ToString());
            }

            try
            {
                ComBasic comBasic = (ComBasic)objParm[3];
                sessionId = objParm[5].ToString();

                mFrm.mnuId = objParm[0].ToString();
                mFrm.mnuName = objParm[1].ToString();

                string[] strUrlRules = objParm[2] as string[];

                // The address comes straight from slot 6, not from the cached form address. A
                // non-string value gives null.
                string strUrl = objParm[6] as string;

                mFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    System.Windows.DependencyObject d = mFrm.frm.Parent;
                    if (d != null)
                    {
                        d.SetValue(System.Windows.Controls.ContentPresenter.ContentProperty, null);
                    }

                    if (_loginFrm.jsObjMenu == null)
                    {
                        _loginFrm.jsObjMenu = new ComBasic();
                    }

                    // The menu id names the browser, so each menu gets one Chromium instance that
                    // is reused each time the menu is opened.
                    string menuSub = objParm[0].ToString();

                    ChromiumWebBrowser cwbWeb;

                    // Looks up a browser already created for this menu; a new one is made and
                    // listed only when none is found.
                    ChromiumWebBrowser fn2 = mFrm.m_lstCwbInternal.Find(delegate (ChromiumWebBrowser x) { return x.Name.ToString().Equals(menuSub); });

                    if (fn2 != null)
                    {
                        cwbWeb = fn2;
                    }
                    else
                    {
                        cwbWeb = new ChromiumWebBrowser(strUrl);
                        cwbWeb.Name = menuSub;
                        mFrm.m_lstCwbInternal.Add(cwbWeb);
                    }

                    // New request and download handlers replace the earlier ones on every open,
                    // including for reused browsers.
                    cwbWeb.RequestHandler = new SellaTro.Chrome.ChromeRequestHandler();
                    cwbWeb.DownloadHandler = new SellaTro.Chrome.ChromeDownloadHandler();


                    // Same Tag-based first-setup test as LoadWebPage, but no script object is
                    // registered in this path.
                    if (!(cwbWeb.Tag is Boolean) && !mFrm.loginFrm.webPageLoaded)
                    {
                        cwbWeb.FrameLoadEnd -= new EventHandler<FrameLoadEndEventArgs>(mFrm.loginFrm.CwbWeb_FrameLoadEnd);

                        cwbWeb.Dock = DockStyle.Fill;
                        cwbWeb.Tag = true;
                        cwbWeb.FrameLoadStart += Cwb_FrameLoadStart;
                        cwbWeb.Dock = DockStyle.Fill;
                        cwbWeb.MenuHandler = new MenuHandler();
                    }
                    else
                    {
                        cwbWeb.FrameLoadEnd -= new EventHandler<FrameLoadEndEventArgs>(mFrm.loginFrm.CwbWeb_FrameLoadEnd);
                        cwbWeb.FrameLoadStart -= Cwb_FrameLoadStart;
                        cwbWeb.FrameLoadStart += Cwb_FrameLoadStart;
                        cwbWeb.Tag = false;
                    }

                    SetCwbSize(cwbWeb, mFrm.HomePan.ActualWidth, mFrm.HomePan.ActualHeight);
                    // Load runs for new and reused browsers alike, so reopening a menu reloads its
                    // address.
                    cwbWeb.Load(strUrl);
                    LogHelper.WriteInfoLog("cwbWeb Width:" + cwbWeb.Width + ", Height:" + cwbWeb.Height);
                    mFrm.frm.Child = cwbWeb;

                    System.Windows.Controls.TabItem tabItem = new System.Windows.Controls.TabItem();
                    tabItem.MouseLeftButtonDown += mFrm.tab_MouseLeftButtonDown;
                    tabItem.Header = objParm[1].ToString();
                    tabItem.Name = objParm[0].ToString();
                    tabItem.Content = mFrm.frm;
                    // The Tag marks the tab as an internal Chrome page, for example
                    // "<INTERNAL_CHROME_WEB_PAGE>_ALW10019" for that menu.
                    tabItem.Tag = SysCom.INTERNAL_CHROME_WEB_PAGE + "_" + menuSub;
                    mFrm.TabContainer.MenuShowPan.Items.Add(tabItem);
                    tabItem.Focus();
                    mFrm.TabContainer.MenuShowPan.SelectedItem = tabItem;
                    mFrm.myZoom_ZoomValueChangeEvent(mFrm.myZoom.ZoomVal);
                    if (mFrm.dicFrm.ContainsKey(mFrm.mnuId))
                    {
                        mFrm.dicFrm[mFrm.mnuId] = tabItem;
                    }
                    else
                    {
                        mFrm.dicFrm.Add(mFrm.mnuId, tabItem);
                    }
                    mFrm.dicFrmState.Remove(mFrm.mnuId);
                }));

            }
            catch (Exception ex)
            {

                MsgBox.Show(MsgBoxType.Error, "WSMB001", true, ex.Message, mFrm, true);
            }
        }

        /// <summary>
        /// Subscribed by the menu loaders; it only writes a log line.
        /// </summary>
        private void Cwb_FrameLoadStart(object sender, FrameLoadStartEventArgs e)
        {
            LogHelper.WriteInfoLog("Cwb_FrameLoadStart Start    Chrome主页面打开新窗口事件");

        }

        /// <summary>
        /// 加载主页面页面
        /// </summary>
        private void LoadHomePage(object[] objParm)
        {
            try
            {
                string currTheam, urlHome;

                LogHelper.WriteDEBUGLog("LoadHomePage Start:");
                // Main-form call layout: slot 0 becomes mnuId, slot 1 is the main form, slot 2 the
                // session id.
                MainFrm mFrm = (MainFrm)objParm[1];

                if (mFrm.Tag != null)
                {
                    LogHelper.WriteInfoLog("[WebFormOperation-LoadHomePage] ClientMainFrm.Tag=" + mFrm.Tag.ToString());
                }

                // Set when the login-time home page finished. The browsers that LoginLoadHomePage
                // stored on this instance are then moved onto the main form instead of being
                // rebuilt.
                if (mFrm.loginFrm.homePageLoaded)//加载本地首页结束，web组件初始化才结束，预加载的首页使用
                {
                    mFrm.Dispatcher.Invoke(new System.Action(() =>
                    {
                        // Removes the loading placeholders, if present, before the real browser is
                        // shown.
                        if (mFrm.HomeWebPan.Children.Contains(mFrm.HomeWebLoadPan))
                        {
                            mFrm.HomeWebPan.Children.Remove(mFrm.HomeWebLoadPan);
                        }

                        if (mFrm.bgHomePan.Children.Contains(mFrm.bgHomeLoadPan))
                        {
                            mFrm.bgHomePan.Children.Remove(mFrm.bgHomeLoadPan);
                        }

                        if (!mFrm.isUserIE)//采用Chrome浏览器框架，ChromiumWebBrowser
                        {
                            // Hands over the Chromium browser made at login. This requires the
                            // same WebFormOperation instance that ran LoginLoadHomePage.
                            mFrm.homeCwb = homeCwb;

                            // The logging handler from login is detached once the browser moves to
                            // the main form.
                            mFrm.homeCwb.LoadingStateChanged -= HomeCwb_LoadingStateChanged;
                            // The binding state is checked only when the browser is initialized
                            // and its main frame is valid. Otherwise the code goes straight to the
                            // Load below.
                            if (mFrm.homeCwb.IsBrowserInitialized)
                            {
                                if (mFrm.homeCwb.GetBrowser().MainFrame.IsValid)
                                {
                                    LogHelper.WriteInfoLog("mFrm.homeCwb.GetBrowser().MainFrame.Url:" + mFrm.homeCwb.GetBrowser().MainFrame.Url.ToString());

                                    // Binds the main form's bridge object only if the current
                                    // address passes the rules and nothing is bound yet.
                                    if (SysCom.CheckUrlVailed(mFrm.strUrlRules, mFrm.homeCwb.GetBrowser().MainFrame.Url.ToString())
                                        && !homeCwb.JavascriptObjectRepository.HasBoundObjects)
                                    {
                                        PrintChromiumState(homeCwb);
                                        if (mFrm.Tag != null)
                                        {
                                            LogHelper.WriteInfoLog("[WebFormOperation- LoadHomePage-1] JavascriptObjectRepository mFrm.Tag=" + mFrm.Tag.ToString());
                                        }
                                        if (mFrm.comBasic.ClientMainFrm != null && mFrm.comBasic.ClientMainFrm.Tag != null)
                                        {
                                            LogHelper.WriteInfoLog("[WebFormOperation- LoadHomePage-1] JavascriptObjectRepository mFrm.comBasic.ClientMainFrm.Tag=" + mFrm.comBasic.ClientMainFrm.Tag.ToString());
                                        }
                                        homeCwb.JavascriptObjectRepository.Register("callCSharpMethod", mFrm.comBasic, false, new BindingOptions { CamelCaseJavascriptNames = false });
                                        PrintChromiumState(homeCwb);
                                    }
                                    else if (!SysCom.CheckUrlVailed(mFrm.strUrlRules, mFrm.homeCwb.GetBrowser().MainFrame.Url.ToString()))
                                    {
                                        // The object registered at login is taken back from a page the rules refuse.
                                        homeCwb.JavascriptObjectRepository.UnRegisterAll();
                                    }
                                }
                            }

                            // The login form's home address is loaded in every case, after any
                            // binding change above.
                            homeCwb.Load(mFrm.loginFrm.strHomeWebUrl);
                            mFrm.hostBrowser.Child = homeCwb;
                            // Set in both the Chromium and the IE branch once the home browser is
                            // attached.
                            mFrm.homeIEComplete = true;
                        }
                        else//采用IE浏览器框架 WebBrowser
                        {
                            // IE branch: reuses the login-time IE browser, keeps a single
                            // new-window subscription, and drops the login completion handler.
                            mFrm.homeWebBrowser_ie = homeWebBrowser_ie;
                            mFrm.homeWebBrowser_ie.BeforeNewWindow -= new EventHandler(mFrm.winform_webBrowser_NewWindow);
                            mFrm.homeWebBrowser_ie.BeforeNewWindow += new EventHandler(mFrm.winform_webBrowser_NewWindow);

                            mFrm.homeWebBrowser_ie.DocumentCompleted -= mFrm.loginFrm.home_IE_DocumentCompleted;

                            // The scripting object is set or cleared again for the address the
                            // browser currently shows.
                            if (SysCom.CheckUrlVailed(mFrm.strUrlRules, mFrm.homeWebBrowser_ie.Url.ToString()))
                            {
                                homeWebBrowser_ie.ObjectForScripting = mFrm.comBasic;
                            }
                            else
                            {
                                homeWebBrowser_ie.ObjectForScripting = null;
                            }

                            mFrm.hostBrowser.Child = homeWebBrowser_ie;
                            mFrm.homeIEComplete = true;
                        }


                        // Adding zero seconds leaves the current time unchanged.
                        mFrm.InitCompleteDate = DateTime.Now.AddSeconds(0);
                        mFrm.myZoom_ZoomValueChangeEvent(mFrm.myZoom.ZoomVal);
                        // Resetting the flag means the next call takes the rebuild branch instead
                        // of handing over login browsers again.
                        mFrm.loginFrm.homePageLoaded = false;
                        LogHelper.WriteInfoLog("主页面加载完成---------- homePageLoaded重置为:" + mFrm.loginFrm.homePageLoaded.ToString());
                        // Runs only after the home browser is attached and the zoom is applied.
                        mFrm.AutoJump2Menu();
                    }));
                }
                else
                {
                    LogHelper.WriteInfoLog(" 调用原代码初始化主页面 Start:");

                    // Theme read from the local machine registry. A missing key or value gives
                    // "Default"; ?. covers the missing key.
                    var theam = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("Theam");
                    currTheam = theam == null ? "Default" : theam.ToString();
                    string strUrl = "";

                    // An address already shown by an existing home browser is preferred, IE first
                    // and then Chromium. A new address is built only when both are empty.
                    if (mFrm.homeWebBrowser_ie != null && !string.IsNullOrEmpty(mFrm.homeWebBrowser_ie.Url.ToString()))
                    {
                        strUrl = mFrm.homeWebBrowser_ie.Url.ToString();
                    }
                    else if (mFrm.homeCwb != null && !string.IsNullOrEmpty(mFrm.homeCwb.Address))
                    {
                        strUrl = mFrm.homeCwb.Address;
                    }

                    if (string.IsNullOrEmpty(strUrl))
                    {
                        sessionId = objParm[2].ToString();

                        // User types "A" and "N" get a local admin welcome page instead of the
                        // server home page.
                        if (!string.IsNullOrEmpty(mFrm.userType) && (mFrm.userType.Equals("A") || mFrm.userType.Equals("N")))
                        {
                            urlHome = System.AppDomain.CurrentDomain.BaseDirectory;

                            // BaseDirectory ends with a backslash. For "C:\App\Bin\", LastIndexOf
                            // finds index 10, Substring(0, 6) gives "C:\App", and the result is
                            // "C:\App\SysData\".
                            int index = urlHome.LastIndexOf(@"\");
                            urlHome = urlHome.Substring(0, index - 4) + @"\SysData\";
                            //管理员的localhost目录
                            strUrl = urlHome + "AdminWelcome.html";
                        }
                        else
                        {

                            mFrm.mnuId = objParm[0].ToString();

                            // The server address is built only when the browser for the chosen
                            // engine does not exist yet; otherwise strUrl stays empty and that
                            // browser is refreshed below.
                            if ((mFrm.isUserIE && mFrm.homeWebBrowser_ie == null) || (!mFrm.isUserIE && mFrm.homeCwb == null))
                            {
                                // For example, ".../common!topage.do" gives
                                // ".../pcweb/home.html?token=T&lang=L&page=sypchome&sys=CBS5&currentTheam=Default"
                                // once the sys and theme parameters are appended.
                                strUrl = mFrm.lgObj.WebPageInfo.SvrURL + "?token=" + mFrm.lgObj.WebPageInfo.Token + "&lang=" + mFrm.lgObj.WebPageInfo.Language + "&page=sypchome";
                                strUrl = strUrl.Replace("common!topage.do", "pcweb/home.html");
                                var simpleName = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("SimpleName");
                                // A missing registry value gives "CBS5", and "CBSMINI" is sent as
                                // "CBS6".
                                string sys = simpleName == null ? "CBS5" : simpleName.ToString();
                                if (sys.Equals("CBSMINI"))
                                {
                                    sys = "CBS6";
                                }
                                strUrl = strUrl + "&sys=" + sys + "&currentTheam=" + currTheam;
                            }
                        }
                    }
                    LogHelper.WriteDEBUGLog(strUrl);

                    mFrm.Dispatcher.Invoke(new System.Action(() =>
                    {
                        try
                        {
                            if (mFrm.isUserIE)
                            {
                                // A missing IE home browser is created, wired and navigated; an
                                // existing one is only refreshed.
                                if (mFrm.homeWebBrowser_ie == null)
                                {
                                    mFrm.ShowHomeWebLoadPan();

                                    mFrm.homeWebBrowser_ie = new SellaTro.CBSControl.ExtendedWebBrowser();
                                    mFrm.homeWebBrowser_ie.IsWebBrowserContextMenuEnabled = false;
                                    mFrm.homeWebBrowser_ie.ScriptErrorsSuppressed = SysCom.getShowWebError();
                                    mFrm.homeWebBrowser_ie.Dock = System.Windows.Forms.DockStyle.Fill;
                                    mFrm.homeWebBrowser_ie.DocumentCompleted += mFrm.winform_webBrowser_DocumentCompleted;
                                    mFrm.homeWebBrowser_ie.BeforeNewWindow += new EventHandler(mFrm.winform_webBrowser_NewWindow);
                                    // The bridge object is exposed only for an address the rules
                                    // accept.
                                    if (SysCom.CheckUrlVailed(mFrm.strUrlRules, strUrl))
                                    {
                                        mFrm.homeWebBrowser_ie.ObjectForScripting = mFrm.comBasic;
                                    }
                                    mFrm.hostBrowser.Child = mFrm.homeWebBrowser_ie;
                                    mFrm.homeWebBrowser_ie.Navigate(strUrl);
                                    LogHelper.WriteDEBUGLog("homeWebBrowser_ieNavigate strUrl:" + strUrl);
                                }
                                else
                                {
                                    LogHelper.WriteInfoLog("webBrowser_ie Refresh");
                                    mFrm.homeWebBrowser_ie.Refresh();
                                }

                                LogHelper.WriteDEBUGLog("webBrowser_ie load end");
                            }
                            else
                            {
                                if (mFrm.homeCwb == null)
                                {
                                    mFrm.ShowHomeWebLoadPan();
                                    // Created with strUrl, but the control is then pointed at the
                                    // login form's strHomeWebUrl, here and again after binding.
                                    mFrm.homeCwb = WebBrowserFactory.CreateChromiumWebBrowser_Home(strUrl);
                                    mFrm.homeCwb.Dock = DockStyle.Fill;
                                    mFrm.homeCwb.Load(mFrm.loginFrm.strHomeWebUrl);
                                    mFrm.hostBrowser.Child = mFrm.homeCwb;
                                    mFrm.homeCwb.LoadingStateChanged += new EventHandler<LoadingStateChangedEventArgs>(HomeCwb_LoadingStateChanged);
                                    // Removed before being added so the main form's frame-end
                                    // handler is subscribed only once.
                                    mFrm.homeCwb.FrameLoadEnd -= new EventHandler<FrameLoadEndEventArgs>(mFrm.homeCwb_FrameLoadEnd);
                                    mFrm.homeCwb.FrameLoadEnd += new EventHandler<FrameLoadEndEventArgs>(mFrm.homeCwb_FrameLoadEnd);


                                    // Same guarded registration as the other paths, checked
                                    // against strUrl.
                                    if (SysCom.CheckUrlVailed(mFrm.strUrlRules, strUrl) && !mFrm.homeCwb.JavascriptObjectRepository.HasBoundObjects)
                                    {
                                        PrintChromiumState(mFrm.homeCwb);
                                        if (mFrm.Tag != null)
                                        {
                                            LogHelper.WriteInfoLog("[WebFormOperation- LoadHomePage-2] JavascriptObjectRepository mFrm.Tag=" + mFrm.Tag.ToString());
                                        }
                                        if (mFrm.comBasic.ClientMainFrm != null && mFrm.comBasic.ClientMainFrm.Tag != null)
                                        {
                                            LogHelper.WriteInfoLog("[WebFormOperation- LoadHomePage-2] JavascriptObjectRepository mFrm.comBasic.ClientMainFrm.Tag=" + mFrm.comBasic.ClientMainFrm.Tag.ToString());
                                        }
                                        mFrm.homeCwb.JavascriptObjectRepository.Register("callCSharpMethod", mFrm.comBasic, false, new BindingOptions { CamelCaseJavascriptNames = false });
                                        PrintChromiumState(mFrm.homeCwb);
                                    }

                                    mFrm.homeCwb.Load(mFrm.loginFrm.strHomeWebUrl);
                                    mFrm.hostBrowser.Child = mFrm.homeCwb;
                                }
                                else
                                {
                                    // An existing Chromium home browser is only reloaded.
                                    mFrm.homeCwb.Reload();
                                }

                                LogHelper.WriteDEBUGLog("webBrowser_chrome load end");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures inside the dispatcher delegate are only logged, not shown
                            // to the user.
                            LogHelper.WriteExceptionLog(ex.Message + ex.StackTrace);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
        }


        /// <summary>
        /// Logging handler. It is attached at login and when the main form creates a Chromium home
        /// browser, and detached during the handover.
        /// </summary>
        private void HomeCwb_LoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            LogHelper.WriteInfoLog("HomeCwb_LoadingStateChanged");
        }

        /// <summary>
        /// 登录后加载主页
        /// </summary>
        private void LoginLoadHomePage(object[] objParm)
        {
            LogHelper.WriteInfoLog("LoginLoadHomePage Start:");

            try
            {
                // Login-time layout: slot 1 login form, 2 IE flag, 3 theme, 4 home address, 6
                // bridge object. The form is kept for the init handlers and for later menu loads.
                LoginCBS6 loginFrm = (LoginCBS6)objParm[1];
                _loginFrm = loginFrm;
                string currTheam = objParm[3].ToString();
                bool isUserIE = (bool)objParm[2];

                string strUrl = objParm[4].ToString();

                LogHelper.WriteDEBUGLog("主页面地址为:" + strUrl);

               

                loginFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    LogHelper.WriteDEBUGLog("LoginLoadHomePage - isUserIE=" + isUserIE);

                    if (isUserIE)
                    {
                        // With as, a missing or differently typed slot 6 gives null, and a fresh
                        // ComBasicEx is created below and logged.
                        ComBasicEx comBasic = objParm[6] as ComBasicEx;
                        homeWebBrowser_ie = new SellaTro.CBSControl.ExtendedWebBrowser();
                        homeWebBrowser_ie.IsWebBrowserContextMenuEnabled = false;
                        homeWebBrowser_ie.ScriptErrorsSuppressed = SysCom.getShowWebError();
                        homeWebBrowser_ie.Dock = DockStyle.Fill;
                        if (comBasic == null)
                        {
                            comBasic = new ComBasicEx();
                            LogHelper.WriteExceptionLog("IE内核重新new ComBasicEx");
                            LogHelper.WriteTestLog("IE内核重新new ComBasicEx");
                        }

                        homeWebBrowser_ie.ObjectForScripting = comBasic;
                        // Completion is handled by the login form. LoadHomePage detaches this
                        // handler when it takes over the browser.
                        homeWebBrowser_ie.DocumentCompleted += loginFrm.home_IE_DocumentCompleted;
                        homeWebBrowser_ie.Navigate(strUrl);
                    }
                    else
                    {
                        ComBasic comBasic = objParm[6] as ComBasic;

                        // The browser is only created and wired here; no Load is called, and the
                        // page load is left to the factory and to LoadHomePage.
                        homeCwb = WebBrowserFactory.CreateChromiumWebBrowser_Home(strUrl);
                        homeCwb.Dock = DockStyle.Fill;

                        // Registered at creation, before any page loads, only for a home address
                        // the URL rules allow, and guarded against a second registration.
                        if (SysCom.CheckUrlVailed(FMBaseDllBLL.GetSignSite(), strUrl) && !homeCwb.JavascriptObjectRepository.HasBoundObjects)
                        {
                            PrintChromiumState(homeCwb);
                            if (comBasic.ClientMainFrm != null && comBasic.ClientMainFrm.Tag != null)
                            {
                                LogHelper.WriteInfoLog("[WebFormOperation- LoginLoadHomePage] JavascriptObjectRepository comFun.ClientMainFrm.Tag=" + comBasic.ClientMainFrm.Tag.ToString());
                            }
                            homeCwb.JavascriptObjectRepository.Register("callCSharpMethod", comBasic, false, new BindingOptions { CamelCaseJavascriptNames = false });
                            PrintChromiumState(homeCwb);
                        }
                        homeCwb.LoadingStateChanged += new EventHandler<LoadingStateChangedEventArgs>(HomeCwb_LoadingStateChanged);
                        // Once the native browser exists, the login form's home completion logic
                        // runs via HomeCwb_IsBrowserInitializedChanged.
                        homeCwb.IsBrowserInitializedChanged += new EventHandler(HomeCwb_IsBrowserInitializedChanged);
                        // The login form keeps its own reference alongside the homeCwb field.
                        loginFrm.homeCwb = homeCwb;
                    }
                }));
                LogHelper.WriteInfoLog("LoginLoadHomePage end");
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Fires when initialization state changes. It acts only on the change to initialized,
        /// calling the login form's home completion with the homeCwb field and null arguments.
        /// </summary>
        private void HomeCwb_IsBrowserInitializedChanged(object sender, EventArgs e)
        {
            LogHelper.WriteInfoLog("HomeCwb_IsBrowserInitializedChanged Start");
            // The sender is expected to be a Chromium browser; the cast result is used without a
            // null test.
            var webBrowser = sender as CefSharp.WinForms.ChromiumWebBrowser;
            if (webBrowser.IsBrowserInitialized)
            {
                LogHelper.WriteInfoLog("HomeCwb IsBrowserInitialized = true. 初始化完成！");
                LogHelper.WriteInfoLog("Browser is Initialized !");
                if (_loginFrm != null)
                {
                    LogHelper.WriteInfoLog("Browser is Initialized ! _loginFrm.home_Chrome_DocumentCompleted");
                    _loginFrm.home_Chrome_DocumentCompleted(homeCwb, null);
                }
            }
        }

        private void HomeCwb_LoadingStateChanged1(object sender, LoadingStateChangedEventArgs e)
        {
            LogHelper.WriteInfoLog("HomeCwb_LoadingStateChanged1 Start");
        }

        /// <summary>
        /// 获取会话web页面：在登录过程中获取
        /// </summary>
        private void LoginLoadWebPage(object[] objParm)
        {
            // Slot 0 is the user number. Empty means preloading the function page; otherwise a
            // session is being fetched.
            LoginCBS6 loginFrm = (LoginCBS6)objParm[1];
            bool isUesIE = (bool)objParm[2];
            string strUrl = objParm[3].ToString();
            string userNo = objParm[0].ToString();

            string pageName = objParm[4].ToString();

            if (string.IsNullOrEmpty(userNo))
            {
                LogHelper.WriteInfoLog("LoginLoadWebPage Start: 提前初始化功能页");
            }
            else
            {
                LogHelper.WriteInfoLog("LoginLoadWebPage Start: 获取session开始");
            }

            

            loginFrm.Dispatcher.Invoke(new System.Action(() =>
            {
                if (isUesIE)
                {
                    ExtendedWebBrowser webBrowser_ieWeb;
                    // "webPage" takes the factory's object; any other page name gets a new
                    // browser.
                    if (pageName.Equals("webPage"))
                    {
                        LogHelper.WriteInfoLog("LoginLoadWebPage-----单例模式创建对象---webPage");
                        webBrowser_ieWeb = WebBrowserFactory.CreateExtendedWebBrowser();
                    }
                    else
                    {
                        LogHelper.WriteInfoLog("LoginLoadWebPage-----new首页浏览器对象---homePage");
                        webBrowser_ieWeb = new ExtendedWebBrowser();
                    }
                    webBrowser_ieWeb.IsWebBrowserContextMenuEnabled = false;
                    webBrowser_ieWeb.ScriptErrorsSuppressed = SysCom.getShowWebError();
                    // A string Tag is not a bool, so if LoadWebPage later gets this object from
                    // the factory, its Tag test treats the browser as not yet configured.
                    webBrowser_ieWeb.Tag = userNo;
                    webBrowser_ieWeb.Dock = DockStyle.Fill;

                    // With a user number, only "webPage" gets the session handler (stored as
                    // login_ieWeb, with menu and duplicate handlers removed first). Other page
                    // names get no completion handler.
                    if (!string.IsNullOrEmpty(userNo))
                    {
                        if (pageName.Equals("webPage"))
                        {
                            loginFrm.login_ieWeb = webBrowser_ieWeb;
                            webBrowser_ieWeb.DocumentCompleted -= loginFrm.menu_IE_DocumentCompleted;
                            webBrowser_ieWeb.DocumentCompleted -= loginFrm.cid_IE_documentCompleted;
                            webBrowser_ieWeb.DocumentCompleted += loginFrm.cid_IE_documentCompleted;
                        }
                    }
                    else
                    {
                        // Preload path: the session handler is swapped for the menu completion
                        // handler.
                        webBrowser_ieWeb.DocumentCompleted -= loginFrm.cid_IE_documentCompleted;
                        webBrowser_ieWeb.DocumentCompleted += loginFrm.menu_IE_DocumentCompleted;
                    }

                    webBrowser_ieWeb.Navigate(strUrl);
                }
                else
                {
                    // The bridge object is optional; arrays shorter than six elements pass null to
                    // the factory.
                    ComBasic comBasic = null;
                    if (objParm.Length >= 6)
                    {
                        comBasic = objParm[5] as ComBasic;
                    }

                    ChromiumWebBrowser cwbWeb;
                    // Queried before the factory call below; both branches that use it make the
                    // same Load call.
                    bool isNull = WebBrowserFactory.IsNull_Login();

                    if (pageName.Equals("webPage"))
                    {
                        LogHelper.WriteInfoLog("LoginLoadWebPage-----单利模式创建对象---webPage");
                        cwbWeb = WebBrowserFactory.CreateChromiumWebBrowser_Login(strUrl, comBasic);

                        // The login form keeps the session browser so its frame-end handler can be
                        // detached later in LoadWebPage.
                        loginFrm.login_cwbWeb = cwbWeb;
                    }
                    else
                    {
                        LogHelper.WriteInfoLog("LoginLoadWebPage-----new首页浏览器对象---homePage");
                        cwbWeb = new ChromiumWebBrowser(strUrl);
                    }

                    cwbWeb.Tag = userNo;
                    cwbWeb.Dock = DockStyle.Fill;

                    cwbWeb.MenuHandler = new MenuHandler();


                    // The browser is shown inside the login form's host, whatever page name was
                    // given.
                    loginFrm.wfh.Child = cwbWeb;


                    if (!string.IsNullOrEmpty(userNo))
                    {
                        if (pageName.Equals("webPage"))
                        {
                            LogHelper.WriteInfoLog("LoginLoadWebPage-----添加完成事件---webPage");
                            cwbWeb.FrameLoadStart += CwbWeb_FrameLoadStart;
                            cwbWeb.FrameLoadEnd += new EventHandler<FrameLoadEndEventArgs>(loginFrm.CwbWeb_FrameLoadEnd);
                        }
                        if (isNull)
                        {
                            cwbWeb.Load(strUrl);
                        }
                        else
                        {
                            cwbWeb.Load(strUrl);
                        }
                    }
                    else
                    {
                        // Preload path: menu completion is bound to FrameLoadEnd and also called
                        // once on initialization, so it can run more than once per load. _loginFrm
                        // is set so the init handler can reach the form.
                        cwbWeb.IsBrowserInitializedChanged += new EventHandler(cwbWeb_IsBrowserInitializedChanged);
                        _loginFrm = loginFrm;
                        cwbWeb.FrameLoadEnd += new EventHandler<FrameLoadEndEventArgs>(loginFrm.menu_Chrome_DocumentCompleted);
                        cwbWeb.Load(strUrl);
                    }
                }

                if (string.IsNullOrEmpty(userNo))
                {
                    LogHelper.WriteInfoLog("LoginLoadWebPage end: 提前初始化功能页");
                }
                else
                {
                    LogHelper.WriteInfoLog("LoginLoadWebPage end: 获取session");
                }
            }));
        }

        /// <summary>
        /// Calls the login form's menu completion with the sender once initialization is reached;
        /// other changes are ignored.
        /// </summary>
        private void cwbWeb_IsBrowserInitializedChanged(object sender, EventArgs e)
        {
            LogHelper.WriteInfoLog("cwbWeb_IsBrowserInitializedChanged Start");
            var webBrowser = sender as CefSharp.WinForms.ChromiumWebBrowser;
            if (webBrowser.IsBrowserInitialized)
            {
                LogHelper.WriteInfoLog("cwbWeb IsBrowserInitialized = true. 初始化完成！");
                if (_loginFrm != null)
                {
                    LogHelper.WriteInfoLog("Browser is Initialized ! _loginFrm.menu_Chrome_DocumentCompleted");
                    _loginFrm.menu_Chrome_DocumentCompleted(webBrowser, null);
                }
            }
        }

        /// <summary>
        /// Writes to the console only; subscribed for the login session page.
        /// </summary>
        private void CwbWeb_FrameLoadStart(object sender, FrameLoadStartEventArgs e)
        {
            System.Console.WriteLine("ChromeBrowser_FrameLoadStart");
        }

        /// <summary>
        /// 状态打印
        /// </summary>
        /// <param name="cwb"></param>
        public void PrintChromiumState(ChromiumWebBrowser cwb)
        {
            // Logs a one-line notice and returns for a null or disposed browser. Otherwise it logs
            // each state flag, including whether JS objects are bound; every registration is
            // wrapped in a pair of these calls.
            if (cwb == null || cwb.IsDisposed)
            {
                LogHelper.WriteInfoLog("PrintChromiumState cwb is null or Disposed");
                return;
            }

            LogHelper.WriteInfoLog("----PrintChromiumState----");
            LogHelper.WriteInfoLog("IsBrowserInitialized:" + cwb.IsBrowserInitialized);
            LogHelper.WriteInfoLog("Address:" + cwb.Address);
            LogHelper.WriteInfoLog("IsLoading:" + cwb.IsLoading);
            LogHelper.WriteInfoLog("IsAccessible:" + cwb.IsAccessible);
            LogHelper.WriteInfoLog("IsActivating:" + cwb.IsActivating);
            LogHelper.WriteInfoLog("IsDisposed:" + cwb.IsDisposed);
            LogHelper.WriteInfoLog("IsHandleCreated:" + cwb.IsHandleCreated);
            LogHelper.WriteInfoLog("JavascriptObjectRepository.HasBoundObjects:" + cwb.JavascriptObjectRepository.HasBoundObjects);
            LogHelper.WriteInfoLog("--------------------------");
        }

        #region 

        #region  计算主屏幕与实际屏幕缩放比例方法
        /// <summary>
        /// 返回屏幕尺寸
        /// </summary>
        /// <returns></returns>
        private static Size GetScreenByDevice()
        {
            IntPtr hdc = GetDC(IntPtr.Zero);

            // Physical desktop resolution, not the DPI-scaled size that WPF reports.
            return new Size()
            {
                Width = GetDeviceCaps(hdc, DESKTOPHORZRES),
                Height = GetDeviceCaps(hdc, DESKTOPVERTRES),
            };
        }

        /// <summary>
        /// 实现截屏
        /// </summary>
        /// <returns></returns>
        public static Bitmap CaptureScreenSnapshot()
        {
            // The bitmap is sized from the physical resolution and copied from the screen origin;
            // the caller owns the returned Bitmap.
            var size = GetScreenByDevice();

            var screenShotImg = new Bitmap(size.Width, size.Height);

            using (var graphicss = Graphics.FromImage(screenShotImg))
            {
                graphicss.CopyFromScreen(0, 0, 0, 0, size, CopyPixelOperation.SourceCopy);
            }

            return screenShotImg;
        }


        /// <summary>
        /// 通过CreateGraphics探寻DPI获取缩放比例
        /// </summary>
        public static ScreenScale GetIndicatorRegion()
        {
            // First estimate from the DPI: 120 dpi gives 120 / 96 = 1.25. It is only logged; the
            // returned scale comes from the physical-to-WPF ratio below.
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                double scale = g.DpiX / 96d;
                LogHelper.WriteInfoLog("[方法1]缩放比例:" + scale);
            }

            //实际屏幕对象
            var size = GetScreenByDevice();

            //根据公式求缩放比例
            double scaleX = size.Width / System.Windows.SystemParameters.PrimaryScreenWidth;
            // For example, a 1920x1080 desktop that WPF reports as 1536x864 at 125% gives scaleX =
            // scaleY = 1.25.
            double scaleY = size.Height / System.Windows.SystemParameters.PrimaryScreenHeight;

            LogHelper.WriteInfoLog("真实屏幕宽高:" + size.Width + ", " + size.Height + ";" + " 主屏幕宽高:" + System.Windows.SystemParameters.PrimaryScreenWidth + ", " + System.Windows.SystemParameters.PrimaryScreenHeight + "; 缩放比例:" + scaleX + ", " + scaleY);

            // Each call queries the device again, so a changed display setting is picked up the
            // next time.
            ScreenScale screenScale = new ScreenScale { scaleX = scaleX, scaleY = scaleY };

            return screenScale;
        }
        #endregion 

        /// <summary>
        /// Converts the WPF panel size into pixel dimensions for the WinForms Chromium control,
        /// using the current scale.
        /// </summary>
        private void SetCwbSize(ChromiumWebBrowser cwb, double ActualWidth, double ActualHeight)
        {
            //获取所有屏幕，屏幕分辨率与比例
            ScreenScale screenScale = WebFormOperation.GetIndicatorRegion();

            //cwb 的width与height 均采用实际值（实际大小）
            cwb.Width = (int)(ActualWidth * screenScale.scaleX);
            // 42 WPF units are taken off the height before scaling. For example, ActualHeight 800
            // at scale 1.25 gives (800 - 42) * 1.25 = 947.5, truncated to 947; ActualWidth 1200
            // gives a width of 1500.
            cwb.Height = (int)((ActualHeight - 42) * screenScale.scaleY);

            LogHelper.WriteInfoLog("mFrm.HomePan ActualWidth:" + ActualWidth + ", ActualHeight:" + ActualHeight + "; cwb set Width:" + cwb.Width + ", Height:" + cwb.Height);
        }
        #endregion
    }
}
