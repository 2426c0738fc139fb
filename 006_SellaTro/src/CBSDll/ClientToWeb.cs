/*
 * Relays calls from the desktop client into JavaScript functions defined by pages hosted in two
 * kinds of embedded browser. Every public method makes the same choice first. When
 * SysCom.GetIeVersion reports a major version above 8, it calls the named function through the
 * document of the IE-based ExtendedWebBrowser. Otherwise it calls it through the main frame of a
 * CefSharp ChromiumWebBrowser, so callers pass both controls and at most one is used per call. On
 * the Chromium side, arguments are turned into quoted JavaScript literals by ToJsString and joined
 * into the script text, while the IE side passes them as objects. The class keeps no state, and
 * every public method catches and logs its own exceptions instead of throwing them to the caller.
 */
using System;
using System.Text;
using System.Windows.Forms;
using CefSharp.WinForms;
using SellaTro.CBSControl;

//cs投Web通信处理类
namespace SellaTro.CBSDll
{
    public class ClientToWeb
    {
        public static void refreshWebHome(ExtendedWebBrowser homeWebBrowser_ie, ChromiumWebBrowser homeCwb)
        {
            // The IE version is read again on every call. A major version of 9 or more selects the
            // IE control and 8 or less selects Chromium. If the control for the chosen branch is
            // null, the call does nothing, even when the other control is present.
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (homeWebBrowser_ie != null)
                    {
                        // InvokeScript runs the page's global function by name with no arguments;
                        // if Document is null this throws and ends in the catch below.
                        homeWebBrowser_ie.Document.InvokeScript("refreshPage");
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (homeCwb != null)
                    {
                        // The task returned by EvaluateScriptAsync is not awaited, so the method
                        // returns at once and neither the script's return value nor its errors are
                        // seen here.
                        homeCwb.GetBrowser().MainFrame.EvaluateScriptAsync("refreshPage()");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one raised by calling a Chromium browser that is not
                // ready yet, is only logged with its stack trace.
                LogHelper.WriteExceptionLog("refreshWebHome:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Calls the page's refreshMessage function. Unlike refreshWebHome, the Chromium branch
        /// checks three things in order before evaluating: the browser is initialized, it is not
        /// disposed, and its main frame is valid.
        /// </summary>
        public static void refreshMessage(ExtendedWebBrowser homeWebBrowser_ie, ChromiumWebBrowser homeCwb)
        {
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (homeWebBrowser_ie != null)
                    {
                        homeWebBrowser_ie.Document.InvokeScript("refreshMessage");
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    // A browser that is not initialized is skipped without a log entry; only the
                    // disposed and invalid-frame cases below write one.
                    if (homeCwb != null && homeCwb.IsBrowserInitialized)
                    {
                        if (!homeCwb.GetBrowser().IsDisposed)
                        {
                            if(homeCwb.GetBrowser().MainFrame.IsValid)
                            {
                                homeCwb.GetBrowser().MainFrame.EvaluateScriptAsync("refreshMessage()");
                            }
                            else
                            {
                                LogHelper.WriteExceptionLog("[homeCwb.refreshMessage] CefBrowser instance is not yet initialized !");
                            }
                            
                        }
                        else
                        {
                            LogHelper.WriteExceptionLog("[homeCwb.refreshMessage] CefBrowser instance is not yet initialized !");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("refreshMessage:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
		
        /// <summary>
        /// Calls the page's addTipCommon function with no arguments, with no readiness checks on
        /// the Chromium side.
        /// </summary>
        public static void SetFirstWebEvent(ExtendedWebBrowser homeWebBrowser_ie, ChromiumWebBrowser homeCwb)
        {
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (homeWebBrowser_ie != null)
                    {
                        homeWebBrowser_ie.Document.InvokeScript("addTipCommon");
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (homeCwb != null)
                    {
                        homeCwb.GetBrowser().MainFrame.EvaluateScriptAsync("addTipCommon()");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("SetFirstWebEvent:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Calls the page's showAllGuid function with no arguments through whichever control the
        /// version check selects.
        /// </summary>
        public static void showAllGuid(ExtendedWebBrowser homeWebBrowser_ie, ChromiumWebBrowser homeCwb)
        {
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (homeWebBrowser_ie != null)
                    {
                        homeWebBrowser_ie.Document.InvokeScript("showAllGuid");
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (homeCwb != null)
                    {
                        homeCwb.GetBrowser().MainFrame.EvaluateScriptAsync("showAllGuid()");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("showAllGuid:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// Calls the page's closeAllGuid function with no arguments through whichever control the
        /// version check selects.
        /// </summary>
        public static void closeAllGuid(ExtendedWebBrowser homeWebBrowser_ie, ChromiumWebBrowser homeCwb)
        {
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (homeWebBrowser_ie != null)
                    {
                        homeWebBrowser_ie.Document.InvokeScript("closeAllGuid");
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (homeCwb != null)
                    {
                        homeCwb.GetBrowser().MainFrame.EvaluateScriptAsync("closeAllGuid()");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("showAllGuid:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
		
        /// <summary>
        /// Passes menuID to the page's fixCommenu function.
        /// </summary>
        public static void fixCommenu(string menuID, ExtendedWebBrowser homeWebBrowser_ie, ChromiumWebBrowser homeCwb)
        {
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (homeWebBrowser_ie != null)
                    {
                        homeWebBrowser_ie.Document.InvokeScript("fixCommenu", new object[] { menuID });
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (homeCwb != null)
                    {
                        // ToJsString quotes and escapes the id, so an id of ab'c is sent as
                        // fixCommenu('ab\'c') and the script receives the same five characters.
                        homeCwb.GetBrowser().MainFrame.EvaluateScriptAsync("fixCommenu(" + ToJsString(menuID) + ")");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("fixCommenu:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
		
        /// <summary>
        /// homeCwb defaults to null, so IE-only callers can leave it out; the Chromium branch then
        /// does nothing.
        /// </summary>
        public static void ClosePage(string menuID, ExtendedWebBrowser homeWebBrowser_ie, ChromiumWebBrowser homeCwb = null)
        {
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (homeWebBrowser_ie != null)
                    {
                        homeWebBrowser_ie.Document.InvokeScript("ClosePage", new object[] { menuID });
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (homeCwb != null)
                    {
                        homeCwb.GetBrowser().MainFrame.EvaluateScriptAsync("ClosePage(" + ToJsString(menuID) + ")");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ClosePage:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// Reads a value back from the page's setexportFlg function, and does so only through the
        /// IE control. With a major version of 8 or less, or a null control, it returns the empty
        /// string.
        /// </summary>
        public static string setexportFlg(ExtendedWebBrowser homeWebBrowser_ie)
        {
            String retString = "";
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (homeWebBrowser_ie != null)
                    {
                        // If the script returns null, ToString throws, and the catch turns that
                        // into an empty string as well.
                        retString = homeWebBrowser_ie.Document.InvokeScript("setexportFlg").ToString();
                    }
                }
                return retString;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("setexportFlg:" + ex.Message + "\r\n" + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Passes projectNum to the page's setProJectNum function, using the same initialized,
        /// not-disposed and valid-frame checks as refreshMessage on the Chromium side.
        /// </summary>
        public static void setProJectNum(string projectNum, ExtendedWebBrowser homeWebBrowser_ie, ChromiumWebBrowser homeCwb)
        {
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (homeWebBrowser_ie != null)
                    {
                        homeWebBrowser_ie.Document.InvokeScript("setProJectNum", new object[] { projectNum });
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (homeCwb != null && homeCwb.IsBrowserInitialized)
                    {
                        if (!homeCwb.GetBrowser().IsDisposed)
                        {
                            if (homeCwb.GetBrowser().MainFrame.IsValid)
                            {
                                homeCwb.GetBrowser().MainFrame.EvaluateScriptAsync("setProJectNum(" + ToJsString(projectNum) + ")");
                            }
                            else
                            {
                                LogHelper.WriteExceptionLog("[homeCwb.setProJectNum] The underlying frame is no longer valid - please check the IsValid property before calling!");
                            }

                        }
                        else
                        {
                            LogHelper.WriteExceptionLog("[homeCwb.setProJectNum] CefBrowser instance is not yet initialized !");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("setProJectNum:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
		
        /// <summary>
        /// Passes tokenUrl and language to the page's LoginIn function through the IE control only.
        /// When the version check selects the Chromium side, the method does nothing.
        /// </summary>
        public static void LoginIn(string tokenUrl, string language, ExtendedWebBrowser homeWebBrowser_ie)
        {
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (homeWebBrowser_ie != null)
                    {
                        homeWebBrowser_ie.Document.InvokeScript("LoginIn", new object[] { tokenUrl, language });
                    }
                }
                //IE的版本小于9.0时
                else
                {

                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ClosePage:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Calls the page's stopAutoReflush function; the page-side name differs from this method's
        /// name, and the log entry uses the page-side name.
        /// </summary>
        public static void StopAutoRefreshWeb(ExtendedWebBrowser homeWebBrowser_ie, ChromiumWebBrowser homeCwb)
        {
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (homeWebBrowser_ie != null)
                    {
                        homeWebBrowser_ie.Document.InvokeScript("stopAutoReflush");
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (homeCwb != null)
                    {
                        homeCwb.GetBrowser().MainFrame.EvaluateScriptAsync("stopAutoReflush()");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("stopAutoReflush:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// Calls the page's startAutoReflush function with no arguments through whichever control
        /// the version check selects.
        /// </summary>
        public static void startAutoReflush(ExtendedWebBrowser homeWebBrowser_ie, ChromiumWebBrowser homeCwb)
        {
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (homeWebBrowser_ie != null)
                    {
                        homeWebBrowser_ie.Document.InvokeScript("startAutoReflush");
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (homeCwb != null)
                    {
                        homeCwb.GetBrowser().MainFrame.EvaluateScriptAsync("startAutoReflush()");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("startAutoReflush:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// Passes menuSub to the page's ShowPage function through the menu browser controls passed
        /// in, rather than the home ones. The start of each call is logged.
        /// </summary>
        public static void ShowPage(ExtendedWebBrowser menuWebBrowser_ie, ChromiumWebBrowser menuCwb, string menuSub)
        {
            LogHelper.WriteInfoLog("ShowPage start");
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (menuWebBrowser_ie != null)
                    {
                        menuWebBrowser_ie.Document.InvokeScript("ShowPage", new object[] { menuSub });
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (menuCwb != null)
                    {
                        menuCwb.GetBrowser().MainFrame.EvaluateScriptAsync("ShowPage(" + ToJsString(menuSub) + ")");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ShowPage:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
		
        /// <summary>
        /// Passes menuSub and menuURL to the page's ShowPageEx function. On the Chromium side the
        /// call is made only once the browser is initialized.
        /// </summary>
        public static void ShowPageEx(ExtendedWebBrowser menuWebBrowser_ie, ChromiumWebBrowser menuCwb, string menuSub, string menuURL)
        {
            LogHelper.WriteInfoLog("ShowPageEx start");
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (menuWebBrowser_ie != null)
                    {
                        menuWebBrowser_ie.Document.InvokeScript("ShowPageEx", new object[] { menuSub, menuURL });
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (menuCwb != null)
                    {
                        LogHelper.WriteInfoLog("ShowPageEx menuCwb not null");
						// The info logs trace each stage, so a log that shows "menuCwb not null"
						// without "Browser is Initialized" means the call was skipped.
						if (menuCwb.IsBrowserInitialized)
						{
						    LogHelper.WriteInfoLog("ShowPageEx Browser is Initialized");
							// For menuSub m1 and menuURL a/b the evaluated text is
							// ShowPageEx('m1','a/b'); and both values reach the page as strings.
							menuCwb.GetBrowser().MainFrame.EvaluateScriptAsync("ShowPageEx(" + ToJsString(menuSub) + "," + ToJsString(menuURL) + ");");
							LogHelper.WriteInfoLog("ShowPageEx EvaluateScriptAsync execute");
						}
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ShowPageEx:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Passes menuSub, pagUrl and mnuUrl to the page's ShowPagePlus function. Like ShowPageEx,
        /// the Chromium side calls only an initialized browser.
        /// </summary>
        public static void ShowPagePlus(ExtendedWebBrowser menuWebBrowser_ie, ChromiumWebBrowser menuCwb, string menuSub, string pagUrl, string mnuUrl)
        {
            // The three values are logged as raw text, before any escaping done for the script.
            LogHelper.WriteInfoLog("ShowPagePlus start,menuSub=" + menuSub + ",pagUrl=" + pagUrl + ", mnuUrl = " + mnuUrl);
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (menuWebBrowser_ie != null)
                    {
                        menuWebBrowser_ie.Document.InvokeScript("ShowPagePlus", new object[] { menuSub, pagUrl, mnuUrl });
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (menuCwb != null)
                    {
                        LogHelper.WriteInfoLog("ShowPagePlus menuCwb not null");
                        if (menuCwb.IsBrowserInitialized)
                        {
                            LogHelper.WriteInfoLog("ShowPagePlus Browser is Initialized");
                            menuCwb.GetBrowser().MainFrame.EvaluateScriptAsync("ShowPagePlus(" + ToJsString(menuSub) + "," + ToJsString(pagUrl) + "," + ToJsString(mnuUrl) + ");");
                            LogHelper.WriteInfoLog("ShowPagePlus EvaluateScriptAsync execute");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ShowPagePlus:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// Passes four values, menuSub, pagUrl, mnuUrl and param, to the page's ShowPagePro
        /// function. The Chromium side calls only an initialized browser.
        /// </summary>
        public static void ShowPagePro(ExtendedWebBrowser menuWebBrowser_ie, ChromiumWebBrowser menuCwb, string menuSub, string pagUrl, string mnuUrl, string param)
        {
            LogHelper.WriteInfoLog("ShowPagePro, menuSub=" + menuSub + ", pagUrl=" + pagUrl + ", mnuUrl=" + mnuUrl + ", param=" + param);
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (menuWebBrowser_ie != null)
                    {
                        menuWebBrowser_ie.Document.InvokeScript("ShowPagePro", new object[] { menuSub, pagUrl, mnuUrl, param });
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (menuCwb != null)
                    {
                        LogHelper.WriteInfoLog("ShowPagePro menuCwb not null");
                        if (menuCwb.IsBrowserInitialized)
                        {
                            LogHelper.WriteInfoLog("ShowPagePro Browser is Initialized");
                            menuCwb.GetBrowser().MainFrame.EvaluateScriptAsync("ShowPagePro(" + ToJsString(menuSub) + "," + ToJsString(pagUrl) + "," + ToJsString(mnuUrl) + "," + ToJsString(param) + ");");
                            LogHelper.WriteInfoLog("ShowPagePro EvaluateScriptAsync execute");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ShowPagePro:" + ex.Message + "\r\n" + ex.StackTrace);
            }
		}
		/// <summary>
		/// Passes menuSub and the two unread-message counts to the page's ShowPageMsg function. On
		/// the Chromium side the counts arrive as quoted strings such as '3', not as numbers.
		/// </summary>
		public static void ShowPageMsg(ExtendedWebBrowser menuWebBrowser_ie, ChromiumWebBrowser menuCwb, string menuSub, string c7UnreadMsgNum, string c9UnreadMsgNum)
        {
            // In this log line the two counts appear under the labels pagUrl and mnuUrl.
            LogHelper.WriteInfoLog("ShowPageMsg start,menuSub=" + menuSub + ",pagUrl=" + c7UnreadMsgNum + ", mnuUrl = " + c9UnreadMsgNum);
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (menuWebBrowser_ie != null)
                    {
                        menuWebBrowser_ie.Document.InvokeScript("ShowPageMsg", new object[] { menuSub, c7UnreadMsgNum, c9UnreadMsgNum });
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (menuCwb != null)
                    {
                        LogHelper.WriteInfoLog("ShowPageMsg menuCwb not null");
                        if (menuCwb.IsBrowserInitialized)
                        {
                            LogHelper.WriteInfoLog("ShowPageMsg Browser is Initialized");
                            menuCwb.GetBrowser().MainFrame.EvaluateScriptAsync("ShowPageMsg(" + ToJsString(menuSub) + "," + ToJsString(c7UnreadMsgNum) + "," + ToJsString(c9UnreadMsgNum) + ");");
                            LogHelper.WriteInfoLog("ShowPageMsg EvaluateScriptAsync execute");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ShowPageMsg:" + ex.Message + "\r\n" + ex.StackTrace);
            }
		}
		/// <summary>
		/// Same as ShowPageMsg with a fourth value, param, passed last to the page's ShowPageMsg2
		/// function.
		/// </summary>
		public static void ShowPageMsg2(ExtendedWebBrowser menuWebBrowser_ie, ChromiumWebBrowser menuCwb, string menuSub, string c7UnreadMsgNum, string c9UnreadMsgNum, string param)
		{
			LogHelper.WriteInfoLog("ShowPageMsg2 start,menuSub=" + menuSub + ",pagUrl=" + c7UnreadMsgNum + ", mnuUrl = " + c9UnreadMsgNum + ", param=" + param);
			try
			{
				//IE的版本为9.0以上时
				if (SysCom.GetIeVersion().Major > 8)
				{
					if (menuWebBrowser_ie != null)
					{
						menuWebBrowser_ie.Document.InvokeScript("ShowPageMsg2", new object[] { menuSub, c7UnreadMsgNum, c9UnreadMsgNum, param });
					}
				}
				//IE的版本小于9.0时
				else
				{
					if (menuCwb != null)
					{
						LogHelper.WriteInfoLog("ShowPageMsg2 menuCwb not null");
						if (menuCwb.IsBrowserInitialized)
						{
							LogHelper.WriteInfoLog("ShowPageMsg2 Browser is Initialized");
							menuCwb.GetBrowser().MainFrame.EvaluateScriptAsync("ShowPageMsg2(" + ToJsString(menuSub) + "," + ToJsString(c7UnreadMsgNum) + "," + ToJsString(c9UnreadMsgNum) + "," + ToJsString(param) + ");");
							LogHelper.WriteInfoLog("ShowPageMsg2 EvaluateScriptAsync execute");
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogHelper.WriteExceptionLog("ShowPageMsg2:" + ex.Message + "\r\n" + ex.StackTrace);
			}
		}
		/// <summary>
		/// Passes jsonStr to the page's ShowPageCommon function as text, not as an object literal.
		/// </summary>
		public static void ShowPageCommon(ExtendedWebBrowser menuWebBrowser_ie, ChromiumWebBrowser menuCwb, string jsonStr)
        {
            LogHelper.WriteInfoLog("ShowPageCommon start,jsonStr=" + jsonStr);
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (menuWebBrowser_ie != null)
                    {
                        menuWebBrowser_ie.Document.InvokeScript("ShowPageCommon", new object[] { jsonStr });
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (menuCwb != null)
                    {
                        LogHelper.WriteInfoLog("ShowPageCommon menuCwb not null");
                        if (menuCwb.IsBrowserInitialized)
                        {
                            LogHelper.WriteInfoLog("ShowPageCommon Browser is Initialized");
                            // For jsonStr {"a":1} the script is ShowPageCommon('{\"a\":1}'); and
                            // the page receives the string {"a":1}, which it must parse itself.
                            menuCwb.GetBrowser().MainFrame.EvaluateScriptAsync("ShowPageCommon(" + ToJsString(jsonStr) + ");");
                            LogHelper.WriteInfoLog("ShowPageCommon EvaluateScriptAsync execute");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ShowPageCommon:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// Calls the page's narrow function with state as its only argument; the page-side name
        /// differs from this method's name.
        /// </summary>
        public static void WebNarrow(ExtendedWebBrowser menuWebBrowser_ie, ChromiumWebBrowser menuCwb,string state)
        {
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (menuWebBrowser_ie != null)
                    {
                        menuWebBrowser_ie.Document.InvokeScript("narrow", new object[] { state });
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (menuCwb != null)
                    {
                        menuCwb.GetBrowser().MainFrame.EvaluateScriptAsync("narrow(" + ToJsString(state) + ")");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("WebNarrow:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Calls the page's clickCommenu function, whose name starts with a lowercase c, with
        /// menuSub as its only argument.
        /// </summary>
        public static void ClickCommenu(ExtendedWebBrowser menuWebBrowser_ie, ChromiumWebBrowser menuCwb,string menuSub)
        {
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (menuWebBrowser_ie != null)
                    {
                        menuWebBrowser_ie.Document.InvokeScript("clickCommenu", new object[] {menuSub });
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (menuCwb != null)
                    {
                       menuCwb.GetBrowser().MainFrame.EvaluateScriptAsync("clickCommenu(" + ToJsString(menuSub) + ")");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ClickCommenu:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Asks the home page whether advertising is shown. It returns "1" for true, "0" for false
        /// or for any exception, and "-1" when no answer was obtained.
        /// </summary>
        public static string advertisingIsShow(ExtendedWebBrowser homeWebBrowser_ie, ChromiumWebBrowser homeCwb)
        {
            try
            {
                // "-1" remains when the chosen control is null or not ready, or when the script
                // gives no result within the wait.
                string retShow = "-1";
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (homeWebBrowser_ie != null)
                    {
                        object retObj = homeWebBrowser_ie.Document.InvokeScript("advertisingIsShow");
                        // The result is read through its text form. The text of a boolean true
                        // parses to true, and any text that is not true or false makes bool.Parse
                        // throw, which the catch turns into "0".
                        retShow = (retObj == null) ? "-1" : (bool.Parse(retObj.ToString()) ? "1" : "0");
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (homeCwb != null)
                    {
                        if (homeCwb.IsBrowserInitialized)
                        {
                            // A disposed browser leaves "-1" without writing a log entry.
                            if (!homeCwb.GetBrowser().IsDisposed)
                            {
                                if (homeCwb.GetBrowser().MainFrame.IsValid)
                                {
                                    // This is the only Chromium call in the class whose result is
                                    // read back.
                                    System.Threading.Tasks.Task<CefSharp.JavascriptResponse> res = homeCwb.GetBrowser().MainFrame.EvaluateScriptAsync("advertisingIsShow()");
                                    LogHelper.WriteInfoLog("advertisingIsShow EvaluateScriptAsync end");
                                    // Blocks the calling thread for up to 300 ms. If the script
                                    // has not finished by then, retWait is false and "-1" is
                                    // returned while the script may still be running.
                                    bool retWait = res.Wait(300);                                 
                                    LogHelper.WriteInfoLog("advertisingIsShow res.Wait() end retWait:" + retWait.ToString());
                                    // res.Result.Result holds the value the JavaScript returned;
                                    // it is null when the script returns nothing.
                                    if (retWait && (res != null) && (res.Result != null) && (res.Result.Result != null))
                                    {
                                        object retObj = res.Result.Result;
                                        retShow = bool.Parse(retObj.ToString()) ? "1" : "0";
                                        LogHelper.WriteInfoLog("advertisingIsShow res.Result:" + retObj.ToString());
                                    }
                                }
                                else
                                {
                                    LogHelper.WriteExceptionLog("[homeCwb.advertisingIsShow] CefBrowser instance is not yet initialized !");
                                }
                            }
                        }
                        else
                        {
                            LogHelper.WriteExceptionLog("[homeCwb.advertisingIsShow] CefBrowser instance is not yet initialized !");
                        }
                    }
                }
                return retShow;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("[WarnLog] advertisingIsShow:" + ex.Message + "\r\n" + ex.StackTrace);
                // Returning "0" here means a parse failure cannot be told apart from a false
                // answer.
                return "0";
            }
        }

        /// <summary>
        /// Calls any page function by name with optional arguments, through the same IE or Chromium
        /// choice as the other methods.
        /// </summary>
        public static void CallWebFunc(ExtendedWebBrowser webBrowser_ie,ChromiumWebBrowser cwb,string webFuncName,object[] args = null)
        {
            LogHelper.WriteInfoLog("CallWebFunc->" + webFuncName);
            try
            {
                //IE的版本为9.0以上时
                if (SysCom.GetIeVersion().Major > 8)
                {
                    if (webBrowser_ie != null)
                    {
                        if (args !=null)
                        {
                            // The IE side hands the argument objects over as they are, so numbers
                            // and booleans keep their types.
                            webBrowser_ie.Document.InvokeScript(webFuncName, args);
                        }
                        else
                        {
                            webBrowser_ie.Document.InvokeScript(webFuncName);
                        }
                    }
                }
                //IE的版本小于9.0时
                else
                {
                    if (cwb != null)
                    {
                        // webFuncName is placed into the script text unchanged and only the
                        // arguments are escaped, so it must be a name the page defines.
                        string func=webFuncName;
                        if (args !=null)
                        {
                            func += "(";
                            for (int i=0;i<args.Length;i++)
                            {
                                if (i!=0)
                                {
                                    func +=",";
                                }
                                // Each argument becomes a quoted string: args {3, true} build
                                // f('3','True'), so the page receives text, not a number or
                                // boolean.
                                func += ToJsString(args[i]);
                            }
                            func += ")";
                        }
                        else
                        {
                            // A null args array and an empty one both produce name().
                            func += "()";
                        }
                        cwb.GetBrowser().MainFrame.EvaluateScriptAsync(func);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("CallWebFunc:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Turns any value into a single-quoted JavaScript string literal, so text can be joined
        /// into script code without ending the literal early.
        /// </summary>
        private static string ToJsString(object value)
        {
            // A null value becomes the empty literal ''.
            string text = value?.ToString() ?? string.Empty;
            StringBuilder sb = new StringBuilder(text.Length + 2);
            sb.Append('\'');
            foreach (char c in text)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    default:
                        if (c < 0x20 || c == '\u2028' || c == '\u2029')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            // For the input a'b\c the result is 'a\'b\\c'.
            sb.Append('\'');
            return sb.ToString();
        }
    }
}
