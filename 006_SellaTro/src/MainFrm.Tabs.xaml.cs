/*
 * Drives the main window's theme menu, its tab workspace and its top-bar buttons. Theme items are
 * built from theamList and checked against the theme name stored in the registry; a click applies
 * the new skin and re-marks the items. Open tabs are tracked in dicFrm and shown in
 * TabContainer.MenuShowPan.Items, and closing one picks a teardown from the tab's Tag: a numeric
 * handle gets a window message on a background thread, "BI" tabs release the BI page, internal
 * Chromium pages are blanked, and web tabs ask the hosting browser to close the page. The Show*
 * methods swap HomePan, TabContainer and the loading panels inside MainPan, while webWaitList
 * queues web pages so that CloseWebLoadingPan can open the next one. OpenPage and OpenPageC9
 * optionally close same-named tabs, then open a matching menu through item_MouseDown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SellaTro.CBSControl;
using SellaTro.CBSControl.CBS6Control;
using SellaTro.CBSDll;
using SellaTro.Entity;
using Microsoft.Win32;
using WinForm = System.Windows.Forms;

namespace SellaTro
{
    /// <summary>
    /// MainFrm.xaml 的交互逻辑
    /// </summary>
    public partial class MainFrm : BaseWindow
    {
        /// <summary>
        /// Rebuilds the theme menu from theamList. Clearing the children first keeps repeated calls
        /// from stacking duplicate items, and a null or empty list leaves the menu empty.
        /// </summary>
        private void CreatItemList()
        {
            TheamMenu.Children.Clear();
            if (theamList == null || theamList.Count < 1) { return; }
            // The chosen theme name is read from HKLM under the application's key; a missing value
            // leaves no item checked. A missing key reads as a missing value.
            object obj = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("Theam");

            // A missing registry value becomes an empty string, so the Equals call in the loop
            // never runs on null.
            string skinName = obj == null ? "" : obj.ToString();

            foreach (Theam theam in theamList)
            {
                ComTheamMainItem tItem = new ComTheamMainItem(theam);
                // Each theme is built in its own try, so a failure on one item is logged and the
                // loop carries on with the remaining themes.
                try
                {
                    tItem.TheamName = theam.Name;
                    // Only the item whose name equals the stored theme gets its check button shown
                    // and the highlight brush; the others keep the control's default look.
                    if (skinName.Equals(theam.Name))
                    {
                        tItem.BtnCheck.Visibility = Visibility.Visible;
                        tItem.lbTheamName.Foreground = TryFindResource("BorderLineColor") as SolidColorBrush;
                    }
                    // Clicking an item runs tItem_MouseLeftButtonUp, which applies that item's
                    // theme and then re-marks the whole menu.
                    tItem.MouseLeftButtonUp += new MouseButtonEventHandler(tItem_MouseLeftButtonUp);
                    TheamMenu.Children.Add(tItem);
                }
                catch (Exception e)
                {
                    LogHelper.WriteExceptionLog("MoveChoseTheamContainer exception:" + e.Message + "\r\n" + e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Closes the theme popup, applies the clicked theme only when it differs from the stored
        /// one, and then re-marks every item; any exception is logged, not shown.
        /// </summary>
        private void tItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                LogHelper.WriteTestLog("tItem_MouseLeftButtonUp UserTheamPan.IsOpen = false");
                UserTheamPan.IsOpen = false;
                // The sender is the ComTheamMainItem wired in CreatItemList. Any other sender
                // leaves obj null, and the member access below then throws into the catch.
                ComTheamMainItem obj = sender as ComTheamMainItem;
                object respath = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("Theam");
                string skinName = respath == null ? "" : respath.ToString();
                // The registry is read again instead of using a cached value, so re-clicking the
                // current theme skips the skin reload. For example, with "Blue" stored, clicking
                // "Blue" runs only SetBtnStatus.
                if (skinName != obj.TheamData.Name)
                {
                    ApplySkinFromMenuItem(obj.TheamData);
                    // The home background brush is refreshed from the newly loaded skin resources
                    // only when hasUndefidedBg is false; otherwise the existing background stays.
                    if (!hasUndefidedBg)
                        bgHomePan.Background = TryFindResource("ImgHomePage") as System.Windows.Media.ImageBrush;
                    // Both left panels hold their own skinned resources, so each is told to
                    // re-apply the skin separately.
                    LeftPan.ApplySkin();
                    LeftPanCopy.ApplySkin();
                }
                // This runs whether or not the skin changed, so the check marks always follow the
                // item that was clicked.
                SetBtnStatus(obj.TheamName);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ApplySkin exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Marks exactly the items whose TheamName equals theamName with the selected image, a
        /// visible check and the highlight brush. Every other item gets its check Hidden, which
        /// keeps its layout space, and a fixed grey-blue label colour. The foreach cast expects
        /// every child of TheamMenu to be a ComTheamMainItem, as CreatItemList adds them.
        /// </summary>
        private void SetBtnStatus(string theamName)
        {
            foreach (ComTheamMainItem item in TheamMenu.Children)
            {
                if (item.TheamName.Equals(theamName))
                {
                    item.ImgCheck.ImageSource = TryFindResource("Imgpic_skin_selected") as BitmapImage;
                    item.BtnCheck.Visibility = Visibility.Visible;
                    item.lbTheamName.Foreground = TryFindResource("BorderLineColor") as SolidColorBrush;
                }
                else
                {
                    item.BtnCheck.Visibility = Visibility.Hidden;
                    item.lbTheamName.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
                }
            }
        }
        /// <summary>
        /// The close button's Tag carries the menu id that keys dicFrm.
        /// </summary>
        private void TabItemClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.Button cancelBtn = sender as System.Windows.Controls.Button;
            TabItemCloseClickFunc(cancelBtn.Tag);
        }
        /// <summary>
        /// Closes the tab stored in dicFrm under menuId; an unknown id does nothing. The TabItem's
        /// Tag chooses the teardown: any value that is not empty, not "BI" and not an internal-page
        /// marker is parsed as a window handle; "BI" disposes the BI page; the internal marker
        /// blanks an embedded Chromium browser; a null or empty Tag is handled as a web menu page.
        /// Any exception is shown to the user in a message box.
        /// </summary>
        private void TabItemCloseClickFunc(object menuId)
        {
            try
            {
                // CloseType "0" marks a tab close. Rectangle_MouseDown sets "1" before closing
                // every window.
                this.CloseType = "0";
                if (dicFrm.ContainsKey(menuId.ToString()))
                {
                    System.Windows.Controls.TabItem closeItem = (System.Windows.Controls.TabItem)dicFrm[menuId.ToString()];
                    // dicFrmState is keyed by the tab's Name, while dicFrm is keyed by menuId.
                    dicFrmState.Remove(closeItem.Name);
                    // The internal-marker exclusion must stay in this first test; otherwise such a
                    // Tag would reach int.Parse. A non-numeric Tag in this branch makes int.Parse
                    // throw, and the catch shows the message.
                    if (closeItem.Tag != null && closeItem.Tag.ToString() != "" && closeItem.Tag.ToString() != "BI" && !closeItem.Tag.ToString().Contains(SysCom.INTERNAL_CHROME_WEB_PAGE))
                    {//弹窗菜单
                        // The Tag is read as a window handle. The message is sent from a new
                        // thread so the UI thread does not wait on SendMessage. This branch does
                        // not touch dicFrm or MenuShowPan here.
                        List<int> sendPtrStr = new List<int>();
                        sendPtrStr.Add(int.Parse(closeItem.Tag.ToString()));
                        // DoMsgThread is overwritten on each close, so it always refers to the
                        // most recently started sender thread.
                        this.DoMsgThread = new Thread(new ParameterizedThreadStart(DoSendMsg));
                        DoMsgThread.Start(sendPtrStr);
                    }
                    else if (closeItem.Tag != null && closeItem.Tag.ToString() == "BI")
                    {    //BI菜单
                        // BIWebDispose removes the tab from dicFrm by its Name and from the tab
                        // control, so nothing else is removed here.
                        BIWebDispose(closeItem);
                        // Records a usage event spanning ShowMenuStartTime to now for the closed
                        // BI tab, then clears curentWebId.
                        BuriedPointBLL.BuriedPoint(new BuriedInfo
                        {
                            OBJCOD = "Show-" + closeItem.Name + "-OpenTime",
                            EVTCOD = "click",
                            OBJTYP = "EVT",
                            STATIM = ShowMenuStartTime,
                            ENDTIM = DateTime.Now,
                            USRNBR = this.lgObj.LoginUser.USRNBR.ToString(),
                            PRJCOD = loginFrm.ProjectNum.ToString(),
                            OTHINF = "",
                        });
                        curentWebId = "";
                    }
                    else if (closeItem.Tag != null && closeItem.Tag.ToString().Contains(SysCom.INTERNAL_CHROME_WEB_PAGE))
                    {
                        // 内部页面
                        CefSharp.WinForms.ChromiumWebBrowser cwb = m_lstCwbInternal.Find(x => x.Name.ToString().Equals(menuId));
                        // The browser is matched by comparing its Name with menuId. It is only
                        // navigated to a blank page; it is not removed from m_lstCwbInternal here.
                        if (null != cwb)
                        {
                            cwb.Load("about:blank");
                        }
                        dicFrm.Remove(menuId.ToString());
                        this.TabContainer.MenuShowPan.Items.Remove(closeItem);

                        // The usage event is written only when the closed tab is the one tracked
                        // in curentWebId. Closing any other tab records nothing.
                        if (!string.IsNullOrEmpty(curentWebId) && curentWebId == closeItem.Name)
                        {
                            BuriedPointBLL.BuriedPoint(new BuriedInfo
                            {
                                OBJCOD = "Show-" + closeItem.Name + "-OpenTime",
                                EVTCOD = "click",
                                OBJTYP = "EVT",
                                STATIM = ShowMenuStartTime,
                                ENDTIM = DateTime.Now,
                                USRNBR = this.lgObj.LoginUser.USRNBR.ToString(),
                                PRJCOD = loginFrm.ProjectNum.ToString(),
                                OTHINF = "",
                            });
                            curentWebId = "";
                        }
                        // The process working set is trimmed after the page content has been
                        // dropped.
                        SysCom.SetProcessWorkingSetSize();
                    }
                    else
                    {//Web菜单
                        // frm.Child hosts the menu-page browser. ClosePage tells the page inside
                        // it to close the named page, and the IE or Chromium cast follows
                        // isUserIE.
                        if (frm.Child != null)
                        {
                            if (isUserIE)
                            {
                                ExtendedWebBrowser webBrowser_ie = frm.Child as ExtendedWebBrowser;
                                // For APW00034, setexportFlg reports whether an export is in
                                // progress. If it returns "exporting", the close goes ahead only
                                // when the user answers Retry; any other answer returns before
                                // anything is removed.
                                if (closeItem.Name == "APW00034")
                                {//删除导出中的导出模板
                                    string s = ClientToWeb.setexportFlg(webBrowser_ie);

                                    if (!string.IsNullOrEmpty(s) && s == "exporting")
                                    {
                                        if (MsgBox.Show((int)3, "WSPY014", false, "WSPY015", this, true) != (int)System.Windows.Forms.DialogResult.Retry)
                                        {
                                            return;
                                        }
                                    }
                                }
                                LogHelper.WriteInfoLog("调用web端ClosePage方法：url:" + webBrowser_ie.Url?.ToString() + " 参数：" + closeItem.Name);
                                ClientToWeb.ClosePage(closeItem.Name, webBrowser_ie);
                            }
                            else
                            {
                                CefSharp.WinForms.ChromiumWebBrowser cwb = frm.Child as CefSharp.WinForms.ChromiumWebBrowser;
                                ClientToWeb.ClosePage(closeItem.Name, null, cwb);
                            }
                        }
                        // Removal happens after the web side has been told to close, so the
                        // browser still sees the page when ClosePage runs.
                        dicFrm.Remove(menuId.ToString());
                        this.TabContainer.MenuShowPan.Items.Remove(closeItem);

                        if (!string.IsNullOrEmpty(curentWebId) && curentWebId == closeItem.Name)
                        {
                            BuriedPointBLL.BuriedPoint(new BuriedInfo
                            {
                                OBJCOD = "Show-" + closeItem.Name + "-OpenTime",
                                EVTCOD = "click",
                                OBJTYP = "EVT",
                                STATIM = ShowMenuStartTime,
                                ENDTIM = DateTime.Now,
                                USRNBR = this.lgObj.LoginUser.USRNBR.ToString(),
                                PRJCOD = loginFrm.ProjectNum.ToString(),
                                OTHINF = "",
                            });
                            curentWebId = "";
                        }
                        SysCom.SetProcessWorkingSetSize();
                    }
                    // Once the last tab has been removed, the view falls back to the home page.
                    if (this.TabContainer.MenuShowPan.Items.Count < 1)
                    {
                        this.TabContainer.MenuShowPan.Items.Clear();
                        ShowHomeWebPan();
                    }
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show((int)1, "", false, ex.Message + ex.Source, this, true);
            }
        }
        /// <summary>
        /// Removes the BI tab from dicFrm and the tab control and tells BIBLL to close that page.
        /// It then counts the remaining tabs tagged "BI", and BIBLL.Dispose runs only when none
        /// remain. With two BI tabs open, closing one leaves a count of 1 and nothing is disposed;
        /// closing the second leaves 0 and BIBLL is disposed.
        /// </summary>
        private void BIWebDispose(System.Windows.Controls.TabItem tab)
        {
            dicFrm.Remove(tab.Name);
            BIBLL.CloseBiWebTab(tab.Name);
            TabContainer.MenuShowPan.Items.Remove(tab);
            int biWebPages = 0;
            // The count runs after the Remove above, so the tab being closed is not included.
            foreach(System.Windows.Controls.TabItem tabitem in TabContainer.MenuShowPan.Items)
            {
                if (tabitem.Tag != null && tabitem.Tag.ToString() == "BI")
                {
                    biWebPages++;
                }
            }
            if (biWebPages == 0)
            {
                BIBLL.Dispose();
            }
            SysCom.SetProcessWorkingSetSize();
        }
        /// <summary>
        /// Closes a BI or internal page tab as TabItemCloseClickFunc closes it; false for any other tab.
        /// </summary>
        private bool CloseBIOrInternalTab(System.Windows.Controls.TabItem item)
        {
            // Unlike TabItemCloseClickFunc, this writes no usage event and leaves curentWebId
            // unchanged. Only the BI path trims the working set, through BIWebDispose.
            if (item.Tag != null && item.Tag.ToString() == "BI")
            {
                BIWebDispose(item);
                return true;
            }
            if (item.Tag != null && item.Tag.ToString().Contains(SysCom.INTERNAL_CHROME_WEB_PAGE))
            {
                // The null-conditional skips the blanking when no browser has a matching Name.
                // Here dicFrm is keyed by item.Name.
                m_lstCwbInternal.Find(x => x.Name.ToString().Equals(item.Name))?.Load("about:blank");
                dicFrm.Remove(item.Name);
                this.TabContainer.MenuShowPan.Items.Remove(item);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Runs on the thread started by the close paths. It sends message code 1425 with zero
        /// parameters to each handle in the list, waiting 100 ms between them. Because SendMessage
        /// waits for the target window to process the message, a slow window delays only this
        /// thread. Exceptions are swallowed.
        /// </summary>
        private void DoSendMsg(object sendPtrStr)
        {
            try
            {
                List<int> jzsPrtStrList = (List<int>)sendPtrStr;
                foreach (int sendPrt in jzsPrtStrList)
                {
                    Win32API.SendMessage(new IntPtr(sendPrt), 1425, new IntPtr(0), new IntPtr(0));
                    Thread.Sleep(100);
                }
                DoMsgThread.Abort();
                DoMsgThread = null;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Loads the server host list and the supported languages first. It then fills the
        /// SetConfig passed as objParam[0] inside Dispatcher.Invoke, so those properties are set on
        /// the window's dispatcher thread. Errors are also shown through the dispatcher.
        /// </summary>
        private void SetListlabelValue(object[] objParam)
        {
            try
            {
                Server = FMBaseDllBLL.GetServerHosts();
                Language = FMBaseDllBLL.GetSupportedLanguages();
                this.Dispatcher.Invoke((Action)(() =>
                {
                    // If objParam[0] is not a SetConfig, cfg is null and the first assignment
                    // throws. Dispatcher.Invoke passes that exception back to the catch below.
                    SetConfig cfg = objParam[0] as SetConfig;
                    cfg.ServerName = Server;
                    cfg.LanguageName = Language;
                    cfg.CurServer = FMBaseDllBLL.GetSelectHost();
                    cfg.CurLanguage = FMBaseDllBLL.GetCurrentLanguage();
                }));
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke((Action)(() =>
                {
                    MsgBox.Show((int)3, "WSMB001", false, ex.Message + ex.Source, this, true);
                }));
            }
        }
        /// <summary>
        /// 展示访问主页的Loading图标
        /// </summary>
        public void ShowHomeWebLoadPan()
        {
            // Puts the home panel with its loading indicator in place of the home browser and the
            // tab view. Each step checks Contains first, because adding an element that is already
            // in the panel would throw, so repeated calls are harmless.
            if (HomeWebPan.Children.Contains(hostBrowser))
            {
                HomeWebPan.Children.Remove(hostBrowser);
            }
            if (MainPan.Children.Contains(MenuShowLoadPan))
            {
                // Within this file, the loading panels get SetStatues false before they are
                // removed and true before they are added.
                MenuShowLoadPan.SetStatues = false;
                MainPan.Children.Remove(MenuShowLoadPan);
            }
            if (MainPan.Children.Contains(TabContainer))
            {
                MainPan.Children.Remove(TabContainer);
            }
            if (!HomeWebPan.Children.Contains(HomeWebLoadPan))
            {
                HomeWebLoadPan.SetStatues = true;
                HomeWebPan.Children.Add(HomeWebLoadPan);
            }
            if (!MainPan.Children.Contains(HomePan))
            {
                MainPan.Children.Add(HomePan);
            }
            this.ShowTopPan();
        }
        /// <summary>
        /// 展示菜单展开页
        /// </summary>
        public void ShowMenuShowLoadPan()
        {
            // Switches MainPan to the tab view with the compact top bar, then starts the loading
            // animation window.
            ShowMinTopPan();
            if (MainPan.Children.Contains(HomePan))
            {
                MainPan.Children.Remove(HomePan);
            }
            if (MainPan.Children.Contains(MenuShowLoadPan))
            {
                MenuShowLoadPan.SetStatues = false;
                MainPan.Children.Remove(MenuShowLoadPan);
            }
            if (!MainPan.Children.Contains(TabContainer))
            {
                MainPan.Children.Add(TabContainer);
            }
            InitLoadingAnimationWin();
        }
        /// <summary>
        /// 展示一级菜单展开页
        /// </summary>
        public void ShowMenuPan4FirstOpenMenu()
        {
            // Performs the same panel swap as ShowMenuShowLoadPan but does not start the loading
            // animation window.
            ShowMinTopPan();
            if (MainPan.Children.Contains(HomePan))
            {
                MainPan.Children.Remove(HomePan);
            }
            if (MainPan.Children.Contains(MenuShowLoadPan))
            {
                MenuShowLoadPan.SetStatues = false;
                MainPan.Children.Remove(MenuShowLoadPan);
            }
            if (!MainPan.Children.Contains(TabContainer))
            {
                MainPan.Children.Add(TabContainer);
            }
        }
        /// <summary>
        /// 关闭web菜单加载框
        /// </summary>
        public void CloseWebLoadingPan()
        {
            // Drops the current page from webWaitList. If other pages are still waiting, the first
            // becomes curentWebId and is created unless its tab already exists. When the queue is
            // empty, the view returns to home or to the tab view, depending on whether HomePan is
            // still in MainPan.
            LogHelper.WriteTestLog("CloseWebLoadingPan start");
            try
            {
                if (curentWebId != null && webWaitList.Keys.Contains(curentWebId))
                {
                    webWaitList.Remove(curentWebId);
                    LogHelper.WriteInfoLog("web Remove curentWebId：" + curentWebId);
                }

                if (webWaitList.Count > 0)
                {
                    // menuClickTime is reset here, so timing for the next queued page starts when
                    // it is dequeued.
                    menuClickTime = DateTime.Now;
                    curentWebId = webWaitList.Keys.FirstOrDefault();
                    LogHelper.WriteInfoLog("web ClientShowPage next" + curentWebId);
                    // A queued page whose tab already exists is not created again, but it still
                    // becomes curentWebId.
                    if (!SysCom.IsTabItemExists(curentWebId, TabContainer))
                    {
                        // The default "web" operation is replaced by loginFrm.exWebPageOperation
                        // whenever that is set.
                        var cv = OperationFactory.CreateOperate("web");
                        if (loginFrm.exWebPageOperation != null)
                        {
                            cv = loginFrm.exWebPageOperation;
                        }
                        cv.CreatContent(webWaitList.Values.FirstOrDefault() as object[]);
                    }
                }
                else
                {
                    LogHelper.WriteInfoLog("CloseWebLoadingPan");
                    // If home is still showing, only the loading panel is removed and the home
                    // browser is restored; otherwise the tab view is revealed.
                    if (MainPan.Children.Contains(HomePan))
                    {
                        if (MainPan.Children.Contains(MenuShowLoadPan))
                        {
                            MenuShowLoadPan.SetStatues = false;
                            MainPan.Children.Remove(MenuShowLoadPan);
                        }
                        ShowHomeWebPan();
                    }
                    else
                    {
                        ShowMenuShowPan();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("CloseWebLoadingPan ex:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

    
        /// <summary>
        /// 显示菜单展开窗口
        /// </summary>
        public void ShowMenuShowPan()
        {
            // Returns early while pages are still queued, so the tab view is revealed only after
            // CloseWebLoadingPan has drained webWaitList.
            if (webWaitList.Count > 0)
            {
                return;
            }
            // The animation window is switched off only if it was created.
            if (_LaodingAnimationWin != null)
            {
                SetLoadingAnimationWin(false);
            }
          
            ShowMinTopPan();

            if (MainPan.Children.Contains(HomePan))
            {
                MainPan.Children.Remove(HomePan);
            }
            if (MainPan.Children.Contains(MenuShowLoadPan))
            {
                MenuShowLoadPan.SetStatues = false;
                MainPan.Children.Remove(MenuShowLoadPan);
            }
            if (!MainPan.Children.Contains(TabContainer))
            {
                MainPan.Children.Add(TabContainer);
            }
        }
        /// <summary>
        /// 展示主页
        /// </summary>
        public void ShowHomeWebPan()
        {
            // Restores the home browser in place of the loading panel and the tab view.
            SetLoadingAnimationWin(false);
            if (HomeWebPan.Children.Contains(HomeWebLoadPan))
            {
                HomeWebLoadPan.SetStatues = false;
                HomeWebPan.Children.Remove(HomeWebLoadPan);
            }
            // ShowHome, the refresh button and ShowHomeStartTime change only when leaving the tab
            // view, so calling this while already on home does not reset the start time.
            if (MainPan.Children.Contains(TabContainer))
            {
                MainPan.Children.Remove(TabContainer);
                this.ShowHome = true;
                this.BtnRefresh.Visibility = Visibility.Visible;

                ShowHomeStartTime = DateTime.Now;
            }
            if (MainPan.Children.Contains(MenuShowLoadPan))
            {
                MenuShowLoadPan.SetStatues = false;
                MainPan.Children.Remove(MenuShowLoadPan);
            }
            if (!HomeWebPan.Children.Contains(hostBrowser))
            {
                HomeWebPan.Children.Add(hostBrowser);
            }
            if (!MainPan.Children.Contains(HomePan))
            {
                MainPan.Children.Add(HomePan);
            }
            this.ShowTopPan();
            // Each time home is shown, the home page is asked to refresh its messages and to run
            // refreshCheck, using the IE or Chromium home browser.
            ClientToWeb.refreshMessage(homeWebBrowser_ie, homeCwb);
            ClientToWeb.CallWebFunc(homeWebBrowser_ie, homeCwb, "refreshCheck");
        }

        /// <summary>
        /// While login resources are still loading and the home loading panel is up, a message is
        /// shown instead of the settings dialog.
        /// </summary>
        private void Label_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!LoginSuccResInitComplete && HomeWebPan.Children.Contains(HomeWebLoadPan))
            {
                MsgBox.Show((int)1, "WSMB001", false, "WSMB033", this, true);
                return;
            }
            // The settings dialog is modal and owned by this window. Its ReloadHomePageEvent
            // reloads the home page through frm_ReloadHomePageEvent.
            SetHomeConfig fomeHome = new SetHomeConfig(isUserIE, comBasic, lgObj.ClinetId);
            fomeHome.ReloadHomePageEvent += frm_ReloadHomePageEvent;
            fomeHome.Owner = this;
            this.Activate();
            fomeHome.ShowDialog();
        }
        public void frm_ReloadHomePageEvent()
        {
            ClientToWeb.refreshWebHome(homeWebBrowser_ie, homeCwb);
        }

        /// <summary>
        /// Window close button. When bllockStatueChanged is set, the user must answer Retry, and
        /// then the app shuts down with CloseType "1" and IsRelogin false before every window is
        /// closed. Otherwise the normal exit handler runs with null arguments.
        /// </summary>
        private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (bllockStatueChanged)
                {
                    if (MsgBox.Show((int)3, "WSMB001", false, "WSMB025", this, true) == (int)System.Windows.Forms.DialogResult.Retry)
                    {
                        myShutDown();
                        this.CloseType = "1";
                        IsRelogin = false;
                        CloseAllFrm();
                    }
                }
                else
                {
                    btnExit_MouseDown(null, null);
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show((int)1, "WSMB001", true, ex.Message, this, true);
            }
        }
        /// <summary>
        /// The search popup is closed before minimizing so that it does not stay on screen.
        /// </summary>
        private void Rectangle_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            CloseSearchPopUp();
            this.WindowState = System.Windows.WindowState.Minimized;
        }
        /// <summary>
        /// 备忘录
        /// </summary>
        /// <param name="sender"></param>
        private void imgLabelButton_myNotice_ImgLabelButtonMouseDownEvent(object sender)
        {
            // Builds a one-off SystemMenu instead of looking one up in LeftPan. It opens the C9
            // message page once notices have migrated and the C7 page otherwise; MnuWebFlg "Y" and
            // the "Top" menu type are passed to item_MouseDown.
            LowerMenuItem menuItem = new LowerMenuItem();
            SystemMenu menu = new SystemMenu();
            if (SysCom.m_bNoticeHasMigrated)
            {
                menu.MnuMnuDsp = LanguageStr.getTranStr("YCEC021");
                menu.MnuMnuSub = SysCom.MNUMNUSUB_C9_MSG;
            }
            else
            {
                menu.MnuMnuDsp = LanguageStr.getTranStr("WSMT001");
                menu.MnuMnuSub = SysCom.MNUMNUSUB_C7_MSG;
            }
            menu.MnuWebFlg = "Y";
            menuItem.Value = menu;
            item_MouseDown(menuItem, null, "Top");
        }

        /// <summary>
        /// Calls ShowDownloadCenter on the home browser when home is visible, and on the menu-page
        /// browser otherwise. Each case needs its Chromium instance to be non-null; if not, the
        /// failure is logged and no usage event is written.
        /// </summary>
        private void imgLabelButton_minDownloadCenter_ImgLabelButtonMouseDownEvent(object sender)
        {
            try
            {
                // When the reported IE major version is above 8, the method logs and returns
                // before calling any page.
                if (SysCom.GetIeVersion().Major > 8)
                {
                    LogHelper.WriteExceptionLog("当前使用IE内核，不支持此功能，请切换使用chrome内核");
                    return;
                }
                if (this.ShowHome && homeCwb != null)
                {
                    LogHelper.WriteInfoLog("在首页打开下载中心");
                    ClientToWeb.CallWebFunc(homeWebBrowser_ie, homeCwb, "ShowDownloadCenter");
                }
                else if (!this.ShowHome && cwb != null)
                {
                    LogHelper.WriteInfoLog("在菜单页打开下载中心");
                    ClientToWeb.CallWebFunc(webBrowser_ie, cwb, "ShowDownloadCenter");
                }
                else
                {
                    LogHelper.WriteExceptionLog("打开下载中心异常");
                    return;
                }
                //无菜单事件，暂记录首页打开下载中心点击事件
                BuriedPointBLL.BuriedPoint(new BuriedInfo
                {
                    OBJCOD = "open-download-center",
                    EVTCOD = "click",
                    OBJTYP = "EVT",
                    STATIM = DateTime.Now,
                    ENDTIM = DateTime.Now,
                    USRNBR = this.lgObj.LoginUser.USRNBR.ToString(),
                    PRJCOD = loginFrm.ProjectNum.ToString(),
                    OTHINF = "",
                });
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ShowDownloadCenter exception: " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// With a survey URL present, GetSurvey is queued on WorkThread with the argument true;
        /// otherwise the window is activated and a notice is shown.
        /// </summary>
        private void imgLabelButton_BtnQuesSurvey_ImgLabelButtonMouseDownEvent(object sender)
        {
            if (!string.IsNullOrEmpty(lgObj.SUVURL))
            {
                WorkThread.SendWorkMessage(new InvokeWrok(GetSurvey), new object[] { true });
            }
            else
            {
                this.Activate();
                MsgBox.Show((int)1, "WSMB001", false, "WSMB026", this, true);
            }
        }
        private void imgLabelButton_BtnCompanyNet_ImgLabelButtonMouseDownEvent(object sender)
        {
            // Opens the external login page through the shell's default handler, then records the
            // click.
            Process.Start(new ProcessStartInfo("https://ebank.example/UI/Login/FBPOPLogin.aspx"));
            BuriedPointBLL.BuriedPoint(new BuriedInfo
            {
                OBJCOD = "homeMainPan-TopMenu-CompanyBack",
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
        /// Reloads the home page in whichever browser is in use and records the click; any
        /// exception is logged.
        /// </summary>
        private void imgLabelButton_BtnRefresh_ImgLabelButtonMouseDownEvent(object sender)
        {
            try
            {
                ClientToWeb.refreshWebHome(homeWebBrowser_ie, homeCwb);
                BuriedPointBLL.BuriedPoint(new BuriedInfo
                {
                    OBJCOD = "homeMainPan-TopMenu-Refresh",
                    EVTCOD = "click",
                    OBJTYP = "EVT",
                    STATIM = DateTime.Now,
                    ENDTIM = DateTime.Now,
                    USRNBR = this.lgObj.LoginUser.USRNBR.ToString(),
                    PRJCOD = loginFrm.ProjectNum.ToString(),
                    OTHINF = "",
                });
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("imgLabelButton_BtnRefresh_ImgLabelButtonMouseDownEvent:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 待办
        /// </summary>
        /// <param name="sender"></param>
        private void imgLabelButton_needDeal_ImgLabelButtonMouseDownEvent(object sender)
        {
            // Opens the to-do page through the fixed page code "sytodolist" as a "Top" web menu.
            LowerMenuItem menuItem = new LowerMenuItem();
            SystemMenu menu = new SystemMenu();
            menu.MnuMnuDsp = LanguageStr.getTranStr("WSMT006");
            menu.MnuMnuSub = "sytodolist";
            menu.MnuWebFlg = "Y";
            menuItem.Value = menu;
            item_MouseDown(menuItem, null, "Top");
        }

        /// <summary>
        /// Returns "1" when a menu in LeftPan.ThridMnu has MnuMnuSub equal to pageCode and is
        /// opened, and "0" otherwise, including when ThridMnu is null. With closeExits set, tabs
        /// named pageCode are first closed using the same Tag rules as TabItemCloseClickFunc, but
        /// with no usage events and no export check. For example, OpenPage("X", false, "Left") with
        /// X in ThridMnu calls item_MouseDown and returns "1".
        /// </summary>
        public string OpenPage(string pageCode, bool closeExits, string MenuType)
        {
            string rst = "0";//未匹配到页面
            if (closeExits)
            {
                for (int i = 0; i < this.TabContainer.MenuShowPan.Items.Count; i++)
                {
                    System.Windows.Controls.TabItem item = this.TabContainer.MenuShowPan.Items[i] as System.Windows.Controls.TabItem;
                    if (item.Name == pageCode)
                    {
                        dicFrmState.Remove(item.Name);
                        // BI and internal tabs are closed by the helper, and the loop moves on to
                        // the next index.
                        if (CloseBIOrInternalTab(item))
                        {
                            continue;
                        }
                        // A tab whose Tag holds a handle only gets the message thread; the
                        // continue skips the tab removal below.
                        if (item.Tag != null && item.Tag.ToString() != "")
                        {
                            List<int> sendPtrStr = new List<int>();
                            sendPtrStr.Add(int.Parse(item.Tag.ToString()));
                            this.DoMsgThread = new Thread(new ParameterizedThreadStart(DoSendMsg));
                            DoMsgThread.Start(sendPtrStr);
                            continue;
                        }
                        else
                        {
                            // A web tab is removed from dicFrm by its Name before the browser is
                            // told to close the page.
                            dicFrm.Remove(item.Name);
                        }
                        if (frm.Child != null)
                        {
                            if (isUserIE)
                            {
                                ExtendedWebBrowser webBrowser_ie = frm.Child as ExtendedWebBrowser;
                                LogHelper.WriteInfoLog("调用web端ClosePage方法：url:" + webBrowser_ie.Url?.ToString() + " 参数：" + item.Name);
                                ClientToWeb.ClosePage(item.Name, webBrowser_ie);
                            }
                            else
                            {
                                CefSharp.WinForms.ChromiumWebBrowser cwb = frm.Child as CefSharp.WinForms.ChromiumWebBrowser;
                                ClientToWeb.ClosePage(item.Name, null, cwb);
                            }
                        }
                        this.TabContainer.MenuShowPan.Items.Remove(item);
                        SysCom.SetProcessWorkingSetSize();
                    }
                }
            }
            // Only the first matching menu is opened, because of the break.
            if (LeftPan.ThridMnu != null)
            {
                foreach (SystemMenu m in LeftPan.ThridMnu)
                {
                    if (m.MnuMnuSub == pageCode)
                    {
                        LowerMenuItem menuItem = new LowerMenuItem();
                        menuItem.Value = m;
                        rst = "1";
                        item_MouseDown(menuItem, null, MenuType);
                        break;
                    }
                }
            }
            else
            {
                LogHelper.WriteExceptionLog("[WarnLog] LeftPan.ThridMnu is null");
            }
            return rst;
        }

        /// <summary>
        /// Behaves like OpenPage but passes param to the opened page. The migrated C9 message page
        /// is built here directly: param is stored both on its menu and in SysCom.m_sSyMsgParam,
        /// and it always opens as "Top" regardless of MenuType.
        /// </summary>
        public string OpenPageC9(string pageCode,bool closeExits, string MenuType, string param)
        {
            string rst = "0";//未匹配到页面
            if (closeExits)
            {
                for (int i = 0; i < this.TabContainer.MenuShowPan.Items.Count; i++)
                {
                    System.Windows.Controls.TabItem item = this.TabContainer.MenuShowPan.Items[i] as System.Windows.Controls.TabItem;
                    if (item.Name == pageCode)
                    {
                        dicFrmState.Remove(item.Name);
                        if (CloseBIOrInternalTab(item))
                        {
                            continue;
                        }
                        if (item.Tag != null && item.Tag.ToString() != "")
                        {
                            List<int> sendPtrStr = new List<int>();
                            sendPtrStr.Add(int.Parse(item.Tag.ToString()));
                            this.DoMsgThread = new Thread(new ParameterizedThreadStart(DoSendMsg));
                            DoMsgThread.Start(sendPtrStr);
                            continue;
                        }
                        else
                        {
                            dicFrm.Remove(item.Name);
                        }
                        if (frm.Child != null)
                        {
                            if (isUserIE)
                            {
                                ExtendedWebBrowser webBrowser_ie = frm.Child as ExtendedWebBrowser;
                                LogHelper.WriteInfoLog("调用web端ClosePage方法：url:" + webBrowser_ie.Url?.ToString() + " 参数：" + item.Name);
                                ClientToWeb.ClosePage(item.Name, webBrowser_ie);
                            }
                            else
                            {
                                CefSharp.WinForms.ChromiumWebBrowser cwb = frm.Child as CefSharp.WinForms.ChromiumWebBrowser;
                                ClientToWeb.ClosePage(item.Name, null, cwb);
                            }                            
                        }
                        this.TabContainer.MenuShowPan.Items.Remove(item);
                        SysCom.SetProcessWorkingSetSize();
                    }
                }
            }

            // This test comes before the ThridMnu null check, so the migrated message page opens
            // even when ThridMnu is null.
            if (SysCom.MNUMNUSUB_C9_MSG == pageCode && SysCom.m_bNoticeHasMigrated)
            {
                LowerMenuItem menuItem = new LowerMenuItem();
                SystemMenu menu = new SystemMenu();
                menu.MnuMnuDsp = LanguageStr.getTranStr("YCEC021");
                menu.MnuMnuSub = SysCom.MNUMNUSUB_C9_MSG;
                menu.MnuWebFlg = "Y";
                
                menu.WebParam = param;
                SysCom.m_sSyMsgParam = param;

                menuItem.Value = menu;
                rst = "1";
                item_MouseDown(menuItem, null, "Top");
            }
            else if (LeftPan.ThridMnu != null)
            {
                foreach (SystemMenu m in LeftPan.ThridMnu)
                {
                    if (m.MnuMnuSub == pageCode)
                    {
                        // WebParam is written onto the SystemMenu object held in ThridMnu, so the
                        // value stays on that menu after this call.
                        m.WebParam = param;
                        LowerMenuItem menuItem = new LowerMenuItem();
                        menuItem.Value = m;
                        rst = "1";
                        item_MouseDown(menuItem, null, MenuType);
                        break;
                    }
                }
            }
            else
            {
                LogHelper.WriteExceptionLog("[WarnLog] LeftPan.ThridMnu is null");
            }
            return rst;
        }
    }
}
