/*
 * Keeps the main window's layout in step with what the user does. Selecting a tab routes to one of
 * several page-display calls on SysCom, or swaps browser content, depending on the tab's Tag. The
 * left menu collapses and expands with a Margin animation, and a floating loading window is
 * resized and moved to match. The home area switches between the live web panel and a static
 * background panel. Zoom changes reach the IE-based or Chromium-based browsers and the BI view,
 * and the saved zoom level is read from a per-user XML file. Fields such as curentWebId,
 * ShowMenuStartTime, loadingAnimationIsOpen and the several DispatcherTimers are shared across
 * these handlers.
 */
using CefSharp.WinForms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using SellaTro.CBSControl;
using SellaTro.CBSControl.CBS6Control;
using SellaTro.CBSDll;
using SellaTro.Entity;
using System.Xml.Linq;
using System.Windows.Media.Animation;

namespace SellaTro
{
    /// <summary>
    /// MainFrm.xaml 的交互逻辑
    /// </summary>
    public partial class MainFrm : BaseWindow
    {
        //标签选择事件
        private void TabContainer_TabItemSelected()
        {
            // Picks a branch by the selected tab's Tag. A null Tag is a menu page shown through
            // SysCom, "BI" is a BI tab, and a Tag containing INTERNAL_CHROME_WEB_PAGE swaps in a
            // named internal browser. Any other tab only resets the right-hand tab state. A null
            // selection falls through to temp.Focus(), which throws, and the catch below logs it.
            try
            {
                LogHelper.WriteInfoLog("TabContainer_TabItemSelected count:" + webWaitList.Count.ToString());
                TabItem temp = TabContainer.MenuShowPan.SelectedItem as TabItem;
                if ((temp != null) && (temp.Tag == null))
                {
                    // Nothing is shown for menu tabs until loginFrm reports its web page loaded.
                    // The branch is skipped silently until then.
                    if (loginFrm.webPageLoaded)
                    {
                        if (temp.Content == null)
                        {
                            // frm is shared by every tab. Its current parent's Content is cleared
                            // before frm is placed here, because a WPF element can have only one
                            // logical parent. ContentPresenter.ContentProperty is the same
                            // dependency property as a TabItem's Content.
                            if (frm.Parent != null)
                            {
                                frm.Parent.SetValue(ContentPresenter.ContentProperty, null);
                            }
                            temp.Content = frm;
                        }
                        // Records how long the previously shown page stayed visible, from
                        // ShowMenuStartTime until now. It is skipped on the first selection (empty
                        // curentWebId), on reselecting the same tab, and while the home page is
                        // showing.
                        if (!String.IsNullOrEmpty(curentWebId) && curentWebId != temp.Name && !ShowHome)
                        {
                            BuriedPointBLL.BuriedPoint(new BuriedInfo { OBJCOD = "Show-" + curentWebId + "-OpenTime", EVTCOD = "click", OBJTYP = "EVT", STATIM = ShowMenuStartTime, ENDTIM = DateTime.Now, USRNBR = lgObj.LoginUser.USRNBR.ToString(), PRJCOD = loginFrm.ProjectNum.ToString(), OTHINF = "" });
                        }
                        // Restarts the visibility clock and makes this tab current. closeLoadTimer
                        // is started here and stopped in SetLoadingAnimationWin(false).
                        ShowMenuStartTime = DateTime.Now;
                        curentWebId = temp.Name;
                        menuClickTime = DateTime.Now;
                        closeLoadTimer.Start();
                        LogHelper.WriteInfoLog("ClientShowPage1:" + curentWebId);
                        // SingleOrDefault throws if two ThridMnu entries share this MnuMnuSub. The
                        // exception is caught and logged at the bottom, and no page is shown.
                        Entity.SystemMenu childMenu = LeftPan.ThridMnu.SingleOrDefault(r => r.MnuMnuSub == curentWebId);
                        // cur is the internal browser whose Name equals SysCom.CHROME_OBJ_NAME. It
                        // is passed to the page calls that take a URL.
                        var cur = m_lstCwbInternal.Find(x => x.Name.ToString().Equals(SysCom.CHROME_OBJ_NAME));
                        // A pending fourth-menu request is stored as JSON in SysCom. It wins over
                        // every other rule, but only when its menuId matches the tab being
                        // selected.
                        var jsonString = SysCom.m_sC9FourthMenuParam;
                        if (!String.IsNullOrEmpty(jsonString))
                        {
                            var menuInfo = JSONHelper.JSONToObject<C9FourthMenuInfo>(jsonString);
                            if (menuInfo != null && curentWebId.Equals(menuInfo.menuId))
                            {
                                // Cleared before use, so the request is consumed once. Later
                                // selections of the same tab take the normal path below.
                                SysCom.m_sC9FourthMenuParam = string.Empty;
                                SysCom.ClientShowPageCommon(TabContainer, jsonString, curentWebId);
                                return;
                            }
                        }
                        // The checks below run in order and the first match wins. They are:
                        // message menu with a pending parameter, plain message menu, a child menu
                        // with WebParam, then MNUURL, then PAGURL, then a URL recorded in
                        // newWindowTab, and finally an id-only call.
                        if (curentWebId.Equals(SysCom.MNUMNUSUB_C9_MSG) && !String.IsNullOrEmpty(SysCom.m_sSyMsgParam))
                        {
                            var param = SysCom.m_sSyMsgParam;
                            // The message parameter is cleared before the call, so a later
                            // selection opens the plain message page instead.
                            SysCom.m_sSyMsgParam = String.Empty;
                            SysCom.ClientShowPageMsg(curentWebId, TabContainer, param);
                        }
                        else if (curentWebId.Equals(SysCom.MNUMNUSUB_C9_MSG))
                        {
                            SysCom.ClientShowPageMsg(curentWebId, TabContainer);
                        }
                        else if (childMenu != null && !String.IsNullOrEmpty(childMenu.WebParam))
                        {
                            SysCom.ClientShowPage(curentWebId, childMenu.PAGURL, childMenu.MNUURL, childMenu.WebParam, TabContainer, cur);
                            // WebParam is a one-shot value. Clearing it makes the next selection
                            // of this menu fall through to the MNUURL or PAGURL call.
                            childMenu.WebParam = String.Empty;
                        }
                        else if (childMenu != null && !String.IsNullOrEmpty(childMenu.MNUURL))
                        {
                            SysCom.ClientShowPage(curentWebId, childMenu.PAGURL, childMenu.MNUURL, TabContainer, cur);
                        }
                        else if (childMenu != null && !String.IsNullOrEmpty(childMenu.PAGURL))
                        {
                            SysCom.ClientShowPage(curentWebId, childMenu.PAGURL, TabContainer, cur);
                        }
                        else if (newWindowTab.Keys.Contains(curentWebId))
                        {
                            SysCom.ClientShowPage(curentWebId, newWindowTab[curentWebId], TabContainer, cur);
                        }
                        else
                        {
                            SysCom.ClientShowPage(curentWebId, TabContainer);
                        }
                    }
                }
                else if ((temp != null) && (temp.Tag != null) && temp.Tag.ToString() == "BI")
                {
                    String webURL = String.Empty;
                    // The indexer throws KeyNotFoundException if no URL was recorded for this tab
                    // name. That exception ends in the catch below.
                    webURL = newWindowTab[temp.Name];
                    BIBLL.changeBITab(temp, webURL);
                    // Same visibility timing as the menu branch. No loading timer is started for
                    // BI tabs.
                    if (!String.IsNullOrEmpty(curentWebId) && curentWebId != temp.Name && !ShowHome)
                    {
                        BuriedPointBLL.BuriedPoint(new BuriedInfo { OBJCOD = "Show-" + curentWebId + "-OpenTime", EVTCOD = "click", OBJTYP = "EVT", STATIM = ShowMenuStartTime, ENDTIM = DateTime.Now, USRNBR = lgObj.LoginUser.USRNBR.ToString(), PRJCOD = loginFrm.ProjectNum.ToString(), OTHINF = "" });
                    }
                    ShowMenuStartTime = DateTime.Now;
                    curentWebId = temp.Name;
                }
                else if (temp != null && temp.Tag != null && temp.Tag.ToString().Contains(SysCom.INTERNAL_CHROME_WEB_PAGE))
                {
                    if (loginFrm.webPageLoaded)
                    {
                        if (temp.Content == null)
                        {
                            if (frm.Parent != null)
                            {
                                frm.Parent.SetValue(ContentPresenter.ContentProperty, null);
                            }
                            temp.Content = frm;
                        }
                        if (!String.IsNullOrEmpty(curentWebId) && curentWebId != temp.Name && !ShowHome)
                        {
                            BuriedPointBLL.BuriedPoint(new BuriedInfo { OBJCOD = "Show-" + curentWebId + "-OpenTime", EVTCOD = "click", OBJTYP = "EVT", STATIM = ShowMenuStartTime, ENDTIM = DateTime.Now, USRNBR = lgObj.LoginUser.USRNBR.ToString(), PRJCOD = loginFrm.ProjectNum.ToString(), OTHINF = "" });
                        }
                        ShowMenuStartTime = DateTime.Now;
                        curentWebId = temp.Name;
                        menuClickTime = DateTime.Now;
                        closeLoadTimer.Start();
                        LogHelper.WriteInfoLog("ClientShowPage2:" + curentWebId);
                        // Instead of loading a page, the shared frm gets as its child the internal
                        // browser whose Name equals the tab name. If none matches, Find returns
                        // null and frm is left empty.
                        frm.Child = m_lstCwbInternal.Find(x => x.Name.ToString().Equals(curentWebId));
                    }
                }
                else
                {
                    // Tabs with any other Tag only reset the tab strip's right-side state to "0".
                    TabContainer.SetTabRightState("0");
                }
                temp.Focus();
            }
            catch (Exception e)
            {
                LogHelper.WriteExceptionLog("TabContainer_TabItemSelected Exception:" + e.Message + "\r\n" + e.StackTrace);
            }
        }
        //关闭左侧菜单结束事件
        private void LeftPan_CloseLeftMenuEndEvent()
        {
            try
            {
                // A visible loading window is widened by the full left panel width plus the tab
                // margin, and moved to 50 pixels inside this window's left edge. This lets it
                // cover the area the collapsed menu leaves free.
                if (_LaodingAnimationWin != null && _LaodingAnimationWin.Visibility == Visibility.Visible)
                {
                    _LaodingAnimationWin.Width = _LaodingAnimationWin.ActualWidth + LeftPan.ActualWidth + TabContainer.Margin.Left;
                    _LaodingAnimationWin.Left = this.Left + 50;
                }
                imgExpend.Visibility = System.Windows.Visibility.Visible;
                // Animates HomeWebPan's Margin from minThick to maxThick over m_thickDuration
                // milliseconds. The begin event has already set the margin to minThick.
                myDoubleAnimation.From = minThick;
                myDoubleAnimation.To = maxThick;
                myDoubleAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(m_thickDuration));
                HomeWebPan.BeginAnimation(System.Windows.FrameworkElement.MarginProperty, myDoubleAnimation);
                // Only in mini state does the dock area shrink to the menu's current width.
                if (LeftPan.IsMiniState)
                    dpMenu.Width = LeftPan.MenuWidth;
            }
            catch (Exception err)
            {
                LogHelper.WriteExceptionLog("LeftPan_CloseLeftMenuEndEvent:" + err.Message + "\r\n" + err.StackTrace);
            }
        }

