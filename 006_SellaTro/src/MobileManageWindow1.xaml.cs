/*
 * Shows a window with company information and two hover panels. The constructor hides both status
 * grids, fills the labels, starts a polling thread and queues a work item on WorkThread. That work
 * item loads the user's mobile record and company image, then switches to the UI thread to show
 * the image and either the QR-code grid or the not-opened grid. The polling thread checks the
 * cursor position every 100 ms and applies the same enter/leave visuals as the Border mouse
 * events. The loop stops only after Rectangle_MouseDown clears m_bRun.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using SellaTro.CBSDll;
using SellaTro.Entity;

namespace SellaTro
{
    /// <summary>
    /// MobileManageWindow1.xaml 的交互逻辑
    /// </summary>
    public partial class MobileManageWindow1 : Window
    {
        /// <summary>
        /// Filled on the work thread by getUserChnRtv and read inside the Dispatcher.Invoke
        /// callbacks. It is replaced on every construction, so it never holds the caller's object.
        /// </summary>
        MobileInfo mobileinfo;
        #region 私有变量
        ///链接状态
        private string strStatus = string.Empty;
        /// <summary>
        /// Receives the final mobileinfo reference once the UI-thread callback has attached the
        /// image.
        /// </summary>
        MobileInfo mblInfo = new MobileInfo();
        /// <summary>
        /// Loop flag for ThreadMouseLeaveEvent. Only Rectangle_MouseDown sets it to false.
        /// </summary>
        bool m_bRun = true;
        #endregion

        #region 构造
        public MobileManageWindow1(MobileInfo mobile, string projectNam="")
        {
            InitializeComponent();
            
            lbCompanyName.Content = projectNam;
            // Both grids stay hidden until the work item knows STSMOB, so neither state flashes up
            // before the data arrives.
            this.grdCompanyQRCode.Visibility = Visibility.Hidden;
            this.grdNotOpened.Visibility = Visibility.Hidden;
            ChangeLanguage();
            
            // This is a foreground thread (IsBackground is left false). It keeps polling until
            // m_bRun is cleared.
            new Thread(ThreadMouseLeaveEvent).Start();
            try
            {
                // The catch below only covers queuing the work item. Anything thrown inside the
                // delegate runs on WorkThread's side.
                WorkThread.SendWorkMessage(new InvokeWrok(delegate (object[] para)
                {
                    string Imgdat = string.Empty;
                    mobileinfo = new MobileInfo();
                    SellaTro.CBSDll.FMBaseDllBLL.getUserChnRtv(out mobileinfo);
                    string tblogo = string.Empty;
                    if (!string.IsNullOrEmpty(mobile.PageSessionId))
                    {
                        SellaTro.CBSDll.FMBaseDllBLL.getMobileDATTIM(mobile.PageSessionId, out tblogo);
                    }
                    // The image is fetched only when the caller passed none. Otherwise the
                    // caller's brush is copied on the UI thread, and Imgdat stays empty, so the
                    // decode step below is skipped.
                    if (mobile.ImgBrush == null)
                    {
                        SellaTro.CBSDll.FMBaseDllBLL.getUserChnRtvImg(out Imgdat);
                    }
                    else
                    {

                        Dispatcher.Invoke(delegate
                        {
                            mobileinfo.ImgBrush = mobile.ImgBrush;
                        });
                    }
                    // All image and visibility changes happen inside Dispatcher.Invoke, because
                    // WPF objects owned by the window can only be touched on its UI thread.
                    Dispatcher.Invoke(delegate
                    {
                        byte[] RSA;
                        BitmapImage CompanyImage;
                        // The text is decoded only when it is non-empty and does not contain
                        // "IMGDTA". Any other result leaves ImgBrush as it was, which is null or
                        // the caller's brush.
                        if (!String.IsNullOrEmpty(Imgdat) && Imgdat.IndexOf("IMGDTA") < 0)
                        {
                            mobileinfo.IMGDTA = Imgdat;
                            RSA = SellaTro.CBSDll.SysCom.base64StrToByteArr(Imgdat);
                            CompanyImage = new BitmapImage();
                            CompanyImage.BeginInit();
                            // The base64 text is turned into bytes, wrapped in a MemoryStream and
                            // loaded between BeginInit and EndInit to build the BitmapImage.
                            CompanyImage.StreamSource = new MemoryStream(RSA);
                            CompanyImage.EndInit();
                            mobileinfo.ImgBrush = CompanyImage;
                        }
                        mblInfo = mobileinfo;
                        if (mobileinfo.ImgBrush != null)
                        {
                            imgCompany.ImageSource = mobileinfo.ImgBrush;
                        }
                        // For example, STSMOB "Y" shows the QR-code grid. "N" or any other value
                        // shows the not-opened grid.
                        if (mobileinfo.STSMOB.Equals("Y"))
                        {
                            this.grdCompanyQRCode.Visibility = Visibility.Visible;
                            this.grdNotOpened.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            this.grdCompanyQRCode.Visibility = Visibility.Hidden;
                            this.grdNotOpened.Visibility = Visibility.Visible;
                        }
                    });
                }), null);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(LogFile.Error, "MobileManageWindow1:"+ex.StackTrace);
                
            }
       



        }
        #endregion

        #region 窗口事件
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void ChangeLanguage()
        {
            // Each call looks up localized text by key and assigns it to one control through the
            // window's dispatcher. WSSH055 is used for both safety-shield titles.
            LanguageStr.ChangeLanguage_ContentControl1("WSSH031", labtitle, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSSH029", labcompany, this.Dispatcher);
            LanguageStr.ChangeLanguage_textBlock("WSSH051", txtNotOpened, this.Dispatcher);
            LanguageStr.ChangeLanguage_textBlock("WSSH052", txtCheck, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSSH053", lbMobileDownload, this.Dispatcher);
            LanguageStr.ChangeLanguage_textBlock("WSSH054", txtDownloadTips, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSSH055", lbSafetyShieldTitle, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSSH055", lbSafetyShieldTitle2, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSSH056", lbSafetyShieldTips, this.Dispatcher);
            LanguageStr.ChangeLanguage_textBlock("WSSH057", txtInstallTips, this.Dispatcher);

        }

        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so the check guards the call when
            // another button starts the event.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        #endregion

        private void Rectangle_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clearing m_bRun first lets the polling loop exit after its current 100 ms tick
            // instead of running on after Close.
            m_bRun = false;
            this.Close();
            imgCompany.ImageSource = null;
        }

        /// <summary>
        /// 更多安全设置 鼠标进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void brdMobileSafe_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The event handlers and the polling thread share the same _Func methods, so the
            // visuals match whichever one fires.
            brdMobileSafe_MouseEnter_Func((Border)sender);
            Console.WriteLine("brdMobileSafe_MouseEnter");
        }

        /// <summary>
        /// 更多安全设置 鼠标离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void brdMobileSafe_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            brdMobileSafe_MouseLeave_Func((Border)sender);
            Console.WriteLine("brdMobileSafe_MouseLeave");
        }

        /// <summary>
        /// 设备安全护卫 鼠标进入
        /// </summary>
        /// <param name="brd"></param>
        private void brdMobileSafe_MouseEnter_Func(Border brd)
        {
            // On hover, the tips grid is swapped for the install grid. The flag is recorded so the
            // polling loop and the events agree.
            grdSafetyShieldTips.Visibility = Visibility.Hidden;
            grdSafetyShieldInstall.Visibility = Visibility.Visible;
            MouseEffect(brd, true);
            m_bMouseEnterSafe = true;
        }

        /// <summary>
        /// 设备安全护卫 鼠标进出
        /// </summary>
        /// <param name="brd"></param>
        private void brdMobileSafe_MouseLeave_Func(Border brd)
        {
            grdSafetyShieldTips.Visibility = Visibility.Visible;
            grdSafetyShieldInstall.Visibility = Visibility.Hidden;
            MouseEffect(brd, false);
            m_bMouseEnterSafe = false;
        }

        #region 设备接入
        /// <summary>
        /// 设备接入 鼠标进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void brdMobileDownload_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            brdMobileDownload_MouseEnter_Func((Border)sender);
            
        }

        /// <summary>
        /// 设备接入 鼠标离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void brdMobileDownload_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            brdMobileDownload_MouseLeave_Func((Border)sender);
        }

        /// <summary>
        /// 设备接入 鼠标进入
        /// </summary>
        /// <param name="brd"></param>
        private void brdMobileDownload_MouseEnter_Func(Border brd)
        {
            // On hover, the logo is swapped for the QR code. The leave method below reverses
            // exactly these three changes.
            grdMobileLogo.Visibility = Visibility.Hidden;
            grdMobileQRCode.Visibility = Visibility.Visible;
            MouseEffect(brd, true);
            m_bMouseEnterDownload = true;
        }

        /// <summary>
        /// 设备接入 鼠标出去
        /// </summary>
        /// <param name="brd"></param>
        private void brdMobileDownload_MouseLeave_Func(Border brd)
        {
            grdMobileLogo.Visibility = Visibility.Visible;
            grdMobileQRCode.Visibility = Visibility.Hidden;
            MouseEffect(brd, false);
            m_bMouseEnterDownload = false;
        }
        #endregion

        /// <summary>
        /// 鼠标悬浮影响
        /// </summary>
        /// <param name="brd"></param>
        /// <param name="isMouseEnter">鼠标悬浮状态</param>
        private void MouseEffect(Border brd, bool isMouseEnter)
        {
            if (isMouseEnter)
            {
                // Only two fixed background colours are used: one while the cursor is over the
                // border, one otherwise.
                brd.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#F2F5FA"));
            }
            else
            {
                brd.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#F9FAFB"));
            }
        }


        #region 鼠标进出事件

        /// <summary>
        /// These flags are written by the event handlers and inside Dispatcher.Invoke, so every
        /// write happens on the UI thread.
        /// </summary>
        bool m_bMouseEnterSafe = false;
        bool m_bMouseEnterDownload = false;
        private void ThreadMouseLeaveEvent()
        {
            try
            {
                while (m_bRun)
                {
                    // Each tick recomputes hover state from the real cursor position and
                    // re-applies enter or leave visuals, whether or not a MouseEnter or MouseLeave
                    // event fired.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        m_bMouseEnterDownload = IsMouseLeave(brdMobileDownload);
                        m_bMouseEnterSafe = IsMouseLeave(brdMobileSafe);
                        if (m_bMouseEnterDownload)
                        {
                            brdMobileDownload_MouseEnter_Func(brdMobileDownload);
                        }
                        else
                        {
                            brdMobileDownload_MouseLeave_Func(brdMobileDownload);
                        }
                        if (m_bMouseEnterSafe)
                        {
                            brdMobileSafe_MouseEnter_Func(brdMobileSafe);
                        }
                        else
                        {
                            brdMobileSafe_MouseLeave_Func(brdMobileSafe);
                        }
                    }));
                    // Sleeping 100 ms between ticks sets the polling rate. Invoke blocks until the
                    // UI thread has run the check.
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop for good. It is logged here and the thread then
                // exits.
                LogHelper.WriteLog(LogFile.Error, "ThreadMouseLeaveEvent:" + ex.StackTrace);
            }
            Console.WriteLine("ThreadMouseLeaveEvent退出");
        }

        /// <summary>
        /// 鼠标是否离开
        /// </summary>
        /// <param name="brd"></param>
        /// <returns></returns>
        private bool IsMouseLeave(Border brd)
        {

            // MousePosition gives screen coordinates, and PointToScreen gives the border's
            // top-left corner in the same screen space. Despite the method's name, it returns true
            // when the cursor is inside the border.
            int x = System.Windows.Forms.Control.MousePosition.X;
            int y = System.Windows.Forms.Control.MousePosition.Y;
            Point ptWnd = brd.PointToScreen(new Point(0, 0));
            // The comparisons are strict. For a border at (100,200) that is 300×80, the cursor at
            // (150,230) returns true, while (100,230) on the left edge returns false.
            if (ptWnd.X < x && x < (ptWnd.X + brd.ActualWidth) && ptWnd.Y < y && y < (ptWnd.Y + brd.ActualHeight))
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
