/*
 * Handles the main window's bottom and side status areas, the home and menu view switch, screen
 * locking, the re-login flow and the first wiring after login. Outside callers reach it through
 * OpenPageCommon, which turns a JSON string into a synthetic menu item and opens it. initLoginEx
 * creates the managers and subscribes every handler, then queues a worker-thread step that sets
 * LoginSuccResInitComplete; the status popups check that flag first and do nothing until it is
 * set. Locking runs autoLockManage → lockStatueChangedHandle → showLockWindow → TransparentWin →
 * tLockWin_Closed, which then either re-logs in or runs a certificate check on a worker thread.
 * Worker-thread results are passed back to the UI through Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SellaTro.CBSDll;
using SellaTro.Entity;
using System.Windows.Threading;
using SellaTro.CBSControl;
using System.Resources;
using Microsoft.Win32;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using ComPassword;
using System.Diagnostics;
using System.Management;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web;
using Microsoft.VisualBasic;
using WindowState = System.Windows.WindowState;
using MessageBox = System.Windows.MessageBox;
using CefSharp.WinForms;
using CefSharp;
using ExtendedWebBrowser = SellaTro.CBSControl.ExtendedWebBrowser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SellaTro
{
    /// <summary>
    /// MainFrm.xaml 的交互逻辑
    /// </summary>
    public partial class MainFrm : BaseWindow
    {

        #region  public member
        /// <summary>
        /// 供外部dll调用的方法，打开菜单栏内的对应页面
        /// </summary>
        /// <param name="MenuType">菜单类型</param>
        /// <param name="jsonStr">参数对象</param>
        /// <returns>0失败 1成功</returns>
        public string OpenPageCommon(string MenuType, string jsonStr)
        {
            // The raw parameter is logged and stored in SysCom.m_sC9FourthMenuParam before it is
            // checked. That stored value stays in place even when the string is empty or fails to
            // parse.
            LogHelper.WriteInfoLog("OpenPageCommon jsonStr=" + jsonStr);
            // The result is a string flag, "0" by default. It becomes "1" as soon as parsing
            // yields an object, before the page is opened, so "1" means the JSON parsed, not that
            // the page was shown.
            string resStr = "0";
            SysCom.m_sC9FourthMenuParam = jsonStr;
            if (!string.IsNullOrEmpty(jsonStr))
            {
                // A null result from JSONToObject is treated as invalid JSON. Any exception thrown
                // out of JSONToObject is not caught here and reaches the outside caller.
                SellaTro.Entity.C9FourthMenuInfo myObj = SellaTro.CBSDll.JSONHelper.JSONToObject<C9FourthMenuInfo>(jsonStr);
                if (myObj != null)
                {
                    // A synthetic menu entry is built in place of a real one. The JSON title
                    // becomes the display text and menuId the sub-menu key, the web flag is "Y",
                    // and the whole JSON string is kept as WebParam for the opened page.
                    SellaTro.CBSControl.LowerMenuItem item = new SellaTro.CBSControl.LowerMenuItem();
                    SellaTro.Entity.SystemMenu menu = new SellaTro.Entity.SystemMenu();
                    menu.MnuMnuDsp = myObj.title;
                    menu.MnuMnuSub = myObj.menuId;
                    menu.MnuWebFlg = "Y";
                    item.Value = menu;
                    menu.WebParam = jsonStr;

                    resStr = "1";
                    // MenuType is passed through unchanged to item_MouseDown_OpenC9FourthMenu,
                    // which opens the page.
                    item_MouseDown_OpenC9FourthMenu(item, MenuType);
                }
                else
                {
                    LogHelper.WriteExceptionLog("OpenPageCommon jsonStr入参为非法json，请检查！");
                }
            }
            else
            {
                LogHelper.WriteExceptionLog("OpenPageCommon jsonStr为空异常");
            }
            return resStr;
        }
        #endregion

        #region 消息处理
        private void userMess_UnReadNoticesCountChangedEvent(object sender)
        {
            // Unread-notice changes refresh both home browser hosts, homeWebBrowser_ie and
            // homeCwb.
            ClientToWeb.refreshMessage(homeWebBrowser_ie, homeCwb);
        }
        /// <summary>
        /// 主页按钮事件
        /// </summary>
        private void Label_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // While any web page is still in webWaitList, the home/menu toggle is blocked.
            if (webWaitList.Count > 0)
                return;
            // ShowHome true means the home page is on screen. Switching to the menu panel happens
            // only when at least one tab exists; with no tabs the click changes nothing.
            if (ShowHome)  //--显示主菜单
            {
                if (this.TabContainer.MenuShowPan.Items.Count > 0)
                {
                    ShowMenuShowPan();
                    ShowHome = false;
                    this.BtnRefresh.Visibility = System.Windows.Visibility.Collapsed;
                    //功能菜单的点击埋点
                    SellaTro.CBSDll.BuriedPointBLL.BuriedPoint(new BuriedInfo()
                    {
                        OBJCOD = "homeMainPan-ShowHome-Open",
                        EVTCOD = "click",
                        OBJTYP = "EVT",
                        STATIM = ShowHomeStartTime,
                        ENDTIM = DateTime.Now,
                        USRNBR = lgObj.LoginUser.USRNBR.ToString(),
                        PRJCOD = loginFrm.ProjectNum.ToString(),
                        OTHINF = ""
                    });
                    // Starts timing the menu view. The "Show-…-OpenTime" event reads this value
                    // when the user goes back to home.
                    ShowMenuStartTime = DateTime.Now;
                }
                
            }
            else
            {
                ShowHomeWebPan();
                ShowHome = true;
                // The refresh button is visible only while the home view is shown.
                this.BtnRefresh.Visibility = System.Windows.Visibility.Visible;
                //首页全景图的点击埋点
                SellaTro.CBSDll.BuriedPointBLL.BuriedPoint(new BuriedInfo()
                {
                    OBJCOD = "homeMainPan-TopMenu-Panoramicwin",
                    EVTCOD = "click",
                    OBJTYP = "EVT",
                    STATIM = DateTime.Now,
                    ENDTIM = DateTime.Now,
                    USRNBR = lgObj.LoginUser.USRNBR.ToString(),
                    PRJCOD = loginFrm.ProjectNum.ToString(),
                    OTHINF = ""
                });
                // Resets the home timestamp, which the next switch to the menu view uses as the
                // start of its event.
                ShowHomeStartTime = DateTime.Now;
                // Menu-view time is recorded only when a current web page id is known. It runs
                // from ShowMenuStartTime to now.
                if (!string.IsNullOrEmpty(curentWebId))
                {
                    //菜单的点击埋点--点击菜单时间
                    SellaTro.CBSDll.BuriedPointBLL.BuriedPoint(new BuriedInfo()
                    {
                        OBJCOD = $"Show-{curentWebId}-OpenTime",
                        EVTCOD = "click",
                        OBJTYP = "EVT",
                        STATIM = ShowMenuStartTime,
                        ENDTIM = DateTime.Now,
                        USRNBR = lgObj.LoginUser.USRNBR.ToString(),
                        PRJCOD = loginFrm.ProjectNum.ToString(),
                        OTHINF = ""
                    });

                }
            }
        }

        /// <summary>
        /// 现在直联状态在线状态点击事件
        /// </summary>
        private void ConState_TextClickEvent()
        {
            LogHelper.WriteInfoLog("ConState_ImageClickEvent 点击直联状态的文本");
            // Clicks are ignored until the worker step queued in initLoginEx has set
            // LoginSuccResInitComplete.
            if (!LoginSuccResInitComplete)
            {
                return;
            }
            // A null list or an empty list opens no popup.
            List<BankState> banklist = bankStatueManage.BankStateList;
            if (banklist == null)
            {
                return;
            }
            try
            {
                if (banklist.Count() < 1)
                {
                    return;
                }
                this.Focus();
                // Rows are numbered from 1. The counter advances only for non-null entries, so a
                // skipped null leaves no gap in the numbering.
                int i = 1;
                // The panel is cleared and rebuilt on every click, so it shows the bank list as it
                // is at that moment.
                this.ConState.StatePanel.Children.Clear();
                foreach (BankState bkSta in banklist)
                {
                    if (bkSta == null)
                    {
                        continue;
                    }
                    ConectionStateItem csItem = new ConectionStateItem(bkSta, i);
                    this.ConState.StatePanel.Children.Add(csItem);
                    i++;
                }
                this.ConState.StateMenuPan.IsOpen = true;
                this.ConState.StateMenuPan.PlacementTarget = ConState.lb_connSta;
                // At most 9 rows of 40 are shown (360 high); longer lists scroll inside
                // sv_connStatues. With 12 banks the offset is -18-8-360-74-6 = -466.
                if (banklist.Count > 9)
                {
                    this.ConState.sv_connStatues.Height = 360;
                    this.ConState.StateMenuPan.VerticalOffset = (-18 - 8 - 40 * 9 - 74) - 6;  //高度+上PADING+下PADING+单个高度*9+底部高度
                }
                else
                {
                    // The height follows the row count. With 3 banks the height is 120 and
                    // VerticalOffset is -18-8-120-74-6 = -226, so the popup opens above the label.
                    this.ConState.sv_connStatues.Height = banklist.Count * 40;
                    this.ConState.StateMenuPan.VerticalOffset = (-18 - 8 - 40 * banklist.Count - 74) - 6;
                }
                // The popup's horizontal shift depends on the language: -96 for English and -118
                // otherwise.
                if (lgObj.LanguageCode == SysCom.LANG_CODE_EN)
                {
                    this.ConState.StateMenuPan.HorizontalOffset = -96;
                }
                else
                {
                    this.ConState.StateMenuPan.HorizontalOffset = -118;
                }
                //btn按钮埋点
                SellaTro.CBSDll.BuriedPointBLL.BuriedPoint(new BuriedInfo()
                {
                    OBJCOD = "homeMainPan-BottomMenu-BankConectionStaues",
                    EVTCOD = "click",
                    OBJTYP = "EVT",
                    STATIM = DateTime.Now,
                    ENDTIM = DateTime.Now,
                    USRNBR = lgObj.LoginUser.USRNBR.ToString(),
                    PRJCOD = loginFrm.ProjectNum.ToString(),
                    OTHINF = ""
                });
            }
            catch (Exception exp)
            {
                // Errors are shown to the user with the handler name appended.
                MessageBox.Show(exp.Message + "---ConnectionState_MouseLeftButtonUp");
            }
        }

        /// <summary>
        /// Fep状态点击事件
        /// </summary>
        private void FepStatus_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!LoginSuccResInitComplete)
            {
                return;
            }
            if (m_listFepStatus == null)
            {
                return;
            }
            // An empty FEP list still opens the popup, but with no rows, no sizing and no tracking
            // event.
            if (m_listFepStatus.Count() < 1)
            {
                this.Focus();
                this.FepStatus.StatePanel.Children.Clear();
                this.FepStatus.StateMenuPan.IsOpen = true;
                this.FepStatus.StateMenuPan.HorizontalOffset = -105;
                return;
            }
            try
            {
                this.Focus();
                this.FepStatus.StatePanel.Children.Clear();               
                // Counting FEPs per type decides the IP line. A FEP item shows it only when more
                // than one FEP of its own type exists.
                List<FepState> ListERPFEPStatus = this.m_listFepStatus.FindAll(x => x.Type.Equals(FEP.ERP.ToString()));
                List<FepState> ListMQFEPStatus = this.m_listFepStatus.FindAll(x => x.Type.Equals(FEP.MQ.ToString()));
                double heigt = 0d;
                // Each item is 65 high with the IP line and 40 without it. Two ERP FEPs plus one
                // MQ FEP give 65+65+40 = 170.
                foreach (FepState fepState in this.m_listFepStatus)
                {
                    FepStatusItem fepItem = new FepStatusItem(fepState);
                    if ((fepState.Type.Equals(FEP.ERP.ToString()) && ListERPFEPStatus.Count > 1)
                        || (fepState.Type.Equals(FEP.MQ.ToString()) && ListMQFEPStatus.Count > 1))
                    {
                        fepItem.dpIP.Visibility = System.Windows.Visibility.Visible;
                        fepItem.Height = 65;
                    }
                    else
                    {
                        fepItem.dpIP.Visibility = System.Windows.Visibility.Collapsed;
                        fepItem.Height = 40;
                    }
                    heigt += fepItem.Height;
                    this.FepStatus.StatePanel.Children.Add(fepItem);
                }
                FepStatus.StateMenuPan.IsOpen = true;
                this.FepStatus.StateMenuPan.PlacementTarget = this.FepStatus.lb_connSta;
                // More than 5 entries use the fixed 360 height and its offset. Otherwise the popup
                // takes the summed height: 170 gives VerticalOffset -18-8-170-74-6 = -276.
                if (m_listFepStatus.Count > 5)
                {
                    this.FepStatus.sv_connStatues.Height = 360;
                    this.FepStatus.StateMenuPan.VerticalOffset = (-18 - 8 - 40 * 9 - 74) - 6;  //高度+上PADING+下PADING+单个高度*9+底部高度
                }
                else
                {
                    this.FepStatus.sv_connStatues.Height = heigt;
                    this.FepStatus.StateMenuPan.VerticalOffset = (-18 - 8 - heigt - 74) - 6;

                }
                // The horizontal offset is -105 whatever the language, unlike the bank connection
                // popup.
                FepStatus.StateMenuPan.HorizontalOffset = -105;
                //btn按钮埋点
                SellaTro.CBSDll.BuriedPointBLL.BuriedPoint(new BuriedInfo()
                {
                    OBJCOD = "homeMainPan-BottomMenu-FepStaues",
                    EVTCOD = "click",
                    OBJTYP = "EVT",
                    STATIM = DateTime.Now,
                    ENDTIM = DateTime.Now,
                    USRNBR = lgObj.LoginUser.USRNBR.ToString(),
                    PRJCOD = loginFrm.ProjectNum.ToString(),
                    OTHINF = ""
                });
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message + "---FepStatus_MouseLeftButtonUp");
            }

        }
        /// <summary>
        /// 展开最大化图标
        /// </summary>
        private void ShowMinTopPan()
        {
            // topPanelStatus is read by showLockWindow when it computes the lock area.
            topPanelStatus = false;
        }
        /// <summary>
        /// 缩小最小化图标
        /// </summary>
        private void ShowTopPan()
        {
            topPanelStatus = true;
        }

        /// <summary>
        /// 恢复到最大窗口及位置
        /// </summary>
        private void recMaxWindow_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // InitSizeAndLocation restores the window's size and position.
            InitSizeAndLocation(this);
        }
        #endregion

        #region 属性
        /// <summary>
        /// Wraps the mobileinfo field. getCBSVersion replaces that field with a new object each
        /// time it runs.
        /// </summary>
        public MobileInfo Mobileinfo
        {
            get
            {
                return mobileinfo;
            }
            set
            {
                mobileinfo = value;
            }
        }
        #endregion

        #region 方法

        private void getCBSVersion(object[] ajArray)
        {
            try
            {
                // Each run replaces mobileinfo with a fresh instance carrying the current
                // PageSessionId. The version is fetched outside the dispatcher call, and only the
                // label assignment is marshalled to the UI thread.
                mobileinfo = new Entity.MobileInfo();
                mobileinfo.PageSessionId = this.PageSessionId;
                string version = SellaTro.CBSDll.FMBaseDllBLL.GetCBSVersion();
                this.Dispatcher.Invoke(new Action(() =>
                {
                    lb_versionNum.Content = "Version  " + version;
                })
                );
            }
            catch (Exception exp)
            {
                // Failures are only logged; the version label keeps its previous content.
                SellaTro.CBSDll.LogHelper.WriteExceptionLog(exp.Message + "\r\n" + exp.StackTrace);
            }
        }

        private void WorkEventTrackingStart(object[] ajArray)
        {
            try
            {
                PamInfo pamSFAPICFG = new PamInfo();
                // Each lookup returns 1 on success, as checked below, and tracking starts only
                // when both succeed. MAXLEN becomes the first argument and SEDTIM the second. A
                // non-numeric value makes Convert.ToInt32 throw inside Dispatcher.Invoke, which
                // rethrows it here, where it is logged.
                int carryE = SellaTro.CBSDll.FMBaseDllBLL.getPamInf("SFAPICFG", "SFAPICFG", "MAXLEN", out pamSFAPICFG);
                PamInfo pamSFAPICFG2 = new PamInfo();
                int carryE2 = SellaTro.CBSDll.FMBaseDllBLL.getPamInf("SFAPICFG", "SFAPICFG", "SEDTIM", out pamSFAPICFG2);
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (carryE == 1 && carryE2 == 1)
                    {
                        SellaTro.CBSDll.WorkEventTracking.start(Convert.ToInt32(pamSFAPICFG.PamNam), Convert.ToInt32(pamSFAPICFG2.PamNam));
                    }
                })
                );
            }
            catch (Exception exp)
            {
                SellaTro.CBSDll.LogHelper.WriteExceptionLog(exp.Message + "\r\n" + exp.StackTrace);
            }
        }

        private void SetimgPhoneHidden()
        {
        }

        private void SetFirstWebEvent()
        {
            // Passes both home browser hosts to ClientToWeb for its first-web event setup.
            SellaTro.CBSDll.ClientToWeb.SetFirstWebEvent(homeWebBrowser_ie, homeCwb);
        }

        private void initLanguage()
        {
            // Labels are translated by resource key through the dispatcher, so the call also works
            // off the UI thread.
            SellaTro.CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSMF004", this.lb_often, this.Dispatcher, false);
            SellaTro.CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSMF005", this.lbHomeConfig, this.Dispatcher, false);
            // These status controls translate their own texts. ConState is given its caption key.
            ConState.ChangeLanguage("WSMF007");
            FepStatus.ChangeLanguage();
            SellaTro.CBSDll.LanguageStr.ChangeLanguage_textBlock("WSSH026", txtGuid, Dispatcher);
            SellaTro.CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSQF001", this.lbQuestionTitle, Dispatcher);
            this.minMyNotice.ToolTip = SellaTro.CBSDll.LanguageStr.getTranStr("WSSH049");// "消息";
            this.BtnQuesSurvey.ToolTip = SellaTro.CBSDll.LanguageStr.getTranStr("WSMT042");// "问卷";
            this.BtnCompanyNet.ToolTip = SellaTro.CBSDll.LanguageStr.getTranStr("WSMT043");// "网盘";
            this.BtnRefresh.ToolTip = SellaTro.CBSDll.LanguageStr.getTranStr("WSSH048");
            this.minNeedDeal.ToolTip = SellaTro.CBSDll.LanguageStr.getTranStr("WSMT006");// "待办";
            this.sendMessage.ToolTip = SellaTro.CBSDll.LanguageStr.getTranStr("WSMT036");// "留言";
            this.imgHelp.ToolTip = SellaTro.CBSDll.LanguageStr.getTranStr("WSMT041");
            this.mySearch.ToolTip = SellaTro.CBSDll.LanguageStr.getTranStr("WSSH001");
            this.imgPhone.ToolTip = SellaTro.CBSDll.LanguageStr.getTranStr("WSSH031");//启动软电话
            // This is set after the translated tooltip above, so the fixed "U-Bank" text is what
            // the button actually shows.
            this.BtnCompanyNet.ToolTip = "U-Bank";
            this.MinUserTopImg.ToolTip = SellaTro.CBSDll.LanguageStr.getTranStr("WSSH050");
            this.minDownloadCenter.ToolTip = SellaTro.CBSDll.LanguageStr.getTranStr("YCUI201");
        }
        #endregion

        private void Window_StateChanged(object sender, EventArgs e)
        {
            // On restore, the tab menu panel reappears only when the menu view is active, tabs are
            // open and no dialog is showing. On minimize it is hidden under the same conditions,
            // provided TabContainer is in MainPan.
            if (this.WindowState == WindowState.Normal && !ShowHome && this.dicFrm.Count > 0 && this.showDialogList.Count == 0)
            {
                TabContainer.MenuShowPan.Visibility = Visibility.Visible;
            }
            else if (this.WindowState == WindowState.Minimized && !ShowHome && this.showDialogList.Count == 0 && this.MainPan.Children.Contains(TabContainer))
            {
                TabContainer.MenuShowPan.Visibility = Visibility.Collapsed;
            }
            // A lock window built while minimised is shown on restore; a shown one hides and
            // shows its password window with this window.
            foreach (TransparentWin lockWin in this.OwnedWindows.OfType<TransparentWin>())
            {
                if (!lockWin.isTransparentWinExist && this.WindowState != WindowState.Minimized)
                {
                    lockWin.WindowState = this.WindowState;
                    lockWin.Show();
                    lockWin.isTransparentWinExist = true;
                }
                else
                {
                    lockWin.Window_StateChanged(this.WindowState);
                }
            }
        }

        /// <summary>
        /// 长时间没有点击键鼠，重新登录提示窗
        /// </summary>
        private void reLogin(bool blWarn)
        {
            // With blWarn true, the user is asked first, and the session closes only when
            // MsgBox.Show returns 4. With blWarn false it closes at once.
            if (blWarn)
            {
                this.Activate();
                if (MsgBox.Show(3, "WSMB001", false, "WSMB032", this, true) == 4)
                {
                    // CloseType "1" and IsRelogin true are set before CloseAllFrm and
                    // CloseAllTimer run.
                    CloseType = "1";
                    IsRelogin = true;
                    CloseAllFrm();
                    CloseAllTimer();
                }
            }
            else
            {
                CloseType = "1";
                IsRelogin = true;
                CloseAllFrm();
                CloseAllTimer();
            }
            // SysCom.vs is cleared on both paths, including when the user declines the prompt.
            SellaTro.CBSDll.SysCom.vs = null;
        }

        /// <summary>
        /// This runs through WorkThread from tLockWin_Closed. parArray[0] must be an
        /// Action&lt;object[]&gt;; any other value drops the result. The certificate-connection
        /// result is posted back asynchronously with BeginInvoke as a one-element array holding a
        /// bool.
        /// </summary>
        private void isUkIn(object[] parArray)
        {
            bool tIsUkIn = SellaTro.CBSDll.FMBaseDllBLL.isCertConnection(false);
            var tCallBackRe = parArray[0] as Action<object[]>;
            if (tCallBackRe != null)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    tCallBackRe(new object[] { tIsUkIn });
                }));
            }
        }

        //--CheckUK
        private void bgCallBck_checkUK(object[] pParams)
        {
            // When a connection is reported, CheckUKWindow opens modally, and a WinCloseResult of
            // 0 keeps the session. A false or null result, or any other close result, falls
            // through to shutdown.
            if (pParams[0] != null && (bool)pParams[0])
            {
                CheckUKWindow checkUKFrm = new CheckUKWindow();
                checkUKFrm.Owner = this;
                checkUKFrm.ShowDialog();
                if (checkUKFrm.WinCloseResult == 0)
                {
                    return;
                }
            }
            try
            {
                // myShutDown runs before the close flags are set. IsRelogin false here means the
                // window closes without a re-login.
                this.myShutDown();
                CloseType = "1";
                IsRelogin = false;
                this.CloseAllFrm();
            }
            catch (Exception expp)
            {
                MessageBox.Show(expp.Message);
            }
        }

        private void lblOnlineText_MouseEnter(object sender, MouseEventArgs e)
        {
            // On hover the border appears and the arrow turns from 0 to 180 degrees over 400 ms. A
            // new RotateTransform is used each time, so the animation always starts from the given
            // value.
            this.bd_bd1.BorderThickness = new Thickness(1);
            RotateTransform imgRatation = new RotateTransform();
            imgRatation.CenterX = 6;
            imgRatation.CenterY = 6;
            this.img_dropDown.RenderTransform = imgRatation;
            DoubleAnimation moveAnimation = new DoubleAnimation(0, 180, new Duration(TimeSpan.FromMilliseconds(400)));
            imgRatation.BeginAnimation(RotateTransform.AngleProperty, moveAnimation);
        }

        private void lblOnlineText_MouseLeave(object sender, MouseEventArgs e)
        {
            // Reverses the hover effect: the border is removed and the arrow turns back from 180
            // to 0 degrees.
            this.bd_bd1.BorderThickness = new Thickness(0);
            RotateTransform imgRatation = new RotateTransform();
            imgRatation.CenterX = 6;
            imgRatation.CenterY = 6;
            this.img_dropDown.RenderTransform = imgRatation;
            DoubleAnimation moveAnimation = new DoubleAnimation(180, 0, new Duration(TimeSpan.FromMilliseconds(400)));
            imgRatation.BeginAnimation(RotateTransform.AngleProperty, moveAnimation);
        }

        private void lblOnlineText_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (this.LoginSuccResInitComplete)
            {
                // A new popup is built on every click. StaysOpen false closes it when the user
                // clicks outside, and it is capped at 200×250.
                Popup pop = new Popup();
                pop.PopupAnimation = PopupAnimation.Scroll;
                pop.AllowsTransparency = true;
                pop.StaysOpen = false;
                pop.VerticalOffset = 30;
                pop.HorizontalOffset = 0;
                pop.Placement = PlacementMode.Top;
                pop.MaxHeight = 250;
                pop.MaxWidth = 200;
                pop.PlacementTarget = this.bd_bd1;
                if (friendContainer != null)
                {
                    // A WPF element can have only one logical parent. friendContainer is therefore
                    // taken out of its previous popup before it is set as this popup's child.
                    Popup oldPop = LogicalTreeHelper.GetParent(friendContainer) as Popup;
                    if (oldPop != null)
                    {
                        oldPop.Child = null;
                    }
                }
                pop.Child = friendContainer;
                pop.IsOpen = true;
                //埋点----在线人数
                SellaTro.CBSDll.BuriedPointBLL.BuriedPoint(new BuriedInfo()
                {
                    OBJCOD = "homeMainPan-RightMenu-Online user number",
                    EVTCOD = "click",
                    OBJTYP = "EVT",
                    STATIM = DateTime.Now,
                    ENDTIM = DateTime.Now,
                    USRNBR = lgObj.LoginUser.USRNBR.ToString(),
                    PRJCOD = loginFrm.ProjectNum.ToString(),
                    OTHINF = ""
                });
            }

        }

        private void lockStatueChangedHandle(bool fpStatue, object fpData)
        {
            // While any dialog is showing, the lock request is refused by resetting the manager's
            // lock status to false.
            if (this.showDialogList.Count > 0)
            {
                this.autoLockManage.SetLockStatues(false, null);
                return;
            }
            // fpStatue false does nothing here. When true, fpData holding true marks an automatic
            // lock; null or false is treated as a manual lock.
            if (fpStatue)
            {
                this.bllockStatueChanged = true;
                if (fpData != null && (bool)fpData)
                {
                    showLockWindow(true);
                }
                else
                {
                    showLockWindow(false);
                }
            }
        }
        /// <summary>
        /// 元素锁定！
        /// </summary>
        /// <param name="isAutoLock">是否是自动锁定</param>
        private void showLockWindow(bool isAutoLock)
        {
            try
            {
                
            // All open popups and menus are closed first, so none stays on screen with the lock
            // window.
            this.TabContainer.ItemList.IsOpen = false;
            this.LeftPan.LowerMenuPan.IsOpen = false;
            this.LeftPanCopy.LowerMenuPan.IsOpen = false;
            this.UserMenuPan.IsOpen = false;
            this.UserTheamPan.IsOpen = false;
            this.UserItem.IsOpen = false;
            LockManager lockMgr = new LockManager();

            // The height of the screen holding this window (found through intHand) is passed to
            // the lock window.
            double h = System.Windows.Forms.Screen.FromHandle(this.intHand).Bounds.Height;
            bool mini = false;
            if (this.WindowState == WindowState.Minimized)
            {
                mini = true;
            }
            // getLockArea returns offsets relative to the window. Adding Left and Top to the first
            // two entries turns them into screen coordinates.
            double[] r = lockMgr.getLockArea(this.topPanelStatus, this.ActualHeight, this.ActualWidth,this.dpMenu, this.HomeWebPan, DplBottom, RightPan,TopMinPan,TabContainer.MenuShowPan);
            //增加 主窗口左边的偏移量
            r[0] += this.Left;
            r[1] += this.Top;
            // The lock window covers the main window below the top strip: it is TopMinPan.Height
            // shorter and placed that much lower.
            TransparentWin tLockWin = new TransparentWin(this.ActualWidth, this.ActualHeight - TopMinPan.Height, r, isAutoLock, mini,h);
            tLockWin.Left = this.Left;
            tLockWin.Top = this.TopMinPan.Height + this.Top;

            // Making this window the owner lets Window_StateChanged find the lock window through
            // OwnedWindows.
            tLockWin.Owner = this;
            tLockWin.WindowState = this.WindowState;
            tLockWin.LockClosedEvent += new TransparentWin.LockClosed(tLockWin_Closed);
            // Every control disabled here is re-enabled in tLockWin_Closed, so any change to this
            // list must be made in both places.
            this.minNeedDeal.IsEnabled = false;
            this.BtnQuesSurvey.IsEnabled = false;
            this.BtnCompanyNet.IsEnabled = false;
            this.BtnRefresh.IsEnabled = false;
            this.minMyNotice.IsEnabled = false;
            this.MinUserTopImg.IsEnabled = false;
            this.sendMessage.IsEnabled = false;
            this.LeftPan.IsEnabled = false;
            this.LeftPanCopy.IsEnabled = false;
            this.mySearch.txtTest.Visibility = Visibility.Collapsed;
            this.mySearch.IsEnabled = false;
            this.imgHelp.IsEnabled = false;
            this.imgPhone.IsEnabled = false;
            this.imgExpend.IsEnabled = false;
            // When the main window is minimized, the lock window is built and the controls are
            // disabled; Window_StateChanged shows it when the main window is restored.
            if (!mini && tLockWin != null)
            {
                tLockWin.Show();
                tLockWin.isTransparentWinExist = true;
            }
            }
            catch (Exception exp)
            {
                LogHelper.WriteExceptionLog(exp, "show lock win");
            }
        }

        public void tLockWin_Closed(int CloseResult)
        {
            // Clears the lock flag and resets the manager's status, then re-enables the same
            // controls that showLockWindow disabled.
            this.bllockStatueChanged = false;
            this.autoLockManage.SetLockStatues(false, null);
            this.Activate();
            this.minNeedDeal.IsEnabled = true;
            this.minMyNotice.IsEnabled = true;
            this.BtnQuesSurvey.IsEnabled = true;
            this.BtnCompanyNet.IsEnabled = true;
            this.BtnRefresh.IsEnabled = true;
            this.MinUserTopImg.IsEnabled = true;
            this.sendMessage.IsEnabled = true;
            this.LeftPan.IsEnabled = true;
            this.LeftPanCopy.IsEnabled = true;
            this.mySearch.txtTest.Visibility = Visibility.Visible;
            this.mySearch.IsEnabled = true;
            this.imgHelp.IsEnabled = true;
            this.imgPhone.IsEnabled = true;
            this.imgExpend.IsEnabled = true;
            // CLoseWebEx logs out without a prompt. UnLock runs isUkIn on a worker thread and
            // hands its result to bgCallBck_checkUK. Any other result only unlocks.
            if (CloseResult == (int)PwdLockWin.CloseResult.CLoseWebEx)
            {
                reLogin(false);
            }
            else if (CloseResult == (int)PwdLockWin.CloseResult.UnLock)
            {
                SellaTro.CBSDll.WorkThread.SendWorkMessage(new InvokeWrok(isUkIn), new object[] { new Action<object[]>(bgCallBck_checkUK) });
            }
        }

        #region 初始化页面
        private void initLoginEx()
        {
            // Managers must exist before their events are subscribed. Both LeftPan and LeftPanCopy
            // are wired to the same handlers, so either copy drives the same navigation.
            this.useMsg = new SellaTro.CBSDll.UserMess(lgObj.UserType);
            this.useMsg.UnReadNoticesCountChangedEvent_nomal += new UserMess.UnReadNoticesCountChanged_nomal(userMess_UnReadNoticesCountChangedEvent);

            this.bankStatueManage = new SellaTro.CBSDll.BankStatuesMange(lgObj.UserType);
            this.bankStatueManage.UpdateBanksStateEvent += new SellaTro.CBSDll.BankStatuesMange.UpdateBanksState(UpdateBanksStatesPic);

            this.autoLockManage = new SellaTro.CBSDll.AutoLockManage();
            skinBll = new SkinBll();
            theamList = loginFrm.theamcontainer.TheamList;
            // The skin string is computed here on the UI thread and used later by the queued
            // worker step.
            string strTheam = skinBll.GetSkinsStr(theamList);
            LeftPan.MenuItemClickEvent += new MenuContainer.MenuItemClick(item_MouseDown);
            LeftPan.MenuHeadClickEvent += new MenuContainer.MenuHeadClick(Label_MouseLeftButtonUp);
            LeftPan.MenuItemGuideClickEvent += new MenuContainer.MenuItemGuideClick(menuItemGuide_LeftMouseDown);
            LeftPanCopy.MenuItemGuideClickEvent += new MenuContainer.MenuItemGuideClick(menuItemGuide_LeftMouseDown);
            LeftPanCopy.MenuItemClickEvent += new MenuContainer.MenuItemClick(item_MouseDown);
            LeftPanCopy.MenuHeadClickEvent += new MenuContainer.MenuHeadClick(Label_MouseLeftButtonUp);
            myZoom.BuriedPointClickEvent += BuriedPointMouseDown;
            TabContainer.TabItemCloseEvent += TabItemClose_Click;
            TabContainer.TabItemSelected += TabContainer_TabItemSelected;
            ((ExtendedWebBrowser)webPrintViewHost.Child).DocumentCompleted += webPrint_DocumentCompleted;
            realPay.MorePayClickEvent += new RealPayControl.MorePayClick(this.realPay_MorePayClickEvent);
            // The search control shares LeftPan's third-level menu data, and its menu clicks go
            // through item_MouseDown like the side panels.
            mySearch.ThridMnu = LeftPan.ThridMnu;
            mySearch.FixedClickEvent += new Search.FixedClick(this.oftenitem_FixedClickEvent);
            mySearch.SearchMenuClickEvent += new Search.SearchMenuClick(item_MouseDown);
            autoLockManage.LockStatueChangedEvent += new SellaTro.CBSDll.AutoLockManage.LockStatueChanged(lockStatueChangedHandle);
            LeftPan.CloseLeftMenuBeginEvent += LeftPan_CloseLeftMenuBeginEvent;
            LeftPan.CloseLeftMenuEndEvent += LeftPan_CloseLeftMenuEndEvent;
            LeftPan.OpenLeftMenuEndEvent += LeftPan_OpenLeftMenuEndEvent;

            LeftPanCopy.CloseLeftMenuBeginEvent += LeftPan_CloseLeftMenuBeginEvent;
            LeftPanCopy.CloseLeftMenuEndEvent += LeftPan_CloseLeftMenuEndEvent;
            LeftPanCopy.OpenLeftMenuEndEvent += LeftPan_OpenLeftMenuEndEvent;

            // With the side menu collapsed, the expand button is shown and the company label's
            // margin is removed.
            if (this.LeftPan.IsMini)
            {
                imgExpend.Visibility = Visibility.Visible;
                lbMinCompany.Margin = new Thickness(0, 0, 0, 0);
            }

            // LoginSuccResInitComplete is set only when WorkThread runs this queued step. Until
            // then the status and online-user click handlers do nothing.
            WorkThread.SendWorkMessage(new InvokeWrok(new Action<object[]>((object[] para) =>
            {
                this.LoginSuccResInitComplete = true;
                SellaTro.CBSDll.FMBaseDllBLL.SetPatternVals(strTheam);
            })
            ), null);
        }
        #endregion

        private void webPrint_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            // Empty documents are ignored, so loading a blank page never opens a print dialog.
            ExtendedWebBrowser brow = sender as ExtendedWebBrowser;
            if (string.IsNullOrEmpty(brow.DocumentText))
            {
                return;
            }
            // A Tag of "0" opens the print preview; any other value opens the print dialog
            // directly. isPrint is set after either dialog has been shown.
            if (this.webPrintViewHost.Tag.ToString() == "0")
            {
                brow.ShowPrintPreviewDialog();
            }
            else
            {
                brow.ShowPrintDialog();
            }
            this.isPrint = true;
        }
    }
}