        //关闭左侧菜单开始事件
        private void LeftPan_CloseLeftMenuBeginEvent()
        {
            // Runs before the panel closes. It snaps the home panel to the collapsed margin and
            // tells the status bars the menu is now 65 wide, matching the 165 set on expand.
            HomeWebPan.Margin = minThick;
            ConState.LeftMenuWidth = 65;
            FepStatus.LeftMenuWidth = 65;
            //添加左侧菜单关闭埋点
            BuriedPointBLL.BuriedPoint(new BuriedInfo { OBJCOD = "homeMainPan-TopMenu-noshowLeftMent", EVTCOD = "click", OBJTYP = "EVT", STATIM = DateTime.Now, ENDTIM = DateTime.Now, USRNBR = lgObj.LoginUser.USRNBR.ToString(), PRJCOD = loginFrm.ProjectNum.ToString(), OTHINF = "" });
        }
        /// <summary>
        /// Does nothing until loginFrm reports the home page loaded. isShow true builds the live
        /// home web content. isShow false shows the static background image with a loading overlay,
        /// which a 500 ms timer removes.
        /// </summary>
        public void SetShowHomePage(Boolean isShow)
        {
            if (loginFrm.homePageLoaded)
            {
                ShowHomeWebPan();
                ShowHome = true;
                BtnRefresh.Visibility = Visibility.Visible;
                
                ShowHomeStartTime = DateTime.Now;
                if (isShow)
                {
                    LogHelper.WriteInfoLog("Operation加载首页 Start:");
                    if (loginFrm.homePageOperation != null)
                    {
                        // The Operation prepared by loginFrm is reused when present. Otherwise a
                        // new "web" Operation is created. Both receive the same arguments: the
                        // "syhome" key, this window and the client id.
                        loginFrm.homePageOperation.CreatContent(new object[] { "syhome", this,lgObj.ClinetId});
                    }
                    else
                    {
                        OperationFactory.CreateOperate("web").CreatContent(new object[] { "syhome", this, lgObj.ClinetId });
                    }
                    // The three child-list edits are guarded with Contains, so calling this
                    // repeatedly never adds a panel twice or removes one that is absent.
                    if (bgHomePan.Children.Contains(bgHomeLoadPan))
                    {
                        bgHomePan.Children.Remove(bgHomeLoadPan);
                    }
                    if (!HomePan.Children.Contains(HomeWebPan))
                    {
                        HomePan.Children.Add(HomeWebPan);
                    }
                    if (HomePan.Children.Contains(bgHomePan))
                    {
                        HomePan.Children.Remove(bgHomePan);
                    }
                }
                else
                {
                    // InitCompleteDate is set only on the first call without display. Later calls
                    // keep the original time.
                    if (InitCompleteDate == DateTime.MinValue) InitCompleteDate = DateTime.Now.AddSeconds(0);
                    
                    // The timer is created and wired once. Later calls only restart it, so the
                    // Tick handler is never attached twice.
                    if (closebgHomeLoadTimer == null)
                    {
                        closebgHomeLoadTimer = new System.Windows.Threading.DispatcherTimer();
                        closebgHomeLoadTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
                        closebgHomeLoadTimer.Tick += new EventHandler(closebgHomeLoadTimer_Tick);
                    }
                    closebgHomeLoadTimer.Start();
                    
                    if (HomeWebPan.Children.Contains(HomeWebLoadPan))
                    {
                        HomeWebPan.Children.Remove(HomeWebLoadPan);
                    }
                    if (HomePan.Children.Contains(HomeWebPan))
                    {
                        HomePan.Children.Remove(HomeWebPan);
                    }
                    if (!HomePan.Children.Contains(bgHomePan))
                    {
                        HomePan.Children.Add(bgHomePan);
                    }

                    // The background is looked up as a resource. If "ImgHomePage" is missing or is
                    // not an ImageBrush, the background becomes null.
                    bgHomePan.Background = this.TryFindResource("ImgHomePage") as ImageBrush;
                }
            }
        }

