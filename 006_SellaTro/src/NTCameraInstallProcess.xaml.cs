/*
 * Downloads a camera control package from a fixed URL into a plugin folder beside the application,
 * shows its progress on a bar, then unzips it and registers the OCX and DLL it contains, and
 * reports the outcome in m_iResult. Window_Loaded starts the asynchronous download. Progress
 * events feed installingCallBack, and the completion event unzips the package, deletes the archive
 * and registers both files. On success the completion panel appears and a DispatcherTimer closes
 * the window after three seconds; on failure an error message waits for the user. Window_Closing
 * and Window_Closed set m_bClosed, so a download that finishes after close does nothing.
 */
using SellaTro.CBSDll;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SellaTro
{
    /// <summary>
    /// NTCameraInstallProcess.xaml 的交互逻辑
    /// </summary>
    public partial class NTCameraInstallProcess : Window
    {
        #region 参数
        /// <summary>
        /// Outcome for the caller to read: 0 while the install is running or if it was left
        /// unfinished, 1 after both files registered, 2 after any failure. The close icon asks for
        /// confirmation only while it is 0.
        /// </summary>
        public int m_iResult;
        /// <summary>
        /// Created only by AutoExit after success and null until then, which is why the close
        /// handler checks it before stopping it.
        /// </summary>
        DispatcherTimer autoExitTimer = null;
        /// <summary>
        /// Highest percentage shown so far; installingCallBack drops any report that is not above
        /// it, so the bar never moves backwards or redraws for a repeated value.
        /// </summary>
        private int m_iPrePercent = 0;
        /// <summary>
        /// Set when the window closes so that Client_DownloadFileCompleted returns without
        /// unzipping or registering anything.
        /// </summary>
        private bool m_bClosed = false;
        #endregion

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public NTCameraInstallProcess()
        {
            // Must run first so the named labels exist before their localized text is assigned.
            InitializeComponent();
            //国际化
            lbTitle.Content = CBSDll.LanguageStr.getLocalTrans("YCUI189");
            lbMsg.Text = CBSDll.LanguageStr.getLocalTrans("YCUI190");
            lbComplete.Content = CBSDll.LanguageStr.getLocalTrans("YCUI191");
        }
        #endregion

        #region 窗口事件
        /// <summary>
        /// 窗口加载触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string ntCameraPackageUrl = "https://packages.example/fmpkg/NTCameraCtrl-ocx_Com_V1.3.2.5.zip";
            string ntCameraPackageLocalPath = System.AppDomain.CurrentDomain.BaseDirectory;
            int iIndex = ntCameraPackageLocalPath.LastIndexOf(@"\");
            //ocx 插件目录
            ntCameraPackageLocalPath = ntCameraPackageLocalPath.Substring(0, iIndex - 4) + @"\NTCameraPlugin\";
            if (!Directory.Exists(ntCameraPackageLocalPath))
            {
                Directory.CreateDirectory(ntCameraPackageLocalPath);
            }
            //ocx 插件压缩包(下载到插件目录)
            ntCameraPackageLocalPath = ntCameraPackageLocalPath + "NTCameraCtrl-ocx_Com_V1.3.2.5.zip";
            //文件存在就删除
            if (File.Exists(ntCameraPackageLocalPath))
            {
                // A leftover archive from an earlier run is removed before the new download writes
                // to the same path.
                File.Delete(ntCameraPackageLocalPath);
            }
            using (WebClient Client = new WebClient())
            {
                // DownloadFileAsync returns at once and the file is written in the background; the
                // progress and completion events hooked below drive the rest of the install.
                Client.DownloadFileAsync(new Uri(ntCameraPackageUrl), ntCameraPackageLocalPath);//可以监控文件下载进度C#下载文件WebClient.DownloadFileAsync()方法
                Client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Client_DownloadProgressChanged);
                Client.DownloadFileCompleted += new AsyncCompletedEventHandler(Client_DownloadFileCompleted);
            }
        }

        /// <summary>
        /// 下载进度改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            #region 更新进度
            // The percentage arrives in the range 0 to 100 and is passed on unchanged to drive the
            // bar.
            installingCallBack(e.ProgressPercentage);
            #endregion
        }

        /// <summary>
        /// 下载完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                // Once the window has closed, the handler stops here before unzipping or
                // registering anything.
                if (m_bClosed)
                {
                    return;
                }

                #region 下载过程中取消下载
                // A cancelled transfer leaves no usable archive, so it is reported as a failure.
                if (e.Cancelled)
                {
                    InstallError();
                    return;
                }
                #endregion

                #region 解压
                string ntCameraPackageLocalPath = System.AppDomain.CurrentDomain.BaseDirectory;
                int iIndex = ntCameraPackageLocalPath.LastIndexOf(@"\");
                // Recomputes the plugin folder exactly as Window_Loaded does; the archive name
                // below must match the one downloaded there.
                ntCameraPackageLocalPath = ntCameraPackageLocalPath.Substring(0, iIndex - 4) + @"\NTCameraPlugin\";
                string ntCameraCtrlOcxPath = ntCameraPackageLocalPath + "NTCameraCtrl.ocx";
                string pandaRotateDllPath = ntCameraPackageLocalPath + "PandaRotate.dll";

                string ntCameraPackageZipPath = ntCameraPackageLocalPath + "NTCameraCtrl-ocx_Com_V1.3.2.5.zip";

                //解压
                ZipHelper.UnZip(ntCameraPackageZipPath, ntCameraPackageLocalPath);
                //解压成功删除压缩包
                File.Delete(ntCameraPackageZipPath);
                #endregion

                #region NT-Camera 控件安装
                // Because of &&, the DLL is not registered when registering the OCX returns false,
                // and a false from either call takes the error path.
                if (SysCom.RegDll_reg32("\"" + ntCameraCtrlOcxPath + "\"") && SysCom.RegDll_reg32("\"" + pandaRotateDllPath + "\""))
                {
                    // Set before installComplete so the close icon skips its confirmation while
                    // the auto-exit timer runs.
                    m_iResult = 1;
                    installComplete();
                }
                else
                {
                    InstallError();
                    LogHelper.WriteExceptionLog("regsvr32 " + ntCameraCtrlOcxPath + " or " + pandaRotateDllPath + " - fail");
                }
                #endregion

            }
            catch (Exception ex)
            {
                // Any exception from unzipping, deleting or registering ends in the same error
                // view, and the stack trace is logged.
                InstallError();
                LogHelper.WriteExceptionLog("Client_DownloadFileCompleted Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 安装成功
        /// </summary>
        private void installComplete()
        {
            // Swaps the progress panel for the completion panel and keeps the success image that
            // InstallError hides.
            dpContent.Visibility = Visibility.Collapsed;
            dbComplete.Visibility = Visibility.Visible;

            this.AutoExit();
        }

        /// <summary>
        /// 3S后自动退出
        /// </summary>
        private void AutoExit()
        {
            // A new timer is created on each call, and its Tick handler stops it before closing,
            // so it fires once, three seconds after success.
            autoExitTimer = new DispatcherTimer();
            autoExitTimer.Interval = new TimeSpan(0, 0, 0, 3);
            autoExitTimer.Tick += AutoExitTimer_Tick;
            autoExitTimer.Start();
        }

        /// <summary>
        /// 自动退出倒计时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoExitTimer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer first keeps it from ticking again after Close.
            this.autoExitTimer.Stop();
            this.Close();
        }
        #endregion

        /// <summary>
        /// 安装失败
        /// </summary>
        private void InstallError()
        {
            // Reuses the completion panel with the success image hidden and the failure text.
            // Unlike installComplete it starts no timer, so the window stays open until the user
            // closes it.
            dpContent.Visibility = Visibility.Collapsed;
            imgSuccess.Visibility = Visibility.Collapsed;
            dbComplete.Visibility = Visibility.Visible;
            lbComplete.Margin = new Thickness(0, 75, 0, 0);
            lbComplete.Content = CBSDll.LanguageStr.getLocalTrans("YCUI192");
            m_iResult = 2;
        }

        #region 下载进度
        /// <summary>
        /// 下载进度
        /// </summary>
        /// <param name="fp_copyedCount"></param>
        private void installingCallBack(int fp_copyedCount)
        {
            try
            {
                #region 百分比
                // Repeated or lower percentages are ignored. The first report of 0 is dropped too,
                // because m_iPrePercent starts at 0.
                if (fp_copyedCount <= m_iPrePercent)
                {
                    return;
                }
                m_iPrePercent = fp_copyedCount;
                // Invoke runs the update on the window's UI thread and waits for it to finish.
                this.Dispatcher.Invoke(() =>
                {
                    if (fp_copyedCount <= 100)
                    {
                        // Scales the percentage to a 420-unit bar, and the label sits 30 units
                        // left of the bar's end. At 50% the width is 210 and the margin is 180. At
                        // 7% the width is 29, and the negative margin is clamped to 0.
                        int iWidth = fp_copyedCount * 420 / 100;
                        lb_per.Content = fp_copyedCount.ToString() + "%";
                        bdPer.Width = iWidth;
                        lb_per.Margin = new Thickness((iWidth - 30) > 0 ? (iWidth - 30) : 0, 0, 0, 0);
                    }

                });
                #endregion
            }
            catch (Exception ex)
            {
                CBSDll.LogHelper.WriteExceptionLog("installingCallBack():" + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgClose_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // While the result is still 0 the user must confirm leaving the install: only answer 2
            // lets the close go ahead, and any other answer keeps the window open. Once the result
            // is 1 or 2 the window closes at once.
            if (m_iResult.Equals(0))
            {
                int iBottomClick = MsgBox.Show(5, "WSMB001", false, "YCUI195", this, false);
                if (2 == iBottomClick)
                {
                    if (null != autoExitTimer)
                    {
                        autoExitTimer.Stop();
                    }
                }
                else
                {
                    return;
                }
            }
            this.Close();
        }
        #region 窗口已关闭
        /// <summary>
        /// 窗口关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Marks the window as closed so that a later download completion is skipped.
            m_bClosed = true;
            LogHelper.WriteInfoLog("NTCameraInstallProcess Window_Closing");
        }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e)
        {
            m_bClosed = true;
            LogHelper.WriteInfoLog("NTCameraInstallProcess Window_Closing");
        }
        #endregion
    }
}
