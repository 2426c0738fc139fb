/*
 * A window that verifies the user either with a password or with a six-digit code requested for
 * the mobile number shown in txtmb. The constructor picks the starting mode from szMblFlg and
 * localizes the controls. The code request and the login call each run inside a WorkThread work
 * item and pass their results back through Dispatcher.BeginInvoke. A successful request starts a
 * 60-second countdown that keeps the request label disabled. A successful UniLogin sets
 * DialogResult to true and closes the window, and the password is converted by EncryptUniPwd
 * before it is sent.
 */
using SellaTro.CBSDll;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// LoginYZ.xaml 的交互逻辑
    /// </summary>
    public partial class LoginYZ : Window
    {
        //代表当前手机是否绑定（0：绑定，1：未绑定）
        private string szMblFlgThis;
        //用户登录方式
        private UniLoginType uniLoginType;
        //这里加个参数，只有从菜单里打开的时候才弹出认证成功提示（从菜单里点击的时候参数传true）
        private bool _bShowAuthDlg = false;

        /// <summary>
        /// Localized texts for lblLoginType, read once here. The label shows one or the other
        /// depending on the current mode.
        /// </summary>
        private string strPW = string.Empty;
        private string strMsg = string.Empty;

        /// <summary>
        /// Height and width passed to every NewMsgBox.Show call in this window.
        /// </summary>
        private const int c_iMessageHeight = 198;
        private const int c_iMessageWidth = 360;

        public LoginYZ(string mbStr, string szMblFlg,bool bShowAuthDlg = false)
        {
            InitializeComponent();
            szMblFlgThis = szMblFlg;
            _bShowAuthDlg = bShowAuthDlg;
            // The drag handler is attached only after Loaded. DragMove throws unless the left
            // button is down, which is why the button state is checked first.
            this.Loaded += (r, s) =>
            {
                this.MouseDown += (x, y) =>
                {
                    if (y.LeftButton == MouseButtonState.Pressed)
                    {
                        this.DragMove();
                    }
                };
            };
            strPW = SellaTro.CBSDll.LanguageStr.getTranStr("YCUI006");
            strMsg = SellaTro.CBSDll.LanguageStr.getTranStr("YCUI005");
            lblLoginType.Content = strMsg;
            this.txtmb.WaterMarkContent = mbStr;
            this.uPwd.lbPwd.Content = SellaTro.CBSDll.LanguageStr.getTranStr("UNLG003");
            this.lblTitle.Content = SellaTro.CBSDll.LanguageStr.getTranStr("UNLG002");
            this.btnSubmit.Content = SellaTro.CBSDll.LanguageStr.getTranStr("WSLG019");
            this.btnCancel.Content = SellaTro.CBSDll.LanguageStr.getTranStr("WSLG021");
            this.uVerCod.WaterMarkContent = SellaTro.CBSDll.LanguageStr.getTranStr("YCUI003");
            this.uVerCod.lblGerVerCod.Content = SellaTro.CBSDll.LanguageStr.getTranStr("YCUI004");
            this.uVerCod.GetVerCodeClickEvent += uVerCod_GetVerCodeClickEvent;
            this.uVerCod.imgVerCod.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_login_code_nor_yz.png"));
            // Any value other than "1" hides the mode switch and the password box, leaving code
            // entry as the only input. With "1", uniLoginType keeps its field default and the XAML
            // layout decides which input shows.
            if (szMblFlg != "1")
            {
                lblLoginType.Visibility = Visibility.Collapsed;
                uPwd.Visibility = Visibility.Collapsed;
                uVerCod.Visibility = Visibility.Visible;
                lblLoginType.Content = strPW;
                uniLoginType = UniLoginType.Msg;
            }
            // The mobile number lives in WaterMarkContent rather than typed text, and the code
            // request reads it back from there.
            txtmb.imgDrop.Visibility = Visibility.Collapsed;
            txtmb.bdInput.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#f3f4f5"));
            txtmb.txtUsrInput.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#f3f4f5"));
        }
        //请求验证码
        public void uVerCod_GetVerCodeClickEvent()
        {
            string localIP = GetLocalIP();
            GetVerCod(txtmb.WaterMarkContent.ToString(), localIP);
        }

        /// <summary>
        /// 请求验证码
        /// </summary>
        /// <param name="sUsrMob">手机号码</param>
        /// <param name="sUsrIpa">调用手机的计算机IPV4地址</param>
        private void GetVerCod(string sUsrMob, string sUsrIpa)
        {
            WorkThread.SendWorkMessage(new InvokeWrok((object[] acObjArray_pa) =>
            {
                string szErrMsg = string.Empty;
                // GetVerCod2 returns 1 on success. Any other value shows szErrMsg in a message box
                // on the UI thread.
                var result = FMBaseDllBLL.GetVerCod2(sUsrMob, sUsrIpa, out szErrMsg);
                Console.WriteLine("GetVerCod_result:" + result);
                if (result == 1) //请求验证码成功
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        uVerCod.lblGerVerCod.IsEnabled = false;
                        uVerCod.lblGerVerCod.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
                        // Each success resets the shared m_iCountDown to 60 and starts its own
                        // one-second DispatcherTimer, so the label reads "60s" at once.
                        m_iCountDown = 60;
                        this.uVerCod.lblGerVerCod.Content = m_iCountDown + "s";
                        var timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 1) };
                        timer.Tick += timer_Tick;
                        timer.Start();
                    }));
                }
                else
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        NewMsgBox.Show(2, "WSMB001", true, szErrMsg, this, false, c_iMessageHeight, c_iMessageWidth);
                    }));
                }
            }), null);
        }

        /// <summary>
        /// Seconds left before the request label is enabled again. GetVerCod writes it and
        /// timer_Tick counts it down on the UI thread.
        /// </summary>
        private int m_iCountDown = 60;
        private void timer_Tick(object sender, EventArgs e)
        {
            // Starting from 60, the ticks show "59s" down to "1s". The sixtieth tick finds 1,
            // stops the timer and restores the localized label and its colour, about 60 seconds
            // after the request.
            if (m_iCountDown <= 1)
            {
                (sender as DispatcherTimer).Stop();
                uVerCod.lblGerVerCod.Content = CBSDll.LanguageStr.getLocalTrans("YCUI004");
                uVerCod.lblGerVerCod.IsEnabled = true;
                uVerCod.lblGerVerCod.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2B8EFA"));
                return;
            }
            else
            {
                m_iCountDown--;
                this.uVerCod.lblGerVerCod.Content = m_iCountDown + "s";
            }
        }
        /// <summary>
        /// 获取本机IP
        /// </summary>
        /// <returns></returns>
        public string GetLocalIP()
        {
            try
            {
                // Returns the first IPv4 address in the host's DNS entry. If there is none, or the
                // lookup throws (after a message box), the result is an empty string, which
                // GetVerCod still sends.
                IPHostEntry ipEntry = Dns.GetHostEntry(Dns.GetHostName());
                for (int i = 0; i < ipEntry.AddressList.Length; i++)
                {
                    if (ipEntry.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                    {
                        return ipEntry.AddressList[i].ToString();
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                MessageBox.Show("获取本机IP出错:" + ex.Message);
                return "";
            }
        }

        private void uPwd_KeyDown(object sender, KeyEventArgs e)
        {
            // The Caps Lock indicator is refreshed on every key press in the password box.
            SetPwdCapLock();
            if (e.Key == Key.Return)
            {
                // Enter submits through the same path as the button. btnSubmit_Click does not use
                // its arguments, so null is passed.
                btnSubmit_Click(null, null);
            }
            else if (e.Key == Key.Tab)
            {
                uPwd.MousDown = false;
            }
        }
        private void uVerCod_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnSubmit_Click(null, null);
            }
        }
        private void SetPwdCapLock()
        {
            if (Console.CapsLock == true)
            {
                uPwd.imgCapLock.Visibility = Visibility.Visible;
            }
            else
            {
                uPwd.imgCapLock.Visibility = Visibility.Collapsed;
            }
        }

        private void lblLoginType_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Flips between PW and Msg and swaps which input is visible. The label then shows
            // strMsg in password mode and strPW in code mode, the same pairing the constructor
            // sets.
            uniLoginType = (uniLoginType == UniLoginType.PW ? UniLoginType.Msg : UniLoginType.PW);
            lblLoginType.Content = uniLoginType == UniLoginType.PW ? strMsg : strPW;
            uPwd.Visibility = uPwd.Visibility == Visibility.Hidden ? Visibility.Visible : Visibility.Hidden;
            uVerCod.Visibility = uVerCod.Visibility == Visibility.Hidden ? Visibility.Visible : Visibility.Hidden;
        }

        private void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            var errTitle = LanguageStr.getTranStr("EPOPR07");
            if (uniLoginType == UniLoginType.Msg)
            {
                // In code mode an empty input shows YCEC004. Otherwise the input must match
                // ^\d{6}$: "123456" passes, while "12345" or "12a456" shows YCEC005.
                if (string.IsNullOrEmpty(uVerCod.txtVerCodInput.Text))
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        NewMsgBox.Show(2, errTitle, true, SellaTro.CBSDll.LanguageStr.getTranStr("YCEC004"), this, false, c_iMessageHeight, c_iMessageWidth);
                    }));
                    return;
                }
                var msgTest = Regex.IsMatch(uVerCod.txtVerCodInput.Text, "^\\d{6}$");
                if (!msgTest)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        NewMsgBox.Show(2, errTitle, true, SellaTro.CBSDll.LanguageStr.getTranStr("YCEC005"), this, false, c_iMessageHeight, c_iMessageWidth);
                    }));
                    return;
                }
            }
            else
            {
                // In password mode only emptiness is checked here. Content and length are left to
                // UniLogin.
                if (string.IsNullOrEmpty(uPwd.PwdValue))
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        NewMsgBox.Show(2, errTitle, true, SellaTro.CBSDll.LanguageStr.getTranStr("UNLG004"), this, false, c_iMessageHeight, c_iMessageWidth);
                    }));
                    return;
                }
            }
            // UniLogin receives the numeric value of the enum. The access key is the raw code in
            // Msg mode, or the hex string from EncryptUniPwd in password mode.
            int loginType = Convert.ToInt32(uniLoginType);
            string accessKey = uniLoginType == UniLoginType.Msg ? uVerCod.txtVerCodInput.Text : EncryptUniPwd(uPwd.PwdValue);
            // Both values are read from the controls before the work item runs. The closure
            // therefore touches no control directly and sends every UI change through the
            // Dispatcher.
            CBSDll.WorkThread.SendWorkMessage(new InvokeWrok((object[] acObjArray_pa) =>
            {
                string sErrMsg = string.Empty;
                Console.WriteLine("btnSubmit_Click_UniLogin_in->loginType:" + loginType);
                int result = CBSDll.FMBaseDllBLL.UniLogin(loginType, accessKey, out sErrMsg);
                Console.WriteLine("btnSubmit_Click_UniLogin_out->result:" + result + "   sErrMsg:" + sErrMsg);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (result == 1)
                    {
                        // For a window opened with ShowDialog, DialogResult tells the caller that
                        // verification succeeded. The confirmation box, shown only when
                        // bShowAuthDlg was passed as true, is parented to Owner because this
                        // window closes right after.
                        this.DialogResult = true;
                        //加了参数的才弹窗（菜单里使用）,调登录时不弹窗
                        if (_bShowAuthDlg)
                        {
                            NewMsgBox.Show(2, "WSMB001", false, "YCUI164", this.Owner, true, c_iMessageHeight, c_iMessageWidth);
                        }
                        this.Close();
                    }
                    else
                    {
                        // On failure the window stays open and shows sErrMsg from UniLogin, so the
                        // user can try again.
                        NewMsgBox.Show(2, errTitle, true, sErrMsg, this, false, c_iMessageHeight, c_iMessageWidth);
                    }
                }));
            }), null);
        }

        /// <summary>
        /// Turns each UTF-8 byte of the password into two uppercase hex digits after adding (i XOR
        /// 1), where i is the byte index held in a byte. The offsets therefore run 1, 0, 3, 2, 5, 4
        /// and so on, and the output is twice as long as the byte count.
        /// </summary>
        public string EncryptUniPwd(string uniPwd)
        {
            StringBuilder builder = new StringBuilder();
            byte[] bytes = Encoding.UTF8.GetBytes(uniPwd);
            byte num = 0;
            for (int index = 0; index < bytes.Length; ++index)
            {
                // Byte arithmetic wraps modulo 256. "AB" (0x41, 0x42) becomes 0x42 and 0x42,
                // giving "4242", and 0xFF at index 0 becomes 0x00.
                bytes[index] += (byte)(num ^ 1);
                ++num;
                string hexString = bytes[index].ToString("X2");
                if (hexString.Length < 2)
                {
                    builder.Append(0);
                }

                builder.Append(hexString);
            }
            return builder.ToString().ToUpper();
        }
    }
}
