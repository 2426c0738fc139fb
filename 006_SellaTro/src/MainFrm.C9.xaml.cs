/*
 * Handles the parts of the main window that deal with theming, browser tools, opening system
 * pages, token renewal and the upgrade guide. Slow lookups and remote calls are posted to
 * WorkThread through InvokeWrok delegates. Any change to WPF controls is sent back to the UI
 * thread through Dispatcher. The renewal timer has to be started through InitRenewalC9TknTimer
 * before any renewal ticks happen.
 */
#define DEBUG
using CefSharp;
using CefSharp.WinForms;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using SellaTro.CBSControl;
using SellaTro.CBSDll;
using SellaTro.Entity;
using System.Windows.Controls.Primitives;
using System.Diagnostics;

namespace SellaTro
{
    /// <summary>
    /// MainFrm.xaml 的交互逻辑
    /// </summary>
    public partial class MainFrm : BaseWindow
    {
        private static readonly int CLOSE_LOAD_INTERVAL = 20;

        /// <summary>
        /// 首页换肤新增
        /// </summary>
        private void CustomHomeBackground()
        {
            // The parameter lookup runs on the worker thread, so the window stays responsive while
            // the list is fetched.
            WorkThread.SendWorkMessage(new InvokeWrok((para) =>
            {
                try
                {
                    List<PanElsPam> lstUserName = GetPamInfList("DARKCOLO", "DARKCOLO");
                    // The theme applies only when a user is logged in and their USRNBR matches the
                    // PamPamNam of at least one DARKCOLO entry. If nothing matches, the default
                    // colours stay.
                    if (lgObj != null && lstUserName.Count > 0 && lstUserName.FindAll(x => x.PamPamNam.Equals(lgObj.LoginUser.USRNBR)).Count > 0)
                    {
                        // This global flag is set before the colours are applied, so other code
                        // can read it even if a later colour step fails.
                        SysCom.m_bCustomHomeBackground = true;
                        // Invoke is synchronous, so the worker waits until every brush has been
                        // set on the UI thread.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // Each colour comes from a string field parsed by ColorConverter. A
                            // malformed string throws, and the outer catch stops the remaining
                            // assignments, leaving the controls already changed as they are.
                            TopMinPan.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(m_strTitleBackground));
                            DplBottom.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(m_strStatusBarBackground));
                            dpMenu.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(m_strMenuBottomBackground));
                            SetMenuContainerBgr(LeftPan);
                            SetMenuContainerBgr(LeftPanCopy);
                            lb_versionNum.Foreground= new SolidColorBrush((Color)ColorConverter.ConvertFromString(m_strText));
                            FepStatus.lb_connSta.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(m_strText));
                            ConState.lb_connSta.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(m_strText));
                            realPay.txtRealPay.Foreground= new SolidColorBrush((Color)ColorConverter.ConvertFromString(m_strText));
                            // Removing the status bar border lets the themed status bar background
                            // meet the window edge with no line.
                            brdStatusBar.BorderThickness = new Thickness(0);
                        }));
                    }
                }
                catch (Exception ex)
                { }
            }), null);
        }

        /// <summary>
        /// Both menu containers use this, so the main panel and its copy stay visually identical.
        /// The corner panel takes its own colour, and the other four parts share the menu
        /// background.
        /// </summary>
        private void SetMenuContainerBgr(MenuContainer menuControl)
        {
            menuControl.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(m_strMenuBackground));
            menuControl.FirstLeftPan.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(m_strMenuCornerBackground));
            menuControl.bd_head_leftMenu.Background= new SolidColorBrush((Color)ColorConverter.ConvertFromString(m_strMenuBackground)); ;
            menuControl.LeftBorder.Background= new SolidColorBrush((Color)ColorConverter.ConvertFromString(m_strMenuBackground));
            menuControl.Img1.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(m_strMenuBackground));
        }

        private void MaimFrm_KeyDown(object sender, KeyEventArgs e)
        {
            LogHelper.WriteInfoLog("MaimFrm_KeyDown - Key:" + e.Key);
            // F10, F11 and F12 open the developer tools of the internal, menu-page and home-page
            // browsers. Each key does nothing when its browser is missing or the server URL
            // contains the listed domain.
            switch (e.Key)
            {
                case Key.F10:
                    // The internal browser is picked out of the list by its control name. If no
                    // entry carries SysCom.CHROME_OBJ_NAME, Find returns null and the key is
                    // ignored.
                    ChromiumWebBrowser cwbInternal = m_lstCwbInternal.Find(x => x.Name.ToString().Equals(SysCom.CHROME_OBJ_NAME));
                    if (cwbInternal != null && !SysCom.strServerUrl.Contains(".corpbank.example"))
                    {
                        cwbInternal.ShowDevTools();
                    }
                    break;
                case Key.F11:
                    if (cwb != null && !SysCom.strServerUrl.Contains(".corpbank.example"))
                    {
                        cwb.ShowDevTools();
                    }
                    break;
                case Key.F12:
                    if (homeCwb != null && !SysCom.strServerUrl.Contains(".corpbank.example"))
                    {
                        homeCwb.ShowDevTools();
                    }
                    break;
            }
        }

        /// <summary>
        /// 打开CBS9系统功能
        /// </summary>
        /// <param name="menuId">菜单ID</param>
        /// <param name="sysMenu">系统菜单信息</param>
        public void OpenCbs9Page(string menuId, SystemMenu sysMenu = null)
        {
            try
            {
                // The try/catch around this call only covers posting the work item. Exceptions
                // thrown inside the lambda on the worker thread are not caught here.
                WorkThread.SendWorkMessage(new InvokeWrok((para) =>
                {
                    string url = FMBaseDllBLL.GetMenuUrl(menuId);
                    // An empty or null URL for the menu id opens nothing and logs nothing.
                    if (!string.IsNullOrEmpty(url))
                    {
                        // The page is embedded only when the IE engine is off, the
                        // third-party-in-Chrome option is on, and a SystemMenu was passed.
                        // Otherwise the URL goes to the local browser.
                        if (!isUserIE && m_bOpenThirdPartyWebInChrome && sysMenu != null)
                        {
                            LogHelper.WriteInfoLog("CBS9菜单 url:" + url);
                            // BeginInvoke queues the page opening on the UI thread without
                            // blocking the worker.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                OpenThirdPartyWebPage("Top", sysMenu, url);
                            }));
                        }
                        else
                        {
                            CommFunc.OpenLinkInLocalBrowser(url, "1");
                        }
                    }
                }), null);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("OpenCbs9Page" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 初始化C9续约使用的计时器
        /// </summary>
        private void InitRenewalC9TknTimer()
        {
            // The timer and its Tick handler are created once. Later calls just restart the
            // existing timer, so the handler is never attached twice.
            if (renewalC9TknTimer == null)
            {
                renewalC9TknTimer = new DispatcherTimer();
                // m_iRenewalC9Tkn is read as minutes. For example, a value of 10 gives a tick
                // every 10 minutes. It is read only when the timer is first created.
                renewalC9TknTimer.Interval = new TimeSpan(0, m_iRenewalC9Tkn, 0);
                renewalC9TknTimer.Tick += new EventHandler(renewalC9TknTimer_Tick);
            }
            renewalC9TknTimer.Start();
        }

        /// <summary>
        /// C9 Token续约计时器
        /// </summary>
        private void renewalC9TknTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // DispatcherTimer ticks on the UI thread, so the renewal call is moved to the
                // worker thread to avoid freezing the window.
                WorkThread.SendWorkMessage(new InvokeWrok((para) =>
                {
                    int state = FMBaseDllBLL.RenewalC9Token();
                    // A return value of 0 counts as a failed renewal and is only logged. The timer
                    // keeps running and tries again on the next tick.
                    if (state == 0)
                    {
                        LogHelper.WriteTestLog("RenewalC9Token续约失败");
                    }
                }), null);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("renewalC9TknTimer_Tick " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 监听升级菜单事件：点击菜单右侧的操作指引的按钮
        /// </summary>
#pragma warning disable IDE0060 // 删除未使用的参数
        private void menuItemGuide_LeftMouseDown(object sender, MouseButtonEventArgs e, string menuSub, string menuDsp)
#pragma warning restore IDE0060 // 删除未使用的参数
        {
            LogHelper.WriteInfoLog("点击一级菜单右侧的操作指引（问号）按钮-委托事件2, menuSub=" + menuSub + ", menuDsp=" + menuDsp);
            try
            {
                // The guide is skipped when the reported IE version's major number is above 8.
                if (SysCom.GetIeVersion().Major > 8)
                {
                    LogHelper.WriteExceptionLog("当前使用IE内核，不支持此功能，请切换使用chrome内核");
                    return;
                }
                // The guide opens in the browser of whichever page is visible, home or menu. The
                // IE and Chrome controls are both passed, and CallWebFunc receives the menu values
                // as arguments.
                if (ShowHome && homeCwb != null)
                {
                    LogHelper.WriteInfoLog("在首页打开升级指引");
                    ClientToWeb.CallWebFunc(homeWebBrowser_ie, homeCwb, "ShowUpgareGuide", new string[] { menuSub, menuDsp });
                }
                else if (!ShowHome && cwb != null)
                {
                    LogHelper.WriteInfoLog("在菜单页打开升级指引");
                    ClientToWeb.CallWebFunc(webBrowser_ie, cwb, "ShowUpgareGuide", new string[] { menuSub, menuDsp });
                }
                else
                {
                    // When the visible page has no browser, the method returns before the tracking
                    // record is sent.
                    LogHelper.WriteExceptionLog("打开升级指引异常");
                    return;
                }

                // A tracking record is sent only after the guide call was made. Start and end use
                // the same moment because it records a click, not a duration.
                BuriedPointBLL.BuriedPoint(new BuriedInfo
                {
                    OBJCOD = "open-upgare-guide",//菜单id
                    EVTCOD = "click",   //点击事件
                    OBJTYP = "EVT",     //事件类型为点击事件
                    STATIM = DateTime.Now,    //STATIM和ENDTIM为打开而非关闭，所以前后一致
                    ENDTIM = DateTime.Now,
                    USRNBR = lgObj.LoginUser.USRNBR.ToString(),  //用户柜员号
                    PRJCOD = loginFrm.ProjectNum.ToString(),     //用户机构号
                    OTHINF = ""      //补充信息，未知
                });
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ShowUpgareGuide exception: " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
    }
}
