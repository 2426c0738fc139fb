/*
 * Hands out three shared browser controls, each kept in a static field and rebuilt only when the
 * field is null or the control has been disposed. Each create method uses double-checked locking
 * with its own lock object, so callers on different threads get the same live control. The two
 * Chromium controls are built with a start URL, given logging event handlers and request and
 * download handlers, and the second can expose a ComBasic object to page script. The IsNull
 * methods let callers learn beforehand whether the next create call will build a new control.
 */
using CefSharp.WinForms;
using SellaTro.Chrome;
using static SellaTro.Chrome.ChromeEvent;
using SellaTro.CBSControl;
using System;

namespace SellaTro.CBSDll
{   
    /// <summary>
    /// 生产WebBrowser的工厂
    /// </summary>
    public class WebBrowserFactory
    {
        /// <summary>
        /// Each lock guards one cached control: _lock the ExtendedWebBrowser, _lock1 the home
        /// control, _lock2 the login control, so building one never waits on another.
        /// </summary>
        private static object _lock = new object();
        private static object _lock1 = new object();
        private static object _lock2 = new object();
        private static ExtendedWebBrowser instance;
        /// <summary>
        /// Returns the cached control, building a new one only when none exists yet or the last one
        /// was disposed.
        /// </summary>
        public static ExtendedWebBrowser CreateExtendedWebBrowser()
        {
            if (instance == null || instance.IsDisposed)
            {
                lock (_lock)
                {
                    // Checked again inside the lock because two threads can both pass the outer
                    // check; without this the second thread would replace the first thread's
                    // control.
                    if (instance == null || instance.IsDisposed)
                    {
                        instance = new ExtendedWebBrowser();
                    }
                }
            }
            return instance;
        }

