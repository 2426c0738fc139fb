/*
 * Shows an update panel that looks up an installer link on a web page, tracks whether that
 * installer is already in the temp folder, downloads it on a background thread and then launches
 * it. Setting IsUpdate to true after StrGetCource is set starts an asynchronous HTTP fetch. Its
 * callback stores the link picked by getInstallHref in strCource and runs setUpdateUI on the UI
 * thread. setUpdateUI, btnDown_MouseDown and downInstall share downloadState, strCource and the
 * downStall thread, and each pushes the new state to the owning LoginCBS6 window through
 * setUpdImgState. Skip and download clicks are reported to the host through UpdateBtnClickEvent
 * with "0".
 */
using SellaTro.CBSDll;
using SellaTro.Entity;
using System;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// version升级包
    /// </summary>
    public partial class UpdateContainer : UserControl
    {
        /// <summary>
        /// 升级按钮单击事件委托
        /// </summary>
        /// <param name="btnType">'BtnNext'  'BtnDown'</param>
        public delegate void UpdateBtnClick(string btnType);
        /// <summary>
        /// 升级按钮单击事件委托
        /// </summary>
        public event UpdateBtnClick UpdateBtnClickEvent;

        private bool ismini = false;
        /// <summary>
        /// Background download thread. setUpdateUI only replaces it when it is null or no longer
        /// alive, so a running download is not started twice from there.
        /// </summary>
        Thread downStall = null;
        private string updateUrl;
        /// <summary>
        /// Set from FileDownLoad.IsFileComplete in setUpdateUI and by downInstall after a download.
        /// btnDown_MouseDown and ChangeLanguage branch on it.
        /// </summary>
        private int downloadState;
        /// <summary>
        /// Installer URL. Each FileDownLoad call pairs it with the temp folder to check, download
        /// or locate the local file.
        /// </summary>
        private string strCource;
        /// <summary>
        /// Page URL fetched when IsUpdate is set to true. It has no null guard, so it must be set
        /// first, because WebRequest.Create throws on null.
        /// </summary>
        private string strGetCource;
        private bool isUpdate;

        /// <summary>
        /// 升级包URL
        /// </summary>
        public string UpdateUrl
        {
            get
            {
                // Returning "" instead of null keeps the Replace call in
                // txtVersioninfo_MouseLeftButtonDown from throwing on an unset URL.
                if (updateUrl != null)
                    return updateUrl;
                else
                    return "";
            }
            set
            {
                updateUrl = value;
            }
        }

        /// <summary>
        /// 1：Successful download
        /// 2：Start downloading
        /// 0：Ready to download
        /// </summary>
        public int DownloadState { get => downloadState; set => downloadState = value; }
        public string StrCource
        {
            get
            {
                if (strCource != null)
                    return strCource;
                else
                    return "";
            }
            set
            {
                strCource = value;
            }
        }
        public string StrGetCource { get => strGetCource; set => strGetCource = value; }
        public bool IsUpdate
        {
            get => isUpdate; set
            {
                // Only true is acted on. Assigning false changes nothing, so once set, isUpdate
                // stays true. Each true assignment queues a new request.
                if (value)
                {
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(strGetCource);
                    // The callback runs on a thread-pool thread after the response arrives, while
                    // the setter returns at once and records isUpdate.
                    req.BeginGetResponse(new AsyncCallback((ar) =>
                    {
                        try
                        {
                            HttpWebResponse response = (HttpWebResponse)req.EndGetResponse(ar);
                            System.IO.Stream responseStream = response.GetResponseStream();
                            // The page body is always decoded as GB2312, whatever the response
                            // headers say.
                            System.IO.StreamReader reader = new System.IO.StreamReader(responseStream, System.Text.Encoding.GetEncoding("GB2312"));
                            string strRes = reader.ReadToEnd();
                            // The scan starts at offset 0, and its result replaces strCource even
                            // when it is "" because the page has no anchors.
                            strCource = getInstallHref(strRes, 0);
                            response.Close();
                            reader.Close();
                            responseStream.Close();
                            // setUpdateUI touches controls, so it is marshalled to the dispatcher.
                            // Invoke blocks this callback until the UI work is done.
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                setUpdateUI();
                            }));
                        }
                        catch (Exception ex)
                        {
                            // Network, parsing and UI failures are only logged. There is no retry,
                            // and the button text keeps its earlier value.
                            LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                        }
                    }), null);
                    isUpdate = value;
                }
            }
        }

        /// <summary>
        /// Returns the href of the first anchor whose value ends in ".exe"; if there is none, the
        /// href of the last anchor; if there are no anchors, "". Example: for &lt;a
        /// href="a.zip"&gt; followed by &lt;a href="b.exe"&gt;, "a.zip" fails the test, a later
        /// "&lt;a" exists, so the scan recurses past the first href and returns "b.exe".
        /// </summary>
        private string getInstallHref(string strRes, int startIndex)
        {
            int aPos = strRes.IndexOf("<a", startIndex);
            if (aPos > -1)
            {
                string quoteStr = "\"";
                int indexPos = strRes.IndexOf("href", aPos);
                // indexPos + 5 skips the four letters of "href" and the '=' to reach the quote
                // character. This only lines up when the markup is written as href= with no
                // spaces.
                if (strRes.Substring(indexPos + 5, 1) == "'")
                {
                    quoteStr = "'";
                }
                string str = SysCom.getTargetHtml(aPos, "<a", ">", strRes);
                string beginStr = "href=";
                int beginIndex = str.IndexOf(beginStr);
                // The value starts one past the opening quote and runs to the next matching quote.
                // Example: in <a href="b.exe">, beginIndex is 3, so the value starts at 9, the
                // closing quote is at 14, and the length is 14-3-5-1 = 5, giving "b.exe".
                int length = str.IndexOf(quoteStr, beginIndex + beginStr.Length + 1) - beginIndex - beginStr.Length - 1;
                string href = str.Substring(beginIndex + beginStr.Length + 1, length);
                // The next search resumes in the full page just past "href=". Recursion continues
                // only while the current href is not an .exe and another anchor follows.
                int nextIndex = strRes.IndexOf("<a", indexPos + 6);
                if (!href.EndsWith(".exe") && nextIndex > -1)
                    return getInstallHref(strRes, indexPos + 6);
                else
                    return href;
            }
            else
                return "";
        }

        /// <summary>
        /// 设置升级图片按钮状态
        /// </summary>
        private void setUpdateUI()
        {
            // The return value of IsFileComplete becomes the state directly. Only 1 and 2 get
            // their own branches, and any other value is shown as ready to download.
            downloadState = FileDownLoad.IsFileComplete(strCource, System.IO.Path.GetTempPath());
            if (downloadState == 1)
            {
                btnDown.BtnText = LanguageStr.getLocalTrans("WSLG065");
            }
            else if (downloadState == 2 && isUpdate)
            {
                btnDown.BtnText = LanguageStr.getLocalTrans("WSLG064");
                // This guard stops a second download thread from starting while one is still
                // running.
                if (downStall == null || !downStall.IsAlive)
                {
                    downStall = new Thread(new ThreadStart(downInstall));
                    downStall.Start();
                }
            }
            else
            {
                btnDown.BtnText = LanguageStr.getLocalTrans("WSLG029");
            }
            (Window.GetWindow(this) as LoginCBS6).setUpdImgState(downloadState);
        }

        /// <summary>
        /// Forwards the flag to the checkbox. The colour field is switched only when the flag is
        /// true, so setting false afterwards does not restore the original value.
        /// </summary>
        public bool IsMini
        {
            get => ismini; set
            {
                ismini = value;
                chkNoMore.IsMini = ismini;
                if (ismini)
                    lbColor = "#B1120D";
            }
        }
        string lbColor = "#1B7CF8";

        /// <summary>
        /// 版本升级显示面板
        /// </summary>
        public UpdateContainer()
        {
            InitializeComponent();
            ChangeLanguage();
            // The checkbox is ticked only when the UpdateRemind setting is exactly "1". Any other
            // value, including a missing one, leaves it unticked. ChangeLanguage runs before any
            // state is known, so the button starts with the ready text.
            if (SysCom.GetAppSetting("UpdateRemind") == "1")
            {
                chkNoMore.BLCheck = true;
            }
            else
            {
                chkNoMore.BLCheck = false;
            }
        }
        /// <summary>
        /// 设置开始升级按钮颜色
        /// </summary>
        public void SetbtnDownBg()
        {
            // Restores the idle button brush and re-reads UpdateRemind, so the checkbox reflects
            // changes to the setting made after construction.
            btnDown.BtnBackGround = this.TryFindResource("btnOutBg") as LinearGradientBrush;
            txtVersioninfo.Foreground = this.TryFindResource("MenuNameColor") as SolidColorBrush;
            if (SysCom.GetAppSetting("UpdateRemind") == "1")
            {
                chkNoMore.BLCheck = true;
            }
            else
            {
                chkNoMore.BLCheck = false;
            }
        }

        /// <summary>
        /// 跳过升级
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNext_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The event is raised only when a handler is attached.
            if (this.UpdateBtnClickEvent != null)
            {
                this.UpdateBtnClickEvent("0");
            }
        }

        private void btnDown_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The click brush stays until the next MouseEnter or MouseLeave replaces it.
                btnDown.BtnBackGround = this.TryFindResource("btnClickBg") as LinearGradientBrush;
                // State 1 means the installer is already in the temp folder, so a click launches
                // it rather than downloading.
                if (downloadState == 1)
                {
                    string localPath = FileDownLoad.getLoaclPath(strCource, System.IO.Path.GetTempPath());
                    // Only a local path ending in ".exe" is launched. Anything else gets an error
                    // box and the app keeps running.
                    if (localPath.EndsWith(".exe"))
                    {
                        // 设置默认安装无升级提醒
                        SysCom.setDefaultInstall();
                        System.Diagnostics.Process.Start(localPath);

                        // Shutdown is reached only after Process.Start succeeds. If the start
                        // throws, the catch below shows the message and the app stays open.
                        Application.Current.Shutdown();
                    }
                    else
                    {
                        MessageBox.Show("Installer error !");
                    }
                }
                else if (downloadState == 2)
                {
                    if (this.UpdateBtnClickEvent != null)
                    {
                        this.UpdateBtnClickEvent("0");
                    }
                }
                else
                {
                    if (this.UpdateBtnClickEvent != null)
                    {
                        this.UpdateBtnClickEvent("0");
                    }
                    // A Thread can be started only once, so an existing thread is reused only
                    // while still unstarted. A started or finished one is replaced before Start.
                    if (downStall == null || (downStall.ThreadState & ThreadState.Unstarted) == 0)
                    {
                        downStall = new Thread(new ThreadStart(downInstall));
                    }
                    downStall.Start();
                    // The state is set to 2 on the UI thread right after Start. downInstall later
                    // moves it to 1 or 0 through the dispatcher.
                    downloadState = 2;
                    (Window.GetWindow(this) as LoginCBS6).setUpdImgState(downloadState);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n----btnDown_MouseDown");
            }
        }

        /// <summary>
        /// Persists whatever BLCheck holds when the handler runs, as "1" or "0", under the same
        /// UpdateRemind key read at construction.
        /// </summary>
        private void chkNoMore_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (chkNoMore.BLCheck)
            {
                SysCom.SetAppSetting("UpdateRemind", "1");
            }
            else
            {
                SysCom.SetAppSetting("UpdateRemind", "0");
            }
        }

        #region 多语言文字
        /// <summary>
        /// 切换语言
        /// </summary>
        public void ChangeLanguage()
        {
            txtVersion1.Text = LanguageStr.getLocalTrans("WSLG026");
            // The version suffix comes from the label's Tag and is empty when no Tag is set.
            string verstion = txtVersion2.Tag == null ? "" : txtVersion2.Tag.ToString();
            txtVersion2.Text = LanguageStr.getLocalTrans("WSLG027") + verstion;
            chkNoMore.RDBContent = LanguageStr.getLocalTrans("WSLG028");
            // Uses the same three-way choice as setUpdateUI so a language switch keeps the button
            // text in step with the state, but it never starts a download.
            if (downloadState == 1)
            {
                btnDown.BtnText = LanguageStr.getLocalTrans("WSLG065");
            }
            else if (downloadState == 2 && isUpdate)
            {
                btnDown.BtnText = LanguageStr.getLocalTrans("WSLG064");
            }
            else
            {
                btnDown.BtnText = LanguageStr.getLocalTrans("WSLG029");
            }
            btnNext.BtnText = LanguageStr.getLocalTrans("WSLG030");
            txtVersioninfo.Text = LanguageStr.getLocalTrans("WSLG060");
        }
        #endregion

        /// <summary>
        /// 跳过按钮获取焦点色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNext_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btnNext.BtnForeground = this.TryFindResource("BorderLineColor") as SolidColorBrush;
            btnNext.BRDBrush = this.TryFindResource("BorderLineColor") as SolidColorBrush;
        }

        /// <summary>
        /// 跳过按钮失去焦点色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNext_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The idle look uses fixed colours rather than resource lookups, so only the hover
            // colours follow the BorderLineColor resource.
            btnNext.BtnForeground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
            btnNext.BRDBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BDC1CB"));
        }

        private void btnDown_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btnDown.BtnBackGround = this.TryFindResource("btnEnterBg") as LinearGradientBrush;
        }

        private void btnDown_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btnDown.BtnBackGround = this.TryFindResource("btnOutBg") as LinearGradientBrush;
        }

        private void txtVersioninfo_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The page to open is derived from UpdateUrl by swapping "systemLog.json" for
                // "index.html". A URL without that part is opened unchanged, and an empty one
                // fails inside Process.Start and is only logged.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(UpdateUrl.Replace("systemLog.json", "index.html")));
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 下载升级包
        /// </summary>
        private void downInstall()
        {
            // Runs on downStall, so every control update goes through Dispatcher.Invoke.
            this.Dispatcher.Invoke(new Action(() =>
            {
                btnDown.BtnText = LanguageStr.getLocalTrans("WSLG064");
            }));
            // DownLoadFile blocks this worker thread until it reports success or failure.
            if (FileDownLoad.DownLoadFile(strCource, System.IO.Path.GetTempPath()))
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // On success, state 1 is recorded before the modal InstallWarn opens. Invoke
                    // waits for the dialog to close, so the thread stays alive until then.
                    downloadState = 1;
                    btnDown.BtnText = LanguageStr.getLocalTrans("WSLG065");
                    (Window.GetWindow(this) as LoginCBS6).setUpdImgState(downloadState);
                    new InstallWarn(strCource) { Owner = Window.GetWindow(this) }.ShowDialog();
                }));
            }
            else
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // On failure, the state returns to 0, so the next click starts a fresh
                    // download thread.
                    downloadState = 0;
                    btnDown.BtnText = LanguageStr.getLocalTrans("WSLG029");
                    (Window.GetWindow(this) as LoginCBS6).setUpdImgState(downloadState);
                }));
            }
        }
    }
}
