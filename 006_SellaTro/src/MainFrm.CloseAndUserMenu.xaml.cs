/*
 * Handles shutdown of the main window, re-login to the FEP host, sizing of embedded external
 * windows, and the user menu in the top bar (configuration, logo toggle, photo, unified-user
 * pages, theme). Closing runs Window_Closing, then CloseAllFrm, which either calls CloseMainFrm at
 * once or hands the numeric-tagged frames in dicFrm to a DoSendMsg thread. CloseMainFrm queues
 * EndErp and the logout on WorkThread and, once logout succeeds, marshals back to the Dispatcher
 * to free browsers, save the menu layout and force the process to quit. Back-end calls run as
 * WorkThread messages, while UI changes go through Dispatcher; dicFrm, dicUsrMnu, IsRelogin and
 * isUserIE are shared state read across these paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BaseDB;
using SellaTro.CBSControl.CBS6Control;
using SellaTro.CBSDll;
using SellaTro.Entity;
using System.Runtime.Serialization.Json;
using SellaTro.CBSControl;
using CefSharp.WinForms;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Windows.Forms.Integration;

namespace SellaTro
{
    /// <summary>
    /// MainFrm.xaml 的交互逻辑
    /// </summary>
    public partial class MainFrm : BaseWindow
    {
        /// <summary>
        /// 重新登录到FEP主机
        /// 当网络异常或者掩盖重复登录时
        /// </summary>
        /// <param name="obj"></param>
        private void ReLogin(object[] obj)
        {
            bool reloginResult;
            try
            {
                LogHelper.WriteTestLog("ReLogin start");
                // Defaults to "1" so that a missing or half-built login form still takes the
                // type-"1" branch below; any exception while reading the tab is swallowed for the
                // same reason.
                string loginType = "1";
                try
                {
                    loginType = loginFrm.logincontainer.loginTab.LoginType;
                }
                catch (Exception)
                {

                }
                // Re-login runs for type "0", or for type "1" only when m_strUniLgnFlg is not "1";
                // in every other case the method just writes its start and end log lines and
                // leaves the timers as they are.
                if (loginType.Equals("0") || (loginType.Equals("1") && (!m_strUniLgnFlg.Equals("1"))))
                {
                    LogHelper.WriteTestLog("FMBaseDllBLL.ReLogin() start");
                    // The FEP re-login call runs on the calling thread; only the follow-up UI and
                    // timer work is posted to the Dispatcher.
                    reloginResult = FMBaseDllBLL.ReLogin();
                    LogHelper.WriteTestLog("FMBaseDllBLL.ReLogin() end,ret=" + reloginResult.ToString());
                    // BeginInvoke returns at once, so an exception inside this lambda is raised on
                    // the UI thread and is not caught by the surrounding try block.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (reloginResult)
                        {
                            SysCom.m_bIsConnected = true;
                            bankStatueManage.SetGetBankInfoStatues(true);
                            if (this.getCetStsTimer != null)
                            {
                                this.getCetStsTimer.Start();
                            }
                            if (this.getFepStatusTimer != null)
                            {
                                this.getFepStatusTimer.Start();
                            }
                            // The C9 token renewal timer is restarted only when SysCom.m_bGetC9Tkn
                            // is set, so a session that never obtained that token does not start
                            // renewing it.
                            if (SysCom.m_bGetC9Tkn && this.renewalC9TknTimer != null)
                            {
                                this.renewalC9TknTimer.Start();
                            }
                            LogHelper.WriteTestLog("ReLogin Success. 重新启动定时任务");
                        }
                        else
                        {
                            // On failure no timers are restarted; SetFepStatus is left to reflect
                            // the disconnected state.
                            SetFepStatus();
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ReLogin:" + ex.Message + "\r\n" + ex.StackTrace);
            }
            LogHelper.WriteTestLog("ReLogin end");
        }

        /// <summary>
        /// 嵌入外部界面，当窗体大小改变时，嵌入界面大小也改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void host_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The host's Tag must hold the WinForms Panel that parents the external window, and
            // that panel's Tag must hold the external window handle as a boxed int; the casts
            // throw if either is missing.
            System.Windows.Forms.Integration.WindowsFormsHost host = sender as System.Windows.Forms.Integration.WindowsFormsHost;
            System.Windows.Forms.Panel panel = host.Tag as System.Windows.Forms.Panel;
            IntPtr ipWind = new IntPtr((int)panel.Tag);
            Win32API.Rect crExternal = new Win32API.Rect();//外部窗体的长宽高
            Win32API.GetWindowRect(ipWind, ref crExternal);
            int widthNet = (int)e.NewSize.Width;
            int heightNet = (int)e.NewSize.Height;
            //x方向移动时相对窗体的左外边框的位置
            panel.AutoScroll = false;
            panel.HorizontalScroll.Visible = false;
            panel.VerticalScroll.Visible = false;
            // Horizontal offset that centres the external window: a 1200 px host with a 1000 px
            // external window gives (1200 - 1000) / 2 = 100; an odd difference of 201 also gives
            // 100 after integer division.
            int moveX = (int)(e.NewSize.Width - crExternal.Right + crExternal.Left) / 2;
            //水平方向
            if (widthNet < (crExternal.Right - crExternal.Left))
            {
                // When the host is narrower than the external window, the panel scrolls
                // horizontally instead and the window is pinned to the left edge (moveX = 0).
                panel.AutoScroll = true;
                panel.HorizontalScroll.Visible = true;
                moveX = 0;
            }
            // The external window keeps its own width whatever the host size; only its position
            // and the panel's scrolling change.
            widthNet = crExternal.Right - crExternal.Left;
            // Vertical scrolling switches on while the host is no more than 20 px taller than the
            // window: with a 700 px window, a 715 px host scrolls and a 721 px host does not. The
            // height is set back to the window's own height in both branches.
            if (heightNet <= crExternal.Bottom - crExternal.Top + 20)
            {
                heightNet = crExternal.Bottom - crExternal.Top;
                panel.AutoScroll = true;
                panel.VerticalScroll.Visible = true;
            }
            else
            {
                heightNet = crExternal.Bottom - crExternal.Top;
            }
            if (panel.AutoScroll)
            {
                // The scroll area is sized to the external window, so scrollbars reach its full
                // width and height.
                panel.AutoScrollMinSize = new System.Drawing.Size(widthNet, heightNet);
            }
            // Moves the window to (moveX, 0) at its unchanged size, with the repaint flag false.
            Win32API.MoveWindow(ipWind, moveX, 0, widthNet, heightNet, false);
        }

        /// <summary>
        /// 关闭打开的界面
        /// </summary>
        public void CloseAllFrm()
        {
            //1.根据类型判断关闭web端的窗口
            SysCom.m_bRun = false;
            // Clearing m_bRun and setting IsCloseing first lets other loops and handlers that
            // check these flags see that shutdown has begun before any tab is closed.
            IsCloseing = true;
            LogHelper.WriteInfoLog("CloseAllFrm start");
            //2.关闭所有的界面 显示主界面
            if (dicFrm.Count() <= 0)
            {
                // With no open frames there is nothing to tear down, so the main window's logout
                // and quit path starts at once.
                CloseMainFrm();
                return;
            }
            // frmNameList collects dictionary keys of tabs closed here on the UI thread;
            // frmLabelList collects the numeric labels of frames that must be closed by the
            // background thread started below.
            List<string> frmNameList = new List<string>();
            List<int> frmLabelList = new List<int>();
            foreach (var info in dicFrm)
            {
                // A Tag that is non-empty, not "BI" and not an internal Chrome page is read as an
                // integer frame label; int.Parse throws for any other text, so such tabs must
                // carry numeric tags.
                if (((Control)info.Value).Tag != null
                    && ((Control)info.Value).Tag.ToString() != ""
                    && ((Control)info.Value).Tag.ToString() != "BI"
                    && !((Control)info.Value).Tag.ToString().Contains(SysCom.INTERNAL_CHROME_WEB_PAGE))
                {
                    frmLabelList.Add(int.Parse(((Control)info.Value).Tag.ToString()));
                }
                else
                {
                    if (((Control)info.Value).Tag != null && ((Control)info.Value).Tag.ToString() == "BI")
                    {
                        // BI tabs are closed through BIBLL using the TabItem's Name and then taken
                        // out of the tab strip.
                        frmNameList.Add(info.Key);
                        //关闭BI窗口
                        BIBLL.CloseBiWebTab(((TabItem)dicFrm[info.Key]).Name);
                        TabContainer.MenuShowPan.Items.Remove(info.Value);
                    }
                    else if (((Control)info.Value).Tag != null && ((Control)info.Value).Tag.ToString().Contains(SysCom.INTERNAL_CHROME_WEB_PAGE))
                    {
                        // Internal Chrome web pages need no close call of their own; the tab is
                        // simply removed.
                        frmNameList.Add(info.Key);
                        //关闭内部的性能网站
                        TabContainer.MenuShowPan.Items.Remove(info.Value);
                    }
                    else
                    {
                        //关闭所有的界面
                        frmNameList.Add(info.Key);
                        // Tabs with a null or empty Tag are treated as web pages whose web side is
                        // told to close through ClientToWeb.ClosePage, keyed by the TabItem's
                        // Name.
                        TabItem ti = (TabItem)dicFrm[info.Key];
                        // The browser comes from the frm field's child, so every such tab in this
                        // loop passes the same browser instance, not one taken from its own
                        // TabItem.
                        if (frm.Child != null)
                        {
                            // isUserIE picks which browser slot ClientToWeb receives: the IE-based
                            // ExtendedWebBrowser or the CefSharp ChromiumWebBrowser, with the
                            // other argument null.
                            if (isUserIE)
                            {
                                ExtendedWebBrowser ew = frm.Child as ExtendedWebBrowser;
                                LogHelper.WriteInfoLog("调用web端ClosePage方法：url:" + ew.Url?.ToString()+" 参数："+ti.Name);
                                ClientToWeb.ClosePage(ti.Name, ew, null);
                            }
                            else
                            {
                                ChromiumWebBrowser ew = frm.Child as ChromiumWebBrowser;
                                ClientToWeb.ClosePage(ti.Name, null, ew);
                            }
                        }
                        // Tabs are removed from the strip during the loop, but dicFrm itself is
                        // not changed here, because removing from a dictionary while enumerating
                        // it throws.
                        TabContainer.MenuShowPan.Items.Remove(info.Value);
                    }
                }
            }
            //解决C9退出时掉交易问题
            if (frmNameList.Count() > 0 && frmNameList.Count() == dicFrm.Count())
            {
                // When every frame was of the kinds closed above (none carried a numeric label),
                // no background message thread is needed and logout starts directly; dicFrm
                // entries are left in place on this path.
                CloseMainFrm();
                return;
            }
            //解决退出时会有数据销毁过程
            DoMsgThread = new Thread(new ParameterizedThreadStart(DoSendMsg));
            DoMsgThread.Priority = ThreadPriority.Highest;
            DoMsgThread.IsBackground = true;
            // CloseMainFrm is not called on this path, and the numeric-labelled entries stay in
            // dicFrm, which Window_Closing uses to cancel the close.
            DoMsgThread.Start(frmLabelList);

            //同时把界面从集合中移除
            foreach (var fName in frmNameList)
            {
                // Only the keys closed above are removed, after the enumeration has finished.
                dicFrm.Remove(fName);
            }
            //解决C环境中存在dialog时系统退出C环境还会在的问题 20200520
            foreach (var key in showDialogList.Keys)
            {
                // Each open dialog's window handle is sent message 1425 and given 100 ms before
                // its Close is called; the sleep runs on the calling thread, so the UI is held for
                // 100 ms per dialog.
                Win32API.SendMessage(new IntPtr(key), 1425, new IntPtr(0), new IntPtr(0));
                Thread.Sleep(100);
                showDialogList[key].Close();
            }
        }
        /// <summary>
        /// Starts the final shutdown: records usage timing, stops status polling, queues the
        /// external-system shutdown, then either logs out and quits or, during re-login, queues
        /// LoginOut instead. It returns true on both paths.
        /// </summary>
        private bool CloseMainFrm()
        {
            LogHelper.WriteInfoLog("CloseMainFrm start");
            // The exit waiting window is shown only for the Chromium browser path; it is closed
            // again further down after a successful logout.
            if (!isUserIE)
            {
                ExitSystemWaiting();
            }
            // Records how long the home page or the current web menu was on screen: ShowHome picks
            // the home timer, otherwise curentWebId must be non-empty for the menu timer to be
            // logged.
            if (ShowHome)
            {
                CBSDll.BuriedPointBLL.BuriedPoint(new BuriedInfo
                {
                    OBJCOD = "homeMainPan-ShowHome-Open",
                    EVTCOD = "click",
                    OBJTYP = "EVT",
                    STATIM = ShowHomeStartTime,
                    ENDTIM = DateTime.Now,
                    USRNBR = this.lgObj.LoginUser.USRNBR.ToString(),
                    PRJCOD = loginFrm.ProjectNum.ToString(),
                    OTHINF = "",
                });
            }
            else if (!string.IsNullOrEmpty(curentWebId))
            {
                CBSDll.BuriedPointBLL.BuriedPoint(new BuriedInfo
                {
                    OBJCOD = "Show-" + curentWebId + "-OpenTime",
                    EVTCOD = "click",
                    OBJTYP = "EVT",
                    STATIM = ShowMenuStartTime,
                    ENDTIM = DateTime.Now,
                    USRNBR = this.lgObj.LoginUser.USRNBR.ToString(),
                    PRJCOD = loginFrm.ProjectNum.ToString(),
                    OTHINF = "",
                });
            }

            // The FEP status timer is stopped so that polling does not report a disconnect while
            // logging out.
            if (this.getFepStatusTimer != null)
            {
                this.getFepStatusTimer.Stop();
            }

            //关闭外部系统
            WorkThread.SendWorkMessage(new InvokeWrok(EndErp), null);

            // Event tracking is stopped on the calling thread, while the external system is shut
            // down through the queued EndErp message.
            WorkEventTracking.stop();

            // IsRelogin separates a full exit, which ends with ForceQuit, from a user switch,
            // which goes through LoginOut and keeps the process running.
            if (!IsRelogin)
            {
                WorkThread.SendWorkMessage(new InvokeWrok((obj) =>
                {
                    // m_bShowLogoutError is passed to the logout call; if the call returns false,
                    // nothing after it runs, so browsers are not freed and the process does not
                    // quit from here.
                    bool result = FMBaseDllBLL.Logout(m_bShowLogoutError);
                    if (result)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            LogHelper.WriteInfoLog("Logout res" + result);

                            LogHelper.WriteInfoLog("CloseMainFrm start 2222");
                            //退出所有的子系统
                            BrowserManager.FreeBrowser(cwb, webBrowser_ie);
                            BrowserManager.FreeBrowser(homeCwb, homeWebBrowser_ie);


                            LogHelper.WriteInfoLog("CloseMainFrm start 3333");
                            // Saves the user's left-panel mini state and zoom level under the user
                            // number, before ForceQuit ends the process.
                            SellaTro.CBSDll.CommandMenuManager.SaveMenuLayout(lgObj.LoginUser.USRNBR, LeftPan.IsMini, myZoom.ZoomVal);
                            LogHelper.WriteInfoLog("CloseMainFrm start 444444444");

                            LogHelper.WriteInfoLog("CloseMainFrm start 55555555");
                            LogHelper.WriteInfoLog("CloseMainFrm start 6666666");
                            if (exitWaiting != null)
                            {
                                LogHelper.WriteInfoLog("CloseMainFrm -> exitWaiting.Close();");
                                exitWaiting.Close();
                            }
                            LogHelper.WriteInfoLog("CloseMainFrm start 7777");
                            // Final step of a normal exit; every cleanup meant to run on close
                            // must come before this call.
                            SysCom.ForceQuit();

                        }));
                    }
                }), null);
                return true;
            }
            else
            {
                // During re-login the logout runs through LoginOut with the same error-display
                // flag, and the process is not forced to quit.
                WorkThread.SendWorkMessage(new InvokeWrok(LoginOut), new object[] { m_bShowLogoutError });
                return true;
            }
        }

        /// <summary>
        /// 结束调用外部系统
        /// </summary>
        /// <param name="ajArray"></param>
        private void EndErp(object[] ajArray)
        {
            try
            {
                // BaseDirectory normally ends with a backslash, so LastIndexOf finds that trailing
                // one; Substring(0, index - 4) then drops the four characters before it, e.g.
                // "C:\App\bin\" (index 10) gives "C:\App", and the plugin path becomes
                // "C:\App\Plugin\FCErp.dll".
                var path = System.AppDomain.CurrentDomain.BaseDirectory;
                var index = path.LastIndexOf(@"\");
                var realPath = path.Substring(0, index - 4) + "\\Plugin\\FCErp.dll";
                // The ERP interface is called only when the plugin file exists; a base path too
                // short for the Substring throws and ends up in the catch below.
                if (System.IO.File.Exists(realPath))
                {
                    LogHelper.WriteDEBUGLog("EndErp");
                    // Uses the same ERP entry point with the second argument true and the current
                    // IsRelogin flag, together with the stored handle intHand.
                    ERPDLL.GetERPInterface(intHand, true, IsRelogin);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("StartErp:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Close handler for the main window: on a normal exit it runs myShutDown, marks CloseType
        /// "1" and closes all frames. During re-login it lets the close proceed untouched.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                LogHelper.WriteInfoLog("Window_Closing start");
                if (!IsRelogin)
                {
                    myShutDown();
                    CloseType = "1";
                    CloseAllFrm();
                    // Frames with numeric labels are still in dicFrm after CloseAllFrm, so the
                    // close is cancelled and the window stays open while the DoSendMsg thread
                    // works through them.
                    if (dicFrm.Count() > 0)
                    {
                        LogHelper.WriteInfoLog("Window_Closing e.Cancel = true;");
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 跳转统一用户页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void usrItemUniUser_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // All parameter and token lookups run on WorkThread; only the browser launch is
            // marshalled back to the UI thread.
            WorkThread.SendWorkMessage(new InvokeWrok(new Action<object[]>((para) =>
            {
                string actionUrl = string.Empty;
                PamInfo paHost = new PamInfo();
                var result0 = FMBaseDllBLL.getPamInf("UNIFIEDU", "UNIFIEDU", "UNHOST", out paHost);
                PamInfo paReguv = new PamInfo();
                var result1 = FMBaseDllBLL.getPamInf("UNIFIEDU", "UNIFIEDU", "REGURL", out paReguv);
                // The host and the registration path both come from the UNIFIEDU parameter group;
                // if either lookup returns -1 the translated "WSMB076" message is shown and no
                // browser is opened.
                if (result0 == -1 || result1 == -1)
                {
                    MessageBox.Show(LanguageStr.getTranStr("WSMB076"));
                    return;
                }
                // The full URL is the host value followed by the registration path, concatenated
                // with no separator added.
                actionUrl = paHost.PamNam + paReguv.PamNam;
                string reqtxtStr = string.Empty;
                string reqsigStr = string.Empty;
                string errMsg = string.Empty;
                // A failed pre-login token request is only logged; the page still opens, with
                // empty reqtxt and reqsig values.
                if (FMBaseDllBLL.GetTokenBeforeLogin(out reqtxtStr, out reqsigStr, out errMsg) == -1)
                {
                    LogHelper.WriteTestLog("获取统一用户令牌失败:" + errMsg);
                }
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        // Starting a process with a URL opens it in the system's default browser;
                        // the token values are appended to the query string as they are.
                        System.Diagnostics.Process.Start(actionUrl + "?reqtxt=" + reqtxtStr + "&reqsig=" + reqsigStr);
                    }
                    catch (Win32Exception win32Ex)
                    {
                        LogHelper.WriteExceptionLog(win32Ex,"打开默认浏览器异常");
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteExceptionLog(ex, "打开默认浏览器其它异常");
                    }
                }));
            })), null);
        }
        /// <summary>
        /// 跳转统一用户信息维护页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void usrItemUniUserUpdate_MouseDown(object sender, MouseButtonEventArgs e)
        {
            WorkThread.SendWorkMessage(new InvokeWrok(new Action<object[]>((para) =>
            {
                PamInfo paHost = new PamInfo();
                var result0 = FMBaseDllBLL.getPamInf("UNIFIEDU", "UNIFIEDU", "UNHOST", out paHost);
                PamInfo paMntUrlv = new PamInfo();
                var result1 = FMBaseDllBLL.getPamInf("UNIFIEDU", "UNIFIEDU", "MNTURL", out paMntUrlv);
                if (result0 == -1 || result1 == -1)
                {
                    MessageBox.Show(LanguageStr.getTranStr("WSMB076"));
                    return;
                }
                // Same host as the registration link but with the MNTURL path, and it uses a
                // post-login token pair in dataToken and sigToken.
                string actionUrl = paHost.PamNam + paMntUrlv.PamNam;
                string dataToken = string.Empty;
                string sigToken = string.Empty;
                string errMsg = string.Empty;
                // As with the registration link, a failed token request is only logged and the
                // page opens with empty tokens.
                var chk1 = FMBaseDllBLL.GetTokenAfterLogin(out dataToken, out sigToken, out errMsg);
                if (chk1 == -1)
                {
                    LogHelper.WriteTestLog("获取统一用户信息维护令牌失败:" + errMsg);
                }
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        System.Diagnostics.Process.Start(actionUrl + "?dataToken=" + dataToken + "&sigToken=" + sigToken);
                    }
                    catch (Win32Exception win32Ex)
                    {
                        // Only a Win32Exception carrying this exact error code shows its message;
                        // any other Win32Exception is caught and produces no output.
                        if (win32Ex.ErrorCode == -2147467259)
                        {
                            MessageBox.Show(win32Ex.Message);
                        }
                    }
                    catch (Exception ex1)
                    {
                        MessageBox.Show(ex1.Message);
                    }
                }));
            })), null);
        }

        /// <summary>
        /// 个人资料，修改密码 皮肤切换 登陆配置 切换用户菜单 安全退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void usrItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Menu actions are refused while either home loading panel is still attached or before
            // InitCompleteDate, so nothing runs against a half-initialised window.
            if (HomeWebPan.Children.Contains(HomeWebLoadPan) || bgHomePan.Children.Contains(bgHomeLoadPan) || InitCompleteDate > DateTime.Now)
            {
                MsgBox.Show(BaseDB.MsgLevel.Explanation, "WSMB001", false, "WSMB033", this, true);
                return;
            }
            UserMenuItem item = sender as UserMenuItem;
            // para (menu entry, empty string, this window) is used only by the fallback cform
            // operation at the end of the chain.
            object[] para = new object[] { item.SysMenu, string.Empty, this };
            string log = "";
            // Dispatch is by the menu entry's COMMAND code; each branch also sets log, which
            // becomes the suffix of the usage-tracking object code sent at the end.
            if (item.SysMenu.COMMAND.Equals("18"))
            {
                log = "Communication configuration";
                SetConfigWindow widCfg = new SetConfigWindow(true, loginFrm);
                widCfg.Owner = this;
                this.Activate();
                widCfg.ShowDialog();
            }
            else if (item.SysMenu.COMMAND.Equals("11"))
            {
                log = "Relogin";
                reLogin(true);
            }
            else if (item.SysMenu.COMMAND.Equals("94"))
            {
                log = "Upload photo";
                UserItem.IsOpen = false;
                // The photo form gets the login object and current head image, and its
                // ChangeHeadPhotoEvent is wired to hFrm_ChangeHeadPhotoEvent so a new photo
                // updates the top bar and the user record.
                HeadPicFrm hFrm = new HeadPicFrm(lgObj, headImg);
                hFrm.Owner = this;
                hFrm.ShowInTaskbar = false;
                hFrm.ChangeHeadPhotoEvent += new HeadPicFrm.ChangeHeadPhotoHandler(hFrm_ChangeHeadPhotoEvent);
                this.Activate();
            }
            else if (item.SysMenu.COMMAND.Equals("95"))
            {
                log = "Questionnaire";
                // The survey is fetched on WorkThread only when the login carries a survey URL;
                // otherwise the "WSMB026" explanation is shown.
                if (!string.IsNullOrEmpty(lgObj.SUVURL))
                {
                    WorkThread.SendWorkMessage(new InvokeWrok(GetSurvey), new object[] { true });
                }
                else
                {
                    this.Activate();
                    MsgBox.Show(BaseDB.MsgLevel.Explanation, "WSMB001", false, "WSMB026", this, true);
                }
            }
            else if (item.SysMenu.COMMAND.Equals("19"))
            {
                log = "ChangeTheam";
                theamItem_MouseDown(sender, e);
            }
            else if (item.SysMenu.COMMAND.Equals("20"))
            {
                log = "MobileOnOff";
                if (mobileinfo != null)
                {
                    mobileinfo.LoginTime = lgObj.LoginUser.DATTIM == null ? "" : lgObj.LoginUser.DATTIM;
                    mobileinfo.PageSessionId = PageSessionId;
                    CBSDll.OperationFactory.CreateOperate(OperatType.wform.ToString()).CreatContent(new object[] { "1", OperatType.Mobile.ToString(), mobileinfo, this });
                }
            }
            else if (item.SysMenu.COMMAND.Equals("21"))
            {
                log = "Panel configuration";
                Label_MouseDown(sender, e);
            }
            else if (item.SysMenu.COMMAND.Equals("22"))
            {
                log = "ChangeLogo";
                UploadLogo(sender, e);
            }
            else if (item.SysMenu.COMMAND.Equals("23"))
            {
                log = "ShowLogo";
                SetLogoIsShow(item);
            }
            else if (item.SysMenu.COMMAND.Equals("24"))
            {
                log = "NoShowLogo";
                SetLogoIsShow(item);
            }
            else if (item.SysMenu.COMMAND.Equals("99"))
            {
                log = "Safe exit";
                btnExit_MouseDown(sender, e);
            }
            else if (item.SysMenu.COMMAND.Equals("100"))
            {
                log = "IndividualAccount";
                UserItemMenuClick(sender, e);
            }
            else if (item.SysMenu.COMMAND.Equals("16"))
            {
                log = "upduserinfotitle";
                UserItem.IsOpen = false;
                UpdateUserInfo updUserInfo = new UpdateUserInfo(lgObj, m_strMblFlg);
                updUserInfo.Owner = this;
                updUserInfo.ShowDialog();
                this.Activate();
            }
            else
            {
                // Any COMMAND not matched above is opened as a cform operation. Only "13" also
                // closes the personal submenu and sets a log label, so other codes are tracked
                // with an empty suffix.
                CBSDll.OperationFactory.CreateOperate(OperatType.cform.ToString()).CreatContent(para);
                if (item.SysMenu.COMMAND.Equals("13"))
                {
                    log = "updpwdtitle";
                    UserItem.IsOpen = false;
                }
            }
            // One usage record is sent per click, with identical start and end times, after
            // whichever branch ran, including the ones that open modal dialogs.
            CBSDll.BuriedPointBLL.BuriedPoint(new BuriedInfo
            {
                OBJCOD = "homeMainPan-TopMenu-HeadIteam-" + log,
                EVTCOD = "click",
                OBJTYP = "EVT",
                STATIM = DateTime.Now,
                ENDTIM = DateTime.Now,
                USRNBR = this.lgObj.LoginUser.USRNBR.ToString(),
                PRJCOD = loginFrm.ProjectNum.ToString(),
                OTHINF = "",
            });
        }


        /// <summary>
        /// Toggles project logo display: "23" is the show entry and "24" the hide entry. Each click
        /// saves the choice on WorkThread, swaps the entry to the opposite code and text, re-keys
        /// it in dicUsrMnu and updates imgLogo.
        /// </summary>
        private void SetLogoIsShow(UserMenuItem usMenu)
        {
            if (usMenu.SysMenu.COMMAND == "23")
            {
                WorkThread.SendWorkMessage(new InvokeWrok(new Action<object[]>((para) =>
                {
                    FMBaseDllBLL.setShowPrjLogo("Y");

                })), null);
                // The same SysMenu object stays in dicUsrMnu under its new key, so the next
                // LoadUserMenu shows the opposite action.
                usMenu.SysMenu.COMMAND = "24";
                LanguageStr.ChangeLanguage_SystemMenu("WSSH008", usMenu.SysMenu);
                usMenu.MenuValue = usMenu.SysMenu.MnuMnuDsp;
                // The old key is removed before the new one is added because Dictionary.Add throws
                // on a duplicate key.
                dicUsrMnu.Remove("23");
                dicUsrMnu.Add("24", usMenu.SysMenu);
                imgLogo.Visibility = System.Windows.Visibility.Visible;
            }
            else if (usMenu.SysMenu.COMMAND == "24")
            {
                WorkThread.SendWorkMessage(new InvokeWrok(new Action<object[]>((para) =>
                {
                    FMBaseDllBLL.setShowPrjLogo("N");

                })), null);
                usMenu.SysMenu.COMMAND = "23";
                LanguageStr.ChangeLanguage_SystemMenu("WSSH007", usMenu.SysMenu);
                usMenu.MenuValue = usMenu.SysMenu.MnuMnuDsp;
                dicUsrMnu.Remove("24");
                dicUsrMnu.Add("23", usMenu.SysMenu);
                imgLogo.Visibility = System.Windows.Visibility.Collapsed;
            }
        }


        void UploadLogo(object sender, EventArgs e)
        {
            // Opens the logo upload form through the wform operation, with this window passed as
            // the last argument.
            CBSDll.OperationFactory.CreateOperate(OperatType.wform.ToString()).CreatContent(new object[] { "1", "LogoUpload", null, this });
            this.Activate();
        }

        void setCfg_SaveConfigEvent(string serverAddress, string agentServerAddress, string agentServerAccount, string agentServerPwd, string languageName)
        {
            // The five values are packed in a fixed order; SaveSetInformation reads them back by
            // index, with the language name at index 4.
            object[] para = { serverAddress, agentServerAddress, agentServerAccount, agentServerPwd, languageName };
            WorkThread.SendWorkMessage(new InvokeWrok(SaveSetInformation), para);
        }

        /// <summary>
        /// 保存菜单
        /// </summary>
        /// <param name="objParam"></param>
        private void SaveSetInformation(object[] objParam)
        {
            try
            {
                // Panel widths change only when the chosen language differs from the current one:
                // the one language name compared here widens both left panels, and any other name
                // narrows them.
                if (!lgObj.CurLanguage.Equals(objParam[4].ToString()))
                {
                    if (objParam[4].ToString().Equals("英语"))
                    {
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            LeftPan.ChangeWidth(true);
                            LeftPanCopy.ChangeWidth(true);
                        }));
                    }
                    else
                    {
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            LeftPan.ChangeWidth(false);
                            LeftPanCopy.ChangeWidth(false);
                        }));
                    }
                    FMBaseDllBLL.SetCurrentLanguages(objParam[4].ToString());
                }
                // Saves the server address, agent server address, agent account and agent
                // password; only on success does the login form reload its language and the config
                // window close.
                if (FMBaseDllBLL.SaveCommCfg(objParam[0].ToString(), objParam[1].ToString(), objParam[2].ToString(), objParam[3].ToString()))
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        loginFrm.InitLanguage();
                        loginFrm.ChoselagNew.GetCurrentLanguageCode();
                        MsgBox.Show(BaseDB.MsgLevel.Explanation, "WSMB001", false, "WSMB027", this, true);
                        widCfg.Close();
                    }));
                }
                else
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        MsgBox.Show(BaseDB.MsgLevel.Error, "WSMB001", false, "WSMB028", this, true);
                    }));
                }
            }
            catch (Exception ex)
            {
                // Rethrowing leaves the exception to WorkThread; the finally block below still
                // queues the window activation first.
                throw ex;
            }
            finally
            {
                // Queued on every path so that focus returns to the main window once any message
                // box or config window has gone.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    this.Activate();
                }));
            }
        }

        private void hFrm_ChangeHeadPhotoEvent(string photoPath, string newHeadImgNoMster, string newHeadImgNoCompressed)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                // The new photo is loaded from the given file path; the brush, the headImg field
                // and the user's IMGORG and IMGLOG values are all updated together on the UI
                // thread.
                BitmapImage headImg = new BitmapImage(new Uri(photoPath));
                MinUserTopImg.Background = new ImageBrush() { ImageSource = headImg };
                this.headImg = headImg;
                lgObj.LoginUser.IMGORG = newHeadImgNoMster;
                lgObj.LoginUser.IMGLOG = newHeadImgNoCompressed;
            }));
        }

        private void setCfg_CancelConfigEvent(object sender)
        {
            if (null != widCfg)
            {
                widCfg.Close();
            }
        }

        #region 用户菜单

        #region UserItemMenu

        private void bdImg_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A click while the menu popup is already open is ignored, so the menu is not
                // rebuilt under the user.
                if (UserMenuPan.IsOpen)
                {
                    return;
                }
                // Building the menu is queued on WorkThread, which waits briefly and then fills
                // the popup through the Dispatcher.
                WorkThread.SendWorkMessage(new InvokeWrok(LoadUserMenu), null);
            }
            catch (Exception ex)
            {
                MsgBox.Show(BaseDB.MsgLevel.Error, "WSMB001", false, ex.Message, this, true);
            }
        }

        /// <summary>
        /// Opens the user menu popup and rebuilds it from dicUsrMnu each time, closing the theme
        /// and personal submenus and clearing both panels first so repeated opens do not add items
        /// twice.
        /// </summary>
        private void LoadUserMenu(object[] obj)
        {
            Thread.Sleep(100);
            this.Dispatcher.Invoke(new Action(() =>
            {
                UserMenuPan.IsOpen = true;
                UserTheamPan.IsOpen = false;
                UserItem.IsOpen = false;
                UserMenu.Children.Clear();
                UserItemMenu.Children.Clear();
                foreach (string sKey in dicUsrMnu.Keys)
                {
                    // Codes "94", "16" and "13" go into the personal submenu (UserItemMenu); every
                    // other entry goes into the top-level list.
                    if (!sKey.Equals("94") && !sKey.Equals("16") && !sKey.Equals("13"))//除去修改密码   更改头像
                    {
                        SystemMenu sysMenu = dicUsrMnu[sKey];
                        UserMenuItem usrMenu = new UserMenuItem();
                        usrMenu.MenuValue = sysMenu.MnuMnuDsp;
                        usrMenu.SysMenu = sysMenu;
                        usrMenu.Height = 40;
                        usrMenu.Width = 150;
                        // "100" opens the personal submenu and "19" the theme panel, so those two
                        // entries get the right arrow.
                        if (sKey.Equals("100") || sKey.Equals("19"))
                        {
                            usrMenu.SetImgrightarrowShow(true);
                        }
                        // Every entry from dicUsrMnu routes through usrItem_MouseDown, which
                        // dispatches on its COMMAND.
                        usrMenu.MouseLeftButtonUp += new MouseButtonEventHandler(usrItem_MouseDown);
                        UserMenu.Children.Add(usrMenu);
                    }
                    else
                    {
                        SystemMenu sysMenu = dicUsrMnu[sKey];
                        UserMenuItem usrMenu = new UserMenuItem();
                        usrMenu.MenuValue = sysMenu.MnuMnuDsp;
                        usrMenu.SysMenu = sysMenu;
                        usrMenu.Height = 40;
                        usrMenu.Width = 150;
                        usrMenu.MouseLeftButtonUp += new MouseButtonEventHandler(usrItem_MouseDown);
                        UserItemMenu.Children.Add(usrMenu);
                    }
                }

                try
                {
                    //2020-11-25 增加医保产品支持统一用户
                    if (loginFrm.logincontainer.loginTab.LoginType != "0")
                    {
                        // For any login type other than "0", two unified-user entries are added to
                        // the personal submenu. Their SystemMenu objects carry no COMMAND and use
                        // their own click handlers instead of usrItem_MouseDown.
                        SystemMenu fisMenu = new SystemMenu();
                        fisMenu.MnuMnuDsp = LanguageStr.getTranStr("WSMB074");
                        UserMenuItem frmMenu = new UserMenuItem();
                        frmMenu.MenuValue = fisMenu.MnuMnuDsp;
                        frmMenu.SysMenu = fisMenu;
                        frmMenu.Height = 40;
                        frmMenu.Width = 150;
                        frmMenu.MouseLeftButtonUp += usrItemUniUser_MouseDown;
                        UserItemMenu.Children.Add(frmMenu);

                        SystemMenu frstsMenu = new SystemMenu();
                        frstsMenu.MnuMnuDsp = LanguageStr.getTranStr("WSMB075");
                        UserMenuItem srfmMenu = new UserMenuItem();
                        srfmMenu.MenuValue = frstsMenu.MnuMnuDsp;
                        srfmMenu.SysMenu = frstsMenu;
                        srfmMenu.Height = 40;
                        srfmMenu.Width = 150;
                        // With m_strUniLgnFlg "1", the second entry opens the maintenance page
                        // with post-login tokens; otherwise both entries open the registration
                        // page.
                        if (m_strUniLgnFlg.Equals("1"))
                        {
                            srfmMenu.MouseLeftButtonUp += usrItemUniUserUpdate_MouseDown;
                        }
                        else
                        {
                            srfmMenu.MouseLeftButtonUp += usrItemUniUser_MouseDown;
                        }
                        UserItemMenu.Children.Add(srfmMenu);
                    }
                }
                catch (Exception ex)
                {
                    // A failure here, for example when the login form chain cannot be read, leaves
                    // the standard menu items in place and only drops the unified-user entries.
                    LogHelper.WriteExceptionLog(ex, "组装统一用户菜单失败");
                }

            }));
        }

        private void UserItemMenuClick(object sender, MouseButtonEventArgs e)
        {
            // StaysOpen keeps the main user menu visible while the personal submenu is open, and
            // the theme panel is closed so only one side panel shows at a time.
            UserMenuPan.StaysOpen = true;
            UserItem.IsOpen = true;
            if (UserTheamPan.IsOpen)
            {
                UserTheamPan.IsOpen = false;
            }
        }

        #endregion

        #region 主题

        private void theamItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Mirrors UserItemMenuClick for the theme panel: the main menu stays open, the
            // personal submenu closes and the theme list is rebuilt by CreatItemList.
            UserMenuPan.StaysOpen = true;
            UserTheamPan.IsOpen = true;
            if (UserItem.IsOpen)
            {
                UserItem.IsOpen = false;
            }
            CreatItemList();
        }
        #endregion

        #endregion
    }
}
