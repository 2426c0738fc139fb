/*
 * Shows a summary of system paths, runs a series of network checks with one list row per check,
 * and lets the user save the results to a text file. GetNetCheckItem fetches the check names on a
 * worker thread and builds the rows on the UI thread. CheckItem resets state and starts a 100 ms
 * DispatcherTimer whose Tick handler, CheckNetItem, sends one row at a time to the worker. The
 * field result acts as the gate between rows: it holds ResultNotCheck while a row is being checked
 * and that row's outcome once its callback finishes. Each finished row adds a text block to
 * CheckResultDetail for saving, and the cancel button either closes through CloseClickEvent or, if
 * the host's StopClickEvent agrees, stops the run.
 */
using SellaTro.CBSDll;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// NetCheckContainer.xaml 的交互逻辑
    /// </summary>
    public partial class NetCheckContainer : UserControl
    {
        #region event
        /// <summary>
        /// Raised by the cancel button when no run is in progress, so the host can close the
        /// control.
        /// </summary>
        public event CloseClick CloseClickEvent;
        public delegate void CloseClick(object sender);
        public event StopClick StopClickEvent;
        /// <summary>
        /// Asked by the cancel button during a run; returning true lets the control stop checking.
        /// </summary>
        public delegate bool StopClick(object sender);
        #endregion event

        #region field

        /// <summary>
        /// ResultNotCheck and ResultChecking are UI-side states; codes 0 to 3 come from
        /// getDetectionCheckByID or the final cookie check and pick the status label in
        /// CheckNetItem.
        /// </summary>
        const int ResultNotCheck = -2;
        const int ResultChecking = -1;
        const int ResultNormal = 0;
        const int ResultProposal = 1;
        const int ResultRemind = 2;
        const int ResultError = 3;

        string CheckingLable = "检测中";
        string NormalLable = "正常";
        string ProposalLable = "建议";
        string RemindLable = "提醒";
        string ExceptionLable = "异常";
        string NoCheck = "未检测";

        string strStartCheck = "开始检测";
        string ReChecklable = "重新检测";
        string strlbSysPath = "系统路径";
        string strlbSetUpPath = "安装路径";
        string strlbSaveInfoPath = "安全信息安装路径";
        string strCidURL;
        string strItemName = "项目";
        string strCheckResult = "检测结果";
        string strCheckDetail = "检测详情";

        /// <summary>
        /// Holds one formatted text block per checked row, in check order; WriteNetCheckResult
        /// writes these to the file.
        /// </summary>
        private List<string> CheckResultDetail = new List<string>();
        System.Windows.Threading.DispatcherTimer timer1 = new System.Windows.Threading.DispatcherTimer();
        bool IsCancel = false;
        /// <summary>
        /// Holds the stream opened by the last save dialog.
        /// </summary>
        System.IO.Stream SaveStream = null;
        /// <summary>
        /// Index of the next row to check, which also equals the number of rows already queued in
        /// the current run.
        /// </summary>
        int ItemNow = 0;
        /// <summary>
        /// False until the first CheckItem; after that, the check button reloads the item list
        /// before checking again.
        /// </summary>
        bool IsReCheck;
        /// <summary>
        /// Holds the latest row outcome; ResultNotCheck means a row is still being checked, which
        /// stops the while loop in CheckNetItem until the callback stores a code.
        /// </summary>
        int result = ResultNotCheck;
        /// <summary>
        /// Set once every row of a run has finished, so the cancel button closes instead of
        /// stopping.
        /// </summary>
        bool IsChecked = false;
        string strInternetSetError = "";
        string strInternetSetError1 = "";
        string strInternetSetError2 = "";
        string strInternetSetError3 = "";
        string strInternetSetError4 = "";
        string strInternetCheckErrResult = "";
        string strInternetCheckDetail = "";
        string strInternetCheckSudResult = "";
        string strInternetCheckItem = "";


        /// <summary>
        /// Exposed through IsChecking; set when the check button is clicked and cleared when a run
        /// finishes or is stopped.
        /// </summary>
        bool ischecking;

        #endregion field

        #region ctor

        public NetCheckContainer()
        {
            InitializeComponent();
            IsReCheck = false;
            ChangeLanguage();

            // The base directory ends with a separator, and cutting at that last separator minus
            // four characters drops the separator and the four characters before it, e.g.
            // "C:\App\Bin\" gives pos 10 and "C:\App".
            string strSysPath = AppDomain.CurrentDomain.BaseDirectory;
            string strSetupPath = Environment.GetFolderPath(System.Environment.SpecialFolder.System);
            int pos = strSysPath.LastIndexOf("\\");
            strSysPath = strSysPath.Substring(0, pos - 4);
            // The system folder goes to lbSysPath, while the trimmed base directory goes to
            // lbSetUpPath and, with "\SysData" appended, to lbSaveInfoPath.
            lbSysPath.Content = strlbSysPath + "：" + strSetupPath;//系统路径
            lbSetUpPath.Content = strlbSetUpPath + "：" + strSysPath;//安装路径
            lbSaveInfoPath.Content = strlbSaveInfoPath + "：" + strSysPath + "\\SysData";//安全信息 
            // Loads the item list without starting a check.
            GetNetCheckItem(false);
        }

        public string strCIDURL
        {
            set { strCidURL = value; }
            get { return strCidURL; }
        }


        #endregion ctor

        #region public method
        /// <summary>
        /// 多语言支持
        /// </summary>
        public void ChangeLanguage()
        {
            // Reloads the captions and cached label strings from LanguageStr; the constructor
            // calls this before building the path labels so they use the translated prefixes, but
            // rows that already exist keep their text.
            lbSysTitle.Content = LanguageStr.getTranStr("WSLG034");//系统校验
            strlbSysPath = LanguageStr.getTranStr("WSLG035");
            strlbSetUpPath = LanguageStr.getTranStr("WSLG036");
            strlbSaveInfoPath = LanguageStr.getTranStr("WSLG037");

            lbNetTitle.Content = LanguageStr.getTranStr("WSLG038");//网络环境检测                                               
            strStartCheck = LanguageStr.getTranStr("WSLG039");//"开始检测";
            tbckStart.Text = strStartCheck;
            CheckingLable = LanguageStr.getTranStr("WSLG040");//"检测中"
            ReChecklable = LanguageStr.getTranStr("WSLG041");//"重新检测"
            NormalLable = LanguageStr.getTranStr("WSLG045");//"正常"
            ProposalLable = LanguageStr.getTranStr("WSLG046");//"建议"
            RemindLable = LanguageStr.getTranStr("WSLG047");//"提醒"
            ExceptionLable = LanguageStr.getTranStr("WSLG048");//"异常"
            NoCheck = LanguageStr.getTranStr("WSLG049");//"未检测"

            tbckSave.Text = LanguageStr.getTranStr("WSLG042");//保存
            tbckCancel.Text = LanguageStr.getTranStr("WSLG021");//撤销

            strCheckDetail = LanguageStr.getTranStr("WSLG043");//检测详情
            strItemName = LanguageStr.getTranStr("WSLG050");//项目：名称
            strCheckResult = LanguageStr.getTranStr("WSLG051");//检测结果

            strInternetSetError = LanguageStr.getTranStr("WSMB038");
            strInternetCheckErrResult = LanguageStr.getTranStr("WSMB039");
            strInternetCheckDetail = LanguageStr.getTranStr("WSMB040");
            strInternetCheckSudResult = LanguageStr.getTranStr("WSMB041");
            strInternetCheckItem = LanguageStr.getTranStr("WSMB042");
            strInternetSetError1 = LanguageStr.getTranStr("WSMB043");
            strInternetSetError2 = LanguageStr.getTranStr("WSMB044");
            strInternetSetError3 = LanguageStr.getTranStr("WSMB045");
            strInternetSetError4 = LanguageStr.getTranStr("WSMB046");


        }
        public bool IsChecking
        {
            get { return ischecking; }
            set { ischecking = value; }
        }
        public LinearGradientBrush BrdCheckBTNBG
        {
            // Write-only; replaces the check button's background brush.
            set { BrdCheckBTN.Background = value; }
        }


        #endregion public method

        #region private method


        /// <summary>
        /// 获取检测项目
        /// </summary>
        private void GetNetCheckItem(bool IsCheck)
        {
            // The detection names are fetched off the UI thread, and every control change is sent
            // back through Dispatcher.Invoke.
            WorkThread.SendWorkMessage(new InvokeWrok((para) =>
            {
                string CheckNetInfoRes = FMBaseDllBLL.getDetectionName();
                if (!String.IsNullOrEmpty(CheckNetInfoRes))
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        BrdCheckBTN.IsEnabled = true;
                        BrdCancelBTN.IsEnabled = true;
                        // Expects "id=name" pairs separated by ";". For example, "1=DNS;2=Proxy"
                        // gives rows "1.DNS" and "2.Proxy" with ItemID 1 and 2, and pairs with an
                        // empty id or name are skipped.
                        string[] strItem = CheckNetInfoRes.Split(new string[] { ";" }, System.StringSplitOptions.None);
                        wpNameLst.Children.Clear();
                        int ItemCnt = 0;
                        foreach (string strItemValue in strItem)
                        {
                            string[] strItems = strItemValue.Split(new string[] { "=" }, System.StringSplitOptions.None);
                            if (!string.IsNullOrEmpty(strItems[0].ToString().Trim()) && !string.IsNullOrEmpty(strItems[1].ToString().Trim()))
                            {
                                ComNetCheckItem item = new ComNetCheckItem();
                                // Convert.ToInt32 throws if the id part is not an integer.
                                item.ItemID = Convert.ToInt32(strItems[0].ToString().Trim());
                                item.TextItemValue = strItems[0].ToString() + "." + strItems[1].ToString().Trim();
                                wpNameLst.Children.Add(item);
                                ItemCnt++;
                            }
                        }
                        // An extra row for the internet settings check is appended last, numbered
                        // one past the accepted pairs (3 in the example above); CheckNetItem
                        // recognises it only because it is the last row.
                        ComNetCheckItem itemInternetSet = new ComNetCheckItem();
                        itemInternetSet.ItemID = ItemCnt + 1;
                        itemInternetSet.TextItemValue = (ItemCnt + 1).ToString() + "." + strInternetCheckItem;
                        wpNameLst.Children.Add(itemInternetSet);
                        // On a recheck, the run starts only after the list is rebuilt, so it
                        // checks the new rows.
                        if (IsCheck)
                        {
                            CheckItem();
                        }
                    }));
                }
                else
                {
                    // A null or empty name list leaves the check and cancel buttons disabled, so
                    // no check can start.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        BrdCheckBTN.IsEnabled = false;
                        BrdCancelBTN.IsEnabled = false;
                    }));
                }
            }), null);
        }

        /// <summary>
        /// 开始检测按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrdCheckBTN_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // The first click checks the rows the constructor built; later clicks rebuild the list
            // first, which resets each row's status.
            if (IsReCheck)
            {
                GetNetCheckItem(true);
            }
            else
            {
                CheckItem();
            }
            // Set as soon as the button is clicked, even though the recheck path starts checking
            // asynchronously.
            ischecking = true;

        }
        private void CheckItem()
        {
            // From here on, a check click reloads the list, and the cancel button treats the
            // control as running until IsChecked or IsCancel is set.
            IsReCheck = true;
            IsChecked = false;
            BrdSaveBTN.Visibility = Visibility.Hidden;
            BrdCheckBTN.Background = TryFindResource("btnClickBg") as LinearGradientBrush;
            tbckStart.Text = ReChecklable;
            IsCancel = false;
            //检测

            ItemNow = 0;                      //当前行数
            CheckResultDetail.Clear();
            // Any value other than ResultNotCheck lets the first tick queue row 0.
            result = ResultChecking;
            //loading动画
            BrdCheckBTN.Visibility = Visibility.Collapsed;
            BrdCheckBTN.IsEnabled = false;
            BrdCheckBTN.Opacity = 0.6;
            dplLogin.Visibility = Visibility.Visible;
            //检测
            timer1.Interval = new TimeSpan(0, 0, 0, 0, 100);
            timer1.Tick += CheckNetItem;
            timer1.Start();
        }
        private void BrdCheckBTN_MouseEnter(object sender, MouseEventArgs e)
        {
            BrdCheckBTN.Background = TryFindResource("btnEnterBg") as LinearGradientBrush;
        }
        private void BrdCheckBTN_MouseLeave(object sender, MouseEventArgs e)
        {
            BrdCheckBTN.Background = TryFindResource("btnOutBg") as LinearGradientBrush;
        }
        /// <summary>
        /// 检测网络环境具体方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckNetItem(object sender, EventArgs e)
        {
            try
            {
                // Each tick queues at most one item. The loop stops as soon as result is reset to
                // ResultNotCheck, and the completion callback sets it again once that item finishes. This keeps
                // the checks strictly one at a time, across the 100 ms ticks.
                while (ItemNow < wpNameLst.Children.Count && result != ResultNotCheck && !IsCancel)
                {
                    string CheckNetResultRes = "";
                    string CheckNetResultDetailRes = "";
                    result = ResultNotCheck;
                    ComNetCheckItem itemCheckItem = wpNameLst.Children[ItemNow] as ComNetCheckItem;
                    // Incremented before the work is queued, so the callbacks read it as the
                    // one-based number of the row in progress.
                    ItemNow++;
                    WorkThread.SendWorkMessage(new InvokeWrok((para) =>
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                       {
                           itemCheckItem.SetimgStatusSource(ResultChecking);
                           // For example, the 2nd of 8 rows shows "2/8", and 2/8 = 0.25 (rounded
                           // to two places) times 100 gives 25 percent.
                           ucBtnAnimation.lbloginText = CheckingLable + ItemNow.ToString() + "/" + wpNameLst.Children.Count.ToString();
                           int precent = (int)(Math.Round(Convert.ToDouble(ItemNow) / Convert.ToDouble(wpNameLst.Children.Count), 2) * 100);
                           ucBtnAnimation.Draw(precent, false);
                           // The list scrolls 46 units for each row past the sixth, so row 8
                           // scrolls to offset 92.
                           if (ItemNow > 6)
                           {
                               double Vp = (ItemNow - 6) * 46;
                               sv_List.ScrollToVerticalOffset(Vp);
                           }
                       }));
                        // The blocking check runs on the worker thread, and its two text outputs
                        // are read by the UI callback that follows.
                        int checkResult = FMBaseDllBLL.getDetectionCheckByID(itemCheckItem.ItemID, out CheckNetResultRes, out CheckNetResultDetailRes);
                        this.Dispatcher.Invoke(new Action(() =>
                       {
                           result = checkResult;
                           // On the last row, which is the appended internet settings row, the DLL
                           // outcome is replaced: the code becomes ResultError or ResultNormal
                           // depending on whether SysCom.CheckIEsetInfo accepts the cookie string
                           // read for strCidURL, with matching texts.
                           if (ItemNow == wpNameLst.Children.Count)
                           {
                               // strCIDURL must be set to an absolute URL before the last row is
                               // checked, because new Uri rejects null and relative strings.
                               string Cookiestr = FullWebBrowserCookie.GetCookieInternal(new Uri(strCidURL), false);
                               LogHelper.WriteInfoLog("CheckNetItem cookstr =" + Cookiestr);
                               if (!SysCom.CheckIEsetInfo(Cookiestr))
                               {
                                   result = ResultError;
                                   CheckNetResultDetailRes = strInternetSetError + "\r\n" + strInternetSetError1 + "\r\n" + strInternetSetError2 + "\r\n" + strInternetSetError3 + "\r\n" + strInternetSetError4;
                                   CheckNetResultRes = strInternetCheckErrResult;
                               }
                               else
                               {
                                   result = ResultNormal;
                                   CheckNetResultRes = strInternetCheckDetail;
                                   CheckNetResultDetailRes = strInternetCheckSudResult;
                               }
                           }
                           // Codes outside 0 to 3 leave the status label empty in the saved text.
                           string strResult = string.Empty;
                           if (result == ResultNormal)
                           {
                               strResult = NormalLable;
                           }
                           else if (result == ResultProposal)
                           {
                               strResult = ProposalLable;
                           }
                           else if (result == ResultRemind)
                           {
                               strResult = RemindLable;
                           }
                           else if (result == ResultError)
                           {
                               strResult = ExceptionLable;
                           }
                           itemCheckItem.SetimgStatusSource(result);
                           itemCheckItem.TextItemResult = CheckNetResultRes;
                           itemCheckItem.TextTooltipDetail = CheckNetResultDetailRes;
                           // Double-clicking a checked row opens its detail text in
                           // NetResultWindow.
                           itemCheckItem.ItemDoubleClickEvent += Item_ItemDoubleClickEvent;
                           // The block has three lines: the item label with the row text such as
                           // "1.DNS", then the result label with the status label and result text,
                           // then the detail label with the detail text.
                           CheckResultDetail.Add(strItemName + "：" + itemCheckItem.TextItemValue.ToString() + "\r\n" + strCheckResult + "：" + strResult + ":" + CheckNetResultRes + "\r\n" + strCheckDetail + "：" + CheckNetResultDetailRes + "\r\n");
                           // Only the last row stops the timer and restores the buttons, which
                           // marks the run as complete.
                           if (ItemNow == wpNameLst.Children.Count)
                           {
                               timer1.Stop();
                               dplLogin.Visibility = Visibility.Collapsed;
                               BrdSaveBTN.Visibility = Visibility.Visible;
                               BrdCheckBTN.Visibility = Visibility.Visible;
                               BrdCheckBTN.IsEnabled = true;
                               BrdCheckBTN.Opacity = 1;
                               tbckStart.Text = ReChecklable;
                               IsChecked = true;
                               ischecking = false;
                           }
                           // After a stop, the row that was already being checked still finishes
                           // here and re-enables the check button, because the cancel handler left
                           // it disabled.
                           if (IsCancel)
                           {
                               BrdCheckBTN.IsEnabled = true;
                               BrdCheckBTN.Opacity = 1;
                               ischecking = false;
                           }
                       }));
                    }), null);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteDEBUGLog("CheckNetItem ex" + ex.Message + ",\r\n" + ex.Source);
            }
        }

        private void SetScrollViewerPiont()
        {
            double Vp = sv_List.VerticalOffset;
            Point strPoint = new Point(0, Vp);
        }
        /// <summary>
        /// 点击追加弹出
        /// </summary>
        /// <param name="Tooltip"></param>
        private void Item_ItemDoubleClickEvent(string Tooltip)
        {
            // The owner is taken from Tag, and the as-cast leaves it null when Tag is not a
            // SetConfigWindow.
            NetResultWindow win = new NetResultWindow();
            win.Owner = this.Tag as SetConfigWindow; ;
            win.txtBlckDetailstr = Tooltip;
            win.ShowDialog();
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrdSaveBTN_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // After a stopped or unstarted run, the text is rebuilt from each row's displayed
            // status, result and detail, so unchecked rows are included too; after a complete run,
            // the text collected during checking is used.
            if (ItemNow < wpNameLst.Children.Count)
            {
                CheckResultDetail.Clear();
                for (int iitem = 0; iitem < wpNameLst.Children.Count; iitem++)
                {
                    ComNetCheckItem itemCheck = wpNameLst.Children[iitem] as ComNetCheckItem;
                    string strResult = string.Empty;
                    strResult = itemCheck.TextStatus.Text;

                    CheckResultDetail.Add(strItemName + "：" + itemCheck.TextItemValue.ToString() + "\r\n" + strCheckResult + "：" + strResult + ":" + itemCheck.TextItemResult + "\r\n" + strCheckDetail + "：" + itemCheck.TextTooltipDetail + "\r\n");
                }
            }
            // Nothing is written if the dialog is dismissed.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "txt files(*.txt)|*.txt";
            dlg.FilterIndex = 2;
            dlg.RestoreDirectory = true;

            if (dlg.ShowDialog() == true)
            {
                if ((SaveStream = dlg.OpenFile()) != null)
                {
                    WriteNetCheckResult(SaveStream);
                }
            }

        }
        private void BrdSaveBTN_MouseEnter(object sender, MouseEventArgs e)
        {
            tbckSave.Foreground = TryFindResource("BorderLineColor") as SolidColorBrush;
            BrdSaveBTN.BorderBrush = TryFindResource("BorderLineColor") as SolidColorBrush;
        }

        private void BrdSaveBTN_MouseLeave(object sender, MouseEventArgs e)
        {
            tbckSave.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
            BrdSaveBTN.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BDC1CB"));
        }
        private void WriteNetCheckResult(Stream stream)
        {
            try
            {
                if (stream != null)
                {
                    // Each entry already ends with a line break and WriteLine adds another, so
                    // entries are separated by a blank line; any exception is logged, not
                    // rethrown.
                    using (StreamWriter sw = new StreamWriter(stream))
                    {
                        foreach (string strResultValue in CheckResultDetail)
                        {
                            sw.WriteLine(strResultValue);
                        }
                        sw.Close();
                        stream.Close();
                    }

                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteDEBUGLog("CheckNetItem ex" + ex.Message + ",\r\n" + ex.Source);
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrdCancelBTN_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // When the run is finished, stopped or not yet started, the button closes the control;
            // otherwise it asks the host to stop the run.
            if (IsChecked || IsCancel || !IsReCheck)
            {
                if (CloseClickEvent != null)
                {
                    CloseClickEvent(sender);
                }
            }
            else
            {
                if (StopClickEvent != null)
                {
                    if (StopClickEvent(sender))
                    {
                        // Stops queuing further rows, but a row already sent to the worker is not
                        // interrupted.
                        IsCancel = true;
                        timer1.Stop();
                        dplLogin.Visibility = Visibility.Collapsed;
                        BrdSaveBTN.Visibility = Visibility.Visible;
                        BrdCheckBTN.Visibility = Visibility.Visible;
                        tbckStart.Text = ReChecklable;
                        // If no row is being checked, the button is re-enabled now; otherwise the
                        // pending callback re-enables it.
                        if (result != ResultNotCheck)
                        {
                            ischecking = false;
                            BrdCheckBTN.IsEnabled = true;
                            BrdCheckBTN.Opacity = 1;
                        }
                    }
                }
            }
        }
        private void BrdCancelBTN_MouseEnter(object sender, MouseEventArgs e)
        {
            tbckCancel.Foreground = TryFindResource("BorderLineColor") as SolidColorBrush;
            BrdCancelBTN.BorderBrush = TryFindResource("BorderLineColor") as SolidColorBrush;
        }

        private void BrdCancelBTN_MouseLeave(object sender, MouseEventArgs e)
        {
            tbckCancel.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
            BrdCancelBTN.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BDC1CB"));
        }
        #endregion private method
    }
}
