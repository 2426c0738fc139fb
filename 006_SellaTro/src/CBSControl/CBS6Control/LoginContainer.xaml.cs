/*
 * A WPF login panel that collects credentials in three modes, keyed by the LoginType strings "0"
 * (username, password and key password), "1" (username and password) and "2" (phone number and
 * verification code). A click or Enter first runs local validation, which writes any error to
 * lbError. Valid input is handed to the host through LoginInputClickEvent, and a true return locks
 * the panel through LoginState. A DispatcherTimer polls FMBaseDllBLL.isCertConnection every 1.5 s
 * through WorkThread. When a key appears, the panel switches to the certificate tab and fills the
 * account list; when no key is present, it shows a prompt panel instead. Verification codes are
 * requested the same way and start a 60-second countdown on the request label.
 */
using SellaTro.CBSDll;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// LoginContainer.xaml 的交互逻辑
    /// </summary>
    public partial class LoginContainer : UserControl
    {
        //存放登动画的变量
        private Storyboard sdbusInput;
        private Storyboard sdbuPwd;
        private Storyboard sdbuCardPwd;
        private Storyboard sdbbtnLogin;
        private Storyboard sdblbError;

        /// <summary>
        /// Only ever reset to false here, in the no-key branch of bgCallBck_checkUK.
        /// </summary>
        public bool m_changeNotKeyTab = false;

        /// <summary>
        /// The host's handler decides whether the login went through; its bool return is what
        /// btnLogin_MouseDown uses to set LoginState.
        /// </summary>
        public delegate bool LoginInputClick(string userno, string password,
            string keyPwd, string loginType, string uniPwd, string verCod);
        /// <summary>
        /// Raised only after CheckLogin passes and no login is already in progress. For type "2",
        /// the phone number is passed as userno and both password arguments are empty.
        /// </summary>
        public event LoginInputClick LoginInputClickEvent;

        /// <summary>
        /// Raised on every login click, valid or not, with whatever lbError shows after validation;
        /// an empty string means no error was written.
        /// </summary>
        public delegate void LoginBuriedPointClick(string strError);
        public event LoginBuriedPointClick LoginBuriedPointClickEvent;

        /// <summary>
        /// Raised after lblLoginType toggles between "1" and "2", carrying the new type.
        /// </summary>
        public delegate void ChangeLoginTypeClick(string loginType);
        public event ChangeLoginTypeClick ChangeLoginTypeClickEvent;

        /// <summary>
        /// outWarm decides whether the next key-present poll reads account names from the key.
        /// changeTab lets a key-present poll act once: it is cleared after acting, so a key left
        /// inserted is not re-handled on every tick, and it is set again when a poll finds no key.
        /// </summary>
        public bool outWarm = true;
        public bool changeTab = true;
        /// <summary>
        /// Result of the most recent certificate poll, written from isUkIn.
        /// </summary>
        public bool tIsUkIn = false;
        /// <summary>
        /// Filled by InitLanguage with the WSMB057 text and shown again by a login click while
        /// dplusInput is disabled.
        /// </summary>
        private string strErrortext = "";
        /// <summary>
        /// Compared by getFocusTimer_Tick against "ucpwd" and "cardpwd" to decide which password
        /// box keeps its MousDown flag.
        /// </summary>
        public string currentPwd = "";

        /// <summary>
        /// Stamped at the start of each login click, before validation, so it records the click
        /// rather than the server round trip.
        /// </summary>
        private DateTime dtloginclickstarttime;
        public DateTime dtLoginClickStartTime
        {
            get { return dtloginclickstarttime; }
            set { dtloginclickstarttime = value; }
        }

        /// <summary>
        /// Seconds left before another verification code may be requested; reset to 60 on each
        /// successful request and counted down by timer_Tick.
        /// </summary>
        private int m_iCountDown = 60;

        /// <summary>
        /// Re-entrancy guard for the key poll: set in checkTimer_Tick and cleared at the end of
        /// isUkIn, so ticks that arrive while a poll is running are dropped.
        /// </summary>
        private Boolean isDoWork = false;
        private Boolean loginState = false;
        private Boolean loginbtnbackground = false;
        private bool IsMini = false;
        /// <summary>
        /// -1 means no key error. SetCardError stores 2, 3 or 9, and isUkIn stores 9 when no key is
        /// found. loginTab_LoginTabClickEvent treats any value above 1 as "show an error panel
        /// instead of the inputs".
        /// </summary>
        private int cardErrorType = -1;
        private double textmaxheight = 0;

        /// <summary>
        /// Setting true disables the tab strip and shows the WSLG020 caption on the button; setting
        /// false re-enables the tabs and restores WSLG009. The hover handlers and InitLanguage also
        /// skip their button changes while this is true.
        /// </summary>
        public Boolean LoginState
        {
            get { return loginState; }
            set
            {
                if (value == true)
                {
                    this.loginTab.IsEnabled = false;
                    this.btnLogin.BtnText = LanguageStr.getTranStr("WSLG020");
                }
                else
                {
                    this.loginTab.IsEnabled = true;
                    this.btnLogin.BtnText = LanguageStr.getTranStr("WSLG009");
                }
                this.loginState = value;
            }
        }
        /// <summary>
        /// Swaps the button image between the normal and disabled brushes. TryFindResource yields
        /// null if the key is missing, which leaves the button with no background.
        /// </summary>
        public Boolean LoginBtnBackGround
        {
            get { return loginbtnbackground; }
            set
            {
                if (value == true)
                {
                    this.btnLogin.BtnBackGround = TryFindResource("imgbtn_login_bg_normal") as ImageBrush;
                }
                else
                {
                    this.btnLogin.BtnBackGround = TryFindResource("imgbtn_login_bg_disable") as ImageBrush;
                }
                this.loginbtnbackground = value;
            }
        }
        public bool ISMINI { 
            get { return IsMini;} 
            set { this.IsMini = value; } 
        }

        public int CardErrorType { get { return this.cardErrorType; } set { this.cardErrorType = value; } }

        // tooltips文本存放
        public double TextMaxHeight
        {
            get { return textmaxheight; }
            set
            {
                textmaxheight = this.lbError.MaxHeight;
            }
        }
        /// <summary>
        /// Wires the tab, the two text inputs and the get-code control to handlers here. It then
        /// forces the five animated elements fully opaque and starts the 100 ms focus timer
        /// straight away.
        /// </summary>
        public LoginContainer()
        {
            InitializeComponent();
            // Tag carries 60 for the username tabs and 15 for the certificate tab, paired with
            // lbError.MaxHeight in loginTab_LoginTabClickEvent.
            this.lbError.Tag = 60;
            this.cardErrorType = -1;

            loginTab.LoginTabClickEvent += new LoginTab.LoginTabClick(loginTab_LoginTabClickEvent);
            usInput.UsrTextChangeEvent += new UserInput.UsrTextChange(usInput_UsrTextChangeEvent);
            usPhone.UsrTextChangeEvent += new UserInput.UsrTextChange(usPhone_UsrTextChangeEvent);
            uVerCod.GetVerCodeClickEvent += new UcVerCod.GetVerCodeClick(uVerCod_GetVerCodeClickEvent);

            this.dplusInput.Opacity = 1;
            this.dpluPwd.Opacity = 1;
            this.dpluCardPwd.Opacity = 1;
            this.dplbtnLogin.Opacity = 1;
            this.lbError.Opacity = 1;
            this.btnLogin.Btnthickness = new Thickness(0);
            // The null check keeps a second timer from being created if this code runs again while
            // getFocusTimer is already set.
            if (this.getFocusTimer == null)
            {
                this.getFocusTimer = new DispatcherTimer();
                this.getFocusTimer.Interval = TimeSpan.FromMilliseconds(100);
                this.getFocusTimer.Tick += new EventHandler(getFocusTimer_Tick);

            }

            this.getFocusTimer.Start();
        }
        public DispatcherTimer getFocusTimer = null;
        /// <summary>
        /// Runs every 100 ms. Each password box keeps MousDown only while currentPwd names that box
        /// and nothing in the window holds keyboard focus; otherwise the flag is cleared. For
        /// example, with currentPwd "ucpwd" and no focused element, uPwd keeps its flag but
        /// uCardPwd's is cleared.
        /// </summary>
        private void getFocusTimer_Tick(object sender, EventArgs e)
        {

            if (this.currentPwd != "ucpwd" || (Keyboard.FocusedElement != null))
            {
                this.uPwd.MousDown = false;
            }

            if (this.currentPwd != "cardpwd" || (Keyboard.FocusedElement != null))
            {
                this.uCardPwd.MousDown = false;
            }
        }

        /// <summary>
        /// Enabled selects the login image. Disabled selects the disabled image and, for "CBSMINI"
        /// or "CBSTT" only, swaps the logo picture and width; any other edition string leaves the
        /// logo untouched.
        /// </summary>
        public void SetbtnLoginBg(bool isEnabled ,string strCBS)
        {
            if (isEnabled)
            {
                btnLogin.BtnBackGround = TryFindResource("imgbtn_login_login") as ImageBrush;
            }
            else
            {
                btnLogin.BtnBackGround = TryFindResource("imgbtn_login_bg_disable") as ImageBrush;
                if (strCBS.Equals("CBSMINI"))
                {
                    ImgLogo.Width = 136;
                    ImgLogo.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSMINI/logo_login.png"));
                }
                else if (strCBS.Equals("CBSTT"))
                {
                    ImgLogo.Width = 133;
                    ImgLogo.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/logo_login.png"));
                }
            }
        }

        /// <summary>
        /// 恢复动画容器
        /// </summary>
        public void MoveLoginContainer()
        {
            //动画恢复，具体网上找，加载的时候运行，不然会出现动画转移导致控件位置出现问题
            sdbusInput = this.Resources["usInputMove"] as Storyboard;
            sdbusInput.Completed += new EventHandler(mySB1_Completed);
            // Each storyboard is fetched from Resources and started as controllable (third
            // argument true), which the Completed handlers need for Remove to work.
            // SnapshotAndReplace drops any animation already running on that element. Each call
            // subscribes another Completed handler to the same storyboard objects.
            sdbusInput.Begin(this.dplusInput, HandoffBehavior.SnapshotAndReplace, true);

            sdbuPwd = this.Resources["uPwdMove"] as Storyboard;
            sdbuPwd.Completed += new EventHandler(mySB2_Completed);
            sdbuPwd.Begin(this.dpluPwd, HandoffBehavior.SnapshotAndReplace, true);

            sdbuCardPwd = this.Resources["uCardPwdMove"] as Storyboard;
            sdbuCardPwd.Completed += new EventHandler(mySB3_Completed);
            sdbuCardPwd.Begin(this.dpluCardPwd, HandoffBehavior.SnapshotAndReplace, true);

            sdbbtnLogin = this.Resources["btnLoginMove"] as Storyboard;
            sdbbtnLogin.Completed += new EventHandler(mySB4_Completed);
            sdbbtnLogin.Begin(this.dplbtnLogin, HandoffBehavior.SnapshotAndReplace, true);

            sdblbError = this.Resources["lbErrorMove"] as Storyboard;
            sdblbError.Completed += new EventHandler(mySB5_Completed);
            sdblbError.Begin(this.lbError, HandoffBehavior.SnapshotAndReplace, true);
        }

        /// <summary>
        /// 再移动动画结束，将状态应用到控件树中，丢弃动画 
        /// </summary>
        void mySB1_Completed(object sender, EventArgs e)
        {
            // Remove releases the storyboard's hold on the element so its local values apply
            // again; Opacity is then set to 1 so the element stays visible once the animated value
            // is gone.
            sdbusInput.Remove(this.dplusInput);
            this.dplusInput.Opacity = 1;
        }
        /// <summary>
        /// 再移动动画结束，将状态应用到控件树中，丢弃动画 
        /// </summary>
        void mySB2_Completed(object sender, EventArgs e)
        {
            sdbuPwd.Remove(this.dpluPwd);
            this.dpluPwd.Opacity = 1;
        }

        void mySB3_Completed(object sender, EventArgs e)
        {
            sdbuCardPwd.Remove(this.dpluCardPwd);
            this.dpluCardPwd.Opacity = 1;
        }

        void mySB4_Completed(object sender, EventArgs e)
        {
            sdbbtnLogin.Remove(this.dplbtnLogin);
            this.dplbtnLogin.Opacity = 1;
        }
        void mySB5_Completed(object sender, EventArgs e)
        {
            sdblbError.Remove(this.lbError);
            this.lbError.Opacity = 1;
        }

        /// <summary>
        /// 设置登录布局中的动画组件
        /// </summary>
        public void SetLoginContainerOpacity()
        {
            // Zeroes exactly the five elements whose opacity the MoveLoginContainer Completed
            // handlers set back to 1.
            this.dplusInput.Opacity = 0;
            this.dpluPwd.Opacity = 0;
            this.dpluCardPwd.Opacity = 0;
            this.dplbtnLogin.Opacity = 0;
            this.lbError.Opacity = 0;
        }

        /// <summary>
        /// 初始化登录区域
        /// </summary>
        public void reSetInfo()
        {
            // Returns the panel to its pre-login state: clears the key error, re-arms the one-shot
            // key handling and unlocks the button through the LoginState setter. It then restarts
            // polling, and StartCheckUK also runs one poll at once.
            cardErrorType = -1;
            outWarm = true;
            changeTab = true;
            LoginState = false;
            if (checkTimer != null) {
                checkTimer.Start();
            }
            StartCheckUK();
        }

        /// <summary>
        /// Focus goes to usInput first whichever tab is chosen. The certificate tab sets type "0"
        /// and the username tab chooses "1" or "2" from lblLoginType. The remaining visibility
        /// changes decide which of the three panels (inputs, no-key prompt, key-server error) is
        /// shown.
        /// </summary>
        private void loginTab_LoginTabClickEvent(LoginTab.ENUM_TAB_TYPE tabId)
        {
            this.usInput.Focus();
            if (tabId.Equals(LoginTab.ENUM_TAB_TYPE.CERT_LOGIN))
            {
                this.loginTab.SetLoginType("0");
                ChangeInputBoxVisible(false);
                lblLoginType.Visibility = Visibility.Hidden;
                this.usInput.WaterMarkContent = LanguageStr.getLocalTrans("WSLG005");
                //2 无证书,9 未服务
                if (cardErrorType > 1)
                {
                    // With a stored error above 1, the input panel is replaced by the matching
                    // error panel and the key animation starts. For example, after isUkIn stores
                    // 9, SetCardError(9, "") hides dpnlLoginInput and shows dpnlKeyNoInput.
                    SetCardError(cardErrorType, "");
                    InitKeyAnimation();
                }
                else
                {
                    // With no key error, only the input panel is shown, including the key password
                    // box, and the error label is narrowed to MaxHeight 16 with Tag 15.
                    this.dpnlKeyServer.Visibility = Visibility.Hidden;
                    this.dpnlKeyNoInput.Visibility = Visibility.Hidden;
                    this.dpnlLoginInput.Visibility = Visibility.Visible;
                    this.uCardPwd.Visibility = Visibility.Visible;
                    this.dpluCardPwd.Visibility = Visibility.Visible;
                    this.dpllblLoginType.Visibility = Visibility.Hidden;
                    this.lbError.MaxHeight = 16;
                    this.lbError.Tag = 15;
                }
            }
            else
            {
                lblLoginType.Visibility = Visibility.Visible;
                this.usInput.WaterMarkContent = LanguageStr.getLocalTrans("YCUI001");
                //登录证书类型显示
                if (lblLoginType.Content.Equals(LanguageStr.getLocalTrans("YCUI005")))
                {
                    // The label's current text picks the sub-mode: the YCUI005 text means username
                    // and password (type "1"); anything else means phone and code (type "2").
                    this.loginTab.SetLoginType("1");
                    ChangeInputBoxVisible(false);
                }
                else
                {
                    this.loginTab.SetLoginType("2");
                    ChangeInputBoxVisible(true);
                }
                dpnlLoginInput.Visibility = Visibility.Visible;
                uCardPwd.Visibility = Visibility.Hidden;
                dpluCardPwd.Visibility = Visibility.Hidden;

                dpnlKeyServer.Visibility = Visibility.Hidden;
                dpnlKeyNoInput.Visibility = Visibility.Hidden;
                dpllblLoginType.Visibility = Visibility.Visible;
                this.lbError.MaxHeight = 68;
                this.lbError.Tag = 60;
            }
        }

        /// <summary>
        /// Empties both password boxes and the error text, passing the negated state to SetPwdState
        /// on each.
        /// </summary>
        private void UserInput_DropClickEvent(bool state)
        {
            uPwd.SetPwdState(!state);
            uPwd.PwdValue = "";
            uPwd.setNomorBorder();
            uCardPwd.SetPwdState(!state);
            uCardPwd.PwdValue = "";
            uCardPwd.setNomorBorder();
            lbError.Text = "";
        }

        //姓名部分事件
        public void usInput_UsrTextChangeEvent()
        {
            // A change to the username invalidates both passwords, so both boxes are emptied,
            // their borders reset, their lbPwd label shown and their PwdBoxHost and caps-lock icon
            // hidden.
            uPwd.PwdValue = "";
            uPwd.setNomorBorder();
            this.uPwd.lbPwd.Visibility = Visibility.Visible;
            this.uPwd.PwdBoxHost.Visibility = Visibility.Hidden;
            this.uPwd.imgCapLock.Visibility = Visibility.Collapsed;

            uCardPwd.PwdValue = "";
            uCardPwd.setNomorBorder();
            this.uCardPwd.lbPwd.Visibility = Visibility.Visible;
            this.uCardPwd.PwdBoxHost.Visibility = Visibility.Hidden;
            this.uCardPwd.imgCapLock.Visibility = Visibility.Collapsed;
        }


        //登录验证
        private bool CheckLogin(string userno, string password, string keypassword, string loginType, string phone, string verCod)
        {
            // Checks run in a fixed order and stop at the first failure. That failure writes its
            // message to lbError and, for the username-mode fields, focuses the offending box and
            // gives it an error border. bRst is never set to false, so reaching the end always
            // returns true.
            LogHelper.WriteDEBUGLog("登录验证(CheckLogin) start:");
            Boolean bRst = true;
            string strError = "";
            // Clears error borders left from an earlier attempt before any new one can be drawn.
            SetAllBorderNomor();

            // Type "2" validates only the phone and the code; username and passwords are ignored
            // in this mode.
            if (loginType.Equals("2"))
            {
                if (!CheckPhone(phone))
                {
                    return false;
                }

                if (String.IsNullOrEmpty(verCod))
                {
                    strError = SysCom.ErrorFormate(LanguageStr.getLocalTrans("YCEC004"));
                    lbError.Text = strError;
                    return false;
                }
                else if (!System.Text.RegularExpressions.Regex.IsMatch(verCod, @"^\d{6}$"))
                {
                    strError = SysCom.ErrorFormate(LanguageStr.getLocalTrans("YCEC005"));
                    lbError.Text = strError;
                    return false;
                }
            }
            else
            {
                // Types "0" and "1" both need a username and a password of at least 8 characters.
                if (String.IsNullOrEmpty(userno))
                {
                    strError = SysCom.ErrorFormate(LanguageStr.getTranStr("SFOIL02"));
                    usInput.txtUsrInput.Focus();
                    usInput.setErrorBorder();
                    lbError.Text = strError;

                    return false;
                }
                else if (String.IsNullOrEmpty(password))
                {
                    strError = SysCom.ErrorFormate(LanguageStr.getTranStr("SFOIL03"));
                    uPwd.setFocus();
                    uPwd.setErrorBorder();
                    lbError.Text = strError;

                    return false;
                }
                else if (password.Length < 8)
                {
                    // Example: "abc12" has length 5 and stops here with SFOIL15, leaving focus in
                    // the password box.
                    strError = SysCom.ErrorFormate(LanguageStr.getTranStr("SFOIL15"));
                    uPwd.setFocus();
                    uPwd.setErrorBorder();
                    lbError.Text = strError;

                    return false;
                }
                // Only certificate login (type "0") also requires the key password, with the same
                // 8-character minimum.
                if (loginType == "0")
                {
                    if (String.IsNullOrEmpty(keypassword))
                    {
                        strError = SysCom.ErrorFormate(LanguageStr.getTranStr("SFOIL11"));
                        uCardPwd.setFocus();
                        uCardPwd.setErrorBorder();
                        lbError.Text = strError;

                        return false;
                    }
                    else if (keypassword.Length < 8)
                    {
                        strError = SysCom.ErrorFormate(LanguageStr.getTranStr("SFOIL16"));
                        uCardPwd.setFocus();
                        uCardPwd.setErrorBorder();
                        lbError.Text = strError;

                        return false;
                    }
                }
            }
            LogHelper.WriteDEBUGLog("登录验证(CheckLogin) End:验证结果为 " + bRst);
            return bRst;
        }

        private void SetAllBorderNomor()
        {
            this.usInput.setNomorBorder();
            this.uPwd.setNomorBorder();
            this.uCardPwd.setNomorBorder();
        }

        private void btnLogin_MouseDown(object sender, MouseButtonEventArgs e)
        {

            // While the username area is disabled, the stored WSMB057 text is shown first;
            // CheckLogin may overwrite it below.
            if(!dplusInput.IsEnabled)
            {
                lbError.Text = strErrortext;
            }

            dtloginclickstarttime = System.DateTime.Now;
            // Reads every input box whatever the current mode; CheckLogin decides from
            // loginTab.LoginType which values matter.
            bool bRst = CheckLogin(usInput.txtUsrInput.Text, uPwd.PwdValue, uCardPwd.PwdValue,
                loginTab.LoginType, usPhone.txtUsrInput.Text, uVerCod.txtVerCodInput.Text);

            // The LoginState check stops a second submission while the host is still handling one.
            // A failed validation skips the host call, but the buried-point event below still
            // fires.
            if (!LoginState && bRst)
            {
                string userNo = usInput.txtUsrInput.Text;
                string pwd = uPwd.PwdValue;
                string uniPwd = EncryptUniPwd(uPwd.PwdValue);
                string verCod = string.Empty;

                // Phone mode sends the phone number in place of the username and blanks both
                // password forms, so only the verification code is carried as a credential.
                if (loginTab.LoginType.Equals("2"))
                {
                    userNo = usPhone.txtUsrInput.Text;
                    pwd = string.Empty;
                    uniPwd = string.Empty;

                    verCod = uVerCod.txtVerCodInput.Text;
                }

                bool bSuccess = false;
                // With no subscriber, bSuccess stays false and the panel never enters the
                // logging-in state.
                if (LoginInputClickEvent != null)
                {
                    bSuccess = LoginInputClickEvent(userNo, pwd, uCardPwd.PwdValue, loginTab.LoginType,
                        uniPwd, verCod);
                }

                // Only a true result locks the panel; false leaves it unlocked so the user can
                // retry.
                if (bSuccess)
                {
                    LoginState = true;
                }
            }

            if (LoginBuriedPointClickEvent != null)
            {
                LoginBuriedPointClickEvent(this.lbError.Text);
            }

            // e is null when Enter in a password or code box calls this method directly.
            if (e != null)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// For codes 2, 9 and 3, a non-empty message only replaces the text inside the matching
        /// error panel. An empty message switches panels instead. Code 4 writes a non-empty message
        /// to lbError and leaves cardErrorType unchanged. Any other code does nothing.
        /// </summary>
        public void SetCardError(int errorType, string strError)
        {
            if (errorType == 2 || errorType == 9)
            {
                cardErrorType = errorType;
                if (!String.IsNullOrEmpty(strError))
                {
                    this.txtPutKeyIn.Text = strError;
                }
                else
                {
                    this.dpnlLoginInput.Visibility = Visibility.Hidden;
                    this.dpnlKeyNoInput.Visibility = Visibility.Visible;
                    this.dpnlKeyServer.Visibility = Visibility.Hidden;
                }
            }
            else if (errorType == 3)
            {
                // Code 3 shows the key-server panel when the message is empty and then runs the
                // certificate-tab handler.
                cardErrorType = errorType;
                if (!String.IsNullOrEmpty(strError))
                {
                    this.txtKeyServerError.Text = strError;
                }
                else
                {
                    this.dpnlLoginInput.Visibility = Visibility.Hidden;
                    this.dpnlKeyNoInput.Visibility = Visibility.Hidden;
                    this.dpnlKeyServer.Visibility = Visibility.Visible;

                    loginTab_LoginTabClickEvent(LoginTab.ENUM_TAB_TYPE.CERT_LOGIN);
                }
            }
            else if (errorType == 4)
            {
                if (!String.IsNullOrEmpty(strError))
                {
                    this.lbError.Text = strError;
                }
            }
        }

        #region 初始化提示内输入key窗口
        /// <summary>
        /// 初始化提示内输入key窗口
        /// </summary>
        private void InitKeyAnimation()
        {
            // Builds four storyboards in code rather than from resources, each started
            // controllable with SnapshotAndReplace. A repeated call therefore replaces the running
            // animations instead of stacking new ones on them.
            imgkey2.Visibility = Visibility.Visible;
            imgkey2.Opacity = 1;
            Storyboard sb = new Storyboard();
            DoubleAnimation da = new DoubleAnimation();
            // imgkey1 swings between Canvas.Left 72 and 62 with exponential easing. Each leg takes
            // 840 ms and auto-reverses forever.
            da.From = 72;
            da.To = 62;
            da.EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut };
            da.Duration = TimeSpan.FromMilliseconds(840);
            da.RepeatBehavior = RepeatBehavior.Forever;
            da.AutoReverse = true;
            da.FillBehavior = FillBehavior.HoldEnd;
            Storyboard.SetTargetName(da, imgkey1.Name);
            Storyboard.SetTargetProperty(da, new PropertyPath(Canvas.LeftProperty));
            sb.Children.Add(da);
            sb.Begin(imgkey1, HandoffBehavior.SnapshotAndReplace, true);

            Storyboard sbImg2Transform = new Storyboard();
            DoubleAnimation daImgUskey2LocationX = new DoubleAnimation();
            // imgkey2 slides once from Canvas.Left 194 to 216 in 336 ms and holds the end
            // position.
            daImgUskey2LocationX.From = 194;
            daImgUskey2LocationX.To = 216;
            daImgUskey2LocationX.EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut };
            daImgUskey2LocationX.Duration = TimeSpan.FromMilliseconds(336);
            daImgUskey2LocationX.Completed += new EventHandler(da2_Completed);
            daImgUskey2LocationX.FillBehavior = FillBehavior.HoldEnd;
            Storyboard.SetTargetName(daImgUskey2LocationX, imgkey2.Name);
            Storyboard.SetTargetProperty(daImgUskey2LocationX, new PropertyPath(Canvas.LeftProperty));

            sbImg2Transform.Children.Add(daImgUskey2LocationX);

            sbImg2Transform.Begin(imgkey2, HandoffBehavior.SnapshotAndReplace, true);

            Storyboard sbuskeyshow = new Storyboard();
            DoubleAnimation daKeyshow = new DoubleAnimation();
            // No Duration is set, so this fade of imgkey2 from 1 to 0 takes WPF's automatic
            // duration of one second and then holds at 0.
            daKeyshow.From = 1;
            daKeyshow.To = 0;
            daKeyshow.FillBehavior = FillBehavior.HoldEnd;
            Storyboard.SetTargetName(daKeyshow, imgkey2.Name);
            Storyboard.SetTargetProperty(daKeyshow, new PropertyPath(UIElement.OpacityProperty));
            sbuskeyshow.Children.Add(daKeyshow);
            sbuskeyshow.Begin(imgkey2, HandoffBehavior.SnapshotAndReplace, true);

            // imgKeyUsb blinks between opacity 1 and 0 indefinitely, also at the one-second
            // automatic duration per leg.
            Storyboard sbUsbShow = new Storyboard();
            DoubleAnimation daUsbShow = new DoubleAnimation();
            daUsbShow.From = 1;
            daUsbShow.To = 0;
            daUsbShow.AutoReverse = true;
            daUsbShow.RepeatBehavior = RepeatBehavior.Forever;
            daUsbShow.FillBehavior = FillBehavior.HoldEnd;
            Storyboard.SetTargetName(daUsbShow, imgKeyUsb.Name);
            Storyboard.SetTargetProperty(daUsbShow, new PropertyPath(UIElement.OpacityProperty));
            sbUsbShow.Children.Add(daUsbShow);
            sbUsbShow.Begin(imgKeyUsb, HandoffBehavior.SnapshotAndReplace, true);
        }

        private void da2_Completed(object sender, EventArgs e)
        {
            
        }
        #endregion

        #region 检查Key连接状态
        /// <summary>
        /// Created lazily by StartCheckUK; reSetInfo only restarts it when it already exists.
        /// </summary>
        public System.Windows.Threading.DispatcherTimer checkTimer;
        public void StartCheckUK()
        {
            // Calling the tick handler first gives an immediate poll instead of waiting 1.5 s for
            // the first tick.
            checkTimer_Tick(null, null);

            if (checkTimer == null)
            {
                checkTimer = new System.Windows.Threading.DispatcherTimer();
                checkTimer.Interval = TimeSpan.FromMilliseconds(1500);
                checkTimer.Tick += new EventHandler(checkTimer_Tick);
            }
            checkTimer.Start();
        }

        private void checkTimer_Tick(object sender, EventArgs e)
        {

            // A poll still running sets isDoWork, so this tick is skipped rather than queued.
            if (isDoWork)
            {
                return;
            }
            isDoWork = true;
            // The poll runs through WorkThread.SendWorkMessage; isUkIn changes controls only
            // through the Dispatcher.
            WorkThread.SendWorkMessage(isUkIn, null);
        }

        private void isUkIn(object[] parArray)
        {
            tIsUkIn = FMBaseDllBLL.isCertConnection(true);
            if (tIsUkIn != true)
            {
                // A missing key is recorded as 9, the value loginTab_LoginTabClickEvent treats as
                // an error when the certificate tab is shown.
                this.cardErrorType = 9;
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    txtPutKeyIn.Text = LanguageStr.getTranStr("WSLG023");

                }), new object[] { });
            }
            // The callback is called directly on the same thread, and isDoWork is cleared only
            // after it returns, so a slow callback also holds off the next poll.
            this.bgCallBck_checkUK(new object[] { tIsUkIn });
            isDoWork = false;
        }

        private void bgCallBck_checkUK(object[] pParams)
        {
            // pParams[0] is the bool from isCertConnection: true takes the key-present branch,
            // false the no-key branch.
            if (pParams[0] != null)
            {
                //是否插证书
                if ((bool)pParams[0])
                {
                    LogHelper.WriteInfoLog("changeTab:" + changeTab);
                    // Once a key has been handled, later polls with the key still inserted stop
                    // here until a no-key poll sets changeTab again.
                    if (!changeTab) { return; }

                    // A present key clears any stored key error before the account list is read.
                    cardErrorType = -1;
                    string[] t_accountArray = new string[] { };
                    LogHelper.WriteInfoLog("outWarm:" + outWarm);
                    // With outWarm false, the account array stays empty and usInput receives no
                    // names.
                    if (outWarm)
                    {
                        //获取Key里面的账号
                        t_accountArray = FMBaseDllBLL.InitLoginNames();
                    }
                    LogHelper.WriteInfoLog("t_accountArray:" + t_accountArray.Length);

                    

                    // changeTab is cleared before the early return below, so even a skipped switch
                    // counts as the one handling for this insertion.
                    changeTab = false;
                    outWarm = true;

                    LogHelper.WriteInfoLog("cardErrorType:" + cardErrorType);
                    // No tab switch happens while an error code 2 or 3 is stored or a login is in
                    // progress.
                    if (cardErrorType == 2 | cardErrorType == 3 | LoginState)
                    {
                        return;
                    }
                    // Invoke is synchronous here, so the account names and the tab switch are
                    // applied before this poll finishes and isDoWork is cleared.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        usInput.StrNames = t_accountArray;
                        this.loginTab_LoginTabClickEvent(LoginTab.ENUM_TAB_TYPE.CERT_LOGIN);
                        LogHelper.WriteInfoLog("切换到证书登录");
                    }));

                }//没插证书
                else
                {
                    // Re-arms both flags so the next key insertion is handled again.
                    outWarm = true;
                    changeTab = true;

                    if (m_changeNotKeyTab)
                    {
                        m_changeNotKeyTab = false;
                    }

                    // The certificate tab is redrawn only if it is current and still showing the
                    // input panel. With cardErrorType now 9, the redraw swaps in the no-key
                    // prompt.
                    this.Dispatcher.BeginInvoke(new Action(delegate ()
                    {
                        if (this.loginTab.LoginType == "0" && this.dpnlLoginInput.Visibility == Visibility.Visible)
                        {
                            this.loginTab_LoginTabClickEvent(LoginTab.ENUM_TAB_TYPE.CERT_LOGIN);
                        }
                    }), new object[] { });

                }
            }
        }
        #endregion

        /// <summary>
        /// Re-applies the translated text for every child control and label in the current
        /// language, keeping the current login type.
        /// </summary>
        public void InitLanguage(bool isSetLange)
        {
            this.loginTab.InitLanguage();
            this.usInput.InitLanguage();
            this.uPwd.InitLanguage();
            this.uCardPwd.InitLanguage();


            // The button caption is left alone while logging in, so the WSLG020 text set by
            // LoginState stays.
            if (!LoginState)
            {
                this.btnLogin.BtnText = LanguageStr.getLocalTrans("WSLG009");
            }
            // When isSetLange is false, the WSMB057 text is stored for later login clicks and
            // shown at once.
            if (!isSetLange)
            {
                strErrortext = LanguageStr.getLocalTrans("WSMB057");
                lbError.Text = strErrortext;
            }

            // Re-enables the get-code label here.
            this.uVerCod.lblGerVerCod.IsEnabled = true;

            // The mode label is only rewritten for types "1" and "2"; under type "0" it keeps its
            // previous text.
            if (this.loginTab.LoginType.Equals("1"))
            {
                this.lblLoginType.Content = LanguageStr.getLocalTrans("YCUI005");
            }
            else if (this.loginTab.LoginType.Equals("2"))
            {
                this.lblLoginType.Content = LanguageStr.getLocalTrans("YCUI006");
            }

            if (this.loginTab.LoginType.Equals("0"))
            {
                this.usInput.WaterMarkContent = LanguageStr.getLocalTrans("WSLG005");
            }
            else {
                this.usInput.WaterMarkContent = LanguageStr.getLocalTrans("YCUI001");
            }
            this.usPhone.WaterMarkContent = LanguageStr.getLocalTrans("YCUI002");
            this.uVerCod.WaterMarkContent = LanguageStr.getLocalTrans("YCUI003");
            this.uVerCod.lblGerVerCod.Content = LanguageStr.getLocalTrans("YCUI004");
        }

        /// <summary>
        /// The caps-lock icon is refreshed on every key press in the password box.
        /// </summary>
        private void uPwd_KeyDown(object sender, KeyEventArgs e)
        {
            SetPwdCapLock();
            if (e.Key == Key.Return)
            {
                // Enter submits in the username modes. In certificate mode it moves on to the key
                // password box instead, since that field is still needed.
                if (loginTab.LoginType == "1" || loginTab.LoginType == "2")
                {
                    this.btnLogin_MouseDown(null, null);
                }
                else if (loginTab.LoginType == "0")
                {
                    this.uCardPwd.setFocus();

                    this.uPwd.MousDown = false;
                }
            }
            // Tab wraps back to the username box in modes "1" and "2". In mode "0" the key is
            // marked handled, focus moves from the original source, and the key password box takes
            // focus.
            if (e.Key == Key.Tab)
            {
                this.uPwd.MousDown = false;
                if (this.loginTab.LoginType == "1" || this.loginTab.LoginType == "2")
                {
                    this.usInput.setFocus();
                }
                else if (this.loginTab.LoginType == "0")
                {
                    var requestNext = e.OriginalSource as UIElement;
                    e.Handled = true;
                    requestNext.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    this.uCardPwd.setFocus();
                }
            }
        }

        /// <summary>
        /// 判断证书密码是否开启了大小写锁定
        /// </summary>
        private void SetCardPwdCapLock()
        {
            // System.Console.CapsLock reads the keyboard's Caps Lock state; the icon is shown only
            // while it is on.
            if (System.Console.CapsLock)
            {
                this.uCardPwd.imgCapLock.Visibility = Visibility.Visible;
            }
            else
            {
                this.uCardPwd.imgCapLock.Visibility = Visibility.Collapsed;
            }

        }

        /// <summary>
        /// 判断用户密码是否开启了大小写锁定
        /// </summary>
        private void SetPwdCapLock()
        {
            if (System.Console.CapsLock)
            {
                this.uPwd.imgCapLock.Visibility = Visibility.Visible;
            }
            else
            {
                this.uPwd.imgCapLock.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The caps-lock refresh is skipped while uCardPwd's MousDown flag is set.
        /// </summary>
        private void uPwd_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!this.uCardPwd.MousDown)
            {
                SetPwdCapLock();
                if (this.loginTab.LoginType == "0")
                {
                    this.uCardPwd.MousDown = false;
                }
            }
        }

        private void usInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {   //弹出姓名输入框的清除按钮功能控制
                // Tab hides the username box's pop-up (the clear-button popup, per the code's own
                // note) before moving focus to the password box.
                this.usInput.bdPop.Visibility = Visibility.Collapsed;
                this.uPwd.setFocus();
                this.usInput.SetLostFocus();
            }
        }


        private void uCardPwd_KeyDown(object sender, KeyEventArgs e)
        {
            SetCardPwdCapLock();
            if (e.Key == Key.Return)
            {
                // In the key password box, Enter always submits; this box is the last field of
                // certificate mode.
                this.btnLogin_MouseDown(null, null);
            }
            // Tab wraps from the key password back to the username box, closing the cycle
            // username, password, key password.
            if (e.Key == Key.Tab)
            {
                this.uCardPwd.MousDown = false;
                this.usInput.setFocus();
            }
        }

        /// <summary>
        /// UniPwd GotFocus
        /// </summary>
        private void uCardPwd_GotFocus(object sender, RoutedEventArgs e)
        {
            SetCardPwdCapLock();
            this.uPwd.MousDown = false;
        }

        /// <summary>
        /// Hover and leave art is skipped while logging in so the button keeps its locked look.
        /// </summary>
        private void btnLogin_MouseEnter(object sender, MouseEventArgs e)
        {
            if (LoginState)
            {
                return;
            }
            this.btnLogin.BtnBackGround = TryFindResource("imgbtn_login_bg_hover") as ImageBrush;
        }

        private void btnLogin_MouseLeave(object sender, MouseEventArgs e)
        {
            if (LoginState)
            {
                return;
            }
            this.btnLogin.BtnBackGround = TryFindResource("imgbtn_login_bg_normal") as ImageBrush;
        }

        /// <summary>
        /// UsrInput GotFocus
        /// </summary>
        private void usInput_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears both password boxes' MousDown flags before focusing the username box.
            LogHelper.WriteDEBUGLog("usInput_GotFocus");
            this.uPwd.MousDown = false;
            this.uCardPwd.MousDown = false;
            this.usInput.setFocus();
        }

        /// <summary>
        /// 登录类型
        /// </summary>
        private void lblLoginType_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Toggles between "1" and "2"; any other current type, including "0", goes to "1".
            if (loginTab.LoginType.Equals("1"))
            {
                this.loginTab.LoginType = "2";
                ((Label)sender).Content = LanguageStr.getLocalTrans("YCUI006");
                ChangeInputBoxVisible(true);
            }
            else
            {
                this.loginTab.LoginType = "1";
                ((Label)sender).Content = LanguageStr.getLocalTrans("YCUI005");
                ChangeInputBoxVisible(false);
            }

            // The host is told the new type after the inputs have been swapped.
            if (ChangeLoginTypeClickEvent != null)
            {
                ChangeLoginTypeClickEvent(this.loginTab.LoginType);
            }
        }

        /// <summary>
        /// true shows the phone and code boxes in place of the username and password boxes; false
        /// shows the reverse. The key password box is not touched.
        /// </summary>
        private void ChangeInputBoxVisible(bool isVerCodInput)
        {
            if (isVerCodInput)
            {
                this.usInput.Visibility = Visibility.Hidden;
                this.uPwd.Visibility = Visibility.Hidden;

                this.usPhone.Visibility = Visibility.Visible;
                this.uVerCod.Visibility = Visibility.Visible;
            }
            else
            {
                this.usInput.Visibility = Visibility.Visible;
                this.uPwd.Visibility = Visibility.Visible;

                this.usPhone.Visibility = Visibility.Hidden;
                this.uVerCod.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 获取验证码点击事件
        /// </summary>
        public void uVerCod_GetVerCodeClickEvent()
        {
            // An invalid phone number stops the request after CheckPhone has written the reason to
            // lbError.
            String strUsrMob = usPhone.txtUsrInput.Text;
            if (!CheckPhone(strUsrMob))
            {
                return;
            }
            // The local IPv4 address, or an empty string, is sent along with the phone number.
            string strLocalIP = GetLocalIP();

            this.GetVerCod(strUsrMob, strLocalIP);
        }
        /// <summary>
        /// 获取验证码
        /// </summary>
        private void GetVerCod(string sUsrMob, string sUsrIpa)
        {
            // FMBaseDllBLL.GetVerCod runs through WorkThread; its result reaches the UI only
            // through Dispatcher.BeginInvoke.
            WorkThread.SendWorkMessage((acObjArray_pa) =>
            {
                string strSysId = string.Empty;
                int nRet = FMBaseDllBLL.GetVerCod(sUsrMob, sUsrIpa, out strSysId);

                Console.WriteLine("result:" + nRet);

                // Only a return of 1 starts the countdown; any other result leaves the label as it
                // was, with no message.
                if (1 == nRet)
                {
                    this.Dispatcher.BeginInvoke(new Action(delegate ()
                    {
                        this.uVerCod.lblGerVerCod.IsEnabled = false;
                        this.uVerCod.lblGerVerCod.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
                        // The label is disabled and greyed for the countdown, which starts at
                        // "60s".
                        m_iCountDown = 60;
                        this.uVerCod.lblGerVerCod.Content = m_iCountDown.ToString() + "s";

                        // Each successful request creates its own one-second timer, which
                        // timer_Tick stops through its sender.
                        DispatcherTimer timer = new DispatcherTimer()
                        {
                            Interval = new TimeSpan(0, 0, 1)
                        };
                        timer.Tick += new System.EventHandler(timer_Tick);
                        timer.Start();
                    }), new object[] { });
                }
            }, null);
        }

        /// <summary>
        /// 验证码计时器
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Countdown trace: the label starts at 60s; ticks 1 to 59 show 59s down to 1s; tick 60
            // finds 1, stops the timer and restores the enabled blue label with the YCUI004 text.
            if (m_iCountDown <= 1)
            {
                ((System.Windows.Threading.DispatcherTimer)sender).Stop();
                this.uVerCod.lblGerVerCod.Content = LanguageStr.getLocalTrans("YCUI004");
                this.uVerCod.lblGerVerCod.IsEnabled = true;
                this.uVerCod.lblGerVerCod.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2B8EFA"));
            }
            else
            {
                m_iCountDown--;
                this.uVerCod.lblGerVerCod.Content = m_iCountDown.ToString() + "s";
            }
        }

        /// <summary>
        /// 获取本机IP
        /// </summary>
        /// <returns></returns>
        public string GetLocalIP()
        {
            // Returns the first IPv4 address of the host entry, skipping IPv6 entries, or an empty
            // string when none exists.
            try
            {
                //返回本地主机的IP地址
                IPHostEntry IpEntry = Dns.GetHostEntry(Dns.GetHostName());
                for (int i = 0; i < IpEntry.AddressList.Length; i++)
                {
                    //获取Ip地址
                    if (IpEntry.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                    {
                        return IpEntry.AddressList[i].ToString();
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                // A lookup failure shows a message box and returns an empty string, so the code
                // request still goes ahead.
                MessageBox.Show("获取本机IP出错:" + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Encodes the password as UTF-8 and adds (index XOR 1) to each byte, so offsets run 1, 0,
        /// 3, 2, 5, 4 and so on. Each result is written as two upper-case hex digits. Example: "AB"
        /// is 0x41, 0x42; adding 1 and 0 gives 0x42, 0x42, so the output is "4242".
        /// </summary>
        public string EncryptUniPwd(string uniPwd)
        {
            StringBuilder sb = new StringBuilder();
            byte[] encryUniPwdBytes = Encoding.UTF8.GetBytes(uniPwd);
            byte encryIndex = 0;
            for (int i = 0; i < encryUniPwdBytes.Length; i++)
            {
                // The byte cast wraps the sum modulo 256, for example 0xFF + 1 becomes 0x00.
                encryUniPwdBytes[i] = (byte)(encryUniPwdBytes[i] + (encryIndex ^ 1));
                // encryIndex is a byte, so after index 255 it wraps to 0 and the offset pattern
                // repeats for passwords longer than 256 bytes.
                encryIndex++;
                string str2 = encryUniPwdBytes[i].ToString("X2");
                if (str2.Length < 2)
                {
                    sb.Append(0);
                }
                sb.Append(str2);
            }
            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// Checks run in order: empty (YCEC001), then length not 11 (YCEC002), then the pattern
        /// (YCEC003). Each failure writes lbError. Example: "10000000000" has 11 characters but
        /// fails the pattern, because its second character 0 is outside the allowed class.
        /// </summary>
        public bool CheckPhone(string phone)
        {
            if (String.IsNullOrEmpty(phone))
            {
                string strError = SysCom.ErrorFormate(LanguageStr.getLocalTrans("YCEC001"));
                lbError.Text = strError;

                return false;
            }
            else if (phone.Length != 11)
            {
                // Length is checked before the pattern, so a 10-digit entry reports the length
                // message, not the format one.
                string strError = SysCom.ErrorFormate(LanguageStr.getLocalTrans("YCEC002"));
                lbError.Text = strError;

                return false;
            }
            else if (!System.Text.RegularExpressions.Regex.IsMatch(phone,@"^[1][3,4,5,6,7,8,9][0-9]{9}$"))
            {
                // The pattern requires a leading 1, a second character from the listed class, and
                // nine more digits.
                string strError = SysCom.ErrorFormate(LanguageStr.getLocalTrans("YCEC003"));
                lbError.Text = strError;

                return false;
            }

            return true;
        }

        public void usPhone_UsrTextChangeEvent()
        {
            // A changed phone number empties the code box, shows lblVerCod and hides the text box.
            uVerCod.txtVerCodInput.Text = "";
            uVerCod.lblVerCod.Visibility = Visibility.Visible;
            uVerCod.txtVerCodInput.Visibility = Visibility.Hidden;
        }

        private void usPhone_DropClickEvent(bool state)
        {
            // Clearing the phone field also clears the error text.
            lbError.Text = "";
        }

        private void usPhone_GotFocus(object sender, RoutedEventArgs e)
        {
            LogHelper.WriteDEBUGLog("usPhone_GotFocus");
            this.usPhone.setFocus();
        }

        private void usPhone_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {   //弹出手机号输入框的清除按钮功能控制
                // Tab moves from the phone box to the code box after hiding the phone box's
                // pop-up.
                usPhone.bdPop.Visibility = Visibility.Collapsed;
                this.uVerCod.setFocus();
                this.usPhone.SetLostFocus();
            }
        }

        private void uVerCod_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the code box submits only in the username modes "1" and "2".
            if (e.Key == Key.Return)
            {
                if (loginTab.LoginType == "1" || loginTab.LoginType == "2")
                {
                    this.btnLogin_MouseDown(null, null);
                }
            }
            // Tab wraps from the code box back to the phone box, so focus cycles between the two
            // fields.
            if (e.Key == Key.Tab)
            {
                if (this.loginTab.LoginType == "1" || this.loginTab.LoginType == "2")
                {
                    this.usPhone.setFocus();
                }
            }
        }

        private void uVerCod_GotFocus(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