        #region 首页                
        /// <summary>
        /// Shared home-page control, read by IsNull_Home and replaced only by
        /// CreateChromiumWebBrowser_Home.
        /// </summary>
        private static ChromiumWebBrowser homeCwb;
        /// <summary>
        /// Chrome内核是否为null
        /// </summary>
        /// <returns></returns>
        public static bool IsNull_Home()
        {
            if (homeCwb == null || homeCwb.IsDisposed)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 创建Chrome内核
        /// </summary>
        /// <param name="strUrl"></param>
        /// <returns></returns>
        public static ChromiumWebBrowser CreateChromiumWebBrowser_Home(string strUrl)
        {
            // strUrl is used only when a new control is built; for example, calling this with page
            // A and then page B while the first control is alive returns the control still on page
            // A.
            if (IsNull_Home())
            {
                lock (_lock1)
                {
                    if (homeCwb == null || homeCwb.IsDisposed)
                    {
                        homeCwb = new ChromiumWebBrowser(strUrl);
                        homeCwb.FrameLoadStart += homeCwb_FrameLoadStart;
                        homeCwb.LoadingStateChanged += HomeCwb_LoadingStateChanged;
                        homeCwb.LoadError += HomeCwb_LoadError;
                        // Handlers are attached inside the lock before the control is published,
                        // so no caller receives a control without them.
                        homeCwb.RequestHandler = new ChromeRequestHandler();
                        homeCwb.DownloadHandler = new ChromeDownloadHandler();
                        homeCwb.MenuHandler = new MenuHandler();
                    }
                }
            }
            return homeCwb;
        }

        /// <summary>
        /// Logs the error code, text and failed URL of a load that did not complete.
        /// </summary>
        private static void HomeCwb_LoadError(object sender, CefSharp.LoadErrorEventArgs e)
        {
            LogHelper.WriteInfoLog("WebBrowserFactory - HomeCwb_LoadError, e.ErrorCode:" + e.ErrorCode.ToString() + ", e.ErrorText:" + e.ErrorText + ", e.FailedUrl:" + e.FailedUrl);
        }

        private static void HomeCwb_LoadingStateChanged(object sender, CefSharp.LoadingStateChangedEventArgs e)
        {
            LogHelper.WriteInfoLog("WebBrowserFactory - HomeCwb_LoadingStateChanged");
        }

        private static void homeCwb_FrameLoadStart(object sender, CefSharp.FrameLoadStartEventArgs e)
        {
            LogHelper.WriteInfoLog("WebBrowserFactory - homeCwb_FrameLoadStart");
        }
        #endregion

        #region 登录页
        private static ChromiumWebBrowser loginCwb;
        /// <summary>
        /// Chrome内核是否为null
        /// </summary>
        /// <returns></returns>
        public static bool IsNull_Login()
        {
            if (loginCwb == null || loginCwb.IsDisposed)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 创建Chrome内核
        /// </summary>
        /// <param name="strUrl"></param>
        /// <returns></returns>
        public static ChromiumWebBrowser CreateChromiumWebBrowser_Login(string strUrl, ComBasic jsObjMenu = null)
        {
            if (IsNull_Login())
            {
                lock (_lock2)
                {
                    if (loginCwb == null || loginCwb.IsDisposed)
                    {
                        loginCwb = new ChromiumWebBrowser(strUrl);
                        loginCwb.FrameLoadStart += loginCwb_FrameLoadStart;
                        loginCwb.FrameLoadEnd += loginCwb_FrameLoadEnd;
                        loginCwb.LoadingStateChanged += loginCwb_LoadingStateChanged;
                        loginCwb.LoadError += loginCwb_LoadError;

                        loginCwb.RequestHandler = new ChromeRequestHandler();
                        loginCwb.DownloadHandler = new ChromeDownloadHandler();

                        if (jsObjMenu != null)
                        {
                            // This is a static CefSharp setting, so it applies to the whole
                            // process, not only to this control.
                            CefSharp.CefSharpSettings.LegacyJavascriptBindingEnabled = true;
                            // Skips registration when any object is already bound to this
                            // control's repository.
                            if (!loginCwb.JavascriptObjectRepository.HasBoundObjects)
                            {
                                // Page script reaches jsObjMenu as callCSharpMethod with
                                // synchronous calls; with camel casing off, a member named GetMenu
                                // keeps that name in script instead of becoming getMenu.
                                loginCwb.JavascriptObjectRepository.Register("callCSharpMethod", jsObjMenu, isAsync: false,
                                    options: new CefSharp.BindingOptions() { CamelCaseJavascriptNames = false });
                            }
                        }
                    }
                }
            }
            return loginCwb;
        }

        private static void loginCwb_LoadingStateChanged(object sender, CefSharp.LoadingStateChangedEventArgs e)
        {
            // Logs True when a load begins and False when it finishes.
            LogHelper.WriteInfoLog("loginCwb_LoadingStateChanged-IsLoading: "+ e.IsLoading.ToString());
        }

        private static void loginCwb_LoadError(object sender, CefSharp.LoadErrorEventArgs e)
        {
            LogHelper.WriteInfoLog("loginCwb_LoadError, e.ErrorCode:" + e.ErrorCode.ToString() + ", e.ErrorText:" + e.ErrorText + ", e.FailedUrl:" + e.FailedUrl);
        }

        private static void loginCwb_IsBrowserInitializedChanged(object sender, EventArgs e)
        {
            LogHelper.WriteInfoLog("loginCwb_IsBrowserInitializedChanged");

            // The log line below is written only once the sender reports that its browser is
            // initialized.
            if ((sender as ChromiumWebBrowser).IsBrowserInitialized)
            {
                LogHelper.WriteInfoLog("IsBrowserInitialized=true chrome浏览器初始化完成");
            }
        }

        private static void loginCwb_FrameLoadEnd(object sender, CefSharp.FrameLoadEndEventArgs e)
        {
            LogHelper.WriteInfoLog("loginCwb_FrameLoadEnd");
        }

        private static void loginCwb_FrameLoadStart(object sender, CefSharp.FrameLoadStartEventArgs e)
        {
            LogHelper.WriteInfoLog("loginCwb_FrameLoadStart");
        }
        #endregion
    }
}
