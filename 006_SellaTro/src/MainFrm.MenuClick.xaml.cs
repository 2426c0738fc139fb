/*
 * Handles the main window's menu clicks and the home browser's load-end callbacks. A click on a
 * lower or frequently used menu item is throttled per trimmed menu id through dicFrmState and
 * dicFrmTime. It then either re-selects a tab already held in dicFrm or dispatches on MnuWebFlg:
 * "Y" items are queued in webWaitList and loaded through WebLoadThreadStart, letter flags A to E
 * and O are posted to a worker that runs OpenWebClick, and other items open local forms through
 * OperationFactory. closeLoadTimer_Tick drops a queued entry that has waited past
 * closeLoadInterval and starts the next one, while the load-end handlers set InitCompleteDate,
 * which blocks clicks until the home page has been shown.
 */
using CefSharp;
using CefSharp.WinForms;
using ComPassword;
using SellaTro.CBSControl;
using SellaTro.CBSDll;
using SellaTro.Entity;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using SHDocVw;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;

namespace SellaTro
{
    using CBSControl.CBS6Control;
    using CBSDll;
    using Entity;

    /// <summary>
    /// MainFrm.xaml 的交互逻辑
    /// </summary>
    public partial class MainFrm : BaseWindow
    {
        /// <summary>
        /// close加载webWaitList的菜单
        /// </summary>
        private void closeLoadTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Acts only once closeLoadInterval seconds have passed since menuClickTime; with
                // an interval of 30 and a click at 10:00:00, every tick from 10:00:30 onward takes
                // this branch until menuClickTime moves.
                if (DateTime.Now > menuClickTime.AddSeconds(closeLoadInterval))
                {
                    if (webWaitList.Count < 1)
                    {//如果等待加载的webMenu列表为空_直接返回，不进行后续操作
                        LogHelper.WriteTestLog("webWaitList.Count < 1");
                        return;
                    }
                    //关闭加载页面，还未打开的加载菜单
                    LogHelper.WriteInfoLog("closeLoadTimer_Tick 移出超时的菜单 webWaitList.Count=" + webWaitList.Count.ToString() + ", curentWebId=" + curentWebId);
                    // Drops the entry keyed by curentWebId, treated as the menu that is currently
                    // loading, so the queue can move past it.
                    webWaitList.Remove(curentWebId);
                    LogHelper.WriteTestLog("outtime Remove curentWebId:" + curentWebId);
                    LogHelper.WriteInfoLog("outtime Remove curentWebId:" + curentWebId);

                    LogHelper.WriteInfoLog("loadingAnimationIsOpen=" + loadingAnimationIsOpen.ToString() + ", loginFrm.webPageLoaded=" + loginFrm.webPageLoaded.ToString());
                    //超时时打开下一个菜单
                    if (loadingAnimationIsOpen && loginFrm.webPageLoaded && webWaitList.Count < 1)
                    {
                        LogHelper.WriteInfoLog("closeLoadTimer_Tick 关闭动画");
                        SetLoadingAnimationWin(false);//关闭加载动画
                    }
                    else
                    {
                        // When the queue is now empty, the key lookup gives the default value and
                        // the value lookup gives null, so only the warning below is logged and
                        // nothing is opened.
                        curentWebId = webWaitList.Keys.FirstOrDefault();

                        LogHelper.WriteTestLog("outtime ClientShowPage next " + curentWebId);
                        LogHelper.WriteInfoLog("outtime ClientShowPage next " + curentWebId);

                        // A plain "web" operation is the default, but an operation held by
                        // loginFrm.exWebPageOperation takes its place so the next page opens
                        // through the same object the login window uses.
                        Operation oper = OperationFactory.CreateOperate("web");
                        if (loginFrm.exWebPageOperation != null)
                        {
                            LogHelper.WriteInfoLog("closeLoadTimer_Tick loginFrm.exWebPageOperation is not null");
                            oper = loginFrm.exWebPageOperation;
                        }
                        LogHelper.WriteInfoLog("closeLoadTimer_Tick oper.CreatContent webWaitList.Values.FirstOrDefault()=" + webWaitList.Values.FirstOrDefault()?.ToString());
                        // The type pattern matches only an object array, the six-element parameter
                        // set built by the click handlers, and passes it unchanged to
                        // CreatContent.
                        if (webWaitList.Values.FirstOrDefault() is object[] paras)
                        {
                            oper.CreatContent(paras);
                        }
                        else
                        {
                            LogHelper.WriteInfoLog("[WarnLog] param is null");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("closeLoadTimer_Tick:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// The paras argument is not read; each call builds a new two-second DispatcherTimer whose
        /// tick shows the notices.
        /// </summary>
        private void getSysNotice(object[] paras)
        {
            try
            {
                DispatcherTimer syncSysNoticeTime = new DispatcherTimer();
                syncSysNoticeTime.Interval = new TimeSpan(0, 0, 2);
                syncSysNoticeTime.Tick += new EventHandler(sysNoticeTime_Tick);
                syncSysNoticeTime.Start();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Reads lgObj.SysNoticeList at tick time rather than at scheduling time, so notices set
        /// during the two-second delay are included.
        /// </summary>
        private void sysNoticeTime_Tick(object sender, EventArgs e)
        {
            // The sender is the timer created in getSysNotice; stopping it here makes each such
            // timer fire once.
            var dispatcherTimer = sender as DispatcherTimer;
            // 停掉定时器，确保该定时器只执行一次
            dispatcherTimer.Stop();
            var listNotice = lgObj.SysNoticeList;
            // Opens one NoticeWindow per notice on the window's dispatcher; an empty list shows
            // nothing.
            Dispatcher.Invoke(new Action(() =>
            {
                foreach (SysNotice notice in listNotice)
                {
                    new NoticeWindow(notice).Show();
                }
            }));
        }

        public void Home_BrowserDocumentCompleted(object sender, EventArgs e)
        {
            try
            {
                // Loads of about:blank are ignored so that only a real page shows the home panel.
                if ((sender as ChromiumWebBrowser).Address != "about:blank")
                {
                    // Blocks the calling thread for one second before the home panel is queued
                    // onto the UI thread.
                    Thread.Sleep(1000);
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ShowHomeWebPan();//FMOutSide.dll方案中主页打开菜单的时候菜单加载动画会消失 注释：页面完全加载后再执行该方法展示主页
                        // Setting InitCompleteDate one second ahead makes the click handlers
                        // refuse menu clicks for that second after the home panel appears.
                        InitCompleteDate = DateTime.Now.AddSeconds(1);
                    }));
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 主页面浏览器Document加载完成事件
        /// </summary>
        public void homeCwb_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            // Does the same work as Home_BrowserDocumentCompleted, but for the frame-load-end
            // event with its own argument type.
            LogHelper.WriteInfoLog("MainFrm - homeCwb_FrameLoadEnd  主页面浏览器Document加载完成事件");
            try
            {
                if ((sender as ChromiumWebBrowser).Address != "about:blank")
                {
                    Thread.Sleep(1000);
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ShowHomeWebPan();//FMOutSide.dll方案中主页打开菜单的时候菜单加载动画会消失 注释：页面完全加载后再执行该方法展示主页
                        InitCompleteDate = DateTime.Now.AddSeconds(1);
                    }));
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// The app handle is set before user information is read and the user menu is built;
        /// strParam is not used.
        /// </summary>
        void Init(object[] strParam)
        {
            FMBaseDllBLL.SetAppHandle(intHand);
            GetUserInformation();

            InitUsrMnu();
        }

        /// <summary>
        /// Opens or switches to the menu behind a clicked LowerMenuItem or OftenMenuItem; menutype
        /// only becomes part of the click-record object code.
        /// </summary>
        private void item_MouseDown(object sender, MouseButtonEventArgs e, string menutype)
        {
            try
            {
                LogHelper.WriteInfoLog("item_MouseDown-start");
                // Clicks are refused with a message while either home loading panel is in the
                // tree, before InitCompleteDate passes, or while it is still DateTime.MinValue
                // because no home load has finished.
                if (HomeWebPan.Children.Contains(HomeWebLoadPan) || bgHomePan.Children.Contains(bgHomeLoadPan) || InitCompleteDate > DateTime.Now || InitCompleteDate == DateTime.MinValue)
                {
                    MsgBox.Show(1, "WSMB001", false, "WSMB033", this, true);
                    return;
                }

                // The sender must be a LowerMenuItem or an OftenMenuItem; any other sender makes
                // sysMenu null, and the resulting exception is caught and shown below.
                SystemMenu sysMenu = null;
                LowerMenuItem lowerMenuItem = sender as LowerMenuItem;
                if (lowerMenuItem != null)
                {
                    sysMenu = lowerMenuItem.Value;
                }
                else
                {
                    sysMenu = (sender as OftenMenuItem).SysMenu;
                }
                // Menus flagged "Z" are ignored entirely: no throttle entry, no panel change and
                // no click record.
                if (sysMenu.MnuWebFlg.ToUpper().Equals("Z"))
                {
                    return;
                }

                // Throttle keyed by the trimmed menu id: when the state is set and the elapsed
                // SysCom.Time() is under clickMenu_interval the click is dropped; with an interval
                // of 2 and a last click at 100, a click at 101 is ignored and one at 102 goes
                // through.
                if (dicFrmState.ContainsKey(sysMenu.MnuMnuSub.Trim()))
                {
                    if (dicFrmState[sysMenu.MnuMnuSub.Trim()])
                    {
                        if (SysCom.Time() - dicFrmTime[sysMenu.MnuMnuSub.Trim()] < clickMenu_interval)
                            return;
                    }
                    dicFrmState[sysMenu.MnuMnuSub.Trim()] = true;
                    dicFrmTime[sysMenu.MnuMnuSub.Trim()] = SysCom.Time();
                }
                else
                {
                    dicFrmState.Add(sysMenu.MnuMnuSub.Trim(), true);
                    dicFrmTime[sysMenu.MnuMnuSub.Trim()] = SysCom.Time();
                }
                // Both copies of the lower menu popup are closed before any page is shown.
                LeftPan.LowerMenuPan.IsOpen = false;
                LeftPanCopy.LowerMenuPan.IsOpen = false;

                // An id already present in dicFrm has an open tab, so the click only brings that
                // tab forward instead of opening it again.
                if (dicFrm.ContainsKey(sysMenu.MnuMnuSub.Trim()))//如果界面已经打开存在，则进行界面切换操作
                {
                    LogHelper.WriteInfoLog("item_MouseDown-" + sysMenu.MnuMnuSub + "已经打开");
                    ShowMenuShowPan();
                    TabItem exTabItem = dicFrm[sysMenu.MnuMnuSub.Trim()] as TabItem;
                    TabContainer.MenuShowPan.SelectedItem = exTabItem;

                    // TabContainer must be in MainPan and HomePan taken out, otherwise the
                    // selected tab stays hidden behind the home panel.
                    if (!MainPan.Children.Contains(TabContainer))
                    {
                        MainPan.Children.Add(TabContainer);
                    }

                    if (MainPan.Children.Contains(HomePan))
                    {
                        MainPan.Children.Remove(HomePan);
                    }

                    // Restores the tab's right-side state saved in webStateList under the tab's
                    // name; tabs without an entry keep their current state.
                    if (webStateList.ContainsKey(exTabItem.Name))
                    {
                        string webState = "";
                        webStateList.TryGetValue(exTabItem.Name, out webState);
                        LogHelper.WriteInfoLog("item_MouseDown-设置查询收缩按钮状态");
                        TabContainer.SetTabRightState(webState);
                    }
                    // Removing the throttle entry means the next click on this id starts fresh, so
                    // switching to an open tab is never throttled.
                    dicFrmState.Remove(sysMenu.MnuMnuSub.Trim());

                    // A pending WebParam makes the tab re-show its page in the internal Chromium
                    // browser named SysCom.CHROME_OBJ_NAME, and it is cleared afterwards so it is
                    // applied only once.
                    if (!string.IsNullOrEmpty(sysMenu.WebParam))//切换菜单的Tab页签时，前端需要刷新页面
                    {
                        ChromiumWebBrowser cwbInternal = m_lstCwbInternal.Find(x => x.Name.ToString().Equals(SysCom.CHROME_OBJ_NAME));

                        if (sysMenu != null && !string.IsNullOrEmpty(sysMenu.WebParam))
                        {
                            SysCom.ClientShowPage(sysMenu.MnuMnuSub.Trim(), sysMenu.PAGURL, sysMenu.MNUURL, sysMenu.WebParam, TabContainer, cwbInternal);
                            sysMenu.WebParam = string.Empty;
                        }
                    }
                }
                else
                {
                    // For a menu with no open tab, its click count is recorded against both home
                    // browsers before dispatching on MnuWebFlg.
                    CommandMenuManager.AddClickCount(homeWebBrowser_ie, homeCwb, sysMenu);

                    if (sysMenu.MnuWebFlg.Trim().Equals("Y"))
                    {
                        //主线程直接打开webframe
                        ShowMenuShowLoadPan();
                        LogHelper.WriteInfoLog("item_MouseDown-web菜单：" + "MnuMnuSub:" + sysMenu.MnuMnuSub + " MnuMnuDsp:" + sysMenu.MnuMnuDsp + " strUrlRules:" + strUrlRules?.ToString() + " ClinetId:" + lgObj.ClinetId);
                        // Parameter layout shared with closeLoadTimer_Tick: trimmed id, trimmed
                        // display text, strUrlRules, comBasic, this window and the client id.
                        object[] paras = new object[6] { sysMenu.MnuMnuSub.Trim(), sysMenu.MnuMnuDsp.Trim(), strUrlRules, comBasic, this, lgObj.ClinetId };
                        // An id already waiting is not queued again; only the click that leaves
                        // one entry in the queue starts loading, so clicking X and then Y starts X
                        // while Y waits with the count at 2.
                        if (!webWaitList.Keys.Contains(sysMenu.MnuMnuSub.Trim()))//20200113  等待队列目前只保留同一时间的最后一次点击，后续的点击忽略
                        {
                            LogHelper.WriteInfoLog("item_MouseDown-web菜单NotContains webWaitList");
                            webWaitList.Add(sysMenu.MnuMnuSub.Trim(), paras);
                            if (webWaitList.Count < 2)
                            {
                                LogHelper.WriteInfoLog("item_MouseDown-web菜单 webWaitList.Count < 2");

                                // When the login window's page is already loaded,
                                // WebLoadThreadStart runs on the calling thread; otherwise it runs
                                // on a new thread so the click does not block.
                                if (loginFrm.webPageLoaded)//从webheader.html能直接返回，进入菜单屏蔽功能
                                {
                                    LogHelper.WriteInfoLog("item_MouseDown-web菜单 loginFrm.webPageLoaded:" + loginFrm.webPageLoaded.ToString());
                                    WebLoadThreadStart(paras);
                                }
                                else
                                {
                                    Thread webLoadThread = new Thread(WebLoadThreadStart);
                                    webLoadThread.Start(paras);
                                }
                            }
                        }

                        // Pinned menus (IsFixed == 1) get "-Top" on the record code; menutype T
                        // with id M1 gives "homeMainPan-TMenu-M1-Top".
                        string IsTop = sysMenu.IsFixed == 1 ? "-Top" : "";
                        BuriedInfo bi = new BuriedInfo()
                        {
                            OBJCOD = "homeMainPan-" + menutype + "Menu-" + sysMenu.MnuMnuSub.Trim() + IsTop,
                            EVTCOD = "click",
                            OBJTYP = "EVT",
                            STATIM = System.DateTime.Now,
                            ENDTIM = System.DateTime.Now,
                            USRNBR = lgObj.LoginUser.USRNBR.ToString(),
                            PRJCOD = loginFrm.ProjectNum.ToString(),
                            OTHINF = ""
                        };
                        BuriedPointBLL.BuriedPoint(bi);
                    }
                    else if (sysMenu.MnuWebFlg.Trim().ToUpper().Equals("A"))
                    {
                        // Letter flags are handled on a worker through OpenWebClick, which writes
                        // the click record itself; flag "A" adds the display text as the fourth
                        // element, which OpenWebClick uses as the page title.
                        WorkThread.SendLowWorkMessage(new InvokeWrok(OpenWebClick), new object[] { menutype, sysMenu.MnuMnuSub, (sysMenu.MnuWebFlg.Trim().ToUpper()), sysMenu.MnuMnuDsp.Trim() });
                    }
                    else if (sysMenu.MnuWebFlg.Trim().ToUpper().Equals("B"))
                    {
                        LogHelper.WriteInfoLog("item_MouseDown-B：使用本地浏览器打开外部链接。默认是1，ALW10001-招银发票云 取值固定2。url=GetMenuUrl()");
                        // Flag "B" sends only three elements because OpenWebClick looks up the URL
                        // from the menu id.
                        WorkThread.SendLowWorkMessage(new InvokeWrok(OpenWebClick), new object[] { menutype, sysMenu.MnuMnuSub, (sysMenu.MnuWebFlg.Trim().ToUpper()) });
                    }
                    else if (sysMenu.MnuWebFlg.Trim().ToUpper().Equals("C"))
                    {
                        LogHelper.WriteInfoLog("item_MouseDown-C：使用本地浏览器打开外部链接。2-使用chrome浏览器，没有则使用IE。url=PAGURL");
                        // Flag "C" carries the menu's PAGURL as the fourth element, and
                        // OpenWebClick opens it as given.
                        WorkThread.SendLowWorkMessage(new InvokeWrok(OpenWebClick), new object[] { menutype, sysMenu.MnuMnuSub, (sysMenu.MnuWebFlg.Trim().ToUpper()), sysMenu.PAGURL });
                    }
                    else if (sysMenu.MnuWebFlg.Trim().ToUpper().Equals("D"))
                    {
                        LogHelper.WriteInfoLog("item_MouseDown-D：手机号认证指引跳转。默认是1。url=GetMenuUrl()");
                        // Flags "D" and "E" pass the whole SystemMenu, which OpenWebClick casts
                        // back from the fourth element.
                        WorkThread.SendLowWorkMessage(new InvokeWrok(OpenWebClick), new object[] { menutype, sysMenu.MnuMnuSub, (sysMenu.MnuWebFlg.Trim().ToUpper()), sysMenu });
                    }
                    else if (sysMenu.MnuWebFlg.Trim().ToUpper().Equals("E"))
                    {
                        LogHelper.WriteInfoLog("item_MouseDown-E：不用手机号认证，使用chrome内核打开页面。url=GetMenuUrl()");
                        WorkThread.SendLowWorkMessage(new InvokeWrok(OpenWebClick), new object[] { menutype, sysMenu.MnuMnuSub, (sysMenu.MnuWebFlg.Trim().ToUpper()), sysMenu });
                    }
                    else if (sysMenu.MnuWebFlg.Trim().ToUpper().Equals("O"))
                    {
                        LogHelper.WriteInfoLog("item_MouseDown-O：使用本地IE浏览器打开外部链接，若已打开过则不会重复打开。url=GetMenuUrl()");
                        //打开页面非手机号认证菜单
                        WorkThread.SendLowWorkMessage(new InvokeWrok(OpenWebClick), new object[] { menutype, sysMenu.MnuMnuSub, (sysMenu.MnuWebFlg.Trim().ToUpper()) });
                    }
                    else
                    {
                        // Any other flag opens a local form: two fixed ids open the "wform"
                        // windows, and other ids go through the "cform" operation.
                        if (sysMenu.MnuMnuSub == "HP000004")//打开About界面
                        {
                            OperationFactory.CreateOperate("wform").CreatContent(new object[] { "1", "About", null, this });
                        }
                        else if (sysMenu.MnuMnuSub == "HP000005")//7.10.12.5版本升级包下载安装放置/Version文件夹下---下版本平台升级使用
                        {
                            // A null Tag on the version text becomes an empty page state.
                            string pageState = loginFrm.updatePnl.txtVersion2.Tag == null ? "" : loginFrm.updatePnl.txtVersion2.Tag.ToString();
                            OperationFactory.CreateOperate("wform").CreatContent(new object[] { "1", "checkUpdate", null, this, loginFrm.updatePnl.IsUpdate, pageState, loginFrm.updatePnl.UpdateUrl, loginFrm.updatePnl.StrCource });
                        }
                        else if (sysMenu.MnuMnuSub == "ST000011" || sysMenu.MnuMnuSub == "US000014")//中台本地菜单的打开
                        {
                            // With no mobileinfo, nothing opens for these two ids, but the click
                            // record below is still written.
                            if (mobileinfo != null)
                            {
                                mobileinfo.LoginTime = lgObj.LoginUser.DATTIM == null ? "" : lgObj.LoginUser.DATTIM;
                                mobileinfo.PageSessionId = PageSessionId;
                                OperationFactory.CreateOperate("wform").CreatContent(new object[] { "1", "Mobile", mobileinfo, this });
                            }
                        }
                        else
                        {
                            LogHelper.WriteInfoLog("item_MouseDown-CBS4菜单");

                            // With login type "3", a menu from FCErp.dll under the parent shown
                            // here is refused with a message instead of opening.
                            if (loginFrm.logincontainer.loginTab.LoginType == "3" && sysMenu.MnuMnuDll == "FCErp.dll" && sysMenu.MnuParentName == "ERP对接")
                            {
                                LogHelper.WriteTestLog("扫码登录不支持使用ERP对接功能[" + sysMenu.MnuMnuSub + "]，请退出使用其他方式登录");
                                NewMsgBox.Show(1, "WSMB001", true, "YCUI209", loginFrm, false, 198, 360);
                            }
                            else
                            {
                                object[] paras = new object[3] { sysMenu, string.Empty, this };
                                OperationFactory.CreateOperate("cform").CreatContent(paras);
                            }
                        }
                        // Unlike the web path, this record code never gets the "-Top" suffix.
                        BuriedInfo bi = new BuriedInfo()
                        {
                            OBJCOD = "homeMainPan-" + menutype + "Menu-" + sysMenu.MnuMnuSub.Trim().ToString(),
                            EVTCOD = "click",
                            OBJTYP = "EVT",
                            STATIM = System.DateTime.Now,
                            ENDTIM = System.DateTime.Now,
                            USRNBR = lgObj.LoginUser.USRNBR.ToString(),
                            PRJCOD = loginFrm.ProjectNum.ToString(),
                            OTHINF = ""
                        };
                        BuriedPointBLL.BuriedPoint(bi);
                    }
                }

                // The first "Y" menu opened while ShowHome is set records the span from
                // ShowHomeStartTime to now, then clears ShowHome, starts ShowMenuStartTime and
                // hides the refresh button.
                if (ShowHome && sysMenu.MnuMnuSub != "HP000004" && sysMenu.MnuMnuSub != "ST000011" && sysMenu.MnuMnuSub != "US000014" && (sysMenu.MnuWebFlg.Trim().Equals("Y")))//登录主页后第一次打开菜单&打开About界面后第一次打开菜单
                {
                    ShowHome = false;
                    BuriedInfo bi = new BuriedInfo()
                    {
                        OBJCOD = "homeMainPan-ShowHome-Open",
                        EVTCOD = "click",
                        OBJTYP = "EVT",
                        STATIM = ShowHomeStartTime,
                        ENDTIM = System.DateTime.Now,
                        USRNBR = lgObj.LoginUser.USRNBR.ToString(),
                        PRJCOD = loginFrm.ProjectNum.ToString(),
                        OTHINF = ""
                    };
                    BuriedPointBLL.BuriedPoint(bi);

                    ShowMenuStartTime = System.DateTime.Now;
                    BtnRefresh.Visibility = Visibility.Collapsed;
                }


                // The settings id falls through the dispatch above first, then opens a modal
                // dialog; its relogin event is bound before ShowDialog, which blocks until the
                // dialog closes.
                if (sysMenu.MnuMnuSub == "CUSTOM_SETTINGS")//设置
                {
                    var operationConfig = new OperationConfig();
                    operationConfig.ReLoginEvent += new OperationConfig.ReLoginClick(reLoginOC);//此处绑定监听重登录操作
                    operationConfig.ShowDialog();
                    // After the dialog closes, the monitor-log timer is started or stopped to
                    // match the dialog's isLogMonitor choice.
                    if (operationConfig.isLogMonitor)
                    {
                        loginFrm.CreateRecordMonitorLogTimer();
                    }
                    else
                    {
                        loginFrm.StopRecordMonitorLogTimer();
                    }
                }
                // Only clicks that were not refused or throttled update lastClickMenuTim.
                lastClickMenuTim = SysCom.Time();
            }
            catch (Exception ex)
            {
                // Any failure, including a null sysMenu, is shown to the user with the stack trace
                // as the message text.
                MsgBox.Show(3, "WSMB001", false, ex.StackTrace, this, true);
            }
        }

        /// <summary>
        /// 展开第四层菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="menutype"></param>
        private void item_MouseDown_OpenC9FourthMenu(object sender, string menutype)
        {
            try
            {
                LogHelper.WriteInfoLog("item_MouseDown_OpenC9FourthMenu-start");
                if (HomeWebPan.Children.Contains(HomeWebLoadPan) || bgHomePan.Children.Contains(bgHomeLoadPan) || InitCompleteDate > DateTime.Now || InitCompleteDate == DateTime.MinValue)
                {
                    MsgBox.Show(1, "WSMB001", false, "WSMB033", this, true);
                    return;
                }

                SystemMenu sysMenu = null;
                LowerMenuItem lowerMenuItem = sender as LowerMenuItem;
                if (lowerMenuItem != null)
                {
                    sysMenu = lowerMenuItem.Value;
                }
                else
                {
                    sysMenu = (sender as OftenMenuItem).SysMenu;
                }

                if (dicFrmState.ContainsKey(sysMenu.MnuMnuSub.Trim()))
                {
                    if (dicFrmState[sysMenu.MnuMnuSub.Trim()])
                    {
                        if (SysCom.Time() - dicFrmTime[sysMenu.MnuMnuSub.Trim()] < clickMenu_interval)
                            return;
                    }
                    dicFrmState[sysMenu.MnuMnuSub.Trim()] = true;
                    dicFrmTime[sysMenu.MnuMnuSub.Trim()] = SysCom.Time();
                }
                else
                {
                    dicFrmState.Add(sysMenu.MnuMnuSub.Trim(), true);
                    dicFrmTime[sysMenu.MnuMnuSub.Trim()] = SysCom.Time();
                }
                LeftPan.LowerMenuPan.IsOpen = false;
                LeftPanCopy.LowerMenuPan.IsOpen = false;

                if (dicFrm.ContainsKey(sysMenu.MnuMnuSub.Trim()))//如果界面已经打开存在，则进行界面切换操作
                {
                    LogHelper.WriteInfoLog("item_MouseDown_OpenC9FourthMenu-" + sysMenu.MnuMnuSub + "已经打开");
                    ShowMenuShowPan();
                    TabItem exTabItem = dicFrm[sysMenu.MnuMnuSub.Trim()] as TabItem;
                    TabContainer.MenuShowPan.SelectedItem = exTabItem;

                    if (!MainPan.Children.Contains(TabContainer))
                    {
                        MainPan.Children.Add(TabContainer);
                    }

                    if (MainPan.Children.Contains(HomePan))
                    {
                        MainPan.Children.Remove(HomePan);
                    }

                    if (webStateList.ContainsKey(exTabItem.Name))
                    {
                        string webState = "";
                        webStateList.TryGetValue(exTabItem.Name, out webState);
                        LogHelper.WriteInfoLog("item_MouseDown_OpenC9FourthMenu-设置查询收缩按钮状态");
                        TabContainer.SetTabRightState(webState);
                    }
                    dicFrmState.Remove(sysMenu.MnuMnuSub.Trim());
                }
                else
                {
                    CommandMenuManager.AddClickCount(homeWebBrowser_ie, homeCwb, sysMenu);

                    //主线程直接打开webframe
                    ShowMenuShowLoadPan();
                    LogHelper.WriteInfoLog("item_MouseDown_OpenC9FourthMenu-web菜单：" + "MnuMnuSub:" + sysMenu.MnuMnuSub + " MnuMnuDsp:" + sysMenu.MnuMnuDsp + " strUrlRules:" + strUrlRules?.ToString() + " ClinetId:" + lgObj.ClinetId);
                    // Same six-element layout as in item_MouseDown, so closeLoadTimer_Tick can
                    // start these entries the same way.
                    object[] paras = new object[6] { sysMenu.MnuMnuSub.Trim(), sysMenu.MnuMnuDsp.Trim(), strUrlRules, comBasic, this, lgObj.ClinetId };
                    if (!webWaitList.Keys.Contains(sysMenu.MnuMnuSub.Trim()))//20200113  等待队列目前只保留同一时间的最后一次点击，后续的点击忽略
                    {
                        LogHelper.WriteInfoLog("item_MouseDown_OpenC9FourthMenu-web菜单NotContains webWaitList");
                        webWaitList.Add(sysMenu.MnuMnuSub.Trim(), paras);
                        if (webWaitList.Count < 2)
                        {
                            LogHelper.WriteInfoLog("item_MouseDown_OpenC9FourthMenu-web菜单 webWaitList.Count < 2");
                            if (loginFrm.webPageLoaded)//从webheader.html能直接返回，进入菜单屏蔽功能
                            {
                                LogHelper.WriteInfoLog("item_MouseDown_OpenC9FourthMenu-web菜单 loginFrm.webPageLoaded:" + loginFrm.webPageLoaded.ToString());
                                WebLoadThreadStart(paras);
                            }
                            else
                            {
                                Thread webLoadThread = new Thread(WebLoadThreadStart);
                                webLoadThread.Start(paras);//多线程，不阻塞主线程
                            }
                        }
                    }

                    string IsTop = sysMenu.IsFixed == 1 ? "-Top" : "";
                    BuriedInfo bi = new BuriedInfo()
                    {
                        OBJCOD = "homeMainPan-" + menutype + "Menu-" + sysMenu.MnuMnuSub.Trim() + IsTop,
                        EVTCOD = "click",
                        OBJTYP = "EVT",
                        STATIM = System.DateTime.Now,
                        ENDTIM = System.DateTime.Now,
                        USRNBR = lgObj.LoginUser.USRNBR.ToString(),
                        PRJCOD = loginFrm.ProjectNum.ToString(),
                        OTHINF = ""
                    };
                    BuriedPointBLL.BuriedPoint(bi);
                }
                lastClickMenuTim = SysCom.Time();
            }
            catch (Exception ex)
            {
                // Unlike item_MouseDown, this handler logs the failure before showing it.
                LogHelper.WriteExceptionLog("item_MouseDown_OpenC9FourthMenu-Exception msg:" + ex.Message);
                LogHelper.WriteExceptionLog("item_MouseDown_OpenC9FourthMenu-Exception StackTrace:" + ex.StackTrace);
                MsgBox.Show(3, "WSMB001", false, ex.StackTrace, this, true);
            }
        }

        /// <summary>
        /// Wraps reLogin(false) in the signature OperationConfig.ReLoginClick expects, so the
        /// settings dialog can trigger a relogin.
        /// </summary>
        public void reLoginOC()
        {
            reLogin(false);
        }

        /// <summary>
        /// 使用IE打开外部链接
        /// </summary>
        /// <param name="objs"></param>
        private void OpenWebClick(object[] objs)
        {
            try
            {
                string menutype = objs[0].ToString();
                string MenuId = objs[1].ToString();
                string flag = objs[2].ToString();
                string strOpenURL;

                // Letter-flag clicks get their click record here, since item_MouseDown writes none
                // for them.
                BuriedPointBLL.BuriedPoint(new BuriedInfo()
                {
                    OBJCOD = "homeMainPan-" + menutype + "Menu-" + MenuId.Trim(),
                    EVTCOD = "click",
                    OBJTYP = "EVT",
                    STATIM = System.DateTime.Now,
                    ENDTIM = System.DateTime.Now,
                    USRNBR = lgObj.LoginUser.USRNBR.ToString(),
                    PRJCOD = loginFrm.ProjectNum.ToString(),
                    OTHINF = ""
                });

                // Flag "A" takes the URL from FMBaseDllBLL.GetMenuUrl; the map update and page
                // load are marshalled to the UI thread.
                if (flag == "A")//登录后的特殊菜单34台账管理
                {
                    strOpenURL = FMBaseDllBLL.GetMenuUrl(MenuId);
                    LogHelper.WriteInfoLog("menuId: " + MenuId + " ,url: " + strOpenURL);
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // newWindowTab keeps the latest URL per menu id: an existing key is
                        // overwritten and a new one is added.
                        if (newWindowTab.Keys.Contains(MenuId))
                        {
                            newWindowTab[MenuId] = strOpenURL;
                        }
                        else
                        {
                            newWindowTab.Add(MenuId, strOpenURL);
                        }

                        BIBLL.LoadBIWebPage(lgObj.WebPageInfo.SvrURL, strOpenURL, MenuId, objs[3].ToString(), this);
                    }));
                }
                else if (flag == "B")
                {
                    // Three ids go to their own jump handlers; other ids open the looked-up URL in
                    // the local browser with mode "2" for one id and "1" for the rest, and an
                    // empty URL opens nothing.
                    switch (MenuId)
                    {
                        case "ALW10016":
                            PhoneAuthAndJump(MenuId, null);
                            break;
                        case "ALW10015":
                            JumpEquityIncentive(MenuId);
                            break;
                        case "ALW10011":
                            JumpUnifiedUser(MenuId);
                            break;
                        default:
                            string url = FMBaseDllBLL.GetMenuUrl(MenuId);
                            if (!string.IsNullOrEmpty(url))
                            {
                                //20230111 7.12165.10.1以后采用新的方式打开外部链接  后续菜单都改成新接口
                                if (MenuId.Equals("ALW10001"))
                                {
                                    CommFunc.OpenLinkInLocalBrowser(url, "2");
                                }
                                else
                                {
                                    CommFunc.OpenLinkInLocalBrowser(url, "1");
                                }
                            }
                            break;
                    }
                }
                else if (flag == "C")
                {
                    // Flag "C" opens the PAGURL passed in by item_MouseDown with mode "2".
                    CommFunc.OpenLinkInLocalBrowser(objs[3].ToString(), "2");
                }
                else if (flag == "D")//第三方跳转（自选财务报告/员工画像）
                {
                    SystemMenu sysMenu = (SystemMenu)objs[3];
                    PhoneAuthAndJump(MenuId, sysMenu);
                }
                else if (flag == "E")//7.12.165.13版本之前已有iweb页面（除3flg 的）在chrome打开
                {
                    SystemMenu sysMenu = (SystemMenu)objs[3];
                    OpenCbs9Page(MenuId, sysMenu);
                }
                else if (flag == "O")
                {
                    // Flag "O" reuses an existing Internet Explorer window when one already shows
                    // this menu's page; otherwise it starts a new iexplore.exe.
                    string strOpenUrlIe = FMBaseDllBLL.GetMenuUrl(MenuId);

                    bool OpenTabIe = false;
                    ShellWindows shellWins = new ShellWindows();
                    // ShellWindows lists shell browser windows; only those whose executable name
                    // without extension is "iexplore" are compared.
                    foreach (InternetExplorer ie in shellWins)
                    {
                        string fileName = Path.GetFileNameWithoutExtension(ie.FullName);
                        if (fileName.ToLower().ToLower().Equals("iexplore"))
                        {
                            Console.WriteLine("ie.Name=" + ie.Name + ",ie.LocationName=" + ie.LocationName);
                            // The part of the window's URL before the first "from=CBS" must occur
                            // inside the target URL; a location of the form P + "from=CBS" + S is
                            // matched on P alone.
                            if (strOpenUrlIe.Contains(ie.LocationURL.Split(new string[] { "from=CBS" }, StringSplitOptions.RemoveEmptyEntries)[0]))
                            {
                                // 3 is chosen when the window covers the work area in both
                                // dimensions and 1 when it is narrower or shorter; an IE window
                                // 1200 wide on a 1920-wide work area gets 1.
                                int nCmdShow = 3;
                                if (ie.Width < SystemParameters.WorkArea.Width || ie.Height < SystemParameters.WorkArea.Height)
                                {
                                    nCmdShow = 1;
                                }
                                LogHelper.WriteInfoLog("nCmdShow:" + nCmdShow.ToString());
                                LogHelper.WriteInfoLog(ie.Width.ToString() + ", " + ie.Height.ToString() + ", ie.Left:" + ie.Left.ToString() + ", " + ie.FullScreen.ToString());
                                LogHelper.WriteInfoLog("SystemParameters.WorkArea.Width/Height:" + SystemParameters.WorkArea.Width.ToString() + "," + SystemParameters.WorkArea.Height.ToString());
                                // The matching window's tab is activated by its URL, and the
                                // search stops at the first match.
                                TabActivator tabActivator = new TabActivator((IntPtr)ie.HWND, nCmdShow);
                                tabActivator.ActivateByTabsUrl(ie.LocationURL);
                                OpenTabIe = true;
                                break;
                            }
                        }
                    }
                    if (!OpenTabIe)
                    {
                        // The shared process field is set up to open the URL in a maximized
                        // iexplore.exe only when no matching window was found.
                        process.StartInfo.FileName = "iexplore.exe";
                        process.StartInfo.Verb = "open";
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
                        process.StartInfo.Arguments = strOpenUrlIe;
                        process.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("OpenWebClick error:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
    }
}
