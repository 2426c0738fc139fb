/*
 * Shows an update panel for an installer whose URL and expected MD5 are handed in through
 * StrCource and FileMd5. It downloads the installer to the temp folder on a background thread,
 * checks its hash and launches it. setUpdateUI reads the temp-folder state into downloadState, and
 * btnDown_MouseDown acts on that state. downInstall moves the state to 1 after a matching hash, or
 * hands off to resetDownloadUI, which puts it back to 0. Every state change is pushed to the
 * owning LoginCBS6 window. Skipping raises UpdateBtnClickEvent with "1", while download clicks
 * that do not launch the installer raise it with "0".
 */
using SellaTro.CBSDll;
using SellaTro.Entity;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// version c9升级包
    /// </summary>
    public partial class UpdateContainerC9 : UserControl
    {
        private bool ismini = false;
        /// <summary>
        /// Background download thread. resetDownloadUI clears it to null after a failure, so the
        /// next click always builds a new thread.
        /// </summary>
        Thread downStall = null;
        private string updateUrl;
        /// <summary>
        /// Set by setUpdateUI from FileDownLoad.IsFileComplete, then moved to 2 by a click, and to
        /// 1 or 0 by downInstall and resetDownloadUI.
        /// </summary>
        private int downloadState;
        private string strCource;
        /// <summary>
        /// Expected hash of the installer. It must be non-null before a download finishes, because
        /// downInstall calls ToLower on it. A null value throws, and the catch sends the panel back
        /// to the ready state.
        /// </summary>
        private string fileMd5;
        private string strGetCource;
        private bool isUpdate;

        /// <summary>
        /// 升级包URL
        /// </summary>
        public string UpdateUrl
        {
            get
            {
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

        /// <summary>
        /// C9升级文件MD5
        /// </summary>
        public string FileMd5 { get => fileMd5; set => fileMd5 = value; }
        public string StrGetCource { get => strGetCource; set => strGetCource = value; }
        /// <summary>
        /// Only records the flag, which lets setUpdateUI resume a partial download. Assigning false
        /// is ignored, so the flag cannot be cleared.
        /// </summary>
        public bool IsUpdate
        {
            get => isUpdate; set
            {
                if (value)
                {
                    isUpdate = value;
                }
            }
        }

        /// <summary>
        /// Scans anchors from startIndex and returns the first href ending in ".exe", otherwise the
        /// last href found, or "" when there are no anchors. It uses the same quote detection and
        /// offset arithmetic as the matching method in UpdateContainer.
        /// </summary>
        private string getInstallHref(string strRes, int startIndex)
        {
            int aPos = strRes.IndexOf("<a", startIndex);
            if (aPos > -1)
            {
                string quoteStr = "\"";
                int indexPos = strRes.IndexOf("href", aPos);
                if (strRes.Substring(indexPos + 5, 1) == "'")
                {
                    quoteStr = "'";
                }
                string str = SysCom.getTargetHtml(aPos, "<a", ">", strRes);
                string beginStr = "href=";
                int beginIndex = str.IndexOf(beginStr);
                int length = str.IndexOf(quoteStr, beginIndex + beginStr.Length + 1) - beginIndex - beginStr.Length - 1;
                string href = str.Substring(beginIndex + beginStr.Length + 1, length);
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
        public void setUpdateUI()
        {
            // Public here, so the host drives it directly. StrCource must be set beforehand,
            // because the state is derived from that URL and the temp folder.
            downloadState = FileDownLoad.IsFileComplete(strCource, System.IO.Path.GetTempPath());
            if (downloadState == 1)
            {
                btnDown.BtnText = LanguageStr.getLocalTrans("WSLG065");
            }
            else if (downloadState == 2 && isUpdate)
            {
                btnDown.BtnText = LanguageStr.getLocalTrans("WSLG064");
                // This guard stops a resumed download from starting while another thread is alive.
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

        public bool IsMini
        {
            get => ismini; set
            {
                // The colour field is switched only when the flag is true. Unlike UpdateContainer,
                // there is no checkbox mode to forward the flag to.
                ismini = value;
                if (ismini)
                    lbColor = "#B1120D";
            }
        }
        string lbColor = "#1B7CF8";

        /// <summary>
        /// 版本升级显示面板
        /// </summary>
        public UpdateContainerC9()
        {
            InitializeComponent();
            // There is no UpdateRemind lookup here, so the checkbox keeps whatever state its
            // markup gives it.
            ChangeLanguage();
        }
        /// <summary>
        /// 设置开始升级按钮颜色
        /// </summary>
        /// <param name="languageCode"></param>
        public void SetbtnDownBg(int languageCode)
        {
            btnDown.BtnBackGround = this.TryFindResource("btnOutBg") as LinearGradientBrush;
            txtVersioninfo.Foreground = this.TryFindResource("MenuNameColor") as SolidColorBrush;
            // Picks the logo image by the given code. 950 maps to the _tc image and 437 to the _en
            // image. 936 and any other value, for example 1033, fall back to the _sc image.
            switch(languageCode)
            {
                case 936:
                    imgLogoC9.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/pic_login_c9_logo_sc.png"));
                    break;
                case 950:
                    imgLogoC9.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/pic_login_c9_logo_tc.png"));
                    break;
                case 437:
                    imgLogoC9.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/pic_login_c9_logo_en.png"));
                    break;
                default:
                    imgLogoC9.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/pic_login_c9_logo_sc.png"));
                    break;
            }
        }

        /// <summary>
        /// 升级按钮单击事件委托
        /// </summary>
        /// <param name="btnType">'BtnNext'  'BtnDown'</param>
        public delegate void UpdateBtnClick(string btnType);
        /// <summary>
        /// 升级按钮单击事件委托
        /// </summary>
        public event UpdateBtnClick UpdateBtnClickEvent;

        /// <summary>
        /// 跳过升级
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNext_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.UpdateBtnClickEvent != null)
            {
                // Skip sends "1" here, while both download-button paths below send "0", so a
                // handler can tell the two buttons apart.
                this.UpdateBtnClickEvent("1");
            }
        }

        private void btnDown_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                btnDown.BtnBackGround = this.TryFindResource("btnClickBg") as LinearGradientBrush;
                // State 1 means the installer is already in the temp folder, so a click launches
                // it.
                if (downloadState == 1)
                {
                    string localPath = FileDownLoad.getLoaclPath(strCource, System.IO.Path.GetTempPath());
                    if (localPath.EndsWith(".exe"))
                    {
                        System.Diagnostics.Process.Start(localPath);
                        // 去除自启动
                        SysCom.uninstallAuto();
                        Application.Current.Shutdown();
                    }
                    else
                    {
                        MessageBox.Show("Installer error !");
                    }
                }
                else if (downloadState == 2)
                {
                    // While a download is running, a click only notifies the host and does not
                    // start a thread.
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
                    // A Thread can be started only once, so the stored thread is reused only while
                    // unstarted. After resetDownloadUI it is null, so a new one is built.
                    if (downStall == null || (downStall.ThreadState & ThreadState.Unstarted) == 0)
                    {
                        downStall = new Thread(new ThreadStart(downInstall));
                    }
                    downStall.Start();
                    // Set on the UI thread right after Start. downInstall or resetDownloadUI later
                    // replaces it.
                    downloadState = 2;
                    (Window.GetWindow(this) as LoginCBS6).setUpdImgState(downloadState);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n----btnDown_MouseDown");
            }
        }

        private void chkNoMore_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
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
            // Uses the same state-to-text choice as setUpdateUI, without starting a download.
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
                LoginCBS6 w = Window.GetWindow(this) as LoginCBS6;
                // When update text is available, it is shown as the message body. Otherwise the
                // gap is logged, and the box gets the key YCUI208 and a different size instead.
                if (!string.IsNullOrEmpty(SysCom.m_sC9UpdateText))
                {
                    NewMsgBox.Show(6,"YCUI206",true,SysCom.m_sC9UpdateText, w, isMini: false, 500, 360);
                }
                else
                {
                    LogHelper.WriteExceptionLog("CBS9客户端升级信息为空，请检查版本更新配置");
                    NewMsgBox.Show(1, "YCUI206", true, "YCUI208", w, isMini: false, 198, 360);
                }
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
            // All the work sits inside one try, so any failure, including a null FileMd5, ends in
            // resetDownloadUI.
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    btnDown.BtnText = LanguageStr.getLocalTrans("WSLG064");
                }));
                if (FileDownLoad.DownLoadFile(strCource, System.IO.Path.GetTempPath()))
                {
                    // The reported success is checked against the file actually present at the
                    // path FileDownLoad computes for this URL.
                    string localPath = FileDownLoad.getLoaclPath(strCource, System.IO.Path.GetTempPath());
                    if (!System.IO.File.Exists(localPath))
                    {
                        LogHelper.WriteExceptionLog($"[{localPath}]文件不存在");
                        resetDownloadUI();
                        return;
                    }
                    // GetFileMd5 returns null on read errors. The ToLower call on that null then
                    // throws into the catch below, which resets the panel.
                    string localPathMd5 = GetFileMd5(localPath);
                    // Both sides are lowercased, so an uppercase server hash still matches the
                    // lowercase hex from GetFileMd5.
                    if (FileMd5.ToLower().Equals(localPathMd5.ToLower()))
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            downloadState = 1;
                            btnDown.BtnText = LanguageStr.getLocalTrans("WSLG065");
                            (Window.GetWindow(this) as LoginCBS6).setUpdImgState(downloadState);
                            // The shared install-type flag is set before the dialog opens, while
                            // Invoke keeps this worker thread waiting until the dialog closes.
                            SysCom.m_iInstallType = 1;
                            new InstallWarn(strCource) { Owner = Window.GetWindow(this) }.ShowDialog();
                        }));
                    }
                    else
                    {
                        // On a hash mismatch, both values are logged and the panel returns to the
                        // ready state.
                        LogHelper.WriteExceptionLog($"文件已损坏，服务器文件MD5={FileMd5}，本地下载文件MD5={localPathMd5}");
                        resetDownloadUI();
                    }
                }
                else
                {
                    LogHelper.WriteExceptionLog("FileDownLoad.DownLoadFile 下载CBS9客户端安装包失败");
                    resetDownloadUI();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("downInstall异常:" + ex.Message);
                resetDownloadUI();
            }
        }

        /// <summary>
        /// 下载失败后恢复为待下载状态
        /// </summary>
        private void resetDownloadUI()
        {
            // Marshals to the UI thread, which resets the state to 0, drops the thread reference
            // and refreshes the window. Invoke waits until the failure message box is dismissed.
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    downloadState = 0;
                    downStall = null;
                    btnDown.BtnText = LanguageStr.getLocalTrans("WSLG029");
                    (Window.GetWindow(this) as LoginCBS6)?.setUpdImgState(downloadState);
                    MessageBox.Show("Download failed !");
                }));
            }
            catch (Exception ex)
            {
                // Failures of the dispatch itself are only logged.
                LogHelper.WriteExceptionLog("resetDownloadUI异常:" + ex.Message);
            }
        }


        /// <summary>
        /// 获取文件Md5
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns><para>成功返回Md5值，其他返回null</para></returns>
        public static string GetFileMd5(string filePath)
        {
            // 参数校验
            if (!System.IO.File.Exists(filePath))
            {
                LogHelper.WriteExceptionLog($"文件不存在,{filePath}");
                return null;
            }

            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                using (var stream = System.IO.File.OpenRead(filePath))
                {
                    try
                    {
                        byte[] hashBytes = md5.ComputeHash(stream);
                        var sb = new System.Text.StringBuilder();
                        foreach (byte b in hashBytes)
                        {
                            sb.Append(b.ToString("x2"));
                        }
                        return sb.ToString();
                    }
                    catch (System.IO.IOException e)
                    {
                        LogHelper.WriteExceptionLog("文件IO异常：" + e.Message);
                        return null;
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        LogHelper.WriteExceptionLog("文件权限不足：" + e.Message);
                        return null;
                    }
                    catch (Exception e)
                    {
                        LogHelper.WriteExceptionLog("未知异常：" + e.Message);
                        return null;
                    }
                }
            }
        }
    }
}