        /// <summary>
        /// Acts as a one-shot. It removes the loading overlay only while the background panel is
        /// still displayed, and stops the timer either way.
        /// </summary>
        void closebgHomeLoadTimer_Tick(object sender, EventArgs e)
        {
            if (HomePan.Children.Contains(bgHomePan) && bgHomePan.Children.Contains(bgHomeLoadPan))
            {
                bgHomePan.Children.Remove(bgHomeLoadPan);
            }
            closebgHomeLoadTimer.Stop();
        }

        public void webBrowser_ieWeb_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            ExtendedWebBrowser web = sender as ExtendedWebBrowser;
            if (e.Url.Equals(web.Url) && web.ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
            {
            }
        }

        public void cwbWeb_BrowserDocumentCompleted(object sender, EventArgs e)
        {
            try
            {
                if ((sender as ChromiumWebBrowser).Address != "about:blank")
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                    }));
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Opens the floating loading window over the content area at most once while
        /// loadingAnimationIsOpen is set. menuClickTime is refreshed even when the window is
        /// already open.
        /// </summary>
        private void InitLoadingAnimationWin()
        {
            try
            {
                menuClickTime = DateTime.Now;
                if (loadingAnimationIsOpen)
                {
                    return;
                }
                _LaodingAnimationWin = new LoadingAnimationWindow();
                LockManager clockm = new LockManager();
                // getLockArea returns an array read here as [left offset, top, width, height] of
                // the area to cover.
                double[] position = clockm.getLockArea(false, this.ActualHeight, this.ActualWidth, dpMenu, HomeWebPan, DplBottom, RightPan, TopMinPan, TabContainer.MenuShowPan);

                // When the top strip has zero height, the window starts 50 lower and is 50
                // shorter. For example, a position top of 100 and height of 600 become 150 and
                // 550.
                if (TopMinPan.ActualHeight == 0)
                {
                    _LaodingAnimationWin.Height = position[3] - 50;
                    _LaodingAnimationWin.Top = position[1] + 50;
                }
                else
                {
                    _LaodingAnimationWin.Height = position[3];
                    _LaodingAnimationWin.Top = position[1];
                }
                _LaodingAnimationWin.Width = position[2];
                // The left offset is relative to this window, so this.Left is added. The 1 pixel
                // shift moves it slightly left.
                _LaodingAnimationWin.Left = this.Left + position[0] - 1;

                // Owning the window keeps it above this one and ties its lifetime to this window.
                _LaodingAnimationWin.Owner = this;
                _LaodingAnimationWin.Show();
                loadingAnimationIsOpen = true;
            }
            catch (Exception e)
            {
                LogHelper.WriteExceptionLog("InitLoadingAnimationWin Exception:" + e.Message + "\r\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Has no effect before InitLoadingAnimationWin has created the window. Closing also stops
        /// closeLoadTimer, which tab selection starts.
        /// </summary>
        public void SetLoadingAnimationWin(bool isOpen)
        {
            if (_LaodingAnimationWin != null)
            {
                if (isOpen)
                {
                    _LaodingAnimationWin.Show();
                    loadingAnimationIsOpen = true;
                }
                else
                {
                    _LaodingAnimationWin.Close();
                    loadingAnimationIsOpen = false;
                    closeLoadTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Fits a native window hosted in the selected tab. The tab's WindowsFormsHost carries a
        /// WinForms Panel in its Tag, and that Panel's Tag holds the native window handle as an
        /// int. The window keeps its own size and is centred horizontally, and scroll bars appear
        /// when the host is too small.
        /// </summary>
        public void ResizeSelectTalWindows()
        {
            // Returns quietly when there is no selected tab, the tab has no content, or the
            // content is not a tagged WindowsFormsHost.
            if ((TabContainer.MenuShowPan.SelectedItem as TabItem) == null || (TabContainer.MenuShowPan.SelectedItem as TabItem).Content == null)
            {
                return;
            }
            WindowsFormsHost winFormHost = (TabContainer.MenuShowPan.SelectedItem as TabItem).Content as WindowsFormsHost;
            if (winFormHost == null || winFormHost.Tag == null)
            {
                return;
            }
            System.Windows.Forms.Panel wpfPanel = winFormHost.Tag as System.Windows.Forms.Panel;

            IntPtr m_ptrWarn = new IntPtr((int)wpfPanel.Tag);
            Win32API.Rect warnRect=new Win32API.Rect();
            Win32API.GetWindowRect(m_ptrWarn, ref warnRect);
          
            int newWidth = (int)winFormHost.ActualWidth;
            int newheight = (int)winFormHost.ActualHeight;
            wpfPanel.AutoScroll = false;
            wpfPanel.HorizontalScroll.Visible = false;
            wpfPanel.VerticalScroll.Visible = false;
            // Horizontal centring offset. For example, a host 1000 wide and a window 800 wide give
            // X = 100. A host 700 wide makes the offset negative, so the branch below resets X to
            // 0 and turns on horizontal scrolling.
            int X = (int)(winFormHost.ActualWidth - (warnRect.Right - warnRect.Left)) / 2;
            if (newWidth < (warnRect.Right - warnRect.Left))
            {
                wpfPanel.AutoScroll = true;
                wpfPanel.HorizontalScroll.Visible = true;
                X = 0;
            }
            newWidth = warnRect.Right - warnRect.Left;
            // Vertical scrolling turns on when the host is not more than 20 taller than the
            // window. For example, a 500-high window scrolls in a 520-high host but not in a
            // 521-high one. Either way, the window keeps its own height.
            if (newheight <= (warnRect.Bottom - warnRect.Top)+20)
            {
                newheight =( warnRect.Bottom - warnRect.Top);
                wpfPanel.AutoScroll = true;
                wpfPanel.VerticalScroll.Visible = true;
            }
            else
            {
                newheight = (warnRect.Bottom - warnRect.Top);
            }
            if (wpfPanel.AutoScroll==true)
            {
                // The scroll extent equals the native window's size, so the panel can scroll to
                // show all of it.
                wpfPanel.AutoScrollMinSize=new System.Drawing.Size(newWidth,newheight);
            }

            // MoveWindow is called with repaint false. The panel is hidden and shown again on a
            // later message-loop pass to force a redraw, and only then is the web loading panel
            // closed.
            Win32API.MoveWindow(m_ptrWarn, X, 0, newWidth, newheight, false);
            wpfPanel.Hide();
            wpfPanel.BeginInvoke(new Action(()=> {
                wpfPanel.Show();
                CloseWebLoadingPan();
            }));
        }

        /// <summary>
        /// Keeps a visible loading window aligned after the menu opens. The parameters' difference
        /// is added to its position together with this.Left and its current Left. For example, 65
        /// and 165 add 100.
        /// </summary>
        public void LeftPan_OpenLeftMenuEndEvent(double minLeftPanWidth, double maxLeftPanWidth)
        {
            if (_LaodingAnimationWin != null && _LaodingAnimationWin.Visibility == Visibility.Visible)
            {
                _LaodingAnimationWin.Width = _LaodingAnimationWin.ActualWidth;
                _LaodingAnimationWin.Left = this.Left + _LaodingAnimationWin.Left + (maxLeftPanWidth - minLeftPanWidth);
            }
        }

        /// <summary>
        /// 双击显示网络状态窗口-暂时去掉不弹出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ShowNetStatus_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        //主界面加载完成，开启阻止系统关机监视
        void myShutDown()
        {
            // The timer is created once with a 3-second interval and reused on later calls.
            if (shutdownTimer == null)
            {
                shutdownTimer = new System.Windows.Threading.DispatcherTimer();
                shutdownTimer.Interval = TimeSpan.FromSeconds(3);
                shutdownTimer.Tick += new EventHandler(shutdownTimer_Tick);
            }

            shutdownTimer.Start();
            LogHelper.WriteInfoLog("myShutDown Start");
        }

        /// <summary>
        /// Runs on every tick while the timer is on. It closes exitWaiting if one exists, then
        /// calls SysCom.ForceQuit. The timer is not stopped here.
        /// </summary>
        private void shutdownTimer_Tick(object sender, EventArgs e)
        {
            LogHelper.WriteInfoLog("shutdownTimer_Tick -> ForceQuit()");
            if (exitWaiting != null)
            {
                LogHelper.WriteInfoLog("shutdownTimer_Tick -> exitWaiting.Close();");
                exitWaiting.Close();
            }
            SysCom.ForceQuit();
        }

        private void UpdateBanksStatesPic()
        {
            // Skipped when bankStatueManage has not been set. It refreshes the bank status images
            // from the manager's current list.
            if (bankStatueManage != null)
            {
                ConState.TBankStatus(bankStatueManage.BankStateList);   //更新联网智付图片
            }
        }

        /// <summary>
        /// 无法访问网络
        /// </summary>
        /// <param name="speed">速率</param>
        void showNetStatus_ShowNoNetWinEvent(int speed,int NetSendTime,string strserverurl)
        {
            // Packs the speed, send time and server URL into one "key=value;" string, for example
            // "netspeed=0;NetSendTime=3000;ServerUrl=...".
            string Otheinfo = "netspeed=" + speed.ToString()+";NetSendTime="+ NetSendTime.ToString() + ";ServerUrl=" + strserverurl;
            BuriedPointBLL.BuriedPoint(new BuriedInfo { OBJCOD = "CBSBrokenNet", EVTCOD = "ERR", OBJTYP = "ERR", STATIM = DateTime.Now, ENDTIM = DateTime.Now, USRNBR = lgObj.LoginUser.USRNBR.ToString(), PRJCOD = loginFrm.ProjectNum.ToString(), OTHINF = Otheinfo });
            Boolean bIsDialog = false;
            // Placement is computed from this window's size. For example, with ActualHeight 800,
            // footer 40, ActualWidth 1366 and Left 0, the box gets 728 and 838 as its vertical and
            // horizontal arguments.
            noNetWinFrm = new NewMsgBoxWindow(5, "WSNS006", this, bIsDialog, false, this.ActualHeight - dp_foot.ActualHeight - 32, this.ActualWidth + Left - 528);
            // Both closing paths, this event and showNetStatus_CloseNoNetWinEvent, reset
            // NoNetWindowExisted. The state event keeps the box's WindowState in step with the
            // value it raises.
            noNetWinFrm.closeWinEvent += new NewMsgBoxWindow.closeWin(msgBox_closeWinEvent);
            noNetWinFrm.winStateChangeEvent += new NewMsgBoxWindow.winStateChange(noNetWinFrm_winStateChangeEvent);
            noNetWinFrm.Owner = this ;
            noNetWinFrm.WindowState = this.WindowState;
            noNetWinFrm.Activate();
            // Set before showing, because ShowDialog blocks until the box closes.
            showNetStatus.NoNetWindowExisted = true;

            // bIsDialog is false, so the box is normally modeless. The Show or ShowDialog choice
            // still follows the window's own isDialogWin value.
            if (!noNetWinFrm.isDialogWin)
            {
                noNetWinFrm.Show();
            }
            else
            {
                noNetWinFrm.ShowDialog();
            }
        }

        void showNetStatus_CloseNoNetWinEvent()
        {
            // The flag is reset even when no box was ever created.
            if (noNetWinFrm != null)
            {
                noNetWinFrm.Close();
            }
            showNetStatus.NoNetWindowExisted = false;
        }

        /// <summary>
        /// 双击系统时钟显示网络设置窗口
        /// </summary>
        void showNetStatus_ShowNetCheckWinEvent()
        {
                // Opens the settings window modally on tab index 2. The call returns only after
                // the user closes it.
                SetConfigWindow setWindow = new SetConfigWindow(true,loginFrm);
                setWindow.Owner = this;
                setWindow.SelectNetCheckTab(2);
                setWindow.ShowDialog();
        }

        void msgBox_closeWinEvent()
        {
            showNetStatus.NoNetWindowExisted = false;
        }

        private void noNetWinFrm_winStateChangeEvent(WindowState winState)
        {
            noNetWinFrm.WindowState = winState;
        }

        /// <summary>
        /// 信息提醒，不判断网络状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void sendMessage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Opens page "SYW00007" with false and "Top", in the same way as non-guide help items.
            OpenPage("SYW00007", false,"Top");
        }

        /// <summary>
        /// 界面任意处鼠标按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //判断搜索按钮提示框是否显示，如果显示则关闭，并将焦点切换
            CloseSearchPopUp();
            // Marking the event handled keeps the press from bubbling further once the popup is
            // closed.
            e.Handled = true;
        }

        /// <summary>
        /// 窗体失去得到焦点状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseWindow_Deactivated(object sender, EventArgs e)
        {
            CloseSearchPopUp();
        }

        /// <summary>
        /// 关闭搜索提示框
        /// </summary>
        private void CloseSearchPopUp()
        {
            // Moving focus to txtTmp after closing keeps keyboard focus off the popup's content.
            if (mySearch.PopMenuPan.IsOpen)
            {
                mySearch.PopMenuPan.IsOpen = false; 
            }
            mySearch.txtTmp.Focus();
        }
         /// <summary>
        /// 浏览器放大缩小
        /// </summary>
        /// <param name="val"></param>
        public void myZoom_ZoomValueChangeEvent(double val)
        {
            LogHelper.WriteInfoLog("myZoom_ZoomValueChangeEvent start 浏览器放大缩小");
                try
                {
                  // IE version above 8 uses the IE-based browsers. Otherwise the value is
                  // converted by SysCom.getZoomVal and applied to the Chromium browsers. BI
                  // content is zoomed in every case.
                  if (SysCom.GetIeVersion().Major > 8)
                  {
                      if (homeWebBrowser_ie != null || webBrowser_ie != null)
                      {
                          // If either IE browser is still loading, the zoom is deferred to a
                          // 1-second polling timer. Otherwise it is applied at once.
                          if ((homeWebBrowser_ie != null && homeWebBrowser_ie.ReadyState != System.Windows.Forms.WebBrowserReadyState.Complete) || (webBrowser_ie != null && webBrowser_ie.ReadyState != System.Windows.Forms.WebBrowserReadyState.Complete))
                          {
                              webZoomByTime(val);
                          }
                          else
                          {
                              DoWebZoom(val);
                          }
                      }
                  }
                  else
                  {
                      double dTmpVal = SysCom.getZoomVal(val);
                      if (cwb != null)
                          cwb.SetZoomLevel(dTmpVal);//主界面子菜单
                      if (homeCwb != null)
                      {
                          // SetZoomLevel is only called once the home Chromium browser is
                          // initialized. Before that, the change is logged and dropped.
                          if (homeCwb.IsBrowserInitialized)
                          {
                              homeCwb.SetZoomLevel(dTmpVal);//主界面快捷菜单
                          }
                          else 
                          {
                              LogHelper.WriteExceptionLog("[homeCwb.SetZoomLevel] CefBrowser instance is not yet initialized !");
                          }
                      }
                  }
                  
                ZoomBIWeb(val);
            }
            catch (Exception ex)
            {

                LogHelper.WriteExceptionLog("zoom error:"+ex.Message+","+ex.StackTrace);
            }
        }

        /// <summary>
        /// Each call replaces any earlier timer, so only the most recent zoom value is applied. The
        /// value travels in the timer's Tag.
        /// </summary>
        private void webZoomByTime(double zoomVal)
        {
            LogHelper.WriteInfoLog("webZoomByTime");
            if (webZoomTime != null)
            {
                webZoomTime.Stop();
                webZoomTime.IsEnabled = false;
            }
            webZoomTime = new System.Windows.Threading.DispatcherTimer();
            webZoomTime.Interval = new TimeSpan(0, 0, 1);
            webZoomTime.Tag = zoomVal;
            webZoomTime.Tick +=new EventHandler(webZoomTime_Tick);
            webZoomTime.Start();
        }

        private void webZoomTime_Tick(object sender, EventArgs e)
        {
            // Polls every second until at least one IE browser is complete. DoWebZoom then zooms
            // only the browsers that are complete, and the timer stops.
            if ((homeWebBrowser_ie != null && homeWebBrowser_ie.ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete) || (webBrowser_ie != null && webBrowser_ie.ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete))
            {
                double zoomVal = (double)webZoomTime.Tag;
                DoWebZoom(zoomVal);
                webZoomTime.Stop();
                webZoomTime.IsEnabled = false;
            }
        }

        private void DoWebZoom(double zoomVal)
        {
            LogHelper.WriteInfoLog("DoWebZoom");
            if (homeWebBrowser_ie != null && homeWebBrowser_ie.ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
            {
                // The zoom value is truncated to an int, so 110.7 becomes 110.
                homeWebBrowser_ie.Zoom((int)zoomVal);
            }
            if (webBrowser_ie != null && webBrowser_ie.ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
            {
                webBrowser_ie.Zoom((int)zoomVal);
            }
        }

        /// <summary>
        /// BI内嵌网页浏览器放大缩小
        /// </summary>
        /// <param name="zoomVal"></param>
        private void ZoomBIWeb(double zoomVal)
        {
            LogHelper.WriteInfoLog("ZoomBIWeb");
            BIBLL.Zoom(zoomVal);
        }

        /// <summary>
        /// Reads the saved zoom for menu "MainWeb" from the user's MenuLayout.xml and falls back to
        /// 100 when the file is absent. Any exception, such as a missing attribute, is logged, and
        /// myZoom is left unchanged.
        /// </summary>
        private void LoadZoomVal()
        {
            try
            {
                double dZoomVal = 100;
                string sXmlFilePath = System.AppDomain.CurrentDomain.BaseDirectory;
                // BaseDirectory ends with a backslash, so i points at that trailing backslash, and
                // the four characters before it are cut off. For example, "C:\X\Bin\" becomes
                // "C:\X", giving "C:\X\SysData\<USRNBR>\MenuLayout.xml".
                int i = sXmlFilePath.LastIndexOf("\\");
                sXmlFilePath = sXmlFilePath.Substring(0, i - 4) + "\\SysData\\" + lgObj.LoginUser.USRNBR + "\\MenuLayout.xml";

                //文件存在
                if (File.Exists(sXmlFilePath))
                {
                    XmlDocument xmlFile = new XmlDocument();
                    xmlFile.Load(sXmlFilePath);

                    // Only children of the first top-level node are scanned. If several MENU nodes
                    // match, the last one wins.
                    foreach (XmlNode node in xmlFile.ChildNodes[0].ChildNodes)
                    {
                        if (node.Name.Equals("MENU") && node.Attributes["MenuId"].Value.Equals("MainWeb"))
                        {
                            // On a parse failure, TryParse writes 0 into dZoomVal, so an
                            // unreadable value sets the zoom to 0 rather than 100.
                            double.TryParse(node.Attributes["ZoomVal"].Value, out dZoomVal);
                        }
                    }
                }

                myZoom.ZoomVal = dZoomVal;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.StackTrace + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 鼠标按下拖动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TopMinPan_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The handler ignores presses while bllockStatueChanged is set.
            if (bllockStatueChanged)
                return;
            //左键按下
            if (e.LeftButton == MouseButtonState.Pressed && System.Windows.Forms.Screen.AllScreens.Length > 1) 
            {
                if (noNetWinFrm != null)
                {
                    noNetWinFrm.Close();
                }
                this.DragMove();
            }
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (System.Windows.Forms.Screen.AllScreens.Length > 1)
                    this.recMaxWindow_MouseDown(null, null);
            }

            //关闭从菜单栏弹出的登录状态
            recMaxWindow_MouseDown(null, null);
            popMenu.IsOpen = false;
            popMenu.Height = this.Height;
            // The popup is closed, sized to the window height and offset upward by that height,
            // ready for its next opening.
            popMenu.VerticalOffset = -this.Height;
            popMenu.HorizontalOffset = 0;
            e.Handled = true;
        }

        private void TopMinPan_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Released && System.Windows.Forms.Screen.AllScreens.Length > 1)
                this.recMaxWindow_MouseDown(null, null);
        }

        private void MinUserTopImg_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// 左侧展开图片按钮鼠标左键按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgExpend_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // In mini state this expands the menu to 165 and refreshes the bank images.
                // Otherwise it collapses the menu through the same begin, close and end sequence
                // the panel's own events use.
                if (LeftPan.IsMiniState)
                {
                    ConState.LeftMenuWidth = 165;
                    FepStatus.LeftMenuWidth = 165;
                    LeftPan.dp_min_head_MouseDown(sender, e, true);
                    LeftPan.IsMiniState = false;
                    LeftPanCopy.IsMiniState = false;
                    dpMenu.Width = LeftPan.MenuWidth;
                    if (bankStatueManage != null)
                    {
                        ConState.TBankStatus(bankStatueManage.BankStateList);   //展开菜单显示银行状态图
                    }
                    e.Handled = true;
                    BuriedPointBLL.BuriedPoint(new BuriedInfo { OBJCOD = "homeMainPan-TopMenu-showLeftMent", EVTCOD = "click", OBJTYP = "EVT", STATIM = DateTime.Now, ENDTIM = DateTime.Now, USRNBR = lgObj.LoginUser.USRNBR.ToString(), PRJCOD = loginFrm.ProjectNum.ToString(), OTHINF = "" });
                    // BI is resized after layout through the dispatcher. Its width is the window
                    // width minus 164 when expanded and minus 50 when collapsed.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {   
                        BIBLL.Resize((int)(this.Width - 164), (int)TabContainer.ActualHeight);  //BI Resize
                    }));
                }
                else
                {
                    LeftPanCopy.IsMiniState = true;
                    LeftPan.IsMiniState = true;
                    LeftPan.IsMini = true;
                    // These three calls run in order. The begin step sets the collapsed margin and
                    // widths, CloseLeftPan closes the panel, and the end step animates the margin
                    // and fixes the loading window.
                    LeftPan_CloseLeftMenuBeginEvent();
                    LeftPan.CloseLeftPan();
                    LeftPan_CloseLeftMenuEndEvent();
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {   
                        BIBLL.Resize((int)(this.Width - 50), (int)TabContainer.ActualHeight);  //BI Resize
                    }));
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("imgExpend_MouseLeftButtonDown:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        private void imgHelp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
       

        /// <summary>
        /// 帮助菜单面板点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="MnuSub"></param>
        private void StpnlHelpMouseLeftButtonDown(object sender, MouseButtonEventArgs e, String MnuSub)
        {
            // "NewUserMsg" opens the guide. Any other MnuSub is opened as a page with false and
            // "Top".
            if (MnuSub.Equals("NewUserMsg"))
            {
                // The guide popup is opened from a background thread after a short delay.
                // Meanwhile, showAllGuid is sent to the home browsers on this thread.
                Thread openguid = new Thread(new ThreadStart(openGuid));
                openguid.Start();
                try
                {
                    ClientToWeb.showAllGuid(homeWebBrowser_ie, homeCwb);
                    BuriedPointBLL.BuriedPoint(new BuriedInfo { OBJCOD = "homeMainPan-TopMenu-NewUserMsy", EVTCOD = "click", OBJTYP = "EVT", STATIM = DateTime.Now, ENDTIM = DateTime.Now, USRNBR = lgObj.LoginUser.USRNBR.ToString(), PRJCOD = loginFrm.ProjectNum.ToString(), OTHINF = "" });
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog("StpnlHelpMouseLeftButtonDown:" + ex.Message + "\r\n" + ex.StackTrace);
                }
            }
            else
            {
                OpenPage(MnuSub, false,"Top");
            }
        }

        private void openGuid()
        {
            // Waits 300 ms, then opens popGuid on the UI thread through Dispatcher.Invoke, because
            // the popup belongs to that thread.
            Thread.Sleep(300);
            this.Dispatcher.Invoke(new Action(()=> {
                popGuid.IsOpen = true;
            }));
        }
    }
}
