/*
 * Shows an update prompt, finds the installer link on an update page and downloads it in the
 * background so it can run once the user agrees. The URL constructor reads the product's
 * SimpleName from the registry to pick a logo, then calls getDownloadUrl, which fetches the page
 * asynchronously, picks an .exe link and starts downInstall on a worker thread. The click handler
 * and the worker meet through bAgreeInstall: whichever finishes second calls Install. Failures go
 * through downloadFailed, which resets the flags on the UI thread so the button can retry.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SellaTro.CBSDll;
using Microsoft.Win32;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// UpdateWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateWindow : Window
    {
        private string updateUrl;
        /// <summary>
        /// SimpleName from the registry, or "N" when the key or value is absent; only "CBSTT"
        /// selects the other logo.
        /// </summary>
        private string strCBSVersion;
        public UpdateWindow()
        {
            InitializeComponent();
            this.ChangeLanguage();
        }

        public UpdateWindow(string _updateUrl) : this()
        {
            RegistryKey installKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BELBERIA\SellaTro\Application");
            object oSimpleName = installKey?.GetValue("SimpleName");

            this.strCBSVersion = oSimpleName == null ? "N" : oSimpleName.ToString();
            imgLogo.Source = this.strCBSVersion.Equals("CBSTT") ? new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/ic_logo_ball.png")) : new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_logo_ball.png"));
            this.updateUrl = _updateUrl;
            // Fetching and downloading begin right away, before any click, so the installer may
            // already be on disk when the button is pressed.
            this.getDownloadUrl();
        }

        private void DockPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        public void ChangeLanguage()
        {
            this.lbTitle.Content = LanguageStr.getTranStr("WSLG072");
            this.lbMsg.Text = LanguageStr.getTranStr("YCUI202");
            this.btnDown.BtnText = LanguageStr.getLocalTrans("YCUI203");
        }

        /// <summary>
        /// Set on the first click; tells downInstall to run Install as soon as the download
        /// finishes.
        /// </summary>
        bool bAgreeInstall = false;
        /// <summary>
        /// Set by downloadFailed, so the next click restarts the whole fetch instead of checking
        /// the file.
        /// </summary>
        bool bDownFailed = false;

        /// <summary>
        /// downloadFailed sets this to null so a retry builds a new thread.
        /// </summary>
        Thread downStall;
        int downloadState;
        private void btnDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (bAgreeInstall)
            {
                return;
            }
            bAgreeInstall = true;
            if (bDownFailed)
            {
                bDownFailed = false;
                lbMsg.Text = LanguageStr.getLocalTrans("YCUI204");
                btnDown.Visibility = Visibility.Hidden;
                this.getDownloadUrl();
                return;
            }
            // Any result other than 1 means waiting for the worker, which installs on its own
            // because bAgreeInstall is now true.
            downloadState = FileDownLoad.IsFileComplete(pkgDownloadUrl, Path.GetTempPath());

            if (downloadState == 1)
            {
                Install();
            }
            else
            {
                lbMsg.Text = LanguageStr.getLocalTrans("YCUI204");
                btnDown.Visibility = Visibility.Hidden;
            }
        }
        private void Install()
        {
            string installExe = FileDownLoad.getLoaclPath(pkgDownloadUrl, Path.GetTempPath());
            // Only an .exe is launched; when no .exe link was found, the window closes with an
            // error instead.
            if (installExe.EndsWith(".exe"))
            {
                SysCom.setDefaultInstall();
                System.Diagnostics.Process.Start(installExe);
                Application.Current.Shutdown();
            }
            else
            {
                MessageBox.Show("Installer error !");
                this.Close();
            }
        }
        string pkgDownloadUrl;
        public void getDownloadUrl()
        {
            var req = (HttpWebRequest)WebRequest.Create(this.updateUrl);
            // The callback runs off the UI thread, so UI changes go through downloadFailed or the
            // Dispatcher.
            req.BeginGetResponse(ar => {
                try
                {
                    HttpWebResponse rs = (HttpWebResponse)req.EndGetResponse(ar);
                    Stream stream2 = rs.GetResponseStream();
                    StreamReader sr = new StreamReader(stream2, Encoding.GetEncoding("GB2312"));
                    string sMessage = sr.ReadToEnd();
                    string baseUrl = this.getInstallHref(sMessage, 0);

                    this.pkgDownloadUrl = baseUrl;
                    rs.Close();
                    sr.Close();
                    stream2.Close();
                    if (this.downStall == null)
                    {
                        this.downStall = new Thread(downInstall);
                    }
                    this.downStall.Start();
                    this.downloadState = 2;
                }
                catch (Exception eee)
                {
                    LogHelper.WriteExceptionLog(eee.Message + "\r\n" + eee.StackTrace);
                    this.downloadFailed();
                }
            }, null);
        }

        /// <summary>
        /// Returns the href of the first anchor at or after startIndex whose value ends in .exe; if
        /// none does, the last anchor's href; with no anchor, an empty string. For the tag &lt;a
        /// href="x.exe"&gt;, attrBegin is 3, the value starts at 9 and the closing quote is at 14,
        /// so the length is 14-3-5-1 = 5 and the result is x.exe.
        /// </summary>
        private string getInstallHref(string strRes, int startIndex)
        {
            int begin = strRes.IndexOf("<a", startIndex);

            if (begin > -1)
            {
                int BeginSign = strRes.IndexOf("href", begin);
                string flag = @"""";
                // The character after "href=" decides whether the value ends at a single or a
                // double quote.
                if (strRes.Substring(BeginSign + 5, 1) == @"'")
                {
                    flag = @"'";
                }

                string tagUrl = SysCom.getTargetHtml(begin, "<a", ">", strRes);
                // 获取标签中 URL
                string attr = "href=";
                int attrBegin = tagUrl.IndexOf(attr);
                int Index = tagUrl.IndexOf(flag, attrBegin + attr.Length + 1) - attrBegin - attr.Length - 1;
                string href = tagUrl.Substring(attrBegin + attr.Length + 1, Index); // 获取URL原始值 引号包含
               
                // If this link is not an .exe and another anchor follows, the search recurses from
                // just past this href.
                int tabPos = strRes.IndexOf("<a", BeginSign + 6);

                if (!href.EndsWith(".exe") && tabPos > -1)
                {
                    return this.getInstallHref(strRes, BeginSign + 6);
                }
                return href;
            }
            return "";
        }

        private void downInstall()
        {
            bool bInstall = FileDownLoad.DownLoadFile(this.pkgDownloadUrl, Path.GetTempPath());
            if (bInstall)
            {
                this.Dispatcher.Invoke(() =>
                {
                    this.downloadState = 1;
                    // Installs only if the user has already clicked; otherwise a later click finds
                    // the complete file through IsFileComplete.
                    if (bAgreeInstall)
                    {
                        this.Install();
                    }
                });
            }
            else
            {
                this.downloadFailed();
            }
        }

        /// <summary>
        /// Runs on the UI thread: shows the button again and makes the next click restart from
        /// getDownloadUrl.
        /// </summary>
        private void downloadFailed()
        {
            this.Dispatcher.Invoke(() =>
            {
                this.downStall = null;
                this.bDownFailed = true;
                this.bAgreeInstall = false;
                lbMsg.Text = LanguageStr.getTranStr("YCUI202");
                btnDown.Visibility = Visibility.Visible;
                MessageBox.Show("Download error !");
            });
        }
    }
}
