/*
 * Handles the main window's custom window messages and the user and menu data they rely on.
 * GetUserInformation reads the logged-in user, group and user type, then fills the name and title
 * labels on the UI thread, with the title-mode lookup sent to the work thread. LoadSecondMenu and
 * ReadXMLFile fill dicSecMnu and dicCommMenu from a plugin's menu text and a per-user XML file,
 * then top the latter up from LeftPan's menu list. WndProc dispatches on the message number to
 * embed plugin windows as tabs in dicFrm and to show, resize, retitle, scroll and close them or
 * dialogs tracked in showDialogList. It also reacts to relogin, lock, timer and skin messages,
 * while the tab and panel handlers and SetDLLHandle support the embedded windows.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using System.Xml.XPath;
using CefSharp;
using SellaTro.CBSControl;
using SellaTro.CBSDll;
using SellaTro.Entity;
using System.Windows.Media;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using ComPassword;
using System.Windows.Threading;
using Window = System.Windows.Window;
using Control = System.Windows.Controls.Control;
using Panel = System.Windows.Forms.Panel;
using Label = System.Windows.Controls.Label;
using MessageBox = System.Windows.MessageBox;

namespace SellaTro
{
    /// <summary>
    /// Interaction logic for MainFrm.xaml
    /// </summary>
    public partial class MainFrm : BaseWindow
    {
        #region function

        /// <summary>
        /// Reads the user name, group name and user type on the calling thread, then does all label
        /// work inside a synchronous Dispatcher.Invoke, so the caller waits until that part
        /// finishes. The title text is computed later on the work thread and posted back.
        /// </summary>
        private void GetUserInformation()
        {
            String strUsrName = FMBaseDllBLL.GetLoginUserName();
            String strGrpName = FMBaseDllBLL.GetGroupName();
            // userType is a shared field; it is set here before the UI block copies it into
            // BuriedPointBLL.
            userType = FMBaseDllBLL.GetUserType();
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    BuriedPointBLL.UserType = userType;
                    // Any user type other than "A" queues the event-tracking start on the work
                    // thread.
                    if (!BuriedPointBLL.UserType.Equals("A"))
                    {
                        WorkThread.SendWorkMessage(WorkEventTrackingStart, null);
                    }
                    LanguageStr.ChangeLanguage_ContentControl1("WSMF006", lblOnlineText, this.Dispatcher);
                    String szTitleShowMode = String.Empty;
                    String szErrMsg = String.Empty;
                    string sTitle = String.Empty;
                    // The title-mode call runs on the work thread. sTitle and strGrpName are
                    // captured by the closure, and the labels are updated back on the dispatcher
                    // with BeginInvoke.
                    WorkThread.SendWorkMessage((acObjArray_pa) =>
                    {
                        int ret = FMBaseDllBLL.getTitleShowMode(out szTitleShowMode, out szErrMsg);
                        Console.WriteLine("result->" + ret);
                        int titleShowMode = 0;
                        // When the mode string is empty or not numeric, TryParse fails and
                        // titleShowMode stays 0, so the title is built the same way as in case 0
                        // and the default case.
                        int.TryParse(szTitleShowMode, out titleShowMode);
                        switch (titleShowMode)
                        {
                            case 0:
                                // Example: project "P" and group "G" give "P（G）"; with no project
                                // name only "G" is shown.
                                sTitle = String.IsNullOrEmpty(loginFrm.ProjectNam) ? strGrpName : loginFrm.ProjectNam + "（" + strGrpName + "）";
                                break;
                            case 1:
                                sTitle = loginFrm.ProjectNam;
                                break;
                            case 2:
                                sTitle = strGrpName;
                                break;
                            default:
                                sTitle = String.IsNullOrEmpty(loginFrm.ProjectNam) ? strGrpName : loginFrm.ProjectNam + "（" + strGrpName + "）";
                                break;
                        }
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // SetTitleMaxWidth runs before the text is set, so the new title is
                            // limited by the close button's current position.
                            this.SetTitleMaxWidth();
                            lbMinCompany.Text = sTitle;
                            lbMinCompany.ToolTip = sTitle;
                        }));
                    }, null);

                    lbMinName.ToolTip = strUsrName;
                    int outLength = 0;
                    string subName = strUsrName;
                    // getStringLength is given a limit of 6 and returns outLength as a cut
                    // position. When the measured length exceeds 6, the trimmed name is cut at
                    // outLength and ".." is appended, while the tooltip keeps the full name.
                    if (SellaTro.CBSDll.StringLengthCal.getStringLength(subName.Trim(), 6, out outLength) > 6)
                        subName = subName.Trim().Substring(0, outLength) + "..";

                    lbMinName.Text = subName;
                }
                catch (Exception ex)
                {
                    // Any failure in the UI block is shown to the user with the method name
                    // appended.
                    MessageBox.Show(ex.Message + "----GetUserInformation");
                }
            }));
        }
        /// <summary>
        /// Limits the company label to the close button's screen X minus 800. For example, a button
        /// at X 1100 gives a MaxWidth of 300. When the difference is zero or negative, the previous
        /// MaxWidth stays.
        /// </summary>
        private void SetTitleMaxWidth()
        {
            Point imgLoc = this.imgExpend.PointToScreen(new Point(0, 0));
            Point rectLoc = this.btnClose.PointToScreen(new Point(0, 0));
            var width = rectLoc.X - 800;
            if (width > 0)
            {
                this.lbMinCompany.MaxWidth = width;
            }
        }
        /// <summary>
        /// Loads one plugin's configured menu lines into dicSecMnu, keyed by caption. strDllPath[0]
        /// is the plugin file name, and a file that does not exist is skipped without a message.
        /// </summary>
        public void LoadSecondMenu(object[] strDllPath)
        {
            try
            {
                string path = AppDomain.CurrentDomain.BaseDirectory;
                // The base directory ends with a backslash, so LastIndexOf finds that trailing
                // one, and cutting four more characters drops a three-letter last folder and its
                // backslash. For "C:\App\Bin\" the path becomes "C:\App\Plugin\".
                int index = path.LastIndexOf("\\");
                path = path.Substring(0, index - 4) + "\\Plugin\\";
                path += strDllPath[0].ToString();

                if (File.Exists(path))
                {
                    DllInvoke dllInvoke = new DllInvoke(path, intHand);
                    //加载加密菜单
                    string cfgMenu = dllInvoke.GetCfgMenu();
                    string strCaption = string.Empty;
                    // The menu text is split into lines on CRLF, dropping empty lines; each line
                    // is a set of ';'-separated fields.
                    string[] cfgMenuArr = cfgMenu.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string menu in cfgMenuArr)
                    {
                        strCaption = string.Empty;
                        string[] menuArr = menu.Split(';');
                        foreach (string subMenu in menuArr)
                        {
                            // The caption is the text after "NAME=" in the first field containing
                            // it. A line with no such field keeps an empty caption and is stored
                            // under the empty key.
                            if (subMenu.Contains("NAME="))
                            {
                                int index1 = subMenu.Trim().IndexOf("NAME=") + "NAME=".Length;

                                strCaption = subMenu.Trim().Substring(index1);
                                break;
                            }
                        }
                        // A repeated caption overwrites the earlier line, so the last line with a
                        // given caption wins.
                        if (!dicSecMnu.ContainsKey(strCaption))
                        {
                            dicSecMnu.Add(strCaption, menu);
                        }
                        else
                        {
                            dicSecMnu[strCaption] = menu;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(3, "WSMB001", false, "LoadSecondMenu:" + ex.Message, this, true);
            }
        }
        /// <summary>
        /// Restores common-menu entries for the current user from an XML file. It then fills the
        /// remaining slots from LeftPan's menu list, up to the count the window height allows. Keys
        /// already in dicCommMenu are never replaced.
        /// </summary>
        private void ReadXMLFile(string strPath)
        {
            if (File.Exists(strPath))
            {
                try
                {

                    XmlDocument xmlDoc = new XmlDocument();
                    // With XmlResolver null, external resources the file refers to are not fetched
                    // while it loads.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(strPath);

                    // Only the children of the first child node are scanned. A USER element
                    // matches when its UserNumber equals the login user's USRNBR.
                    var xmlNodes = xmlDoc.ChildNodes[0].ChildNodes;
                    foreach (XmlNode user in xmlNodes)
                    {
                        //用户名存在
                        if (user.Name.Equals("USER") && user.Attributes["UserNumber"].Value.Equals(lgObj.LoginUser.USRNBR))
                        {
                            foreach (XmlNode menu in user.ChildNodes)
                            {
                                if (menu.Name.Equals("MENU"))
                                {
                                    // A MENU missing one of these attributes, or with a
                                    // non-numeric count or fixed flag, throws. The empty catch
                                    // then ends the whole XML pass and keeps the entries added so
                                    // far.
                                    string strMenuId = menu.Attributes["MenuId"].Value;
                                    if (!dicCommMenu.ContainsKey(strMenuId) && !string.IsNullOrEmpty(strMenuId))
                                    {
                                        int clickCount = Convert.ToInt32(menu.Attributes["ClickCount"].Value);
                                        int isFixed = Convert.ToInt32(menu.Attributes["Fixed"].Value);
                                        string fixedTim = menu.Attributes["FixedTim"].Value;
                                        // An id not found in LeftPan's list is skipped. If two
                                        // entries share the id, SingleOrDefault throws, which also
                                        // ends the pass through the catch.
                                        SystemMenu QueryMenu = LeftPan.LstSecMnu.SingleOrDefault(r => r.MnuMnuSub == strMenuId);
                                        if (QueryMenu != null)
                                        {
                                            // The saved click count, fixed flag and fixed time are
                                            // written onto the shared SystemMenu object itself
                                            // before it is stored.
                                            QueryMenu.ClickCount = clickCount;
                                            QueryMenu.IsFixed = isFixed;
                                            QueryMenu.FixedTim = fixedTim;

                                            dicCommMenu.Add(strMenuId, QueryMenu);
                                        }
                                    }
                                }

                            }
                        }

                    }

                }
                catch (Exception)
                {

                }
            }

            //根据窗体高度计算可以容纳的按钮数量
            int maxCountOfOfenMenuContainer = CommandMenuManager.getMaxCountOfOfenMenuContainer(Height);
            // cond is the number of free slots; for example, room for 8 with 5 already stored
            // leaves 3 to fill.
            int cond = maxCountOfOfenMenuContainer - dicCommMenu.Keys.Count;
            if (cond > 0)
            {
                foreach (SystemMenu secMnu in LeftPan.LstSecMnu)
                {
                    // For each menu that is not a "-" separator and has children, its children
                    // that have display text are added first, in list order.
                    if (secMnu.MnuMnuDsp.Trim() != "-" && LeftPan.LstSecMnu.Where(r => r.MnuMnuFat == secMnu.MnuMnuSub).Count() > 0)
                    {
                        foreach (SystemMenu nextSecMnu in LeftPan.LstSecMnu.Where(r => r.MnuMnuFat == secMnu.MnuMnuSub))
                        {
                            if (!dicCommMenu.ContainsKey(nextSecMnu.MnuMnuSub) && !string.IsNullOrEmpty(nextSecMnu.MnuMnuDsp))
                            {
                                nextSecMnu.ClickCount = 0;
                                dicCommMenu.Add(nextSecMnu.MnuMnuSub, nextSecMnu);
                                cond--;
                                // This break only leaves the child loop; the check after that loop
                                // then stops the outer loop.
                                if (cond == 0) break;
                            }
                        }
                    }
                    if (cond == 0) break;
                    // A leaf menu is added itself when it has a DLL, is not a separator, has
                    // display text and is not stored yet.
                    if (!string.IsNullOrEmpty(secMnu.MnuMnuDll) &&
                        secMnu.MnuMnuDsp.Trim() != "-" &&
                        LeftPan.LstSecMnu.Where(r => r.MnuMnuFat == secMnu.MnuMnuSub).Count() == 0 &&
                        !dicCommMenu.ContainsKey(secMnu.MnuMnuSub) &&
                        !string.IsNullOrEmpty(secMnu.MnuMnuDsp))
                    {
                        // Top-up entries start with ClickCount 0, unlike entries restored from the
                        // file.
                        secMnu.ClickCount = 0;
                        dicCommMenu.Add(secMnu.MnuMnuSub, secMnu);
                        cond--;
                    }
                    if (cond == 0) break;
                }
            }
        }
        #endregion
        /// <summary>
        /// Window hook that tests msg against each known number in turn. Most blocks are separate
        /// ifs, so every block checks the message, and the hook returns zero without setting
        /// handled. Any exception that escapes a block is logged and swallowed, so message
        /// processing goes on.
        /// </summary>
        protected IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr LParam, ref bool handled)
        {
            try
            {
                // Messages above 1024 are logged as an offset; for example, 1328 is logged as
                // WM_USER+304, matching the log text in the 1328 block.
                if (msg > 1024)
                {
                    LogHelper.WriteDEBUGLog("vm_user msg handle start---WM_USER+" + (msg - 1024) + ",LParam:" + LParam, "userMsgHandle");
                }
                if (msg == 10)
                {
                    int value = wParam.ToInt32();
                    // When wParam is 1 and a print is pending, the print-preview browser is
                    // emptied and isPrint is cleared, so this happens once per print.
                    if (value == 1 && isPrint)
                    {
                        try
                        {
                            LogHelper.WriteDEBUGLog("set PrintView.DocumentText");
                            (webPrintViewHost.Child as ExtendedWebBrowser).DocumentText = "";
                            isPrint = false;
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteExceptionLog("set PrintView.DocumentText error:" + ex.Message + "\r\n" + ex.StackTrace);
                        }
                    }
                }
                if (msg.Equals(1328))
                {//提示消息
                    // LParam is read as an ANSI string each time it is needed, and an empty text
                    // hides the status label.
                    lbSysStatus.Visibility = string.IsNullOrEmpty(System.Runtime.InteropServices.Marshal.PtrToStringAnsi(LParam)) ? Visibility.Collapsed : Visibility.Visible;
                    LogHelper.WriteDEBUGLog("WM_USER304:" + System.Runtime.InteropServices.Marshal.PtrToStringAnsi(LParam).Replace("\r\n", ""));
                    lbSysStatus.TextSource = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(LParam).Replace("\r\n", "");
                    comtextTooltip.SetLabTooltipVisible(false);//hide ToolTip
                    comtextTooltip.TxtblTooltip = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(LParam);
                    double len = GetTextDisplayWidth(new Label() { FontSize = 12, Content = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(LParam) });
                    // Text measured wider than 220 at font size 12 scrolls. Shorter text resets
                    // the time counter, starts a new show timer and is shown through SetContent.
                    lbSysStatus.IsScroll = len > 220;
                    if (len < 220)
                    {
                        time = 0;
                        this.CreateLableShowTimer();
                        lbSysStatus.SetContent = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(LParam);
                    }
                }
                if (msg.Equals(1330))
                {
                    // LParam 0 means the window whose handle is in wParam is embedded as a new
                    // tab, named after the current mnuId and titled mnuName.
                    if (LParam.ToInt32().Equals(0))
                    {
                        // When mnuId is already a key, a number is appended to make the tab name
                        // unique. The number starts one above the count of keys beginning with
                        // mnuId and is raised until the key is free. For example, with only "M1"
                        // open the id "M1" becomes "M12".
                        if (dicFrm.ContainsKey(mnuId))
                        {
                            Control temp = dicFrm[mnuId];
                            var result = dicFrm.Count(r => r.Key.StartsWith(mnuId)) + 1;
                            while (dicFrm.ContainsKey(mnuId + result.ToString())) result++;
                            mnuId += result.ToString();
                        }
                        // The loading panel is shown before the tab is built. Message 1325 with
                        // LParam 0 later makes the tab visible and stops the load timer.
                        ShowMenuShowLoadPan();
                        TabItem tb = new TabItem();
                        tb.MouseLeftButtonDown += tab_MouseLeftButtonDown;
                        tb.Name = mnuId;
                        tb.Header = mnuName;
                        // The tab's Tag holds the child window handle as text. Later blocks find
                        // the tab by comparing this Tag with wParam.
                        tb.Tag = wParam.ToString();
                        WindowsFormsHost host = new WindowsFormsHost();
                        tb.Content = host;
                        host.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#f0f0f0"));

                        Panel pnl = new Panel();
                        pnl.PreviewKeyDown += pnl_PreviewKeyDown;

                        pnl.Name = "pnl" + mnuId;
                        pnl.Tag = wParam.ToInt32();
                        pnl.AutoScroll = true;
                        host.Child = pnl;
                        pnl.AutoScroll = true;
                        host.Tag = pnl;
                        host.SizeChanged += host_SizeChanged;
                        dicFrm.Add(mnuId, tb);
                        TabContainer.MenuShowPan.Items.Add(tb);
                        // The child window is reparented into the panel, and its style is replaced
                        // by WS_VISIBLE alone, dropping its previous style bits. SetWindowPos is
                        // then called with the panel handle, zero position and size, and flags 3.
                        Win32API.SetParent(wParam, pnl.Handle);
                        int oldStyle = Win32API.GetWindowLong(wParam, Win32API.GWL_STYLE);
                        Win32API.SetWindowLong(wParam, Win32API.GWL_STYLE, Win32API.WS_VISIBLE);
                        Win32API.SetWindowPos(wParam, pnl.Handle, 0, 0, 0, 0, 3u);
                        TabContainer.MenuShowPan.SelectedItem = tb;
                        dicFrmState.Remove(mnuId);
                    }
                }
                if (msg.Equals(1330))
                {
                    if (LParam.ToInt32().Equals(1))
                    {//弹出窗口
                        try
                        {
                            // LParam 1 shows the window as an owned modal ShowWindowFrm,
                            // registered in showDialogList by its handle, and a handle already
                            // registered is ignored. ShowDialog is posted with BeginInvoke, so
                            // WndProc returns before the modal loop starts.
                            if (!showDialogList.Keys.Contains(wParam.ToInt32()))
                            {
                                ShowWindowFrm swf = new ShowWindowFrm(wParam, false);
                                showDialogList.Add(wParam.ToInt32(), swf);

                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (!string.IsNullOrEmpty(mnuId))
                                    {
                                        dicFrmState.Remove(mnuId);
                                    }

                                    swf.Owner = this;
                                    swf.ShowInTaskbar = false;
                                    swf.ShowDialog();
                                }));
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
                if (msg.Equals(1339))
                {//弹出窗口且不重置大小
                    try
                    {
                        // This works like the LParam 1 case of 1330 but passes true to
                        // ShowWindowFrm and has no duplicate check. A repeated handle makes Add
                        // throw, and the empty catch drops the message.
                        ShowWindowFrm swf = new ShowWindowFrm(wParam, true);
                        showDialogList.Add(wParam.ToInt32(), swf);
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            dicFrmState.Remove(mnuId);
                            swf.Owner = this;
                            swf.ShowInTaskbar = false;
                            swf.ShowDialog();
                        }));
                    }
                    catch (Exception)
                    {

                    }
                }
                if (msg.Equals(1325))
                {
                    if (LParam.ToInt32().Equals(0))
                    {//更新界面大小事件
                        LogHelper.WriteInfoLog("WM_USER + 301, LParam is 0. 加载完成消息");
                        // Relies on mnuId still naming the tab that was just embedded. The
                        // dictionary indexer throws when the id is absent, and the outer catch
                        // then skips the rest of this block.
                        dicFrm[mnuId].Visibility = Visibility.Visible;
                        TabContainer.SetTabRightState("");
                        closeLoadTimer.Stop();
                        // closeLoadInterval is reset to CLOSE_LOAD_INTERVAL, ready for the next
                        // load.
                        closeLoadInterval = CLOSE_LOAD_INTERVAL;
                        this.ResizeSelectTalWindows();
                    }
                }
                if (msg.Equals(1325))
                {
                    if (LParam.ToInt32().Equals(1))
                    {//更新弹出窗口界面大小事件
                        if (showDialogList.ContainsKey(wParam.ToInt32()))
                        {
                            // LParam 1 re-places a registered dialog; unknown handles are ignored.
                            showDialogList[wParam.ToInt32()].ReMoveWindow();
                        }
                    }
                }
                if (msg.Equals(1327))
                {
                    if (LParam.ToInt32().Equals(0))
                    {
                        try
                        {
                            // Finds the tab whose Tag equals wParam as decimal text. The loop
                            // breaks right after Remove, so the dictionary is not enumerated after
                            // it changes.
                            TabItem tb = null;
                            foreach (KeyValuePair<string, Control> item in dicFrm)
                            {
                                if (item.Value.Tag != null)
                                {
                                    if (item.Value.Tag.ToString().Trim().Equals(wParam.ToInt32().ToString()))
                                    {
                                        tb = item.Value as TabItem;
                                        dicFrm.Remove(item.Key);
                                        break;
                                    }
                                }
                            }
                            if (tb != null)
                            {
                                TabContainer.MenuShowPan.Items.Remove(tb);
                                // When the last tab closes, CloseType "0" returns to the home web
                                // panel and activates the main window, while "1" posts
                                // CloseMainFrm to the dispatcher. Other values leave the window as
                                // it is.
                                if (dicFrm.Count() <= 0 && CloseType.Equals("0"))
                                {
                                    this.ShowHomeWebPan();
                                    this.Activate();
                                }
                                else if (dicFrm.Count() <= 0 && CloseType.Equals("1"))
                                {
                                    this.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        this.CloseMainFrm();
                                    }));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                        }
                    }
                }
                if (msg.Equals(1327))
                {
                    if (LParam.ToInt32().Equals(1))
                    {//弹出窗口销毁事件
                        try
                        {
                            if (showDialogList.ContainsKey(wParam.ToInt32()))
                            {
                                // The dialog is removed from showDialogList before Close, so later
                                // messages for this handle find nothing.
                                ShowWindowFrm tempFrm = showDialogList[wParam.ToInt32()];
                                showDialogList.Remove(wParam.ToInt32());
                                tempFrm.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                        }
                    }
                }
                if (msg.Equals(1327))
                {
                    if (LParam.ToInt32().Equals(2))
                    {//重新登陆销毁事件
                        try
                        {
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // Clearing IsRelogin is posted to the dispatcher instead of being
                                // done during message handling.
                                IsRelogin = false;

                            }));
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                        }
                    }
                }
                if (msg.Equals(1327))
                {
                    if (LParam.ToInt32().Equals(3))
                    {//离开页面
                        try
                        {
                            // CloseType "1" is what the last-tab check in the LParam 0 case reads
                            // to close the main window rather than show the home panel.
                            IsRelogin = true;
                            CloseType = "1";
                            CloseAllFrm();
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                        }
                    }
                }
                if (msg.Equals(1327))
                {
                    if (LParam.ToInt32().Equals(4))
                    {//激活菜单页面
                        try
                        {

                            TabItem tab = TabContainer.MenuShowPan.SelectedItem as TabItem;
                            if (tab != null && tab.Tag != null)
                            {
                                // Activates the window whose handle is stored in the selected
                                // tab's Tag. A non-numeric Tag makes int.Parse throw, and the
                                // error is logged.
                                Win32API.SetActiveWindow(new IntPtr(int.Parse(tab.Tag.ToString())));
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                        }
                    }
                }
                if (msg.Equals(1230))
                {
                    // LParam carries a menu id as an ANSI string, stored in the shared mnuId
                    // before any form is created. Each LeftPan entry whose trimmed sub id matches
                    // is opened through the "cform" operation with the menu, an empty string and
                    // this window.
                    mnuId = Marshal.PtrToStringAnsi(LParam);
                    foreach (SystemMenu menu in LeftPan.LstSecMnu)
                    {
                        if (menu.MnuMnuSub.Trim().Equals(mnuId))
                        {
                            object[] obj = new object[3];
                            obj[0] = menu;
                            obj[1] = string.Empty;
                            obj[2] = this;
                            var ope = OperationFactory.CreateOperate("cform");
                            ope.CreatContent(obj);
                        }
                    }
                }
                if (msg.Equals(1332))
                {
                    // Retitles the dialog when wParam is a registered dialog handle, otherwise the
                    // tab whose Tag matches. Because of the else-if chain, 1331 and 1333 are only
                    // tested when msg is not 1332.
                    string SetTxt = Marshal.PtrToStringAnsi(LParam);
                    if (showDialogList.ContainsKey(wParam.ToInt32()))
                    {
                        showDialogList[wParam.ToInt32()].SetFrmTitle(SetTxt);
                    }
                    else if (dicFrm != null)
                    {
                        TabItem tb = dicFrm.Values.SingleOrDefault(r => r.Tag != null && r.Tag.ToString() == wParam.ToString()) as TabItem;
                        if (tb != null)
                        {
                            tb.Header = SetTxt;
                        }
                    }
                }
                else if (msg.Equals(1331))
                {
                    // Scrolls the selected tab's panel only while no dialog is registered.
                    // AutoScrollPosition reads back negative, so negating it gives the current
                    // offset. A positive wParam moves 50 pixels toward the top, otherwise 50
                    // toward the bottom; for example, a read of (0,-200) with wParam 1 sets
                    // (0,150).
                    if (showDialogList.Count() < 1)
                    {
                        System.Windows.Forms.Panel selPanel = ((TabContainer.MenuShowPan.SelectedItem as TabItem).Content as WindowsFormsHost).Child as System.Windows.Forms.Panel;
                        if (wParam.ToInt32() > 0)
                        {
                            System.Drawing.Point point = new System.Drawing.Point();
                            point.X = -selPanel.AutoScrollPosition.X;
                            point.Y = -selPanel.AutoScrollPosition.Y - 50;
                            selPanel.AutoScrollPosition = point;
                        }
                        else
                        {
                            System.Drawing.Point point = new System.Drawing.Point();
                            point.X = -selPanel.AutoScrollPosition.X;
                            point.Y = -selPanel.AutoScrollPosition.Y + 50;
                            selPanel.AutoScrollPosition = point;
                        }
                    }
                }
                else if (msg.Equals(1333))
                {
                    // LParam is a requested height, and a registered dialog takes it directly.
                    // Otherwise only the selected tab whose Tag parses to wParam is resized; BI
                    // and internal Chrome tabs are excluded before the parse.
                    if (showDialogList != null && showDialogList.Keys.Contains(wParam.ToInt32()))
                    {
                        showDialogList[wParam.ToInt32()].SetHeight(LParam.ToInt32());
                    }
                    else
                    {
                        TabItem tab = TabContainer.MenuShowPan.SelectedItem as TabItem;
                        if (tab != null && tab.Tag != null && tab.Tag.ToString() != "BI" && !tab.Tag.ToString().Contains(SysCom.INTERNAL_CHROME_WEB_PAGE) &&
                            int.Parse(tab.Tag.ToString()) == wParam.ToInt32())
                        {
                            WindowsFormsHost host = tab.Content as WindowsFormsHost;

                            Win32API.Rect rect = new Win32API.Rect();
                            Win32API.GetWindowRect(wParam, ref rect);

                            int width = (int)host.ActualWidth;
                            int height = LParam.ToInt32();
                            System.Windows.Forms.Panel panel = host.Child as System.Windows.Forms.Panel;
                            panel.AutoScroll = false;
                            panel.HorizontalScroll.Visible = false;
                            panel.VerticalScroll.Visible = false;
                            // xPos centres the child horizontally: a host width of 1000 and a
                            // child width of 800 give 100. A host narrower than the child turns on
                            // horizontal scrolling and pins xPos at 0.
                            int xPos = (width - rect.Right + rect.Left) / 2;
                            if (width < rect.Right - rect.Left)
                            {
                                panel.AutoScroll = true;
                                panel.HorizontalScroll.Visible = true;
                                xPos = 0;
                            }
                            width = rect.Right - rect.Left;
                            //高度按界面画出来的界面展示
                            if (height <= rect.Bottom - rect.Top + 20)
                            {
                                height = rect.Bottom - rect.Top;
                                panel.AutoScroll = true;
                                panel.VerticalScroll.Visible = true;
                            }
                            else
                            {
                                height = rect.Bottom - rect.Top;
                            }
                            if (panel.AutoScroll)
                            {
                                // AutoScrollMinSize is set only while scrolling is on, and then to
                                // the child's current size.
                                panel.AutoScrollMinSize = new System.Drawing.Size(width, height);
                            }
                            // The move uses the requested LParam height, not the computed one,
                            // which only feeds AutoScrollMinSize.
                            Win32API.MoveWindow(wParam, xPos, 0, width, LParam.ToInt32(), true);
                        }
                    }
                }
                if (msg.Equals(1335))
                {
                    // The plugin name is the only work-thread argument; SetDLLHandle reads it as
                    // obj[0].
                    string dllName = Marshal.PtrToStringAnsi(LParam);
                    object[] args = new object[] { dllName };
                    WorkThread.SendWorkMessage(SetDLLHandle, args);
                }
                if (msg.Equals(1345))
                {
                    // Clears IsRelogin and stops shutdownTimer when one exists, which the log text
                    // describes as preventing a forced exit.
                    IsRelogin = false;
                    if (shutdownTimer != null)
                    {
                        LogHelper.WriteInfoLog("WndProc 收到WM_USER + 321消息，阻止程序强制退出");
                        shutdownTimer.Stop();
                    }
                }
                // 2002 + 23 is 2025, which the code logs as WM_USER+1001. It marks the connection
                // as down and queues ReLogin on the work thread.
                if (msg.Equals(2002 + 23))
                {//登陆成功消息&断线重连消息
                    SysCom.m_bIsConnected = false;
                    LogHelper.WriteTestLog("recv relogin msg(WM_USER+1001)");
                    WorkThread.bPrintMsgCount = true;
                    WorkThread.SendWorkMessage(ReLogin, null);
                    LogHelper.WriteTestLog("add WorkMessageQue finish");

                }
                if (msg.Equals(1344))
                {
                    this.Activate();
                }
                if (msg.Equals(1336))
                {
                    if (autoLockManage != null)
                    {
                        // wParam is divided by 1000 with integer division, so 90500 becomes 90.
                        autoLockManage.ChangeInterval(wParam.ToInt32() / 1000);
                    }
                }
                if (msg.Equals(1337))
                {
                    // CloseType "1" is set before CloseAllFrm, so a later last-tab close from
                    // message 1327 posts CloseMainFrm rather than showing the home panel.
                    this.CloseType = "1";
                    this.IsRelogin = false;
                    this.CloseAllFrm();
                }
                if (msg.Equals(1338))
                {
                    this.Dispatcher.BeginInvoke(new Action(() => { CloseAllTimer(); }));
                }
                if (msg.Equals(1341))
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Here the theme name comes from wParam, not LParam. SingleOrDefault
                        // yields null for an unknown name, and that null is passed on to
                        // ApplySkinFromMenuItem.
                        string theamName=System.Runtime.InteropServices.Marshal.PtrToStringAnsi(wParam);
                        Theam theam = theamList.SingleOrDefault(r => r.Name == theamName);
                        ApplySkinFromMenuItem(theam);
                        if (!this.hasUndefidedBg)//是否使用了默认背景
                        {
                            this.bgHomePan.Background = this.TryFindResource("ImgHomePage") as ImageBrush;
                        }
                        this.LeftPan.ApplySkin();
                        this.LeftPanCopy.ApplySkin();
                    }));
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("WndProc:" + ex.Message + "\r\n" + ex.StackTrace);
            }
            if (msg > 1024)
            {
                LogHelper.WriteDEBUGLog("vm_user msg handle end---WM_USER+" + (msg - 1024), "userMsgHandle");
            }
            return System.IntPtr.Zero;
        }
        /// <summary>
        /// Clicking a tab moves WPF focus to the tab and then to its WindowsFormsHost, so keyboard
        /// input reaches the hosted panel.
        /// </summary>
        public void tab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TabItem tab = sender as TabItem;
            tab.Focus();
            TabContainer.MenuShowPan.SelectedItem = sender;
            WindowsFormsHost pnl = (tab.Content as WindowsFormsHost);
            pnl.Focus();
            LogHelper.WriteInfoLog(" tab_MouseLeftButtonDown ");
        }

        /// <summary>
        /// 设置插件Handle
        /// </summary>
        private void SetDLLHandle(object[] obj)
        {
            // Builds the plugin path the same way as LoadSecondMenu, loads the plugin and shows
            // its form without a callback. It then hands HDllPtr to FMBaseDllBLL under the plugin
            // name, running on the work thread through message 1335.
            string path = AppDomain.CurrentDomain.BaseDirectory;
            int index = path.LastIndexOf("\\");
            path = path.Substring(0, index - 4) + "\\Plugin\\" + obj[0].ToString();
            DllInvoke dllInvoke = new DllInvoke(path, intHand);
            dllInvoke.ShowFormWithOutCall();
            FMBaseDllBLL.SetDLLHandle(obj[0].ToString(), dllInvoke.HDllPtr);
        }

        /// <summary>
        /// Pressing Tab in a hosted panel posts to the dispatcher a message 0x0104 with wParam 13,
        /// sent to the window whose handle is parsed from the selected tab's Tag. The panel itself
        /// is updated right away.
        /// </summary>
        private void pnl_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Tab)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    TabItem selTab = TabContainer.MenuShowPan.SelectedItem as TabItem;
                    Win32API.SendMessage(new IntPtr(int.Parse(selTab.Tag.ToString())), 0x0104, new IntPtr(13), new IntPtr(0));
                }));
                (sender as System.Windows.Forms.Panel).Update();
            }
        }
    }
}
