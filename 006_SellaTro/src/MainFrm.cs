/*
 * Handlers and timers for the main window. They collapse the user popups, work out the real-pay
 * toolbar state, and record click-tracking events. Two optional certificate-card timers and a
 * token-renewal timer are read from configuration, and each tick runs its device or server call
 * through `WorkThread`. Only the results go back to the UI thread through the Dispatcher. The
 * certificate timers stop themselves before queuing work and are restarted from the queued work
 * only when the check passes, so at most one check is pending at a time. A failed check ends in
 * `reLogin`. The file also handles menu jumps after login or phone checks, opens third-party pages
 * in the tab container, and shows modal and modeless loading and exit dialogs.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Timers;
using System.Threading;
using System.Windows.Media.Effects;
using SellaTro.CBSDll;
using System.Diagnostics;
using SellaTro.Entity;
using System.Net.NetworkInformation;
using System.Windows.Controls.Primitives;

namespace SellaTro
{
    ///<summary>
    ///窗体
    ///</summary>
    public partial class MainFrm : BaseWindow
    {
        /// <summary>
        /// The outer `UserMenuPan` closes only when `UserItem` is closed too; `UserItem_Closed`
        /// applies the mirror rule, so the outer panel stays up while either inner popup is open.
        /// Clearing `StaysOpen` lets a later outside click dismiss it.
        /// </summary>
        private void UserTheamPan_Closed(object sender, System.EventArgs e)
        {
            if (!UserItem.IsOpen)
            {
                UserMenuPan.IsOpen = false;
                UserMenuPan.StaysOpen = false;
            }
        }

        /// <summary>
        /// 用户菜单关闭时，收起用户面板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserItem_Closed(object sender, System.EventArgs e)
        {
            // Mirror of `UserTheamPan_Closed`: collapse the outer panel only when the theme popup
            // is no longer open.
            if (!UserTheamPan.IsOpen)
            {
                UserMenuPan.IsOpen = false;
                UserMenuPan.StaysOpen = false;
            }
        }

        /// <summary>
        /// 设置工具栏信息
        /// </summary>
        /// <param name="strData">json数据</param>
        public void SetRealPay(string strData)
        {
            // The parsed list, which may be null, is handed to the `realPay` control as is, before
            // any counting.
            List<RealPay> payData = JSONHelper.JSONToObject<List<RealPay>>(strData);
            realPay.ListData = payData;

            // `RealPayType` starts at 1 and gains 1 if any item has `PayStateCode` "1" and 1 more
            // if any has "2", so it ends between 1 and 3; for codes "1", "1", "3" it is 2, and a
            // null list leaves it at 1.
            this.RealPayType = 1;//默认枚举flag = 1，表示没有待发起和待复核
            if (payData != null)
            {
                if (payData.Where(r => r.PayStateCode == "1").Count() > 0)
                {
                    this.RealPayType = this.RealPayType + 1;
                }
                if (payData.Where(r => r.PayStateCode == "2").Count() > 0)
                {
                    this.RealPayType = this.RealPayType + 1;
                }
            }
            // Both status controls are sized from the same `RealPayType` value, and the bank
            // status pictures are refreshed afterwards.
            ConState.GetRealPayWidth(this.RealPayType);
            FepStatus.GetRealPayWidth(this.RealPayType);

            UpdateBanksStatesPic();
        }
        /// <summary>
        /// 真实应付 子节点点击展开
        /// </summary>
        /// <param name="menuSub"></param>
        private void realPay_MorePayClickEvent(string menuSub)
        {
            // Finds the third-level menu by its `MnuMnuSub` code and opens it through
            // `item_MouseDown` with origin "Bottom" and null event args. No match does nothing,
            // and `SingleOrDefault` throws if the code appears more than once.
            CBSControl.LowerMenuItem menu = new CBSControl.LowerMenuItem();
            SystemMenu sm = this.LeftPan.ThridMnu.SingleOrDefault(r => r.MnuMnuSub == menuSub);
            if (sm != null)
            {
                menu.Value = sm;
                this.item_MouseDown(menu, null, "Bottom");
            }

        }

        private void imgPhone_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Marking the event handled stops the routed mouse-down from bubbling on to parent
        /// elements.
        /// </summary>
        private void imgPhone_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        private void imgPhone_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Runs only once `mobileinfo` exists; it fills in the login time (empty when `DATTIM`
            // is null) and the page session id, then asks the "wform" operation to build the
            // "Mobile" content with that info and this window.
            if (this.mobileinfo != null)
            {
                this.mobileinfo.LoginTime = this.lgObj.LoginUser.DATTIM == null ? "" : this.lgObj.LoginUser.DATTIM;
                this.mobileinfo.PageSessionId = this.PageSessionId;
                OperationFactory.CreateOperate("wform").CreatContent(new object[] { "1", "Mobile", mobileinfo, this });
            }
        }

        private void imgHelp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A click while the help popup is already open is ignored, so repeated clicks do not
            // reopen it.
            if (imgHelp.PopHelp.IsOpen)
            {
                return;
            }
            this.imgHelp.PopHelp.IsOpen = true;
        }

        /// <summary>
        ///  画面打点接口调用方法
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MouseButtonEventArgs</param>
        /// <param name="OBJCOD">被点击对象ID</param>
        /// <param name="EVTCOD">事件ID</param>
        /// <param name="OBJTYP">事件类型</param>
        /// <param name="STATIM">开始时间</param>
        /// <param name="ENDTIM">结束时间</param>
        private void BuriedPointMouseDown(object sender, MouseButtonEventArgs e, string OBJCOD, string EVTCOD, string OBJTYP, DateTime STATIM, DateTime ENDTIM)
        {
            // Records a tracking event from the caller's object, event, type and times, stamped
            // with the current user number and project number; `lgObj.LoginUser` and `loginFrm`
            // must already be set.
            BuriedPointBLL.BuriedPoint(new BuriedInfo
            {
                OBJCOD = OBJCOD,
                EVTCOD = EVTCOD,
                OBJTYP = OBJTYP,
                STATIM = STATIM,
                ENDTIM = ENDTIM,
                USRNBR = this.lgObj.LoginUser.USRNBR.ToString(),
                PRJCOD = this.loginFrm.ProjectNum.ToString(),
                OTHINF = ""
            });
        }
        private void popGuid_Closed(object sender, EventArgs e)
        {
            // Closing the guide popup closes every guide in both the IE browser host and
            // `homeCwb`.
            ClientToWeb.closeAllGuid(homeWebBrowser_ie, homeCwb);
        }

        /// <summary>
        /// Records a search-menu click; start and end time are both the moment of the click.
        /// </summary>
        private void mySearch_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //记录打点数据
            BuriedPointBLL.BuriedPoint(new BuriedInfo
            {
                OBJCOD = "homeMainPan-TopMenu-SearchMenu",
                EVTCOD = "click",
                OBJTYP = "EVT",
                STATIM = DateTime.Now,
                ENDTIM = DateTime.Now,
                USRNBR = this.lgObj.LoginUser.USRNBR.ToString(),
                PRJCOD = this.loginFrm.ProjectNum.ToString(),
                OTHINF = ""
            });
        }

        /// <summary>
        /// 2019-06-18 主窗体调整大小时，收起菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseWindow_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Any resize closes `popMenu` and matches its height to the window. The vertical
            // offset is the negative of that height, so a window 800 high gives `Height` 800 and
            // `VerticalOffset` -800.
            this.popMenu.IsOpen = false;

            this.popMenu.Height = this.Height;
            this.popMenu.VerticalOffset = -this.Height;
            this.popMenu.HorizontalOffset = 0;
        }

        /// <summary>
        /// 证书卡有效性检测定时器方法  2020-9-20
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void getCetStsTimer_Tick(object sender, EventArgs e)
        {
            // Certificate-validity tick; each tick makes at most one device query.
            try
            {
                // Outside a safe login (null `lgObj` or `IsSafeLogin` not 1) the timer is stopped
                // for good and never restarted here.
                if (this.lgObj == null || this.lgObj.IsSafeLogin != 1)
                {
                    ((System.Windows.Threading.DispatcherTimer)sender).Stop();
                    return;
                }

                ((System.Windows.Threading.DispatcherTimer)sender).Stop();

                // The timer is stopped before queuing so ticks cannot pile up while the device
                // call runs; the queued work alone decides whether it restarts.
                WorkThread.SendWorkMessage(new InvokeWrok(delegate (object[] para)
                {
                    // While `SysCom.m_bIsConnected` is false nothing is queried and the timer
                    // stays stopped.
                    if (SellaTro.CBSDll.SysCom.m_bIsConnected)
                    {
                        String sCetSts = "";
                        FMBaseDllBLL.GetUKeySts(m_sICNO, out sCetSts);
                        LogHelper.WriteInfoLog("GetUKeySts 获取Ukey（" + m_sICNO + "）状态 sCetSts:" + sCetSts);

                        // A status of "Y" (any case) restarts the timer. "ERR" ends the checks
                        // silently. Any other value, the empty string included, shows the message
                        // and calls `reLogin` on the UI thread through `Dispatcher.Invoke`.
                        if (!String.IsNullOrEmpty(sCetSts) && sCetSts.ToUpper().Equals("Y"))
                        {
                            ((System.Windows.Threading.DispatcherTimer)sender).Start();
                        }
                        else if (!sCetSts.ToUpper().Equals("ERR"))
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                MsgBox.Show(2, "WSMB001", true, "WSLG077", this, true);
                                this.reLogin(false);
                            }));
                        }
                    }
                }), null);
            }
            catch (Exception ex)
            {
                // Only failures while stopping or queuing land here; the queued delegate runs
                // later on the worker and is outside this try.
                LogHelper.WriteExceptionLog("getCetStsTimer_Tick " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /* 证书卡有效性验证接口 2020-12-24 */
        void InitGetCetStsTimer()
        {
            /* 是否启用证书卡有效性验证 */
            String strCetStsFlag = String.Empty;
            // `getCetStsFlag` returning 0 is treated as failure and only logged; the flag is still
            // checked below, so a failed read with an empty flag leaves the timer off.
            String err = String.Empty;
            int nRslt = FMBaseDllBLL.getCetStsFlag(out strCetStsFlag, out err);
            if (nRslt == 0)
            {
                LogHelper.WriteInfoLog("getCetStsFlag error:" + err);
            }
            else
            {
                LogHelper.WriteInfoLog("获取是否启用证书卡有效性验证 strCetStsFlag:" + strCetStsFlag);
            }
            if (!String.IsNullOrEmpty(strCetStsFlag) && strCetStsFlag.ToUpper().Equals("Y"))
            {
                /* 证书卡有效性检测时间间隔（秒） */
                String strCetStsTime = String.Empty;
                // The interval is in seconds and is read only when the flag is "Y" in any case.
                nRslt = FMBaseDllBLL.getCetStsTime(out strCetStsTime, out err);
                if (nRslt == 0)
                {
                    LogHelper.WriteInfoLog("getCetStsTime error:" + err);
                }
                else
                {
                    LogHelper.WriteInfoLog("获取证书卡有效性检测时间间隔（秒） strCetStsTime:" + strCetStsTime);
                }
                // 300 seconds is kept when `int.Parse` throws on an empty, null or non-numeric
                // value; for "60" the interval becomes 60 seconds.
                int iCetStsTime = 300;
                try
                {
                    iCetStsTime = int.Parse(strCetStsTime);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog("strCetStsTime:" + strCetStsTime + "," + ex.Message + "\r\n" + ex.StackTrace);
                }
                // Values below 0 or above 2147483 start no timer at all.
                if (iCetStsTime < 0 || iCetStsTime > 2147483)
                {
                    LogHelper.WriteInfoLog("[WarnLog]值无效！不启动证书卡有效性检测定时器。iCetStsTime:" + iCetStsTime);
                    return;
                }
                this.getCetStsTimer = new System.Windows.Threading.DispatcherTimer();
                // `TimeSpan(0, 0, n)` is hours, minutes, seconds, so n is whole seconds.
                this.getCetStsTimer.Interval = new TimeSpan(0, 0, iCetStsTime);
                this.getCetStsTimer.Tick += new EventHandler(getCetStsTimer_Tick);
                this.getCetStsTimer.Start();
            }
        }

        /// <summary>
        /// 证书卡拔出检测 2020-9-20
        /// </summary>
        void InitGetCetPullOutTimer()
        {
            /* 是否启用证书卡插拔状态检测 */
            String strCetPullOutFlag = String.Empty;
            // Same read pattern as `InitGetCetStsTimer`: a result of 0 is logged as an error and
            // the timer starts only when the flag is "Y".
            String err = String.Empty;
            int nRslt = FMBaseDllBLL.getCetChkCrt(out strCetPullOutFlag, out err);
            if (nRslt == 0)
            {
                LogHelper.WriteInfoLog("getChkCrt error:" + err);
            }
            else
            {
                LogHelper.WriteInfoLog("证书卡插拔状态检测开关 strChkCrt:" + strCetPullOutFlag);
            }

            if (!String.IsNullOrEmpty(strCetPullOutFlag) && strCetPullOutFlag.ToUpper().Equals("Y"))
            {
                String strCetRtyTim = String.Empty;
                nRslt = FMBaseDllBLL.getCetRtyTim(out strCetRtyTim, out err);
                if (nRslt == 0)
                {
                    LogHelper.WriteInfoLog("getCetRtyTim error:" + err);
                }
                else
                {
                    LogHelper.WriteInfoLog("获取证书卡插拔状态检测容错次数 strCetRtyTim:" + strCetRtyTim);
                }
                try
                {
                    // If parsing throws, `m_iCetRtyTim` keeps its earlier value, which is then
                    // clamped like a parsed one.
                    m_iCetRtyTim = int.Parse(strCetRtyTim);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog("strCetRtyTim:" + strCetRtyTim + "," + ex.Message + "\r\n" + ex.StackTrace);
                }
                // The allowed retry count runs from 1 to 30, so "0" becomes 1 and "50" becomes 30.
                if (m_iCetRtyTim < 1)
                {
                    m_iCetRtyTim = 1;
                }
                if (m_iCetRtyTim > 30)
                {
                    m_iCetRtyTim = 30;
                }
                LogHelper.WriteInfoLog("【控制值范围】获取证书卡插拔状态检测容错次数 m_iCetRtyTim:" + m_iCetRtyTim);

                String strCetPullOutTime = String.Empty;
                nRslt = FMBaseDllBLL.getCetChkTim(out strCetPullOutTime, out err);
                if (nRslt == 0)
                {
                    LogHelper.WriteInfoLog("getCetChkTim error:" + err);
                }
                else
                {
                    LogHelper.WriteInfoLog("获取证书卡插拔状态检测时间间隔（秒） strCetPullOutTime:" + strCetPullOutTime);
                }
                // The pull-out interval defaults to 5 seconds and is clamped to 5..100, so "2"
                // becomes 5 and "300" becomes 100.
                int iCetPullOutTime = 5;
                try
                {
                    iCetPullOutTime = int.Parse(strCetPullOutTime);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog("strCetPullOutTime:" + strCetPullOutTime + "," + ex.Message + "\r\n" + ex.StackTrace);
                }
                if (iCetPullOutTime < 5)
                {
                    iCetPullOutTime = 5;
                }
                if (iCetPullOutTime > 100)
                {
                    iCetPullOutTime = 100;
                }
                LogHelper.WriteInfoLog("【控制值范围】获取证书卡插拔状态检测时间间隔（秒） iCetPullOutTime:" + iCetPullOutTime);
                if (iCetPullOutTime < 0 || iCetPullOutTime > 2147483)
                {
                    LogHelper.WriteInfoLog("[WarnLog]值无效！不启动证书卡插拔状态检测定时器。iCetPullOutTime:" + iCetPullOutTime);
                    return;
                }
                // The interval is whole seconds, and the handler is `getCetPullOutTimer_Tick`.
                this.getCetPullOutTimer = new System.Windows.Threading.DispatcherTimer();
                this.getCetPullOutTimer.Interval = new TimeSpan(0, 0, iCetPullOutTime);
                this.getCetPullOutTimer.Tick += new EventHandler(getCetPullOutTimer_Tick);
                this.getCetPullOutTimer.Start();
            }
        }

        /// <summary>
        /// 证书卡拔出检测定时器方法 2020-9-20
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void getCetPullOutTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // As in the validity tick, losing the safe-login state stops this timer
                // permanently.
                if (this.lgObj == null || this.lgObj.IsSafeLogin != 1)
                {
                    ((System.Windows.Threading.DispatcherTimer)sender).Stop();
                    return;
                }

                ((System.Windows.Threading.DispatcherTimer)sender).Stop();

                // The timer is stopped first; every branch of the queued work either restarts it
                // or ends in `reLogin`.
                WorkThread.SendWorkMessage(new InvokeWrok(delegate (object[] para)
                {
                    // While a sign acknowledgement is pending the card number is not read; the
                    // timer is just restarted and the miss counter is left as it is.
                    if (!SysCom.m_bIsWaittingSignAck)
                    {
                        String sICNO = String.Empty;
                        String err = String.Empty;
                        // A failed `GetICNO` is only logged; the value it returns, possibly empty,
                        // is still compared below.
                        int nRslt = FMBaseDllBLL.GetICNO(out sICNO, out err);
                        if (nRslt == 0)
                        {
                            LogHelper.WriteInfoLog("GetICNO error:" + err);
                        }
                        // A mismatch counts only when a bound card number `m_sICNO` exists; with
                        // no bound number every tick counts as a match.
                        if (!String.IsNullOrEmpty(m_sICNO) && !m_sICNO.Equals(sICNO))
                        {
                            // Mismatches must be consecutive: with `m_iCetRtyTim` 3 and a 5-second
                            // interval, three mismatched ticks in a row (about 15 s) trigger
                            // logout, and one matching tick in between resets the count.
                            ++m_iUkeyOutCnt;
                            if (m_iUkeyOutCnt >= m_iCetRtyTim)
                            {
                                ((System.Windows.Threading.DispatcherTimer)sender).Stop();
                                LogHelper.WriteInfoLog("此登录用户绑定的Ukey已被拔出！ICNO:" + m_sICNO);
                                // The logout runs on the UI thread. The card-status update
                                // `SetUKeyStatus(m_sICNO, "0")` is queued back to the worker, the
                                // message is shown, `m_bShowLogoutError` is cleared and `reLogin`
                                // follows.
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    WorkThread.SendWorkMessage(new InvokeWrok(delegate (object[] para2)
                                    {
                                        //设置证书卡状态为签退(停用)
                                        Boolean bSetUKeyStatus = FMBaseDllBLL.SetUKeyStatus(m_sICNO, "0");
                                        LogHelper.WriteInfoLog("SetUKeyStatus ret:" + bSetUKeyStatus.ToString());
                                    }), null);
                                    MsgBox.Show(2, "WSMB001", true, "WSLG076", this, true);
                                    m_bShowLogoutError = false;
                                    this.reLogin(false);
                                }));
                                // The counter is cleared after the synchronous `Invoke` returns,
                                // so a later session starts counting from zero.
                                m_iUkeyOutCnt = 0;
                            }
                            else
                            {
                                ((System.Windows.Threading.DispatcherTimer)sender).Start();
                            }
                        }
                        else
                        {
                            ((System.Windows.Threading.DispatcherTimer)sender).Start();
                            // A matching card resets the miss counter, so only an unbroken run of
                            // mismatches can reach the limit.
                            m_iUkeyOutCnt = 0;
                        }
                    }
                    else
                    {
                        LogHelper.WriteTestLog("getCetPullOutTimer_Tick cardtype is 8 and waitting sign ack, stop GetICON.");
                        ((System.Windows.Threading.DispatcherTimer)sender).Start();
                    }
                }), null);
            }
            catch (Exception ex)
            {
                // As in the validity tick, only errors before queuing are caught here.
                LogHelper.WriteExceptionLog("getCetPullOutTimer_Tick " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 获取环境变量列表
        /// </summary>
        /// <param name="strPAMROT"></param>
        /// <param name="strPAMFAT"></param>
        /// <param name="strPAMSUB"></param>
        /// <returns></returns>
        List<PanElsPam> GetPamInfList(String strPAMROT, string strPAMFAT = "", string strPAMSUB = "")
        {
            // The empty list is always replaced, because C# requires `getPamInfList` to assign its
            // out parameter; the caller gets whatever list that call produced.
            List<PanElsPam> panElsPamList = new List<PanElsPam>();

            FMBaseDllBLL.getPamInfList(strPAMROT, strPAMFAT, strPAMSUB, out panElsPamList);

            return panElsPamList;
        }

        /// <summary>
        /// 登录成功后，自动跳转到指定菜单（目前支持“挂单审核列表”自动跳转）
        /// </summary>
        public void AutoJump2Menu()
        {
            try
            {
                // All parameter reads run on the worker thread; only the menu opening is
                // marshalled back to the UI thread.
                WorkThread.SendWorkMessage(new InvokeWrok(delegate (object[] para)
                {
                    PamInfo pamInfo = new PamInfo();
                    // A flag of 1 means the read succeeded; the feature is on only when `PamNam`
                    // is "Y" in any case.
                    int flag = FMBaseDllBLL.getPamInf("SYJUMCTL", "SYJUMWHE", "JUMWHE", out pamInfo);
                    if (flag == 1)
                    {
                        string pamNam = pamInfo.PamNam;
                        if (pamNam != null && pamNam.ToUpper().Equals("Y"))
                        {
                            List<PanElsPam> list = GetPamInfList("SYJUMCTL", "SYJUMCTL", "");
                            if (list.Count > 0)
                            {
                                // Only entries whose `PamPamFat` is "SYUSRLST" are considered, and
                                // an entry applies when its `PamPamNam` equals the logged-in
                                // user's number.
                                foreach (PanElsPam model in list.FindAll(x => x.PamPamFat.Equals("SYUSRLST")))
                                {
                                    if (lgObj != null && lgObj.LoginUser.USRNBR.Equals(model.PamPamNam))
                                    {
                                        // The jump goes to "OP000006" only if that code is in the
                                        // user's menu rights and not in the hidden-menu set.
                                        string menuSub = "OP000006";
                                        //验证菜单权限
                                        if (loginFrm.strUsrMnu.Contains(menuSub) && !loginFrm.m_sNotDisplayMenu.Contains(menuSub))
                                        {
                                            // Opening happens on the UI thread through the same
                                            // `item_MouseDown` path as a left-menu click, with
                                            // origin "Left"; a code missing from `ThridMnu` does
                                            // nothing.
                                            this.Dispatcher.Invoke(new Action(() =>
                                            {
                                                CBSControl.LowerMenuItem menu = new CBSControl.LowerMenuItem();
                                                SystemMenu sm = this.LeftPan.ThridMnu.SingleOrDefault(r => r.MnuMnuSub == menuSub);
                                                if (sm != null)
                                                {
                                                    menu.Value = sm;
                                                    this.item_MouseDown(menu, null, "Left");
                                                }
                                            }));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }), null);
            }
            catch (Exception ex)
            {
                // Only errors while queuing are logged here; errors inside the worker delegate do
                // not reach this catch.
                LogHelper.WriteExceptionLog("AutoJump2Menu " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 定时延长Token定时器
        /// </summary>
        private void InitRenewalUniTknTimer()
        {
            // The timer is built only once, with an interval of `m_iRenewalUniTkn` minutes; later
            // calls just start it again.
            if (renewalUniTknTimer == null)
            {
                renewalUniTknTimer = new System.Windows.Threading.DispatcherTimer();
                renewalUniTknTimer.Interval = new TimeSpan(0, m_iRenewalUniTkn, 0);
                renewalUniTknTimer.Tick += new EventHandler(renewalUniTknTimer_Tick);
            }
            renewalUniTknTimer.Start();
        }

        /// <summary>
        /// 延迟Token定时器方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void renewalUniTknTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Each tick queues one renewal call on the worker; the timer keeps running
                // whatever the call returns.
                WorkThread.SendWorkMessage(new InvokeWrok(delegate (object[] para)
                {
                    int ret = FMBaseDllBLL.RenewalUnifiedToken();
                }), null);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("renewalUniTknTimer_Tick " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 锁屏传递参数
        /// </summary>
        /// <returns></returns>
        public MainFromSize GetMainFrmParam()
        {
            //锁屏传递参数
            double screenHeight = System.Windows.Forms.Screen.FromHandle(this.intHand).Bounds.Height;
            // `screenHeight` is the full height of the monitor that holds `intHand`, passed on as
            // `lockWinTop`.
            bool fpIsMinSize = false;
            if (this.WindowState == System.Windows.WindowState.Minimized)
            {
                fpIsMinSize = true;
            }
            LockManager lm = new LockManager();

            // `getLockArea` gives the area relative to the window. Adding the window's `Left` and
            // `Top` turns it into screen coordinates, so an area left of 10 in a window at `Left`
            // 200 becomes 210.
            double[] lLockArea = lm.getLockArea(topPanelStatus, this.ActualHeight, this.ActualWidth, dpMenu, HomeWebPan, DplBottom, RightPan, TopMinPan, TabContainer.MenuShowPan);
            lLockArea[0] = lLockArea[0] + this.Left;/*左边边距*/
            lLockArea[1] = lLockArea[1] + this.Top;/*上边边距*/
            // The height passed on leaves out the `TopMinPan` strip.
            double height = this.ActualHeight - this.TopMinPan.Height;


            // `fpIsAutoLock` is always false here; `fpIsMinSize` reflects whether the window is
            // minimized.
            MainFromSize Sizz = new MainFromSize
            {
                width = this.ActualWidth,
                height = height,
                tLockArea = lLockArea,
                fpIsAutoLock = false,
                fpIsMinSize = fpIsMinSize,
                lockWinTop = screenHeight,
                LanguageCode = this.lgObj.LanguageCode
            };
            return Sizz;
        }

        /// <summary>
        /// 跳转到股权激励计划模块
        /// </summary>
        /// <param name="menuId">菜单编号</param>
        public void JumpEquityIncentive(string menuId)
        {
            try
            {
                // With `m_strMblFlg` "1", the URL is fetched on the worker, and only a non-empty
                // URL leads to a confirmation on the UI thread; answer 2 opens it in the local
                // browser.
                if (m_strMblFlg.Equals("1"))
                {
                    WorkThread.SendWorkMessage(new InvokeWrok(delegate (object[] para)
                    {
                        string url = FMBaseDllBLL.GetMenuUrl(menuId);
                        if (!string.IsNullOrEmpty(url))
                        {
                            {
                                Dispatcher.BeginInvoke(new Action(delegate
                                {
                                    int res = MsgBox.Show(5, "WSMB001", false, "YCUI167", this, false);
                                    if (2 == res)
                                    {
                                        CommFunc.OpenLinkInLocalBrowser(url, "1");
                                    }
                                }));
                            }
                        }
                    }), null);
                }
                else
                {
                    // For any other flag, answer 2 to the prompt opens the user-info update dialog
                    // modally. The main window is then reactivated and the click is recorded with
                    // the "upduserinfotitle-2" suffix.
                    Dispatcher.BeginInvoke(new Action(delegate
                    {
                        int res = MsgBox.Show(5, "WSMB001", false, "YCUI166", this, false);
                        if (2 == res)
                        {
                            var buritype = "upduserinfotitle-2";
                            new UpdateUserInfo(this.lgObj, this.m_strMblFlg) { Owner = this }.ShowDialog(); //Title="更新手机号码"
                            this.Activate();
                            BuriedPointBLL.BuriedPoint(new BuriedInfo
                            {
                                OBJCOD = "homeMainPan-TopMenu-HeadIteam-" + buritype,
                                EVTCOD = "click",
                                OBJTYP = "EVT",
                                STATIM = DateTime.Now,
                                ENDTIM = DateTime.Now,
                                USRNBR = this.lgObj.LoginUser.USRNBR.ToString(),
                                PRJCOD = this.loginFrm.ProjectNum.ToString(),
                                OTHINF = ""
                            });
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                // A null `m_strMblFlg` makes `Equals` throw, which ends up logged here.
                LogHelper.WriteExceptionLog("JumpEquityIncentive" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        //手机验证并触发跳转到指定菜单
        public void PhoneAuthAndJump(string menuId, SystemMenu sysMenu = null)
        {
            try
            {
                // Unlike `JumpEquityIncentive`, a valid URL opens without a confirmation prompt.
                if (m_strMblFlg.Equals("1"))
                {
                    WorkThread.SendWorkMessage(new InvokeWrok(delegate (object[] para)
                    {
                        string url = FMBaseDllBLL.GetMenuUrl(menuId);
                        if (!string.IsNullOrEmpty(url))
                        {
                            // Only when not using IE, with menu "ALW10019", the Chrome option on
                            // and a `sysMenu` given, does the page open inside the tab container
                            // via `OpenThirdPartyWebPage` with origin "Top"; otherwise it goes to
                            // the local browser.
                            if (!this.isUserIE && menuId.Equals("ALW10019") && m_bOpenThirdPartyWebInChrome && sysMenu != null)
                            {
                                LogHelper.WriteInfoLog("薪福通 url:" + url);
                                Dispatcher.BeginInvoke(new Action(() => {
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
                else
                {
                    // Same update-dialog flow as in `JumpEquityIncentive`, recorded with the
                    // "upduserinfotitle-3" suffix.
                    Dispatcher.BeginInvoke(new Action(delegate
                    {
                        int res = MsgBox.Show(5, "WSMB001", false, "YCUI166", this, false);
                        if (2 == res)
                        {
                            var buritype = "upduserinfotitle-3";
                            new UpdateUserInfo(this.lgObj, this.m_strMblFlg) { Owner = this }.ShowDialog(); //Title="更新手机号码"
                            this.Activate();
                            BuriedPointBLL.BuriedPoint(new BuriedInfo
                            {
                                OBJCOD = "homeMainPan-TopMenu-HeadIteam-" + buritype,
                                EVTCOD = "click",
                                OBJTYP = "EVT",
                                STATIM = DateTime.Now,
                                ENDTIM = DateTime.Now,
                                USRNBR = this.lgObj.LoginUser.USRNBR.ToString(),
                                PRJCOD = this.loginFrm.ProjectNum.ToString(),
                                OTHINF = ""
                            });
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("PhoneAuthAndJump" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        #region 显示/隐藏加载动画

        /// <summary>
        /// 显示加载动画（主线程会阻塞用户操作）
        /// </summary>
        public void StartLoadingAnimation()
        {
            // `ShowDialog` runs a nested message loop, so this call returns only after the
            // animation window is closed, normally by `StopLoadingAnimation`.
            try
            {
                LogHelper.WriteInfoLog("StartLoadingAnimation begin");
                LogHelper.WriteInfoLog("StartLoadingAnimation doing");
                _LaodingAniCustom = new LoadingAnimation();
                _LaodingAniCustom.Width = 150;
                _LaodingAniCustom.Height = 150;
                _LaodingAniCustom.Owner = this;
                _LaodingAniCustom.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                LogHelper.WriteInfoLog("StartLoadingAnimation ShowDialog begin");
                _LaodingAniCustom.ShowDialog();
                LogHelper.WriteInfoLog("StartLoadingAnimation ShowDialog end");
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("StartLoadingAnimation Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 显示加载动画（主线程不会阻塞用户操作）
        /// </summary>
        public void StartLoadingAnimation2()
        {
            try
            {
                // Same window as `StartLoadingAnimation`, but `Show` returns at once and the owner
                // stays usable; both start methods store the window in the same field.
                _LaodingAniCustom = new LoadingAnimation();
                _LaodingAniCustom.Width = 150;
                _LaodingAniCustom.Height = 150;
                _LaodingAniCustom.Owner = this;
                _LaodingAniCustom.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                _LaodingAniCustom.Show();

                LogHelper.WriteInfoLog("StartLoadingAnimation2 end");
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("StartLoadingAnimation2 Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 销毁加载动画
        /// </summary>
        public void StopLoadingAnimation()
        {
            LogHelper.WriteInfoLog("StopLoadingAnimation begin");
            // The null check and the reset to null make extra calls to stop harmless.
            if (_LaodingAniCustom != null)
            {
                LogHelper.WriteInfoLog("StopLoadingAnimation doing");
                _LaodingAniCustom.Close();
                _LaodingAniCustom = null;
            }
        }

        #endregion

        /// <summary>
        /// 显示【正在退出系统】提示框
        /// </summary>
        public void ExitSystemWaiting()
        {
            LogHelper.WriteInfoLog("ExitSystemWaiting start");
            try
            {
                // The new thread only marshals onto the UI thread, so the caller returns at once
                // while the dialog is shown modally there; that thread waits until the dialog
                // closes.
                new Thread(new ThreadStart(() =>
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Because `exitWaiting` is set before showing, the dialog is created at
                        // most once while the field stays set.
                        if (exitWaiting == null)
                        {
                            exitWaiting = new ExitWaiting();
                            try
                            {
                                // Setting `Owner` throws once the main window has closed; the
                                // catch logs it and the dialog is not shown.
                                exitWaiting.Owner = this;
                                exitWaiting.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                                LogHelper.WriteInfoLog("ExitSystemWaiting ShowDialog start");
                                exitWaiting.ShowDialog();
                                LogHelper.WriteInfoLog("ExitSystemWaiting ShowDialog end");
                            }
                            catch (Exception)
                            {
                                LogHelper.WriteInfoLog("ExitSystemWaiting set Owner Exception 主窗体已关闭，不再显示【正在退出系统】提示框");
                            }
                        }
                    }));
                })).Start();
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ExitSystemWaiting Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 打开第三方系统页面
        /// </summary>
        /// <param name="menutype"></param>
        /// <param name="sysMnu"></param>
        /// <param name="url"></param>
        private void OpenThirdPartyWebPage(string menutype, SystemMenu sysMnu, string url)
        {
            try
            {
                LogHelper.WriteInfoLog("OpenThirdPartyWebPage-start");
                // Opening is refused with a message while either home loading panel is still shown
                // or `InitCompleteDate` is unset (`MinValue`) or later than now.
                if (this.HomeWebPan.Children.Contains(this.HomeWebLoadPan) || this.bgHomePan.Children.Contains(this.bgHomeLoadPan)
                    || this.InitCompleteDate > DateTime.Now
                    || this.InitCompleteDate == DateTime.MinValue)
                {
                    //加载提示并返回
                    MsgBox.Show(1, "WSMB001", false, "WSMB033", this, true);
                    return;
                }

                //增加点击次数
                CommandMenuManager.AddClickCount(homeWebBrowser_ie, homeCwb, sysMnu);

                //打开静态Web菜单
                if (sysMnu.MnuWebFlg.Trim().Equals("D") || sysMnu.MnuWebFlg.Trim().Equals("E")) //菜单动态分配/静态Web菜单（文件名）;E: 内部Chrome打开静态页面
                {
                    // Only menus whose trimmed `MnuWebFlg` is "D" or "E" open a page; any other
                    // flag stops after the click count. The home page is swapped for the tab
                    // container first.
                    ShowMenuShowLoadPanChrome();/*打开业务菜单之前判断是否显示Home页面*/

                    // `WebLoadThreadStart` receives this array as its parameter, so the order of
                    // the entries must stay as it is; the URL and web flag come last.
                    object[] para = new object[]{    
                            sysMnu.MnuMnuSub.Trim(), 
                            sysMnu.MnuMnuDsp.Trim(), 
                            this.strUrlRules, 
                            this.comBasic, this,
                            this.lgObj.ClinetId,
                            url, sysMnu.MnuWebFlg.Trim()  /*菜单url地址*/
                        };
                    // Once the login window's page has loaded, the load runs directly on this
                    // thread; otherwise it runs on a new thread.
                    if (this.loginFrm.webPageLoaded)
                    {
                        LogHelper.WriteInfoLog("item_MouseDown-web菜单 loginFrm.webPageLoaded:" + this.loginFrm.webPageLoaded);
                        WebLoadThreadStart(para);
                    }
                    else
                    {
                        Thread th = new Thread(new ParameterizedThreadStart(WebLoadThreadStart));
                        th.Start(para);
                    }

                    // The tracking id is built from origin, menu code and a "-Top" suffix for
                    // fixed menus: "Top", "M01" and `IsFixed` 1 give
                    // "homeMainPan-TopMenu-M01-Top".
                    string regIsFixed = sysMnu.IsFixed == 1 ? "-Top" : "";
                    BuriedInfo bi = new BuriedInfo();
                    bi.OBJCOD = "homeMainPan-" + menutype + "Menu-" + sysMnu.MnuMnuSub.Trim() + regIsFixed;
                    bi.EVTCOD = "click";
                    bi.OBJTYP = "EVT";
                    bi.STATIM = DateTime.Now;
                    bi.ENDTIM = DateTime.Now;
                    bi.USRNBR = this.lgObj.LoginUser.USRNBR.ToString();
                    bi.PRJCOD = this.loginFrm.ProjectNum.ToString();
                    bi.OTHINF = "";
                    BuriedPointBLL.BuriedPoint(bi);
                }
            }
            catch (Exception exw)
            {
                // Any failure is logged and its stack trace shown in a message box.
                LogHelper.WriteExceptionLog("OpenThirdPartyWebPage Exception:" + exw.Message + "\r\n" + exw.StackTrace);
                MsgBox.Show(3, "WSMB001", false, exw.StackTrace, this, true);
            }
        }

        /// <summary>
        /// 打开业务菜单前隐藏Home页面，显示菜单容器
        /// </summary>
        public void ShowMenuShowLoadPanChrome()
        {
            // Each step checks membership first, so calling this again while the tab container is
            // already shown changes nothing but `ShowHome`.
            ShowMinTopPan();
            if (this.MainPan.Children.Contains(this.HomePan))
            {
                this.MainPan.Children.Remove(this.HomePan);
            }
            if (this.MainPan.Children.Contains(this.MenuShowLoadPan))
            {
                // The loading panel is told to stop before it is removed from `MainPan`.
                this.MenuShowLoadPan.SetStatues = false;
                this.MainPan.Children.Remove(this.MenuShowLoadPan);
            }
            if (!this.MainPan.Children.Contains(this.TabContainer))
            {
                this.MainPan.Children.Add(this.TabContainer);
            }
            this.ShowHome = false;
        }
    }
}
