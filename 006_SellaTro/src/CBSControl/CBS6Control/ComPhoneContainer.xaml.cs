/*
 * A WPF control that shows a QR image fetched through FMBaseDllBLL and polls that code's scan
 * status. InitData picks the mode: when both flags are true it starts a 60-second refresh timer
 * and a 5-second status timer; otherwise it only sets visibility and text from IsUkey.
 * SetMobileImg calls getMobQrc, which stores a token in strTKNNBR, then decodes the Base64 image
 * or shows an error. ReadMobileimgLayout passes that token to getMobQrq and updates the status
 * panel. The isDoWork and isDoMobileImgTimerWork flags keep each kind of request from overlapping.
 * Closing the popup stops both timers, and clicking textClear requests a new image.
 */
using System;
using System.IO;
using SellaTro.CBSDll;
using SellaTro.Entity;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// ComPhoneContainer.xaml 的交互逻辑
    /// </summary>
    public partial class ComPhoneContainer : UserControl
    {
        /// <summary>
        /// Read from this control's Tag when the manage link is clicked; it supplies the owner
        /// window, the session data and the values used for the tracking record.
        /// </summary>
        private MainFrm mainfrm;
        private MobileInfo mobileinfo;
        private bool IsUkey;
        private BitmapImage MobileImage;
        /// <summary>
        /// Set to true before SetMobileImg runs and cleared only in its dispatcher callback. Timer
        /// ticks, the clear click and CreateGetCompanyImgTimer all skip their request while one is
        /// still pending.
        /// </summary>
        private bool isDoWork;
        /// <summary>
        /// Plays the same role for ReadMobileimgLayout's status query, so a slow query is not
        /// started again by the next 5-second tick.
        /// </summary>
        private bool isDoMobileImgTimerWork;
        private bool isShowMobile;

        public ComPhoneContainer()
        {
            InitializeComponent();
            try
            {
                // The popup is placed relative to dplImg. This runs inside the try so that a
                // failure is logged with its stack trace and does not stop construction.
                PopPhone.PlacementTarget = dplImg;
                ChangeLanguage();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(LogFile.Error, "ComPhoneContainer:"+ ex.StackTrace);
            }
        }

        /// <summary>
        /// 安全盾码
        /// </summary>
        string strTKNNBR = string.Empty;

        /// <summary>
        /// strCodSud and strCodLost hold localized texts loaded by ChangeLanguage;
        /// ReadMobileimgLayout shows them in LabStatus for status "S" and for any other non-empty
        /// code.
        /// </summary>
        string strCodSud = string.Empty;

        string strCodLost = string.Empty;

        /// <summary>
        /// DispatcherTimer raises Tick on the dispatcher's thread, so the tick handlers may touch
        /// controls directly.
        /// </summary>
        System.Windows.Threading.DispatcherTimer GetCompanyImgTimer = new System.Windows.Threading.DispatcherTimer();

        System.Windows.Threading.DispatcherTimer GetMobileImgTimer = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// 创建定时器
        /// </summary>
        private void CreateGetCompanyImgTimer()
        {
            // TimeSpan(days, hours, minutes, seconds), so (0, 0, 1, 0) is one minute. SetMobileImg
            // is then called straight away, so the first image does not wait a full interval.
            GetCompanyImgTimer.Interval = new TimeSpan(0, 0, 1, 0);// 60s
            GetCompanyImgTimer.Tick += new EventHandler(ReadCompanyimgLayout);
            GetCompanyImgTimer.Start();
            if (!isDoWork)
            {
                isDoWork = true;
                SetMobileImg();
            }
            LogHelper.WriteInfoLog("GetCompanyImgTimer Start()");
        }

        private void CreateGetMobileImgTimer()
        {
            // (0, 0, 0, 5) is five seconds. Polling starts at once, but it does nothing until
            // strTKNNBR is filled; SetMobileImg stops this timer on failure and restarts it on
            // success.
            GetMobileImgTimer.Interval = new TimeSpan(0, 0, 0, 5);// 5s
            GetMobileImgTimer.Tick += new EventHandler(ReadMobileimgLayout);
            GetMobileImgTimer.Start();
            LogHelper.WriteInfoLog("CreateGetMobileImgTimer Start()");
        }

        /// <summary>
        /// 读取安全盾码的打印状态
        /// </summary>
        private void ReadMobileimgLayout(object sender, EventArgs e)
        {
            LogHelper.WriteInfoLog("ReadMobileimgLayout strTKNNBR="+strTKNNBR);
            if (!isDoMobileImgTimerWork)
            {
                isDoMobileImgTimerWork = true;
                // No token yet means SetMobileImg has not succeeded. The flag is cleared so the
                // next tick tries again.
                if (string.IsNullOrEmpty(strTKNNBR))
                {
                    isDoMobileImgTimerWork = false;
                    return;
                }
                try
                {
                    // The query is handed to WorkThread.SendWorkMessage, and its results are
                    // applied inside Dispatcher.Invoke so that the control updates run on the UI
                    // dispatcher.
                    SellaTro.CBSDll.WorkThread.SendWorkMessage(new SellaTro.CBSDll.InvokeWrok((s) =>
                    {
                        string strStsCod = string.Empty;
                        string strResultErrMsg = string.Empty;
                        SellaTro.CBSDll.FMBaseDllBLL.getMobQrq(
                            strTKNNBR,
                            out strStsCod,
                            out strResultErrMsg
                            );
                        LogHelper.WriteInfoLog("ReadMobileimgLayout strStsCod=" + strStsCod);
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // An empty status code leaves both panels as they are; only the error
                            // handling below runs.
                            if (!string.IsNullOrEmpty(strStsCod))
                            {
                                if (strStsCod.Equals("A"))
                                {
                                    //申请中
                                    this.StpnlImgStaus.Visibility = Visibility.Collapsed;
                                    this.DplStatus.Visibility = Visibility.Collapsed;
                                }
                                else if (strStsCod.Equals("S"))
                                {
                                    //成功
                                    this.StpnlImgStaus.Visibility = Visibility.Visible;
                                    this.DplStatus.Visibility = Visibility.Visible;
                                    this.ImgStatus.Source = new BitmapImage(
                                        new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_qr_smcg.png"));
                                    this.LabStatus.Content = strCodSud;
                                    // After a success the one-minute image refresh stops, while
                                    // the five-second status poll keeps running.
                                    this.GetCompanyImgTimer.Stop();//停止加载未成功的提示
                                }
                                else
                                {
                                    //请求失败
                                    this.StpnlImgStaus.Visibility = Visibility.Visible;
                                    this.DplStatus.Visibility = Visibility.Visible;
                                    this.ImgStatus.Source = new BitmapImage(
                                        new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_qr_cmsx.png"));
                                    this.LabStatus.Content = strCodLost;
                                }
                            }
                            // The error is handled separately from the status: a warning box
                            // appears whenever ErrorFormate returns non-empty text, even after a
                            // success code.
                            string strInfo = String.Empty;
                            if (!string.IsNullOrEmpty(strResultErrMsg))
                            {
                                strInfo = SellaTro.CBSDll.SysCom.ErrorFormate(strResultErrMsg);
                            }
                            if (!string.IsNullOrEmpty(strInfo))
                            {
                                MsgBox.Show(MsgBoxType.ShowWarning, "WSMB001", true, strInfo);
                            }
                            // The flag is cleared only after the UI updates, so the next tick
                            // cannot start a query before this one finishes.
                            isDoMobileImgTimerWork = false;
                        }));
                    }).Invoke, null);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog("ReadMobileimgLayout:" + ex.Message + "\r\n" + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// 企业码布局
        /// </summary>
        private void ReadCompanyimgLayout(object sender, EventArgs e)
        {
            LogHelper.WriteInfoLog("SetMobileImg");
            if (!isDoWork)
            {
                isDoWork = true;
                SetMobileImg();
            }
        }

        /// <summary>
        /// Timer mode needs both tIsUkIn and isshowmobile to be true. In every other case, IsUkey
        /// alone chooses between the QR grid and imgUkey and picks the text key.
        /// </summary>
        public void InitData(bool tIsUkIn,bool isshowmobile)
        {
            IsUkey = tIsUkIn;
            isShowMobile = isshowmobile;
            //加量进件去掉企业码
            if (IsUkey&& isshowmobile)
            {
                CreateGetCompanyImgTimer();
                CreateGetMobileImgTimer();
            }
            else
            {
                GrdCompanyImg.Visibility = IsUkey ? Visibility.Visible : Visibility.Collapsed;
                imgUkey.Visibility = IsUkey ? Visibility.Collapsed : Visibility.Visible;
                textMobileSafe.Text = IsUkey ? SellaTro.CBSDll.LanguageStr.getTranStr("WSSH033") : SellaTro.CBSDll.LanguageStr.getTranStr("WSSH043");
            }
        }

        /// <summary>
        /// 设置安全盾码二维码
        /// </summary>
        private void SetMobileImg()
        {
            try
            {
                SellaTro.CBSDll.WorkThread.SendWorkMessage(new InvokeWrok((s) =>
                {
                    string Imgdat = "";
                    string strResultErrMsg = "";
                    // getMobQrc writes the token straight into the strTKNNBR field that the
                    // five-second poll reads; a result of 1 counts as success.
                    int result = SellaTro.CBSDll.FMBaseDllBLL.getMobQrc(out strTKNNBR, out Imgdat, out strResultErrMsg);
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        LogHelper.WriteInfoLog("获取到安全盾码 Imgdat=" + Imgdat);
                        if (result != 1)
                        {
                            string strInfo = String.Empty;
                            if (!string.IsNullOrEmpty(strResultErrMsg))
                            {
                                strInfo = SellaTro.CBSDll.SysCom.ErrorFormate(strResultErrMsg);
                            }
                            // On failure the control stops status polling, hides the QR grid,
                            // shows the fallback image and the formatted error. The text is empty
                            // if no message came back.
                            this.GetMobileImgTimer.Stop();//异常状态不读取安全盾状态。
                            this.GrdCompanyImg.Visibility = Visibility.Collapsed;
                            this.imgUkey.Visibility = Visibility.Visible;
                            this.imgUkey.Source = new BitmapImage(
                                new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_login_zsk5.png"));
                            this.textMobileSafe.Text = strInfo;
                        }
                        else
                        {
                            // A success restarts status polling, which also recovers from an
                            // earlier failure that stopped it.
                            GetMobileImgTimer.Start();

                            GrdCompanyImg.Visibility = IsUkey ? Visibility.Visible : Visibility.Collapsed;
                            imgUkey.Visibility = IsUkey ? Visibility.Collapsed : Visibility.Visible;
                            textMobileSafe.Text = IsUkey ? SellaTro.CBSDll.LanguageStr.getTranStr("WSSH033") : SellaTro.CBSDll.LanguageStr.getTranStr("WSSH043");
                            // The image is decoded only when Imgdat is non-empty and does not
                            // contain "IMGDTA"; otherwise the previous image stays on screen.
                            if (!string.IsNullOrEmpty(Imgdat) && Imgdat.IndexOf("IMGDTA") < 0)
                            {
                                byte[] bitmapByte = base64StrToByteArr(Imgdat);

                                this.DplStatus.Visibility = Visibility.Collapsed;
                                this.StpnlImgStaus.Visibility = Visibility.Collapsed;

                                // StreamSource must be set between BeginInit and EndInit; EndInit
                                // then decodes the bytes from the MemoryStream.
                                MobileImage = new BitmapImage();
                                MobileImage.BeginInit();
                                MobileImage.StreamSource = new MemoryStream(bitmapByte);
                                MobileImage.EndInit();

                                this.imgMobile.ImageSource = MobileImage;
                            }
                        }
                        // The flag is cleared on both the success and the failure path, so later
                        // ticks or clicks can fetch again.
                        isDoWork = false;
                    }));
                }).Invoke, null);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("SetMobileImg:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }


        private byte[] base64StrToByteArr(string fpBase64Str)
        {
            // This gives the same bytes as Convert.FromBase64String; for example "QUJD" decodes to
            // 0x41 0x42 0x43.
            char[] tBase64CharArr = fpBase64Str.ToCharArray();
            return Convert.FromBase64CharArray(tBase64CharArr, 0, tBase64CharArr.Length);
        }

        public void ChangeLanguage()
        {
            this.textCompany.Text = SellaTro.CBSDll.LanguageStr.getTranStr("WSSH029");
            this.textApp.Text = SellaTro.CBSDll.LanguageStr.getTranStr("WSSH030");
            this.textManageClick.Text = SellaTro.CBSDll.LanguageStr.getTranStr("WSSH031");
            this.textMobile.Text = SellaTro.CBSDll.LanguageStr.getTranStr("WSSH032");
            // IsUkey is false until InitData runs, so the call from the constructor always shows
            // the WSSH043 text. Calling ChangeLanguage again after InitData picks the matching
            // key.
            if (IsUkey)
            {
                this.textMobileSafe.Text = SellaTro.CBSDll.LanguageStr.getTranStr("WSSH033");
            }
            else
            {
                this.textMobileSafe.Text = SellaTro.CBSDll.LanguageStr.getTranStr("WSSH043");
            }
            this.text1munite.Text = SellaTro.CBSDll.LanguageStr.getTranStr("WSSH034");
            this.textClear.Text = SellaTro.CBSDll.LanguageStr.getTranStr("WSSH035");
            strCodSud = SellaTro.CBSDll.LanguageStr.getTranStr("WSSH044");
            strCodLost = SellaTro.CBSDll.LanguageStr.getTranStr("WSSH045");
        }



        private void TextBlock_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Tag must hold the MainFrm for this to work. ShowDialog blocks until the management
            // window closes, so the tracking record below, with STATIM and ENDTIM both taken after
            // it, is sent only after the dialog closes.
            mainfrm = this.Tag as MainFrm;
            mobileinfo = new MobileInfo();
            mobileinfo.PageSessionId = mainfrm.loginFrm.PAGESessionId;
            mobileinfo = mainfrm.Mobileinfo;
            mobileinfo.LoginTime = mainfrm.lgObj.LoginUser.DATTIM;
            MobileManageWindow1 mmWin = new MobileManageWindow1(mobileinfo, "")
            {
                Owner = mainfrm,  //将Owner设置为父窗体
                WindowStartupLocation = WindowStartupLocation.CenterScreen//窗口显示在父窗口的正中央
            };
            mmWin.ShowDialog();

            SellaTro.CBSDll.BuriedPointBLL.BuriedPoint(new BuriedInfo()
            {
                OBJCOD = "homeMainPan-TopMenu-Companytx-phoneManager",
                EVTCOD = "click",
                OBJTYP = "EVT",
                STATIM = DateTime.Now,
                ENDTIM = DateTime.Now,
                USRNBR = mainfrm.lgObj.LoginUser.USRNBR.ToString(),
                PRJCOD = mainfrm.loginFrm.ProjectNum.ToString(),
                OTHINF = ""
            });

            // Closing the popup raises PopPhone_Closed, which stops the timers when the control is
            // in timer mode.
            if (PopPhone.IsOpen)
            {
                PopPhone.IsOpen = false;
            }
        }

        private void PopPhone_Closed(object sender, EventArgs e)
        {
            // Clearing ImageSource removes the old code from view. With both timers stopped, only
            // textClear fetches a new image afterwards.
            if (!PopPhone.IsOpen && IsUkey && isShowMobile)
            {
                LogHelper.WriteInfoLog("ReadStopLayout 停止安全盾定时器");
                GetCompanyImgTimer.Stop();
                GetMobileImgTimer.Stop();
                imgMobile.ImageSource = null;
            }
        }

        private void textClear_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A manual refresh is allowed only in timer mode and only when no image request is
            // pending.
            if (!isDoWork && IsUkey && isShowMobile)
            {
                isDoWork = true;
                SetMobileImg();
            }
        }
    }
}
