using CefSharp;
using CefSharp.WinForms;
using SellaTro.CBSDll;
using SellaTro.CBSControl;
using SellaTro.CBSControl.CBS6Control;
using SellaTro.Entity;
using Microsoft.Win32;
using Microsoft.VisualBasic.Devices;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml;


namespace SellaTro
{
    /// <summary>
    /// LoginCBS6.xaml 的交互逻辑
    /// </summary>
    public partial class LoginCBS6 : BaseWindow
    {       //引用CBSDLL的标准函数包
        /// <summary>
        /// Script object for the home page in the Chromium path: OpenHomePageNew puts a new
        /// ComBasic here on each Chromium call, and AccessLogin passes it to MainFrm. In the IE
        /// path it keeps its previous value, which is null until the first Chromium call.
        /// </summary>
        CBSDll.ComBasic comFun;
        /// <summary>
        /// Script bridge for the function-menu page. GetSession creates it only when it is null, so
        /// it is reused across re-logins, and AccessLogin gives it the new MainFrm through
        /// SetHandle.
        /// </summary>
        public CBSDll.ComBasic jsObjMenu;
        /// <summary>
        /// Tick counter for DrawRegion. Its value picks the slide step for the tick, and the timer
        /// is stopped on the tick where it equals 24.
        /// </summary>
        private int time = 0;
        /// <summary>
        /// Opacity added to brdLogin on each DrawRegion tick while time is below 25, so the 25
        /// ticks (time 0 to 24) raise it by 25 × 0.04 = 1.0 in total.
        /// </summary>
        private double opacityadd = 0.04;
        /// <summary>
        /// Horizontal slide offset built up by DrawRegion. Starting from 0, the step table adds up
        /// to 78, which is the offset CreateTimer passes to the region helper directly.
        /// </summary>
        private int MovePX;   //图片初始移动位置
        /// <summary>
        /// Ratio of the window's horizontal DPI to 96, set in Window_Loaded; for example 144 DPI
        /// gives 1.5. It scales the window region and the narrow-screen test.
        /// </summary>
        private double dpixRatio = 1; //当前DPI
        /// <summary>
        /// Native handle taken in Window_Loaded. It is handed to the library (InitDll,
        /// SetLoginHandle) and to the region helper, and it is compared with the foreground window
        /// before focus moves to the password box.
        /// </summary>
        private IntPtr hwnd;
        /// <summary>
        /// Offset passed to the window-region helper. Window_Loaded sets it to 0 when the working
        /// area is narrower than 955 device-independent pixels and leaves 40 otherwise.
        /// </summary>
        private int CenterPX = 40;   //界面控制按钮图片偏移量
        /// <summary>
        /// Numeric language code. BindTheam derives it from the registry, GetCurrentLanguageCode
        /// and ChoselagNew.GetCurrentLanguageCode also assign it, and it is passed to the user-menu
        /// query, the language card and the C9 update panel.
        /// </summary>
        private int languageCode;//界面语言代码
        private string theamName;//主题名称

        /// <summary>
        /// 网页主机
        /// </summary>
        private const string host = "site.bankportal.example";
        /// <summary>
        /// Set only after InitDll returns 1.
        /// </summary>
        private bool isInitDll=false;//是否进行了Dll初始化
        /// <summary>
        /// Chosen in GetSession: true when the installed IE major version is above 8, false
        /// otherwise. Several methods repeat the GetIeVersion().Major &lt;= 8 test to mean the
        /// Chromium path instead of reading this field.
        /// </summary>
        private bool isUseIE = false;//true使用IE模式,false使用Chrome内核模式
        /// <summary>
        /// 主页面地址
        /// </summary>
        public string strHomeWebUrl;
        /// <summary>
        /// Function-page address built in OpenWebPage from lgObj plus token, language and device
        /// fields.
        /// </summary>
        public string strWebUrl;
        /// <summary>
        /// 登录异常消息提示
        /// </summary>
        private string strInternetSetError = "";
        /// <summary>
        /// Localized texts filled by SetUILanguage. getMenus joins them into the text shown on the
        /// comError card, and ResetInfo, DisPlayCard and InintLoginWinEvent show strLoginWait while
        /// login initialization is pending.
        /// </summary>
        private string strLoginMsg = "";
        private string strLoginexceptionMsg = "";
        private string strLoginDllexceptionMsg = "";
        private string strLoginWait = "";
        /// <summary>
        /// Session-page address as GetSession builds it, so it contains common!getcid.do.
        /// isHasUpdateC7 and ForceUpgrade replace that token to reach the update pages, which fails
        /// to change anything if the token is missing.
        /// </summary>
        private string strCidURL;
        /// <summary>
        /// 当前的界面语言
        /// </summary>
        private string curLanguage = string.Empty;
        /// <summary>
        /// 是否显示运维管理
        /// </summary>
        public string isShowOAMC = string.Empty;
        /// <summary>
        /// 屏幕分辨率
        /// </summary>
        private string ScreenSize = string.Empty;
        /// <summary>
        /// 当前是否是登出中
        /// </summary>
        private bool isLoginOuting = false;

        /// <summary>
        /// Session id read from the hidden cid element of the session page. work_initLogin clears
        /// it before GetSession reloads that page, and a login click is refused while it is empty.
        /// </summary>
        private string PageSessionId;
        /// <summary>
        /// Set on each login click from the login type: "0" gives 1, any other value gives 0.
        /// AccessLogin copies it into lgObjMain.IsSafeLogin.
        /// </summary>
        private int isSafeLogin = 0;//0-动态密码，1-静态密码 
        //登录返回验证信息对象
        private LoginInitObj lgObj = null;

        /// <summary>
        /// Login data that getMenus gets from getBizInf and AccessLogin completes before handing it
        /// to MainFrm. The tracking handler reads the user number from it when it is not null.
        /// </summary>
        private LoginInitObj lgObjMain = null;
        /// <summary>
        /// First login argument, stored in LoginMainFrm so GetPageUrl (through WndProc), getMenus
        /// and AccessLogin use the same user number.
        /// </summary>
        private string _userNo = "";
        /// <summary>
        /// Taken from lgObj in GetPageUrl; the values "A" and "N" switch the home page to the local
        /// welcome file.
        /// </summary>
        string userType;//用户类型
        private string projectNum = "";
        public string ProjectNum
        {
            get { return projectNum; }
            set { projectNum = value; }
        }
        private string projectNam = "";

        public string ProjectNam
        {
            get { return projectNam; }
            set { projectNam = value; }
        }
        /// <summary>
        /// Page hosts built by the factory with the "web" key. homePageOperation creates the home
        /// page in OpenHomePageNew; exWebPageOperation first loads the session page in GetSession
        /// and later the function page in OpenWebPage.
        /// </summary>
        public Operation homePageOperation = OperationFactory.CreateOperate("web");
        public Operation exWebPageOperation = OperationFactory.CreateOperate("web");

        /// <summary>
        /// Set when the home page or the function page reports completion. The Chromium handlers
        /// test them so that repeated completion events act only once.
        /// </summary>
        public bool homePageLoaded = false;
        public bool webPageLoaded = false;
        /// <summary>
        /// 登录主界面是否已创建
        /// </summary>
        private bool blMianFrmCreated = false;
        /// <summary>
        /// 首页和菜单是否第一次显示
        /// </summary>
        private bool blDisplayHome = true;
        public  string PAGESessionId
        {
            get
            {
                return PageSessionId;
            }

            set
            {
                PageSessionId = value;
            }
        }

        /// <summary>
        /// Chromium browser for the home page. Code that preloads the home page passes it, with
        /// null event args, to home_Chrome_DocumentCompleted when it is not null.
        /// </summary>
        public ChromiumWebBrowser homeCwb;
        public ChromiumWebBrowser login_cwbWeb;
        public SellaTro.CBSControl.ExtendedWebBrowser login_ieWeb;

        public string strCIDURL
        {
            get
            {
                return strCidURL;
            }
            set
            {
                strCidURL = value;
            }
        }
        
        /// <summary>
        /// 首页菜单显示倒计时器
        /// </summary>
        private System.Windows.Threading.DispatcherTimer GetVisibilityStatus;
        private System.Windows.Threading.DispatcherTimer setUpdImgTimer;

        /// <summary>
        /// 扫码登录的状态刷新计时器
        /// </summary>
        private System.Windows.Threading.DispatcherTimer getQRCodeStatusTimer;

        /// <summary>
        /// Set by GetCurrentLanguageCode when the code read from the library differs from the
        /// stored one; ReInitLogin fetches translation sources only when it is true.
        /// </summary>
        private bool needTrans = false;
        /// <summary>
        /// User number for tracking events, refreshed from lgObjMain when a login click is tracked.
        /// </summary>
        private string strUserNum = "";
        public bool IsRelogin { get; set; }

        /// <summary>
        /// 当前系统标识
        /// </summary>
        public bool IsMini;
        /// <summary>
        /// Variant flags set in the constructor from the registry value SimpleName. They choose
        /// images, logos, button positions and the background folders.
        /// </summary>
        public bool IsTT;
        /// <summary>
        /// Raw variant name from the registry, or "N" when the value is missing, in which case
        /// neither IsMini nor IsTT is set.
        /// </summary>
        private string strCBSVersion = "";
        /// <summary>
        /// 是否首次显示登录界面
        /// </summary>
        private bool isFirstLogin = true;
        private DateTime dtShowLoginEndTime;
        /// <summary>
        /// Passed to SystemInfoBuried and then set, so the system-information event is sent only on
        /// the first successful work_initLogin.
        /// </summary>
        private bool isSysInfoburied;
        /// <summary>
        /// 运行监控日志计时器
        /// </summary>
        public DispatcherTimer recordMonitorLogTimer;
        /// <summary>
        /// Start time of the current login click, copied from the login card when the click is
        /// tracked.
        /// </summary>
        private DateTime dtloginclickstarttime;
        public DateTime dtLoginClickStartTime
        {
            get
            {
                return dtloginclickstarttime;
            }
            set
            {
                dtloginclickstarttime = value;
            }
        }
        /// <summary>
        /// Set by the first cid_IE_documentCompleted so the navigation away from the session page
        /// happens only once.
        /// </summary>
        private bool blBeforeLoad;
        /// <summary>
        /// 登录初始化是否成功
        /// </summary>
        private bool isinitSuc;
        /// <summary>
        /// Asks CwbWeb_FrameLoadEnd to set password focus once more after the next frame load; set
        /// whenever focus is first moved to the password box and cleared once that repeat is done.
        /// </summary>
        private bool blSetPwdFocus;
        /// <summary>
        /// Update window opened for message 1330 with LParam 3, plus its native handle; messages
        /// 1327 and 1332 compare wParam with this handle.
        /// </summary>
        private AutoUpdataWindow win_autoUpdata;
        private IntPtr handle_autoUpdataWin;
        /// <summary>
        /// 菜单信息
        /// </summary>
        private string strHelp = string.Empty;
        public string strUsrMnu = string.Empty;
        private string sysMenuStr = string.Empty;
        /// <summary>
        /// Message windows opened for message 1330 with LParam 1, keyed by wParam, so later
        /// messages with the same wParam can resize, retitle or close the right window.
        /// </summary>
        private Dictionary<int, LoginMsgWindow> showDialogList = new Dictionary<int, LoginMsgWindow>();
        /// <summary>
        /// Random-code flag stored when the user confirms the code dialog or when getMenus sees the
        /// flag; AccessLogin copies it to lgObjMain and ReInitLogin clears it.
        /// </summary>
        public string m_sRdmCodFlg = string.Empty;
        /// <summary>
        /// Top-level menus to hide, filled by getMenus and cleared by ReInitLogin.
        /// </summary>
        public string m_sNotDisplayMenu = string.Empty;
        /// <summary>
        /// Flag reported by the QR-code status poll. A value of "Y" makes getMenus request the
        /// hidden-menu list, and AccessLogin copies it to lgObjMain.ErpDoc.
        /// </summary>
        public string m_sErpDoc = string.Empty;
        /// <summary>
        /// 本机IP、MAC，设备信息和用户版本信息
        /// </summary>
        public IpMacInfo m_ipMacInfo = new IpMacInfo();
        /// <summary>
        /// Device data gathered in the constructor. initDll sends it and the IP/MAC data to the
        /// library, and OpenWebPage adds both to the function-page query string.
        /// </summary>
        public DevBaseBoard m_devBaseBoard = new DevBaseBoard();
        public UserVersionInfo m_userVersionInfo = new UserVersionInfo();
        /// <summary>
        /// Address returned by GetCidUrl before GetSession appends the session path;
        /// cid_IE_documentCompleted swaps its session path for the module page and navigates there.
        /// </summary>
        private string WebPageUrl = "";

        /// <summary>
        /// Runs its steps in order on the UI thread. Device, network and version data are collected
        /// before the library is loaded so initDll can pass them on, and the event hookups at the
        /// end connect the child controls to this window's login flow.
        /// </summary>
        public LoginCBS6()
        {
            InitializeComponent();

            // Cef must be initialized before any ChromiumWebBrowser is created, so this runs
            // directly after InitializeComponent.
            InitializeCefSettings();

            // 设置DPI缩放为1
            SysCom.SetAlignment();

            //获取本机IP、MAC
            GetLocalIpMac();
            //获取设备信息和主机信息
            GetDevInfoAndBaseBoard();
            //获取用户版本信息
            GetUserVersionInfo();

            //初始化运行监控日志
            InitMonitorLog();

            // 生成新的sessionId用于埋点操作
            BuriedPointBLL.BuriedSesion = string.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now) + "-" + SysCom.GenerateRandomNumber(8);
            setTitle();
            // The download popup is anchored to the settings button and shifted 76 pixels right
            // and 70 pixels up from it; setUpdImgTimer_Tick opens and closes it.
            popDownload.PlacementTarget = SetConfigBtn;
            popDownload.HorizontalOffset = 60 + 16;
            popDownload.VerticalOffset = -70;

            LogHelper.WriteDEBUGLog("Login start");

            //收集界面语言
            LanguageStr.GetContents();
            //初始化界面登录界面语言
            logincontainer.InitLanguage(false);
            // Applies the captions for the current language at once; the same method runs again
            // after language changes and re-initialization.
            SetUILanguage(null);

            //初始化主题
            BindTheam(true);

            //转账通程序获取本程序版本显示登录页面不同背景特殊处理
            object appName = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")
                        ?.GetValue("SimpleName");
            // A missing registry value becomes "N", which matches neither variant, so the default
            // images and layout apply.
            strCBSVersion = appName != null ? appName.ToString() : "N";
            IsMini = strCBSVersion.Equals("CBSMINI") ? true : false;
            IsTT = strCBSVersion.Equals("CBSTT") ? true : false;
            logincontainer.SetbtnLoginBg(false, strCBSVersion);

            // Initial background for the variant; InitAdvert later replaces it with the advert or
            // the default rotation.
            ImageSource img = IsMini ? new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSMINI/Animation/1.png")) :
                IsTT ? new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/LoginBackGround/1.png")) :
                new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/LoginBackGround/1.png"));

            ImgBackGround.Source = img;
            // In the mini variant the theme button is hidden, so the remaining three buttons move
            // to 104, 146 and 188, keeping 42 pixels between them.
            if (IsMini)
            {
                //隐藏主题按钮
                myTheam.Visibility = Visibility.Collapsed;
                SetConfigBtn.SetValue(Canvas.LeftProperty, Convert.ToDouble(104));
                choseLanguage.SetValue(Canvas.LeftProperty, Convert.ToDouble(146));
                phoneload.SetValue(Canvas.LeftProperty, Convert.ToDouble(188));
            }

            // These handlers connect the login card, error card, phone card and QR pages to the
            // login flow of this window.
            logincontainer.LoginInputClickEvent += new SellaTro.CBSControl.CBS6Control.LoginContainer.LoginInputClick(logincontainer_LoginInputClickEvent);
            logincontainer.LoginBuriedPointClickEvent += new SellaTro.CBSControl.CBS6Control.LoginContainer.LoginBuriedPointClick(logincontainer_LoginBuriedPointClickEvent);
            logincontainer.ChangeLoginTypeClickEvent += new SellaTro.CBSControl.CBS6Control.LoginContainer.ChangeLoginTypeClick(logincontainer_ChangeLoginTypeClick);

            comError.LoginBtnClickClickEvent += new SellaTro.CBSControl.CBS6Control.ComError.LoginBtnClick(comError_LoginBtnClickClickEvent);
            loginphone.LoginPhoneClickEvent += LoginPhoneClickEvent;
            qrcodelogin.qrcodeerror.QRCodeErrorClickEvent += qrcodeerror_QRCodeErrorClickEvent;
            qrcodelogin.qrcodepage.QRCodePageClickEvent += qrcodepage_QRCodePageClickEvent;

            LogHelper.WriteDEBUGLog("Login end");

            //调整界面跳转机制
            this.ChoselagNew.ChangeLanguageNewEvent += choseLanguage_ChangeLanguageEvent;
        }

        /// <summary>
        /// Retry button on the comError card. It goes straight to AccessLogin with the ids that
        /// getMenus passed to SetLoginInfo, then clears the library's exception list so a later
        /// getMenus run does not show the same error again.
        /// </summary>
        void comError_LoginBtnClickClickEvent(string userNo, string PageSessionId, string homePageSessionId)
        {
            LogHelper.WriteInfoLog("显示主界面开始");
            AccessLogin(userNo, PageSessionId, homePageSessionId);
            SellaTro.CBSDll.FMBaseDllBLL.LoginExceptionMsg.Clear();
            LogHelper.WriteInfoLog("显示主界面结束");
            
        }
               
        /// <summary>
        /// Server address read from the library through getServerUrl after initialization.
        /// </summary>
        private string strServerUrl = string.Empty;

        //set or get server url
        public string STRServerUrl
        {
            get
            {
                return strServerUrl;
            }
            set
            {
                strServerUrl = value;
            }
        }

        /// <summary>
        /// Reloads every localized caption, tooltip and message string. The object[] signature lets
        /// it be posted as InvokeWrok, and the body goes through Dispatcher.Invoke so it works from
        /// any thread. The message strings set here are read later by getMenus, ResetInfo and
        /// DisPlayCard.
        /// </summary>
        private void SetUILanguage(object[] objs)
        {
            this.Dispatcher.Invoke(() =>
             {
                 logincontainer.InitLanguage(true);
                 this.ChoselagNew.ChangeLanguage();
                 this.loginphone.ChangeLanguage();
                 this.theamcontainer.ChangeLanguage();
                 this.qrcodelogin.qrcodepage.ChangeLanguage();
                 this.qrcodelogin.qrcodescansucc.ChangeLanguage();
                 this.qrcodelogin.qrcodeerror.ChangeLanguage();
                 this.updatePnl.ChangeLanguage();
                 this.updatePnlC9.ChangeLanguage();
                 this.netError.ChangeLanguage();
                 this.loginanimation.ChangeLanguage();
                 this.comError.ChangeLanguage();
   
                 this.SetConfigBtn.ToolTip = LanguageStr.getTranStr("WSUM006");
                 this.choseLanguage.ToolTip = LanguageStr.getTranStr("WSTL004");
                 this.myTheam.ToolTip = LanguageStr.getTranStr("WSTH004");
                 this.imgUpdate.ToolTip = LanguageStr.getTranStr("WSLG055");
                 this.phoneload.ToolTip = LanguageStr.getTranStr("WSLG054");

                 strInternetSetError = LanguageStr.getTranStr("WSMB038");
                 strLoginMsg = LanguageStr.getTranStr("WSLG057");
                 strLoginexceptionMsg = LanguageStr.getTranStr("WSLG059");
                 strLoginDllexceptionMsg = LanguageStr.getTranStr("WSLG058");
                 strLoginWait = LanguageStr.getTranStr("WSMB057");

                 LanguageStr.ChangeLanguage_ContentControl1("WSLG075", this.lbDowning, this.Dispatcher);
             });
        }
        /// <summary>
        /// Sends the tracking event for a login click together with the login card's error text.
        /// The user number comes from lgObjMain when an earlier login filled it, otherwise an empty
        /// number is sent.
        /// </summary>
        void logincontainer_LoginBuriedPointClickEvent(string strError)
        {
            dtloginclickstarttime = logincontainer.dtLoginClickStartTime;
            string sUsrNbr = "";
            if (lgObjMain != null)
            {
                if (!string.IsNullOrEmpty(lgObjMain.LoginUser.USRNBR))
                    sUsrNbr = lgObjMain.LoginUser.USRNBR;
                strUserNum = sUsrNbr;
            }
            BuriedPointBLL.BuriedPoint(new BuriedInfo()
            {
                OBJCOD = "Show-LoginPage-LoginClickDown",
                EVTCOD = "click",
                OBJTYP = "EVT",
                STATIM = DateTime.Now,
                ENDTIM = DateTime.Now,
                USRNBR = sUsrNbr,
                PRJCOD = projectNum.ToString(),
                OTHINF = strError
            });
        }

        /// <summary>
        /// Number of the QR code now on screen; GetQRCodeAndInit stores it and every status poll
        /// sends it back to the library.
        /// </summary>
        private string m_sQrcNbr = string.Empty;
        #region 登录窗口事件
        /// <summary>
        /// 点击登录按钮时触发的事件
        /// </summary>
        /// <param name="userno">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="keyPwd">加密使用的次数</param>
        /// <param name="loginType">登录方式</param>
        /// <param name="uniPwd">通用口令</param>
        /// <param name="verCod">动态码</param>
        /// <returns>是否符合互联网规范</returns>
        bool logincontainer_LoginInputClickEvent(string userno, string password, string keyPwd, string loginType, string uniPwd, string verCod)
        {
            bool res = false;
            if (!logincontainer.LoginState)
            {
                //进入登录流程，界面置灰
                setImgBtnEnable(false);
                // Worked values: loginType "0" gives isSafeLogin 1, and any other value, such as
                // "1", gives 0.
                isSafeLogin = "0" == loginType ? 1 : 0;

                // The library needs a session id, so without one a message is shown and the top
                // buttons are unlocked again; the user can retry after the session page has
                // loaded.
                if (string.IsNullOrEmpty(PageSessionId))
                {
                    MessageBox.Show(SellaTro.CBSDll.LanguageStr.getLocalTrans("YCEC006"));                    
                    setImgBtnEnable(true);
                }
                else
                {                   
                    if (logincontainer.checkTimer != null)
                    {
                        logincontainer.checkTimer.Stop();
                        LogHelper.WriteInfoLog("停止证书卡检查");
                    }
                    if (logincontainer.getFocusTimer != null)
                    {
                        logincontainer.getFocusTimer.Stop();
                    }

                    btnQRCode.IsEnabled = false;                   
                    logincontainer.lblLoginType.IsEnabled = false;
                    // The array order must match the indexes LoginMainFrm reads: 0 user, 1
                    // password, 2 key count, 3 login type, 4 common password, 5 dynamic code.
                    WorkThread.SendWorkMessage(new InvokeWrok(LoginMainFrm), new object[] { userno, password, keyPwd, loginType, uniPwd, verCod });
                    res = true;
                }
            }
            return res;
        }

        /// <summary>
        /// 登录验证
        /// </summary>
        /// <param name="strLogParm">用户名、密码、加密使用的次数、登录方式、通用口令、动态码</param>
        private void LoginMainFrm(object[] strLogParm)
        {
            // Performs the password login through the library and, on success, runs the post-login
            // checks: random-code confirmation, SMS verification, early home-page marking in the
            // Chromium path and the operations-menu flag. The main window is not opened here; that
            // follows message 1348 in WndProc. On failure the login card is unlocked through the
            // dispatcher.
            try
            {
                LogHelper.WriteDEBUGLog("LoginMainFrm start");

                // Stored before the library call so GetPageUrl, getMenus and AccessLogin all use
                // this user number.
                _userNo = strLogParm[0].ToString();

                // ScreenSize comes from Window_Loaded and PageSessionId from the session page
                // handlers; both go to the library along with the six click values.
                bool b = FMBaseDllBLL.LoginbyPsmAndGetUrl(strLogParm[0].ToString(), strLogParm[1].ToString(), strLogParm[2].ToString(), PageSessionId, ScreenSize, strLogParm[3].ToString(), strLogParm[4].ToString(), strLogParm[5].ToString());

                LogHelper.WriteDEBUGLog("LoginMainFrm end");

                if (b)
                {                    
                    //ERP前置用户随机码增加发起指令处理
                    int ret = 0;
                    string sRdmCod = string.Empty;
                    string sErrMsg = string.Empty;
                    string sFlg = string.Empty;
                    // Queried right after a successful login; sFlg "Y" in any letter case means
                    // the user must confirm a random code before the login continues.
                    ret = FMBaseDllBLL.GetRdmCodFlgAfterLogin(out sFlg, out sRdmCod, out sErrMsg);
                    LogHelper.WriteInfoLog(string.Format("GetRdmCodFlgAfterLogin: result={0}, strRdmCodFlg={1}", ret, sFlg));
                    if (sFlg.ToUpper().Equals("Y"))
                    {
                        // The dialog runs through Dispatcher.Invoke from a new thread, so
                        // thread.Start returns at once and CertUsrSMSLogin below runs without
                        // waiting for the answer. A dialog result of "0" counts as confirmation;
                        // any other result cancels the login through CancelSecondLogin.
                        Thread thread = new Thread(() =>
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                logincontainer.lbError.Text = "";
                                //ERP前置用户随机码显示弹窗
                                RandomCodeWin randomCodeWin = new RandomCodeWin(sRdmCod);
                                randomCodeWin.Owner = this;
                                randomCodeWin.ShowDialog();
                                if (randomCodeWin.GetResult().Equals("0"))
                                {
                                    m_sRdmCodFlg = sFlg;
                                    //如果点击【我已确认】则允许登录
                                    WorkThread.SendWorkMessage(new InvokeWrok((acObjArray_pa) =>
                                    {
                                        try
                                        {
                                            int iRet = FMBaseDllBLL.SetAllowLogin("");
                                            LogHelper.WriteInfoLog("允许登录 SetAllowLogin - ret" + iRet);

                                            if (1 == iRet)
                                            {
                                                this.Dispatcher.Invoke(() =>
                                                {
                                                    if (SysCom.GetIeVersion().Major <= 8)
                                                    {
                                                        if (this.homeCwb != null)
                                                            this.home_Chrome_DocumentCompleted(this.homeCwb, null);
                                                        else if (!this.homePageLoaded)
                                                            this.homePageLoaded = true;
                                                    }
                                                });
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            LogHelper.WriteExceptionLog("ERP前置用户随机码 SetAllowLogin Exception:" + ex.Message + "\r\n" + ex.StackTrace);
                                        }
                                    }), null);
                                }
                                else
                                {
                                    //点击右上角【X】或其他处理则需要取消后续的操作
                                    CancelSecondLogin();
                                }
                            });
                        });
                        thread.Start();
                    }

                    // SMS second-step check; it does nothing unless the library flags it, and it
                    // may cancel the login through CancelSecondLogin.
                    CertUsrSMSLogin();

                    // In the Chromium path an existing home browser is marked loaded now, before
                    // the main window is built.
                    if (SysCom.GetIeVersion().Major <= 8)
                    {
                        //主界面提前加载
                        if (homeCwb != null)
                            home_Chrome_DocumentCompleted(homeCwb, null);
                    }
                    //获取是否展示运维功能自助化菜单
                    try
                    {
                        SellaTro.Entity.PamInfo pamInfo = new SellaTro.Entity.PamInfo();
                        // Only a return of 1 updates isShowOAMC; otherwise it keeps its earlier
                        // value. The flag reaches MainFrm through lgObjMain.IsShowOAMCFlg.
                        int retPam = FMBaseDllBLL.getPamInf("OMMNDISP", "OMMNDISP", "OMMENU", out pamInfo);
                        if (retPam == 1)
                        {
                            isShowOAMC = pamInfo.PamNam;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteExceptionLog("获取运维配置" + ex.Message + "   " + ex.StackTrace);
                    }
                }
                else
                {
                    // Failed login: LoginState, the certificate-check timer, the QR button and the
                    // login-type selector are restored on the UI thread so another attempt can
                    // start.
                    this.Dispatcher.Invoke(() =>
                    {
                        LogHelper.WriteInfoLog("登录失败恢复证书卡检查");
                        logincontainer.LoginState = false;
                        logincontainer.checkTimer.Start();

                        //登录失败后恢复扫码控件及下拉框控件状态
                        btnQRCode.IsEnabled = true;
                        logincontainer.lblLoginType.IsEnabled = true;
                    });
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 登录后跳转首页和菜单
        /// <summary>
        /// 获取会话ID
        /// </summary>
        /// <param name="parames">参数</param>
        public void GetSession(object[] parames)
        {
            // Loads the session page whose hidden cid element supplies PageSessionId, and picks
            // the browser engine. Example: an address ending in "/x" becomes
            // "/x/common!getcid.do", while one that already contains that path is used unchanged.
            // WebPageUrl keeps the address as returned so the IE handler can navigate on from it.
            try
            {
                LogHelper.WriteInfoLog("GetSession Start:");

                string strWebInfo = FMBaseDllBLL.GetCidUrl();

                WebPageUrl = strWebInfo;
                if (strWebInfo.IndexOf("common!getcid.do") < 0)
                    strWebInfo += "/common!getcid.do";

                strCidURL = strWebInfo;

                // An IE major version above 8 selects the IE host; 8 or lower selects Chromium.
                if (SysCom.GetIeVersion().Major > 8)
                {
                    isUseIE = true;
                }
                else
                {
                    isUseIE = false;
                }
                // The bridge is created once and kept across re-logins.
                if (jsObjMenu == null)
                {
                    jsObjMenu = new ComBasic();
                }
                exWebPageOperation.CreatContent("GetSession", this, isUseIE, strWebInfo, "webPage", jsObjMenu);


            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetSession:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 登出系统
        /// </summary>
        private void LoginOut()
        {
            // Asks for confirmation and logs out through the library as queued work; a dialog
            // result of 4 or 0 proceeds. On success the window returns to the login card through
            // ReInitLogin, on failure a message is shown. isLoginOuting is set first and cleared
            // only by ReInitLogin, and while it is set AccessLogin will not open a main window.
            LogHelper.WriteInfoLog("LoginOut Start");
            isLoginOuting = true;
            int res = MsgBox.Show(2, "WSMB001", true, "WSMB034", this, true);//确定要登出您的网络理财系统吗?
            if (res == 4 || res == 0)
            {
                try
                {
                    WorkThread.SendWorkMessage(new InvokeWrok((para) =>
                    {
                        bool b = FMBaseDllBLL.Logout(true);

                        if (b)
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                logincontainer.LoginState = false;
                                ReInitLogin();
                            });
                        }
                        else
                        {
                            LogHelper.WriteInfoLog("res = false, 登出失败");
                            this.Dispatcher.Invoke(() =>
                             {
                                 MsgBox.Show(1, "WSMB001", true, "WSMB024", this, true);
                             });
                        }
                    }), null);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + "   private void LoginOut(object[] param)");
                }
            }
        }
        /// <summary>
        /// 重登工作
        /// </summary>
        public void ReInitLogin()
        {
            // 生成新的sessionId用于埋点操作
            BuriedPointBLL.BuriedSesion = string.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now) + "-" + SysCom.GenerateRandomNumber(8);
            // Resets the window for a new login: tracking session and user type, input state,
            // visible card and language. The language-code work is queued ahead of SetUILanguage
            // so captions reload with the current code; the following queued item re-runs
            // work_initLogin, which fetches a new session id, then restarts adverts and reloads
            // stored accounts. blMianFrmCreated and isLoginOuting are cleared so AccessLogin can
            // open a main window again.
            BuriedPointBLL.UserType = "";
            ResetInfo();
            logincontainer.reSetInfo();
            // The focus timer that the login click stopped is started again.
            logincontainer.getFocusTimer.Start();
            DisPlayCard("logincontainer");
            ChoselagNew.GetCurrentLanguageCode();

            //获取当前语言
            WorkThread.SendWorkMessage(new InvokeWrok(GetCurrentLanguageCode), null);
            WorkThread.SendWorkMessage(new InvokeWrok(SetUILanguage), null);

            WorkThread.SendWorkMessage(new InvokeWrok((fp_objArray) =>
                {
                    LogHelper.WriteInfoLog("ReInitLogin - work_initLogin start");
                    work_initLogin(null);
                    LogHelper.WriteInfoLog("ReInitLogin - work_initLogin end");
                    this.Dispatcher.Invoke(() =>
                    {
                        if (!IsMini)
                        {
                            // Advert rotation resumes except in the mini variant, which has no
                            // adverts.
                            showAdvertTimer.Start();
                        }
                    });

                    ////获取存量账号
                    work_getAccountList(null);

                    ////翻译相关
                    if (needTrans)
                    {
                        LanguageStr.GetTransSrc();
                    }

                    this.InitTheamDesc();
                }), null);
            blMianFrmCreated = false;
            isLoginOuting = false;

            // These controls may have been hidden by LoginAnimationStart or disabled by the login
            // click; they are restored for the next attempt.
            CvsSettings.Visibility = Visibility.Visible;
            btnQRCode.Visibility = Visibility.Visible;
            btnQRCode.IsEnabled = true;
            btnQRCode2.Visibility = Visibility.Hidden;
            logincontainer.lblLoginType.IsEnabled = true;

            // Post-login flags are cleared so the next user does not inherit them.
            m_sRdmCodFlg = string.Empty;
            m_sNotDisplayMenu = string.Empty;
        }
        /// <summary>
        /// 重置页面数据
        /// </summary>
        public void ResetInfo()
        {
            // Puts the login card into its waiting state: the input text handlers refresh, the
            // waiting text is shown, and the login button and top buttons stay disabled until
            // work_initLogin succeeds. isinitSuc false also makes DisPlayCard keep the login card
            // locked.
            logincontainer.usInput_UsrTextChangeEvent();
            logincontainer.usPhone_UsrTextChangeEvent();
            this.loginanimation.LoadSucd = false;
            logincontainer.lbError.Text = strLoginWait;
            isinitSuc = false;
            setImgBtnEnable(false);
            logincontainer.btnLogin.IsEnabled = false;
            logincontainer.LoginBtnBackGround = false;
        }
        /// <summary>
        /// 初始化获取存量账号，初始化相关TextBox
        /// </summary>
        /// <param name="fp_paramArray"></param>
        public void work_getAccountList(object[] fp_paramArray)
        {
            // Reads stored login names from the library on the calling thread and assigns them on
            // the UI thread; the phone box receives only the entries GetPhoneAccount accepts.
            string[] t_accountArray = FMBaseDllBLL.InitLoginNames();
            this.Dispatcher.BeginInvoke(
                   new Action(() =>
                   {
                       logincontainer.usInput.StrNames = t_accountArray;
                       logincontainer.usPhone.StrNames = this.GetPhoneAccount(t_accountArray);
                   }), null);
        }
        #endregion

        #region 获取会话
        /// <summary>
        /// 获取会话   IE内核
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void cid_IE_documentCompleted(Object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            // IE handler for the session page. Each completion re-reads the cid element and keeps
            // the old id when the element is missing. The first completion also unsubscribes and
            // sends the same browser on to the module page, so this handler does not run for that
            // page. Example: ".../common!getcid.do" becomes
            // ".../indexSingleBrowserLoadModul.html?login=no".
            try
            {
                LogHelper.WriteInfoLog("webBrowser_documentCompleted Start: IE获取session完成事件");

                ExtendedWebBrowser webBrowser = sender as ExtendedWebBrowser;

                if (webBrowser != null)
                {
                    if (webBrowser.Document.GetElementById("cid") != null)
                    {
                        PageSessionId = webBrowser.Document.GetElementById("cid").GetAttribute("Value");
                    }
                    LogHelper.WriteDEBUGLog("IE获取SessionId  End: SessionId=" + PageSessionId);

                    // Log empty SessionId warning
                    if (string.IsNullOrEmpty(PageSessionId))
                        LogHelper.WriteDEBUGLog("IE获取SessionId失败");

                    // Only proceed if not already initialized
                    if (!blBeforeLoad)
                    {
                        blBeforeLoad = true;

                        // Unsubscribe the handler to prevent extra triggers
                        webBrowser.DocumentCompleted -= cid_IE_documentCompleted;

                        // Check if the WebPageUrl contains 'common!getcid.do' and modify it
                        if (WebPageUrl.IndexOf("common!getcid.do") >= 0)
                        {
                            WebPageUrl = WebPageUrl.Replace("common!getcid.do", "indexSingleBrowserLoadModul.html?login=no");
                        }

                        webBrowser.Navigate(WebPageUrl);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("cid_IE_documentCompleted" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }



        /// <summary>
        /// 获取主界面地址的完成事件 -- 双内核集成方案
        /// </summary>
        public void home_IE_DocumentCompleted(Object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            // IE completion for the home page. DocumentCompleted fires once per frame, so
            // comparing e.Url with the browser's own Url and requiring ReadyState Complete limits
            // the work to the top document. It marks the page loaded and sends the project number
            // to the page.
            ExtendedWebBrowser webBrowser = sender as ExtendedWebBrowser;
            if (e.Url.Equals(webBrowser.Url))
            {
                if (((SellaTro.CBSControl.ExtendedWebBrowser)webBrowser).ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
                {
                    this.homePageLoaded = true;

                    //为了登录界面状态维护
                    ClientToWeb.setProJectNum(projectNum, webBrowser, null);
                    LogHelper.WriteInfoLog("设置主页面web端的企业号完成！:" + projectNum);

                    LogHelper.WriteInfoLog(" 主页面(IE)提前初始化完成！");

                }
            }
        }


        /// <summary>
        /// 获取菜单的完成事件 -- 双内核集成方案
        /// </summary>
        public void menu_IE_DocumentCompleted(Object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            // IE completion for the function page, with the same top-document filter as the home
            // handler. It sends the project number, marks the page loaded and, while blDisplayHome
            // is true, starts building the home page, so the home page is created only after the
            // function page is ready.
            try
            {
                LogHelper.WriteInfoLog("提前初始化功能页--IE加载完成事件");
                ExtendedWebBrowser webBrowser = sender as ExtendedWebBrowser;
                if (e.Url.Equals(webBrowser.Url))
                {
                    if (webBrowser.ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
                    {
                        //为了登录界面状态维护
                        ClientToWeb.setProJectNum(projectNum, webBrowser, null);
                        LogHelper.WriteInfoLog("设置web端的企业号完成！:" + projectNum);
                        this.webPageLoaded = true;

                        if (blDisplayHome)
                            OpenHomePageNew(strHomeWebUrl, _userNo);
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("menu_IE_DocumentCompleted" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion

        #region Chrome内核事件
        /// <summary>
        /// Chromium frame-load handler. For the session page it reads the cid input with a script;
        /// the result arrives in a continuation on another thread and is written to PageSessionId
        /// unless it is empty, in which case the old id stays. For every frame load it also repeats
        /// the pending password focus on the UI thread.
        /// </summary>
        public void CwbWeb_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            try
            {
                ChromiumWebBrowser cwbWeb = sender as ChromiumWebBrowser;
                if (cwbWeb != null && cwbWeb.Address.IndexOf("getcid") > -1)
                {
                    LogHelper.WriteInfoLog("webBrowser_documentCompleted Start: Chorme获取session完成事件");
                    string scriptCode = string.Format("document.getElementById('cid').value;");

                    if (!cwbWeb.IsBrowserInitialized || cwbWeb.GetBrowser().IsDisposed || !cwbWeb.GetBrowser().MainFrame.IsValid)
                    {
                        LogHelper.WriteExceptionLog("CwbWeb_FrameLoadEnd - Browser is Uninitialized or Disposed ro Invalid !");
                    }
                    // 为了wb.Document.GetElementById("cid").GetAttribute("Value")方法与JS注入模式兼容而做的处理 - 20200416
                    cwbWeb.GetBrowser().MainFrame.EvaluateScriptAsync(scriptCode, "about:blank")
                        .ContinueWith(x =>
                                          {
                                              var response = x.Result;

                                              if (response != null && response.Message != null)
                                              {
                                                  LogHelper.WriteExceptionLog("CwbWeb_FrameLoadEnd response.Message:" + response.Message);
                                              }

                                              // A successful evaluation with a non-null result is
                                              // needed; an empty string result is logged and
                                              // ignored.
                                              if (response.Success && response.Result != null)
                                              {
                                                  var cidstr = response.Result;
                                                  if (string.IsNullOrEmpty(cidstr.ToString()))
                                                  {
                                                      LogHelper.WriteExceptionLog("getcid成功但SessionId为空");
                                                      return;
                                                  }
                                                  PageSessionId = cidstr.ToString();
                                                  LogHelper.WriteInfoLog("ChromiumWebBrowser Cid:" + PageSessionId.ToString());
                                              }
                                          }
                                      );
                }
                //登录界面跳主界面时，为避免首次输入框无法获取焦点，让输入框获取焦点
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    if (blSetPwdFocus)
                    {
                        logincontainer.uPwd.setFocus();
                        blSetPwdFocus = false;
                    }
                }));
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("Chrome获取SessionId失败.CwbWeb_FrameLoadEnd Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 主界面已经显示完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void home_Chrome_DocumentCompleted(object sender, EventArgs e)
        {
            // Marks the Chromium home page loaded and sends it the project number, once. Other
            // methods call it with homeCwb and null event args to force that state early, and
            // homePageLoaded makes repeated calls do nothing.
            LogHelper.WriteInfoLog("LoginCBS6 - home_Chrome_DocumentCompleted   主页面(Chrome)提前初始化完成事件");
            if (!homePageLoaded)
            {
                ChromiumWebBrowser webBrowser = sender as ChromiumWebBrowser;
                ClientToWeb.setProJectNum(projectNum, null, webBrowser);
                LogHelper.WriteInfoLog("设置主界面web端的企业号完成！:" + projectNum);
                homePageLoaded = true;
                LogHelper.WriteInfoLog("Home_BrowserDocumentCompleted Start:  主页面(Chrome)提前初始化完成！");
            }
        }
        /// <summary>
        /// 子页面菜单提前初始化的完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void menu_Chrome_DocumentCompleted(object sender, EventArgs e)
        {
            // Chromium counterpart of menu_IE_DocumentCompleted; webPageLoaded makes it act once,
            // and while blDisplayHome is true it then opens the home page.
            LogHelper.WriteInfoLog("LoginCBS6 - menu_Chrome_DocumentCompleted   提前初始化功能页--Chrome加载完成事件");
            try
            {

                if (!webPageLoaded)
                {
                    LogHelper.WriteInfoLog(" 功能页(Chrome)提前初始化完成！");
                    ChromiumWebBrowser webBrowser = sender as ChromiumWebBrowser;
                    ClientToWeb.setProJectNum(projectNum, null, webBrowser);
                    LogHelper.WriteInfoLog("设置web端的企业号完成！:" + projectNum);
                    this.webPageLoaded = true;

                    if (blDisplayHome)
                        OpenHomePageNew(strHomeWebUrl, _userNo);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("menu_Chrome_DocumentCompleted" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion

        #region 获取主页面地址及菜单权限
        /// <summary>
        /// Turns the web info from message 1348 into the home address, then opens the function page
        /// and queues getMenus, which ends in AccessLogin. An empty server address leads to logout
        /// instead. For ordinary users the query becomes
        /// "?token=T&amp;lang=L&amp;page=sypchome&amp;sys=S&amp;currentTheam=C", with S and C taken
        /// from the registry.
        /// </summary>
        private void GetPageUrl(string strWebInfo, string userNo)
        {

            lgObj = FMBaseDllBLL.getWebPageInfoFormate(strWebInfo);

            if (String.IsNullOrEmpty(lgObj.WebPageInfo.SvrURL))
            {
                LogHelper.WriteInfoLog("主页面地址为null时登出 ");
                LoginOut();
                return;
            }
            userType = lgObj.UserType;
            strHomeWebUrl = lgObj.WebPageInfo.SvrURL;
            //行政账户、账户规范化处理（行政管理员+二代账户）
            //行政管理员和规范化账户显示行政主页
            if (!string.IsNullOrEmpty(userType) && (userType.Equals("A")|| userType.Equals("N")))
            {
                string basePath = SysConfig.GetBasePath;
                basePath += "\\SysData\\";
                strHomeWebUrl = basePath + "AdminWelcome.html";
            }
            else
            {
                string url = strHomeWebUrl;

                strHomeWebUrl = url + "?token=" + lgObj.WebPageInfo.Token + "&lang=" + lgObj.WebPageInfo.Language + "&page=sypchome";

                //20200928【主页面】CBS需要知道当前登录CBS版本
                try
                {
                    object appName = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")
                                ?.GetValue("SimpleName");
                    // A missing SimpleName value and the mini variant give the same sys value; a
                    // missing theme value gives "Default".
                    string sApp = appName != null ? appName.ToString() : "CBS6";
                    if (sApp.Equals("CBSMINI"))
                    {
                        sApp = "CBS6";
                    }


                    object theamName = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")
                    ?.GetValue("Theam");
                    string curTheam = theamName != null ? theamName.ToString() : "Default";
                    strHomeWebUrl = strHomeWebUrl + "&sys=" + sApp + "&currentTheam=" + curTheam; 
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog("GetHomeUrl: GetValueIsCBS" + ex.Message + "\r\n" + ex.StackTrace);
                }
            }

            // OpenWebPage needs the lgObj set above, and getMenus, queued after it, ends in
            // AccessLogin, which copies lgObj.WebPageInfo.
            OpenWebPage(userNo, PageSessionId);
            WorkThread.SendWorkMessage(new InvokeWrok(getMenus), new object[] { _userNo });
        }
        /// <summary>
        /// 提前初始化主界面 -- 双内核集成方案
        /// </summary>
        /// <param name="strHomeUrl">主界面URL</param>
        /// <param name="userNo">统一ID</param>
        private void OpenHomePageNew(string strHomeUrl, string userNo)
        {
            // Builds the home page host from strHomeWebUrl. The IE host gets a new ComBasicEx; the
            // Chromium host gets a new ComBasic stored in comFun so AccessLogin can give MainFrm
            // the same object.
            LogHelper.WriteInfoLog("OpenHomePage Start:");

            LogHelper.WriteInfoLog("初始化首页:sessionId:" + PageSessionId + "   isUseIE:" + isUseIE + "   userType:" + userType);
            if (isUseIE)
            {
                ComBasicEx comEx = new ComBasicEx();
                this.homePageOperation.CreatContent("syhome", this, isUseIE, userType, strHomeWebUrl, "", comEx);
            }
            else
            {
                comFun = new ComBasic();
                this.homePageOperation.CreatContent("syhome", this, isUseIE, userType, strHomeWebUrl, "", comFun);
            }

            LogHelper.WriteInfoLog("OpenHomePage end");
        }
        /// <summary>
        /// 提前初始化功能页面-菜单页 -- 双内核集成方案
        /// </summary>
        /// <param name="userNo">统一ID</param>
        /// <param name="sessionId">会话id</param>
        private void OpenWebPage(string userNo, string sessionId)
        {
            // Builds the function-page address and loads it in exWebPageOperation. The shared C9
            // token flags are cleared first and refilled only from this login's reply, so a token
            // from an earlier login does not carry over; the token is also added URL-encoded as
            // C9TOKN when a reply was parsed. Device fields follow, as in "&ip=…&mac=…&CPUNBR=…".
            LogHelper.WriteInfoLog("OpenWebPage Start:");



            #region  --2020.7.2 - 增加C9前置用户的C9Token解析
            string retData = string.Empty;
            SysCom.m_bGetC9Tkn = false;
            SysCom.m_sC9Tkn = string.Empty;
            C9LoginInfo c9Login = new C9LoginInfo();
            try
            {
                string sErrMsg = string.Empty;
                int res = FMBaseDllBLL.GetC9Msg(out retData, out sErrMsg);
                if (res == 1)
                {
                    if (!String.IsNullOrWhiteSpace(retData))
                    {
                        //将json字符串转化为对象
                        c9Login = JSONHelper.JSONToObject<SellaTro.Entity.C9LoginInfo>(retData);
                        if (c9Login == null)
                        {
                            LogHelper.WriteExceptionLog("C9MSGE 非法json");
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(c9Login.token))
                            {
                                SysCom.m_bGetC9Tkn = true;
                                SysCom.m_sC9Tkn = c9Login.token;
                            }
                        }
                    }
                }
                else
                {
                    LogHelper.WriteExceptionLog("OpenWebPage-GetC9Info failed: " + sErrMsg);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("OpenWebPage-GetC9Info error:" + ex.Message + "\r\n" + ex.StackTrace);
            }
            #endregion

            // lgObj comes from GetPageUrl, which returns before calling this method when SvrURL is
            // empty.
            strWebUrl = lgObj.WebPageInfo.SvrURL + "?token=" + lgObj.WebPageInfo.Token + "&lang=" + lgObj.WebPageInfo.Language + "&page=single";
            strWebUrl += "&ip=" + m_ipMacInfo.Ip + "&mac=" + m_ipMacInfo.Mac + "&CPUNBR=" + m_devBaseBoard.CPUNBR + "&DVCNAM=" + m_devBaseBoard.DVCNAM + "&MBDMFC=" + m_devBaseBoard.MBDMFC + "&MBDNBR=" + m_devBaseBoard.MBDNBR;

            //增加JS对象共享——C9Token（急速模式打开菜单无法获取C9-Token问题）
            if (c9Login != null && !String.IsNullOrEmpty(retData))
            {
                strWebUrl += "&C9TOKN=" + System.Web.HttpUtility.UrlEncode (c9Login.token, Encoding.UTF8);
            }

            LogHelper.WriteInfoLog("初始化菜单页:sessionId:" + sessionId + "   isUseIE:" + isUseIE);

            this.exWebPageOperation.CreatContent("", this, isUseIE, strWebUrl, "webPage");

            LogHelper.WriteInfoLog("OpenWebPage end");
        }

        /// <summary>
        /// Queued from GetPageUrl. It loads business info and menus from the library, decides which
        /// menus to hide, and then on the UI thread either shows the comError card with a retry
        /// button or calls AccessLogin. The values it gathers go into fields that AccessLogin
        /// copies into lgObjMain.
        /// </summary>
        private void getMenus(object[] objParm)
        {
            LogHelper.WriteInfoLog("获取菜单 Start:");
            string userNo = (string)objParm[0];

            LogHelper.WriteInfoLog("[getMenus] getBizInf(PageSessionId=" + PageSessionId);
            lgObjMain = FMBaseDllBLL.getBizInf(PageSessionId);
            // When getBizInf gives no user number, the library's login user id is used instead.
            if (string.IsNullOrEmpty(lgObjMain.LoginUser.USRNBR))
            {
                lgObjMain.LoginUser.USRNBR = FMBaseDllBLL.GetLoginUserID();
            }

            sysMenuStr = FMBaseDllBLL.GetSysMenu();
            strHelp = FMBaseDllBLL.GetHelpMenu();
            strUsrMnu = FMBaseDllBLL.GetUserMenu(languageCode);
            curLanguage = FMBaseDllBLL.GetCurrentLanguage();
            LogHelper.WriteInfoLog("获取菜单 end:");

            //二代租户使用“易记随机码”并且需要随机码－根据接口获取不需要显示的一级菜单
            string sRdmCod = string.Empty;
            string sErrMsg = string.Empty;
            string sFlg = string.Empty;
            int ret = FMBaseDllBLL.GetRdmCodFlgAfterLogin(out sFlg, out sRdmCod, out sErrMsg);
            LogHelper.WriteInfoLog(string.Format("GetRdmCodFlgAfterLogin: result={0}, strRdmCodFlg={1}", ret, sFlg));

            // The hidden-menu list is requested when the random-code flag is Y or m_sErpDoc from a
            // QR login is Y; otherwise it is cleared so a previous user's list is not reused.
            if ((1 == ret && sFlg.ToUpper().Equals("Y")) || m_sErpDoc.ToUpper().Equals("Y"))
            {
                m_sRdmCodFlg = sFlg;
                string strNotDisplayUsrMnu = string.Empty;
                FMBaseDllBLL.GetNotDisplayUserMenu(out strNotDisplayUsrMnu);

                m_sNotDisplayMenu = strNotDisplayUsrMnu;
                LogHelper.WriteInfoLog("GetNotDisplayUserMenu:" + strNotDisplayUsrMnu);
            }
            else
            {
                m_sNotDisplayMenu = string.Empty;
            }

            /* 应急问题(PRB0041861). 2020.09.23 */
            // 2020-11-26 获取主菜单时需告诉CBS端隐藏的一级菜单列表，否则查询全部菜单。
            try
            {
                // Cleared first so the list stays empty when the parameter is missing or the call
                // throws.
                SysCom.m_sHideFirstMenuList = string.Empty;
                Entity.PamInfo pamInfo = new Entity.PamInfo();
                ret = FMBaseDllBLL.getPamInf("USMENUDH", "USMENUDH", "HIDMNU", out pamInfo);
                if (1 == ret && null != pamInfo.PamNam && null != pamInfo.PamExt)
                {
                    // As in the module list parsing, full-width commas are turned into
                    // separators, so "A，B" becomes "A,B".
                    string sTmp1 = pamInfo.PamNam.Replace(" ", "").Replace("，", ",").Trim(',').TrimEnd(','); // 一级菜单														 
                    string sTmp2 = pamInfo.PamExt.Replace(" ", "").Replace("，", ",").Trim(',').TrimEnd(',');  // 二级菜单

                    SysCom.m_sHideFirstMenuList = sTmp1;
                    if (!string.IsNullOrEmpty(sTmp2))
                        SysCom.m_sHideFirstMenuList = SysCom.m_sHideFirstMenuList + "," + sTmp2;
                    LogHelper.WriteInfoLog("企业[" + ProjectNum + "]获取到一级菜单隐藏列表：" + SysCom.m_sHideFirstMenuList);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("获取USMENUDH参数失败：" + ex.Message);
            }
            /* 应急问题(PRB0041861). ~~ */

            string strExceptionMsg = "";

            //获取未登录异常提示消息

            if (FMBaseDllBLL.LoginExceptionMsg.Count > 0)
            {
                // Any collected library exception selects one of two localized headlines depending
                // on whether the text mentions FMBaseDll.dll; the collected text itself is not
                // shown, only the headline followed by strLoginMsg.
                StringBuilder sb = new StringBuilder();
                foreach (var str in FMBaseDllBLL.LoginExceptionMsg)
                {
                    sb.Append(str);
                }

                strExceptionMsg = sb.ToString();
                if (strExceptionMsg.Contains("FMBaseDll.dll"))
                {
                    strExceptionMsg = strLoginDllexceptionMsg + "\r\n";
                }
                else
                {
                    strExceptionMsg = strLoginexceptionMsg + "\r\n";
                }

                strExceptionMsg += strLoginMsg;
            }
            //无法获取菜单进入异常页面
            this.Dispatcher.Invoke(() =>
            {
                if (!string.IsNullOrEmpty(strExceptionMsg))
                {
                    comError.ErrorText = strExceptionMsg;
                    comError.SetBtnVisible(true);
                    // The same session id is passed for both ids, so the retry button later calls
                    // AccessLogin exactly as the success branch below does.
                    comError.SetLoginInfo(userNo, PageSessionId, PageSessionId);
                    setImgBtnEnable(false);
                    DisPlayCard("comError");
                }
                else
                {
                    LogHelper.WriteInfoLog("显示主界面开始");
                    AccessLogin(userNo, PageSessionId, PageSessionId);
                    LogHelper.WriteInfoLog("显示主界面结束");
                }
            });
        }
        /// <summary>
        /// 进入首页菜单
        /// </summary>
        private void AccessLogin(string userNo, string sId, string homeSId)
        {
            // Opens the main window. blMianFrmCreated and isLoginOuting stop a second window or
            // one during logout; the flag is set before MainFrm is created and cleared again if
            // anything throws, so a failed attempt can be retried from the comError card. On
            // success the login window hides and its advert timer stops.
            try
            {
                if (blMianFrmCreated || isLoginOuting)
                    return;

                LogHelper.WriteInfoLog("登录开始");
                #region  --2020.4.18【P0】增加获取客户设置的昵称
                string strNick = string.Empty;
                string strSND = string.Empty;
                // projectNam takes the nickname returned by the library.
                int ret_GetNickName = FMBaseDllBLL.getPrjNam(out strNick, out strSND);
                projectNam = strNick;
                #endregion

                // lgObjMain must already exist from getMenus; these lines merge the menu,
                // language, session and flag values gathered during the login.
                lgObjMain.StrUsrNumber = this._userNo;
                lgObjMain.IsSafeLogin = this.isSafeLogin;
                lgObjMain.CurLanguage = curLanguage;
                lgObjMain.LanguageCode = languageCode;
                lgObjMain.UserMenu = strUsrMnu;
                lgObjMain.HelpMenu = strHelp;
                lgObjMain.SysMenu = sysMenuStr;
                lgObjMain.ClinetId = sId;
                lgObjMain.WebPageInfo = lgObj.WebPageInfo;
                lgObjMain.RdmCodFlg = m_sRdmCodFlg;
                lgObjMain.ErpDoc = m_sErpDoc;
                lgObjMain.IsShowOAMCFlg = isShowOAMC;
                lgObjMain.NotDisplayMenu = m_sNotDisplayMenu;
                //登录用户类型
                lgObjMain.UserType = this.lgObj.UserType;
                logincontainer.outWarm = false;



                blMianFrmCreated = true;
                this.loginanimation.LoadSucd = true;

                // comFun is the ComBasic made in OpenHomePageNew for the Chromium path.
                MainFrm frm = new MainFrm(lgObjMain, this, comFun);

                frm.Show();
                if (jsObjMenu != null)
                {
                    jsObjMenu.SetHandle(frm);
                }

                //退出系统时要清理登录界面上的消息提示块。
                messageContainer.ClearMsg();
                Hide();//隐藏登录界面

                if (showAdvertTimer != null)
                {
                    showAdvertTimer.Stop();
                }

                LogHelper.WriteInfoLog("登录结束");

            }
            catch (Exception ex)
            {
                blMianFrmCreated = false; //异常未创建成功
                LogHelper.WriteExceptionLog("AccessLogin:" + ex.Message + "\r\n" + ex.StackTrace);
                MessageBox.Show(ex.Message + ex.StackTrace + "/r/n----LoginMainFrm");
            }
        }

        /// <summary>
        /// 主题设置和语言设置
        /// </summary>
        /// <param name="BoxType"></param>
        /// <param name="isLanguageChange"></param>
        /// <param name="isBtnClick"></param>
        void choseLanguage_ChangeLanguageEvent(int BoxType, bool isLanguageChange, bool isBtnClick)
        {
            // Raised by the language card. A language change clears the login messages, queues
            // work_initLogin so the library session restarts in the new language, queues the
            // language-code refresh and reloads texts through InitLanguage. isBtnClick also
            // toggles the language card through its button handler.
            if (isLanguageChange)
            {
                this.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        //语言切换时将消息块也清空
                        messageContainer.ClearMsg();
                    }), null);
                WorkThread.SendWorkMessage(new InvokeWrok((fp_objArray) =>
                {
                    work_initLogin(null);
                }), null);

                WorkThread.SendWorkMessage(new InvokeWrok(GetCurrentLanguageCode), null);
                InitLanguage();
            }
            if (isBtnClick)
            {
                choseLanguage_MouseLeftButtonDown(null, null);
            }
        }
        //翻译相关-登录切换语言
        public override void InitLanguage()
        {
            ////翻译相关
                LanguageStr.GetTransSrc();
            // SetUILanguage is handed over as a callback; InitTheamDesc then queues the
            // translation of the theme descriptions.
            LanguageStr.SendTheLastOneSingle(SetUILanguage);
            this.InitTheamDesc();
        }
        /// <summary>
        /// 获取当前语言编号
        /// </summary>
        /// <param name="objArray"></param>
        private void GetCurrentLanguageCode(object[] objArray)
        {
            // Reads the language code from the library. When it differs from languageCode,
            // needTrans is set and strings for the new code are loaded. BindTheam then runs on the
            // UI thread and assigns languageCode again from the registry value, so the field
            // normally ends with the registry-derived code.
            try
            {
                int iCurLanguageCode = FMBaseDllBLL.GetCurrentLanguageCode();
                if (iCurLanguageCode != languageCode)
                {
                    needTrans = true;
                    LanguageStr.GetContentsByLanguageCode(iCurLanguageCode);
                }
                else
                {
                    needTrans = false;
                }
                languageCode = iCurLanguageCode;
                this.Dispatcher.Invoke(() =>
                {
                    BindTheam(false);
                });
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetCurrentLanguageCode:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 绑定主题样式
        /// </summary>
        /// <param name="isInit"></param>
        private void BindTheam(bool isInit)
        {
            // Loads the theme list for the language and applies the theme named in the registry.
            // The language mapping is: no value gives 0, "Simplified Chinese" 936, "English" 437,
            // any other text 950. The click handler is attached only when isInit is true, because
            // each extra attachment would run it once more per click. Exceptions are logged and
            // the current theme stays.
            try
            {
                LogHelper.WriteDEBUGLog("BindTheam start");

                SkinBll skinBll = new SkinBll();

                object getlanguage = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")
                        ?.GetValue("Language");
                languageCode = getlanguage == null ? 0 : getlanguage.ToString() == "Simplified Chinese" ? 936 : getlanguage.ToString() == "English" ? 437 : 950;

                List<Theam> TheamList = skinBll.GetSkins(languageCode);
                theamcontainer.TheamList = TheamList;
                if (isInit)
                {
                    this.theamcontainer.TheamItemClickEvent += new TheamContainer.TheamItemClick(myTheam_TheamItemClickEvent);
                }
                object getTheamName = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")
                        ?.GetValue("Theam");
                string theamName = getTheamName == null ? "Default" : getTheamName.ToString();
                Theam selectTheam;
                if (string.IsNullOrEmpty(theamName))
                {
                    selectTheam = new Theam();
                    selectTheam.Name = "Default";
                    selectTheam.Path = "Default.xaml";
                }
                else
                {
                    // SingleOrDefault returns null when no theme has the name and throws when two
                    // share it; a throw lands in the catch below.
                    selectTheam = TheamList.SingleOrDefault<Theam>(r => r.Name == theamName);
                    //没找到
                    if (selectTheam == null)
                    {
                        selectTheam = new Theam();
                        selectTheam.Name = "Default";
                        selectTheam.Path = "Default.xaml";
                    }
                }
                ApplySkinFromMenuItem(selectTheam);
                LogHelper.WriteDEBUGLog("BindTheam end");
            }
            catch (Exception ex)
            {
                LogHelper.WriteDEBUGLog("BindTheam ex" + ex.Message + ",\r\n" + ex.Source);
            }
        }
        /// <summary>
        /// 主题设置
        /// </summary>
        /// <param name="theam"></param>
        /// <param name="isBtnClick"></param>
        private void myTheam_TheamItemClickEvent(Theam theam, bool isBtnClick)
        {
            // Applies a clicked theme only when its name differs from the registry value (a
            // missing value counts as empty, so any theme applies) and then refreshes the message
            // blocks; isBtnClick also toggles the theme card through its button handler.
            try
            {
                object getTheamName =
                Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")
                        ?.GetValue("Theam");
                string curTheam = getTheamName == null ? "" : getTheamName.ToString();
                if (curTheam != theam.Name)
                {
                    ApplySkinFromMenuItem(theam);
                    messageContainer.ApplySkin();
                }
                if (isBtnClick)
                {
                    myTheam_MouseLeftButtonDown(null, null);
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// 下载手机APP
        /// </summary>
        private void LoginPhoneClickEvent()
        {
            // Reuses the phone button handler, which toggles between the phone card and the login
            // card.
            try
            {
                phoneload_MouseLeftButtonDown(null, null);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("LoginPhoneClickEvent" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion
        #region Dll加载


        /// <summary>
        /// Shows the login box at its final position straight away: margin 553 is 631 − 78, and 78
        /// is the total that DrawRegion's steps add up to from 0.
        /// </summary>
        public void CreateTimer()
        {
            brdLogin.Visibility = Visibility.Visible;
            RectRegionVisible.CreateLoginRegionCenter(hwnd, 2, 78, dpixRatio, CenterPX);
            brdLogin.Margin = new Thickness(553, 20, 0, 0);
            brdLogin.Opacity = 1;
        }

        /// <summary>
        /// Slide step per tick: ticks 0–2 and 22–24 add 0, 3–5 and 19–21 add 1, 6, 17 and 18 add 2,
        /// 7 adds 3, 8 adds 5, 9 and 14 add 6, 10 and 13 add 8, 11 and 12 add 11, 15 and 16 add 4.
        /// Over 25 ticks that sums to 78, so from 0 the box ends at margin 631 − 78 = 553, where
        /// CreateTimer places it.
        /// </summary>
        public void DrawRegion(object sender, EventArgs e)
        {

            if (time >= 0 && time < 3 || time >= 22 && time < 25)
            {
                MovePX = MovePX;
            }
            else if (time >= 3 && time < 6 || time >= 19 && time < 22)
            {
                MovePX = MovePX + 1;
            }
            else if (time >= 5 && time < 7 || time >= 17 && time < 19)
            {
                MovePX = MovePX + 2;
            }
            else if (time == 7)
            {
                MovePX = MovePX + 3;
            }
            else if (time == 8)
            {
                MovePX = MovePX + 5;
            }
            else if (time >= 15 && time < 17)
            {
                MovePX = MovePX + 4;
            }
            else if (time == 9 || time == 14)
            {
                MovePX = MovePX + 6;
            }
            else if (time == 10 || time == 13)
            {
                MovePX = MovePX + 8;
            }
            else if (time == 11 || time == 12)
            {
                MovePX = MovePX + 11;
            }

            // The window region follows the box on every tick.
            RectRegionVisible.CreateLoginRegionCenter(hwnd, 2, MovePX, dpixRatio, CenterPX);

            int iRightValue = 631 - MovePX;
            int iTopValue = 20;
            brdLogin.Margin = new Thickness(iRightValue, iTopValue, 0, 0);

            // Opacity grows by opacityadd on ticks 0 to 24 and is rounded to four decimals each
            // time.
            if (time < 25)
            {
                brdLogin.Opacity = Convert.ToDouble((brdLogin.Opacity + opacityadd).ToString("N4"));
            }
            // Tick 24 stops the timer; time is still incremented to 25 afterwards.
            if (time >= 24)
            {
                GetVisibilityStatus.Stop();
            }
            time++;
        }


        /// <summary>
        /// The drag is queued at Background priority and the button state is checked again inside,
        /// so DragMove starts only if the left button is still down when the queued action runs.
        /// </summary>
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Dispatcher.BeginInvoke(
                          new Action(() =>
                          {
                              if (e.LeftButton == MouseButtonState.Pressed)
                                  DragMove();
                          }), System.Windows.Threading.DispatcherPriority.Background, null);
        }


        /// <summary>
        /// Runs once the window has a native handle, and the order matters: hwnd is taken before
        /// SetDefaultUser compares it with the foreground window, DPI is measured before the region
        /// and layout use it, WndProc is hooked before the library can post messages, and initDll
        /// is queued last with true so it also calls CreateTimer.
        /// </summary>
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LogHelper.WriteDEBUGLog("Login Window_Loaded start");
            
            setImgBtnEnable(false);
            //当前系统标识
            this.loginanimation.IsCBSTT = IsTT;

            hwnd = new WindowInteropHelper(this).Handle;
            //设置默认第一个用户
            SetDefaultUser();

            System.Drawing.Graphics Graphics_Origin = System.Drawing.Graphics.FromHwnd(hwnd);
            // Example: 120 DPI gives 1.25.
            dpixRatio = Graphics_Origin.DpiX / 96.0f;
            System.Windows.Forms.Screen Screen = System.Windows.Forms.Screen.FromHandle(hwnd);

            // 当前分辨率
            ScreenSize = ((int)SystemParameters.PrimaryScreenWidth).ToString() + "*" + ((int)SystemParameters.PrimaryScreenHeight).ToString();

            // 埋点辅助字段
            BuriedPointBLL.ScreenSize = ScreenSize.ToString();
            BuriedPointBLL.OSversion = Environment.OSVersion.Platform + ""; //windows版本
            BuriedPointBLL.OSbit = Environment.Is64BitOperatingSystem ? "64bit" : "32bit"; //获取操作系统位数
            BuriedPointBLL.SysPageSize = Math.Round(Environment.SystemPageSize / 1024.0, 2) + " GB"; //获取系统当前内存页面大小

            BuriedPointBLL.IEversion = SysCom.GetIeVersionstr();

            int ScreenWidth = Screen.WorkingArea.Width;

            // Example: a 1366-pixel working area at ratio 1.5 is 910 wide, under 955, so CenterPX
            // becomes 0 and the panel is left-aligned; 1920 pixels at 1.0 keeps 40 and a centered
            // panel.
            CenterPX = (int)(ScreenWidth / dpixRatio) < 955 ? 0 : 40;
            DPLlogin.HorizontalAlignment = (int)(ScreenWidth / dpixRatio) < 955 ? (HorizontalAlignment.Left) : HorizontalAlignment.Center;

            RectRegionVisible.CreateLoginRegionCenter(hwnd, 0, 0, dpixRatio, CenterPX);

            CreateTimer();
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;

            if (source != null)
            {
                // The library's custom messages arrive through WndProc, so it has to be hooked
                // before initDll runs.
                source.AddHook(WndProc);
            }

            // Library initialization runs as queued work; the true argument makes initDll call
            // CreateTimer again on success.
            WorkThread.SendWorkMessage(new InvokeWrok(initDll), new object[] { true });
        }
        /// <summary>
        /// 设置默认第一个用户
        /// </summary>
        private void SetDefaultUser()
        {
            // Fills the account boxes from the value names under the User registry key and uses
            // the data of the first value as the default user; the phone box gets only names
            // GetPhoneAccount accepts. Focus moves to the password box only when this window is in
            // the foreground and a user name is filled, and blSetPwdFocus asks the next frame load
            // to repeat it.
            RegistryKey rKeyUsers = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\User");
            if (rKeyUsers != null)
            {
                string[] users = rKeyUsers.GetValueNames();
                string defUser = "";
                if (users.Length > 0 && users != null)
                {
                    object obj = rKeyUsers.GetValue(users[0].ToString());
                    if (obj != null)
                    {
                        defUser = obj.ToString();
                    }
                }
                logincontainer.usInput.SetUserNames(users, defUser);
                logincontainer.usPhone.SetUserNames(GetPhoneAccount(users), defUser);

                IntPtr activeHwnd = Win32API.GetForegroundWindow();
                if (logincontainer.usInput.txtUsrInput.Text != "" && activeHwnd == hwnd)
                {
                    blSetPwdFocus = true;
                    logincontainer.uPwd.setFocus();
                }
            }

        }
        /// <summary>
        /// Starts a login session in the library and, on success, readies the UI for input.
        /// SetLoginHandle comes before InitLogin so the library has this window's handle. On
        /// failure it returns false and leaves the waiting state in place. On success it clears
        /// PageSessionId and calls GetSession, so the id in use comes from the page loaded after
        /// this initialization; the first-show timing event is sent once and not for re-logins.
        /// </summary>
        public bool work_initLogin(object[] fp_paramArray)
        {
            FMBaseDllBLL.SetLoginHandle(hwnd);
            bool loginRes = FMBaseDllBLL.InitLogin();
            this.isinitSuc = loginRes;
            if (loginRes)
            {
                this.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        logincontainer.btnLogin.IsEnabled = true;
                        logincontainer.LoginBtnBackGround = true;
                        setImgBtnEnable(true);
                        logincontainer.lbError.Text = "";

                        // isFirstLogin is cleared after the first event, so later
                        // re-initializations do not send the timing event again.
                        if (!IsRelogin&&isFirstLogin)
                        {
                            dtShowLoginEndTime = DateTime.Now;
                            BuriedPointBLL.BuriedPoint(new BuriedInfo()
                            {
                                OBJCOD = "Show-LoginPage-RunTime",
                                EVTCOD = "click",
                                OBJTYP = "EVT",
                                STATIM = BuriedPointBLL.ShowLoginStartTime,
                                ENDTIM = dtShowLoginEndTime,
                                USRNBR = strUserNum,
                                PRJCOD = projectNum.ToString(),
                                OTHINF = ""
                            });
                            isFirstLogin = false;
                        }
                    }), null);
                this.PageSessionId = "";

                // projectNum is refreshed here; InitAdvert below reads it through ProjectNum to
                // choose the cached advert folder.
                this.projectNum = FMBaseDllBLL.getPrjCod();

                //为了登录页面切换企业时，广告图片变化
                this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    if (!IsMini)
                    {
                        InitAdvert();
                    }
                }), null);

                //获取密码焦点
                this.Dispatcher.BeginInvoke(
                          new Action(() =>
                          {
                              IntPtr activeHwnd = Win32API.GetForegroundWindow();
                              if (activeHwnd == hwnd && logincontainer.usInput.txtUsrInput.Text != "")
                              {
                                  blSetPwdFocus = true;
                                  logincontainer.uPwd.setFocus();
                              }
                          }), null);

                ////获取session
                GetSession(null);

                this.Dispatcher.Invoke(new Action(delegate
                {
                    logincontainer.StartCheckUK();
                    // The flag is passed before it is set, so the system information is sent only
                    // on the first successful call.
                    SystemInfoBuried(isSysInfoburied);
                    isSysInfoburied = true;

                }));
                return true;
            }
            return false;
        }

        /// <summary>
        /// 网络理财 - 系统信息埋点
        /// </summary>
        /// <param name="isSysInfoburied"></param>
        private void SystemInfoBuried(bool isSysInfoburied)
        {
            // Copies the user and project numbers into the tracking helper each time, and sends
            // the system information only when isSysInfoburied is false.
            BuriedPointBLL.strUserNum = strUserNum;
            BuriedPointBLL.strProjectNum1 = projectNum;
            if (!isSysInfoburied)
            {
                BuriedPointBLL.SetSystemInfoBuried();
            }
        }

        /// <summary>
        /// Loads the native library with the window handle. After a successful load it downloads
        /// host files, reads supported languages and runs work_initLogin; if that succeeds it sets
        /// up language and theme on the UI thread, checks for updates and passes device, network
        /// and version data to the library. If login init fails the login box still appears but the
        /// certificate check is stopped; if the library fails to load only CreateTimer runs.
        /// </summary>
        private void initDll(object[] objParam)
        {
            if (FMBaseDllBLL.InitDll(true, hwnd) == 1)
            {
                this.isInitDll = true;
                FMBaseDllBLL.DownloadHostFiles();

                // 企业登录前置服务配置
                // 用于依据企业定制个性化内容
                FMBaseDllBLL.GetSupportedLanguages();

                if (work_initLogin(null))
                {
                    FMBaseDllBLL.InitLoginNames();
                    strServerUrl = FMBaseDllBLL.getServerUrl();

                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        this.logincontainer.StartCheckUK();
                        if (objParam != null && bool.Parse(objParam[0].ToString()))
                        {
                            CreateTimer();
                        }
                        /*-----------登录界面样式--------------*/
                        //初始化变量
                        this.ChoselagNew.IsMini = IsMini;
                        languageCode = ChoselagNew.GetCurrentLanguageCode();
                        this.theamcontainer.IsMini = IsMini;
                        this.theamName = theamcontainer.SelectTheam("", true);

                    }));

                    //翻译相关
                    LanguageStr.GetTransSrc();
                    LanguageStr.SendTheLastOneSingle(SetUILanguage);
                    this.InitTheamDesc();

                    // The update check runs after login init because isHasUpdateC7 builds its URLs
                    // from strCIDURL, which GetSession set inside work_initLogin.
                    this.isHasUpdate(objParam);

                    //设置IpMac地址
                    SetIpMac(m_ipMacInfo.Ip, m_ipMacInfo.Mac);
                    //设置设备信息和主机信息
                    SetDevBaseBoard(m_devBaseBoard.CPUNBR, m_devBaseBoard.DVCNAM, m_devBaseBoard.MBDMFC, m_devBaseBoard.MBDNBR);
                    //用户版本信息
                    SetUserVersionInfo(m_userVersionInfo.CLTVSN, m_userVersionInfo.BRWSER, m_userVersionInfo.DVCEOS, m_userVersionInfo.DVCOSV);
                }
                else
                {
                    //翻译相关
                    LanguageStr.GetTransSrc();
                    this.InitTheamDesc();
                    strServerUrl = FMBaseDllBLL.getServerUrl();
                    this.Dispatcher.BeginInvoke(new Action(
                        delegate
                        {
                            CreateTimer();
                            if (logincontainer.checkTimer != null)
                            {
                                logincontainer.checkTimer.Stop();
                                LogHelper.WriteInfoLog("停止证书卡检查");
                            }
                            /*-----------登录界面样式--------------*/
                            //初始化变量
                            this.ChoselagNew.IsMini = IsMini;
                            languageCode = ChoselagNew.GetCurrentLanguageCode();
                            this.theamcontainer.IsMini = IsMini;
                            this.theamName = theamcontainer.SelectTheam("", true);
                        }), null);

                }
            }
            else
            {
                this.Dispatcher.BeginInvoke(new Action(
                        delegate
                        {
                            CreateTimer();

                        }), null);
            }

        }

        /// <summary>
        /// Raised by the settings window after connection settings change. The card enters its
        /// waiting state through the dispatcher, then login is re-initialized on the calling
        /// thread; on success stored accounts are reloaded and updates checked again. The server
        /// address is re-read in both cases.
        /// </summary>
        private void InintLoginWinEvent()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                setImgBtnEnable(false);
                logincontainer.lbError.Text = strLoginWait;
                logincontainer.LoginState = false;
                logincontainer.btnLogin.IsEnabled = false;
                logincontainer.LoginBtnBackGround = false;
                logincontainer.reSetInfo();
            }), null);

            if (work_initLogin(null))
            {
                work_getAccountList(null);
                this.isHasUpdate(null);
                //翻译相关
                LanguageStr.GetTransSrc();
                this.InitTheamDesc();
            }
            strServerUrl = FMBaseDllBLL.getServerUrl();

        }
        #endregion

        #region 设置按钮事件
        /// <summary>
        /// 设置按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetConfigBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
           
            // m_bChangeEnv is cleared before the modal settings window opens. If the window sets
            // it, a new instance of the program is started and the current process is killed, so
            // nothing after this handler runs.
            SysCom.m_bChangeEnv = false;

            CBSControl.CBS6Control.SetConfigWindow win = new CBSControl.CBS6Control.SetConfigWindow(true, this);
            win.Owner = this;
            win.LoginEvent += new CBSControl.CBS6Control.SetConfigWindow.IntEvent(InintLoginWinEvent);
            win.ShowDialog();

            if (SysCom.m_bChangeEnv)
            {
                System.Diagnostics.Process.Start(System.Windows.Forms.Application.ExecutablePath);
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
        #endregion

        /// <summary>
        /// 是否有更新
        /// </summary>
        public void isHasUpdate(object[] parArrau)
        {
            // The C9 check runs first; the C7 check runs only when no C9 update panel was shown.
            if (!isHasUpdateC9())
            {
                isHasUpdateC7();
            }
        }

        /// <summary>
        /// Decides whether the client should take the C9 update and shows that panel. The show flag
        /// comes from SYCLTUPA, falling back to SYCLTUPS; only with it set are the required modules
        /// compared with the migrated ones. If every required module is migrated, the C9 server's
        /// latest version is fetched, the panel is shown and true is returned; any missing step
        /// returns false.
        /// </summary>
        public bool isHasUpdateC9()
        {
            string strVersion = string.Empty;
            string strUpdateText = string.Empty;
            string strCource = string.Empty;
            string sUpdateFileMd5 = string.Empty;

            Entity.PamInfo pamInfo = null;
            int result = 0;
            string sData = string.Empty;
            string sErrCod = string.Empty;
            string sClTShw = string.Empty;
            string sErrMsg = string.Empty;
            string inMigODL = string.Empty;

            bool bshow = false; //是否显示C9客户端升级登录前置
            bool isUpdateC9 = false; //是否需要升级到C9 

            pamInfo = new Entity.PamInfo();
            result = FMBaseDllBLL.getPamInfV3("SYCLTUPA", "SYCLTUPA", "CLTSHW", out pamInfo);
            if (1 == result && !string.IsNullOrEmpty(pamInfo.PamNam))
            {
                sClTShw = pamInfo.PamNam;
            }

            // The show flag counts as set when it is Y in any letter case.
            if (sClTShw.ToUpper().Equals("Y"))
            {
                bshow = true;
            }
            else
            {
                pamInfo = new Entity.PamInfo();
                result = FMBaseDllBLL.getPamInfV3("SYCLTUPS", "SYCLTUPS", "CLTSHW", out pamInfo);
                if (1 == result && !string.IsNullOrEmpty(pamInfo.PamNam))
                {
                    if (pamInfo.PamNam.ToUpper().Equals("Y"))
                    {
                        bshow = true;
                    }
                }
            }

            if (bshow)
            {
                pamInfo = new Entity.PamInfo();
                result = FMBaseDllBLL.getPamInfV3("SYCLTMIG", "SYCLTMIG", "MIGLST", out pamInfo);
                if (1 == result && !string.IsNullOrEmpty(pamInfo.PamNam))
                {
                    inMigODL = pamInfo.PamNam;
                    // Example: PamNam " A，B " and PamExt "C" give inMigODL "A,B,C".
                    string sTmp1 = pamInfo.PamNam.Replace(" ", "").Replace("，", ",").Trim(',');														 
                    string sTmp2 = (pamInfo.PamExt ?? string.Empty).Replace(" ", "").Replace("，", ",").Trim(',');
                    inMigODL = sTmp1;
					if (!string.IsNullOrEmpty(sTmp2))
                        inMigODL = inMigODL + "," + sTmp2;
                }

                string outMigrated = string.Empty;
                string outErrMsgm = string.Empty;
                result = FMBaseDllBLL.QueryMigratedModule(out outMigrated, out outErrMsgm);
                if (1 == result)
                {
                    SysCom.m_sHasMigrated = outMigrated;                  
                }
                else
                    LogHelper.WriteExceptionLog("QueryMigratedModule error: " + outErrMsgm);

                //取出单引号或双引号包裹的已迁移模块名
                var pattern = "[\"']([^\"']+)[\"']";
                // The regex keeps each name written in single or double quotes, so ["A","B"] gives
                // {A, B}. A required list "A" is a subset and sets isUpdateC9; "A,C" is not. An
                // empty required list is a subset of any set, so it also sets isUpdateC9.
                var matches = Regex.Matches(outMigrated, pattern).Cast<Match>().Select(m => m.Groups[1].Value);
                var outMigratedSet = new HashSet<string>(matches);
                var inMigODLSet = new HashSet<string>(inMigODL.Split(',').Where(s => !string.IsNullOrEmpty(s)));
                isUpdateC9 = inMigODLSet.IsSubsetOf(outMigratedSet);
            }

            //如果是C9，进行C9端的版本获取
            if (isUpdateC9)
            {
	
                // GetC9WebUrl fills SysCom.m_sC9WebUrl when the parameter is found; that shared
                // value, not the returned string, is passed on below.
                GetC9WebUrl();
                strVersion = string.Empty;
                strUpdateText = string.Empty;
                strCource = string.Empty;
                sUpdateFileMd5 = string.Empty;

                string json = getC9UpdateInfo(SysCom.m_sC9WebUrl);
                if (string.IsNullOrEmpty(json))
                {
                    LogHelper.WriteExceptionLog("获取CBS9客户端更新信息失败，请检查应管是否维护了CBS9客户端版本信息");
                    return false;
                }

                C9UpdateInfo c9UpdateInfo = parseC9UpdateInfoResponse(json);
                if (c9UpdateInfo == null)
                {
                    return false;
                }

                SysCom.m_sC9UpdateText = c9UpdateInfo.description;
                strUpdateText = c9UpdateInfo.description;
                strVersion = c9UpdateInfo.versonName;
                strCource = c9UpdateInfo.winFileKey;
                sUpdateFileMd5 = c9UpdateInfo.winMd5;

                //登录容器没有弹出的情境下
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // The panel receives the version text, the download key and the checksum, then
                    // is shown with the update icon.
                    updatePnlC9.txtVersion2.Tag = strVersion;
                    updatePnlC9.txtVersion2.Text = LanguageStr.getLocalTrans("WSLG027") + strVersion;
                    updatePnlC9.IsUpdate = isUpdateC9;
                    updatePnlC9.StrCource = strCource;
                    updatePnlC9.FileMd5 = sUpdateFileMd5;
                    updatePnlC9.setUpdateUI();
                    DisPlayCard("updatePnlC9");
                    imgUpdate.Visibility = Visibility.Visible;
                }));

                return true;
            }

            return false;
        }

        /// <summary>
        /// CBS7的名单管控和更新控制
        /// </summary>
        public void isHasUpdateC7()
        {
            // C7 update handling. When the library reports an update and ForceUpgrade opens the
            // forced update window, only the login card and default button positions are restored.
            // Otherwise the update panel gets its info and download addresses; with an update it
            // is shown unless the UpdateRemind setting is "1", in which case the panel handler's
            // "0" branch shows the login card with the update icon.
            string strVersion = "";
            bool isUpdate = FMBaseDllBLL.GetUpdateAndVer(out strVersion);
            if (isUpdate && ForceUpgrade(strVersion))
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DisPlayCard("logincontainer");
                    if (IsMini)
                    {
                        SetConfigBtn.SetValue(Canvas.LeftProperty, Convert.ToDouble(104));
                        choseLanguage.SetValue(Canvas.LeftProperty, Convert.ToDouble(146));
                        phoneload.SetValue(Canvas.LeftProperty, Convert.ToDouble(188));
                    }
                    else
                    {
                        // Without the update icon the four buttons sit at 80, 122, 164 and 206, 42
                        // pixels apart; the update branches of DisPlayCard use 62 to 230 to make
                        // room for the icon.
                        SetConfigBtn.SetValue(Canvas.LeftProperty, Convert.ToDouble(80));
                        choseLanguage.SetValue(Canvas.LeftProperty, Convert.ToDouble(122));
                        myTheam.SetValue(Canvas.LeftProperty, Convert.ToDouble(164));
                        phoneload.SetValue(Canvas.LeftProperty, Convert.ToDouble(206));
                    }
                    imgUpdate.Visibility = Visibility.Hidden;
                }), null);

                return;
            }

            //设置更新界面样式
            this.Dispatcher.BeginInvoke(
            new Action(() =>
            {
                // The token in strCIDURL is replaced to reach the update files, for example
                // ".../common!getcid.do" becomes ".../AutoUpdateNew/…/upinfo/systemLog.json".
                updatePnl.UpdateUrl = strCIDURL.Replace("common!getcid.do", "AutoUpdateNew/SellaTro/upinfo/systemLog.json");
                //如果有升级tt去更新tt指定URL

                if (IsTT)
                {
                    updatePnl.StrGetCource = strCIDURL.Replace("common!getcid.do", "AutoUpdateNew/SellaTro/cbsttUpdate.html");
                }
                else
                {
                    updatePnl.StrGetCource = strCIDURL.Replace("common!getcid.do", "AutoUpdateNew/SellaTro/newupdate.html");
                }


                if (isUpdate)
                {
                    updatePnl.txtVersion2.Tag = strVersion;
                    updatePnl.txtVersion2.Text = LanguageStr.getLocalTrans("WSLG027") + strVersion;
                    updatePnl.IsUpdate = isUpdate;
                }

                if (isUpdate && SysCom.GetAppSetting("UpdateRemind") != "1")
                {
                    DisPlayCard("updatePnl");
                    imgUpdate.Visibility = Visibility.Visible;
                }
                else
                {
                    if (isUpdate)
                    {
                        this.updatePnl_UpdateBtnClickEvent("0");
                    }
                    else
                    {
                        DisPlayCard("logincontainer");
                        if (IsMini)
                        {
                            SetConfigBtn.SetValue(Canvas.LeftProperty, Convert.ToDouble(104));
                            choseLanguage.SetValue(Canvas.LeftProperty, Convert.ToDouble(146));
                            phoneload.SetValue(Canvas.LeftProperty, Convert.ToDouble(188));
                        }
                        else
                        {
                            //没有下载框出现时候的按钮样式
                            SetConfigBtn.SetValue(Canvas.LeftProperty, Convert.ToDouble(80));
                            choseLanguage.SetValue(Canvas.LeftProperty, Convert.ToDouble(122));
                            myTheam.SetValue(Canvas.LeftProperty, Convert.ToDouble(164));
                            phoneload.SetValue(Canvas.LeftProperty, Convert.ToDouble(206));
                        }
                        imgUpdate.Visibility = Visibility.Hidden;
                    }
                }


            }), null);
        }

        /// <summary>
        /// 判断客户端版本显示是否处于强制提醒升级范围
        /// </summary>
        /// <param name="latestVersion">最新版本</param>
        /// <returns></returns>
        private bool ForceUpgrade(string latestVersion)
        {
            // Returns true when the installed client version lies inside a forced-upgrade range,
            // after queuing the forced update window. The range comes from SYCLTVSN, and only when
            // neither bound has a valid format does it fall back to SYCLTDWN. The installed
            // version from the registry is passed as the first argument of CheckVersion; any
            // exception is logged and false returned.
            bool bShow = false;//是否处于强制更新范围
            try
            {
                string strSource;
                Entity.PamInfo pamInfo = null;             
                int result = 0;               
                string sMax = string.Empty;
                string sMin = string.Empty;
                string sData = string.Empty;
                string sErrCod = string.Empty;

                pamInfo = new SellaTro.Entity.PamInfo();
                result = FMBaseDllBLL.getPamInfV3("SYCLTVSN", "SYCLTVSN", "MINVES", out pamInfo); 
                // The minimum is taken only when non-empty, the maximum whenever it is non-null;
                // an empty maximum later fails the format check.
                if (1 == result && !string.IsNullOrEmpty(pamInfo.PamNam))
                {
                    sMin = pamInfo.PamNam; 
                }

                pamInfo = new SellaTro.Entity.PamInfo();
                result = FMBaseDllBLL.getPamInfV3("SYCLTVSN", "SYCLTVSN", "MAXVES", out pamInfo); 
                if (1 == result && null != pamInfo.PamNam)
                {
                    sMax = pamInfo.PamNam; 
                }

                if (!IsVersionFormatValid(sMin) && !IsVersionFormatValid(sMax))
                {
                        //获取客户端下载区的版本上下限
                        pamInfo = new SellaTro.Entity.PamInfo();
                        result = FMBaseDllBLL.getPamInfV3("SYCLTDWN", "SYCLTDWN", "MINVES", out pamInfo);
                        if (1 == result && !string.IsNullOrEmpty(pamInfo.PamNam))
                        {
                            sMin = pamInfo.PamNam;
                        }

                        pamInfo = new SellaTro.Entity.PamInfo();
                        result = FMBaseDllBLL.getPamInfV3("SYCLTDWN", "SYCLTDWN", "MAXVES", out pamInfo); 
                        if (1 == result && null != pamInfo.PamNam) 
                        {
                            sMax = pamInfo.PamNam; 
                        }

                        LogHelper.WriteInfoLog("企业[" + ProjectNum + "]获取到租户CBS7客户端强制升级版本范围：[ " + sMin + ", " + sMax + " ]");
                }
                else
                {
                    LogHelper.WriteInfoLog("获取到全部租户CBS7客户端强制升级版本范围：[ " + sMin + ", " + sMax + " ]");
                }

                // A missing key or value throws here and the catch makes the method return false.
                object appVer = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application").GetValue("Version");
                string curVersion = appVer.ToString();


                /*
                 * 调界面升级页面
                 */

                if (CheckVersion(curVersion, sMin, sMax))//条件成立则打开组件的原有强制升级界面
                {

                    strSource = strCIDURL.Replace("common!getcid.do", "AutoUpdateNew/SellaTro/newupdate.html");

                    // The window is shown later through the dispatcher, so the method returns true
                    // before the user sees it.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        UpdateWindow win = new UpdateWindow(strSource);
                        win.Owner = Window.GetWindow(this);
                        win.ShowDialog();
                    }), null);

                    bShow = true;
                }

            }
            catch (Exception e)
            {
                LogHelper.WriteExceptionLog("ForceUpgrade 异常：" + e.Message);
            }

            return bShow;
        }

        /// <summary>
        /// Resolves the C9 front-end address, reading the SSOCBSUL parameter only while
        /// SysCom.m_sC9WebUrl is empty and storing a non-empty value there. An empty or missing
        /// value leaves the shared field empty, and getC9UpdateInfo then returns null. The return
        /// value is the found address when one was read, otherwise the built-in default.
        /// </summary>
        private string GetC9WebUrl()
        {
            string sClTUpUrl = "https://cbscloud.bankportal.example";

            if (string.IsNullOrEmpty(SysCom.m_sC9WebUrl))
            {
                string sData = string.Empty;
                string sErrCod = string.Empty;
                string sClTShw = string.Empty;
                string sErrMsg = string.Empty;

                try
                {
                    Entity.PamInfo pamInfo = new SellaTro.Entity.PamInfo();
                    int result = FMBaseDllBLL.getPamInfV3("SSOCBSUL", "SSOCBSUL", "PRDURL", out pamInfo);
                    if (1 == result && null != pamInfo.PamNam)
                    {
                        sClTUpUrl = pamInfo.PamNam;
                        if (string.IsNullOrEmpty(sClTUpUrl))
                        {
                            LogHelper.WriteExceptionLog("获取到的C9前端域名地址为空！");
                        }
                        else
                        {
                            SysCom.m_sC9WebUrl = sClTUpUrl;
                            LogHelper.WriteInfoLog("获取C9前端域名地址：" + sClTUpUrl);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog("获取SSOCBSUL参数失败：" + ex.Message);
                }

            }
            return sClTUpUrl;
        }

        /// <summary>
        /// Fetches the latest C9 client version as JSON with a GET request. The emptiness test
        /// reads SysCom.m_sC9WebUrl rather than webUrl. The API path is resolved against webUrl by
        /// Uri rules: with a trailing slash the path is appended, without one it replaces the
        /// base's last segment. An HTTP error status still yields its body through
        /// WebException.Response; other failures are logged and an empty string is returned.
        /// </summary>
        private string getC9UpdateInfo(string webUrl)
        {
            
            if (string.IsNullOrEmpty(SysCom.m_sC9WebUrl))
            {
                LogHelper.WriteExceptionLog("getC9UpdateInfo: c9WebUrl is empty!");
                return null;
            }

            string response = string.Empty;
            try
            {
                string versionType = "C9_CLIENT";
                string api = $"/api/cbs8-opr-platform-service/version-upgrade/query-max-version?versionType={versionType}";

                Uri url = new Uri(new Uri(webUrl), api.TrimStart('/'));

                LogHelper.WriteInfoLog("获取C9直联状态请求地址：" + url.ToString());

                HttpWebRequest http = WebRequest.Create(url) as HttpWebRequest;

                CookieContainer cc = new CookieContainer();
                http.CookieContainer = cc;
                http.AllowAutoRedirect = true;
                // MaximumResponseHeadersLength is measured in kilobytes, so 1024 allows about 1 MB
                // of headers.
                http.MaximumResponseHeadersLength = 1024;
                http.Method = "GET";
                http.AllowAutoRedirect = true;
                http.ContentType = "application/json";

                HttpWebResponse ri;
                try
                {
                    ri = (HttpWebResponse)http.GetResponse();
                }
                catch (WebException ex)
                {
                    ri = (HttpWebResponse)ex.Response;
                }


                Stream si = ri.GetResponseStream();
                StreamReader sr = new StreamReader(si);

                response = sr.ReadToEnd();

                LogHelper.WriteInfoLog($"响应内容content：{response}");

                ri.Close();
                sr.Close();
                si.Close();
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("getC9UpdateInfo Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }

            return response;
        }

        /// <summary>
        /// Returns the data part only when code is "0" and data is present; a reply with any other
        /// code logs its msg, and unparsable JSON is logged, both returning null.
        /// </summary>
        private C9UpdateInfo parseC9UpdateInfoResponse(string json)
        {
            try
            {
                C9UpdateInfoResponse responseInfo = JSONHelper.JSONToObject<C9UpdateInfoResponse>(json);
                if (responseInfo != null && responseInfo.code == "0" && responseInfo.data != null)
                {
                    return responseInfo.data;
                }
                else if (responseInfo != null)
                {
                    LogHelper.WriteExceptionLog($"获取C9更新信息失败: {responseInfo.msg}");
                }
                else
                {
                    LogHelper.WriteExceptionLog("解析C9更新信息JSON失败");
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog($"JSON解析错误: {ex.Message}");
            }

            return null;
        }

        // 使用正则表达式验证格式并检查版本范围
        private bool CheckVersion(string latestVersion, string minVersion, string maxVersion)
        {
            bool isValid = false;

            // 验证第一个版本号格式
            if (!IsVersionFormatValid(latestVersion))
            {
                LogHelper.WriteExceptionLog("服务器最新版本号格式不正确：" + latestVersion);
                return isValid;
            }

            // 验证第二个和第三个版本号格式
            if (!IsVersionFormatValid(minVersion))
            {
                LogHelper.WriteWarnLog("参数设置的最低版本号格式不正确：" + minVersion);
                return isValid;
            }
            if (!IsVersionFormatValid(maxVersion))
            {
                LogHelper.WriteWarnLog("参数设置的最高版本号格式不正确：" + maxVersion);
                return isValid;
            }

            // 检查版本号是否在范围内
            isValid = IsVersionInRange(latestVersion, minVersion, maxVersion);

            return isValid;
        }

        // 检查是否在范围内的方法
        public static bool IsVersionInRange(string version, string minVersion, string maxVersion)
        {
            Version v = new Version(version);
            Version min = new Version(minVersion);
            Version max = new Version(maxVersion);

            return v >= min && v <= max;
        }

        // 定义正则表达式来验证格式
        public static bool IsVersionFormatValid(string version)
        {
            Regex regex = new Regex(@"^\d{1}\.\d{1,3}\.\d{1,3}\.1\d{2}$");
            return regex.IsMatch(version);
        }

        #region 界面背景切换

        /// <summary>
        /// 设置按钮高亮显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetConfigBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover brightens only enabled buttons, so the 0.2 opacity that setImgBtnEnable gives
            // disabled buttons stays; the other top buttons follow the same rule.
            if (SetConfigBtn.IsEnabled)
            {
                SetConfigBtn.Opacity = 1;
            }
        }

        private void SetConfigBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            if (SetConfigBtn.IsEnabled)
            {
                SetConfigBtn.Opacity = .8;
            }
        }

        /// <summary>
        /// 语言按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void choseLanguage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Toggles the language card. When it is hidden the three button images are swapped and
            // the card is shown through DisPlayCard; when it is shown the button image is restored
            // and the login card returns. choseLanguage_ChangeLanguageEvent also calls it with
            // null arguments.
            if (this.ChoselagNew.Visibility == Visibility.Hidden || this.ChoselagNew.Visibility == Visibility.Collapsed)
            {
                ImageSource normalImage = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_recover_hover.png"));
                this.choseLanguage.Source = normalImage;
                normalImage = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_skin_hover.png"));
                this.myTheam.Source = normalImage;
                normalImage = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_download_nor.png"));
                this.phoneload.Source = normalImage;
                //显示内容
                DisPlayCard("ChoselagNew");
            }
            else
            {
                //专为Mini修改，因为Mini图片单独占了一个图层所以需要单独处理按钮切换的贴图
                ImageSource normalImageM = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_language_hover.png"));
                this.choseLanguage.Source = normalImageM;
                DisPlayCard("logincontainer");
            }
        }

        private void choseLanguage_MouseEnter(object sender, MouseEventArgs e)
        {
            if (choseLanguage.IsEnabled)
            {
                choseLanguage.Opacity = 1;
            }
        }

        private void choseLanguage_MouseLeave(object sender, MouseEventArgs e)
        {
            if (choseLanguage.IsEnabled)
            {
                choseLanguage.Opacity = .8;
            }
        }

        /// <summary>
        /// 主题按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void myTheam_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Toggles the theme card the same way the language button toggles its card.
            if (this.theamcontainer.Visibility == Visibility.Hidden || this.theamcontainer.Visibility == Visibility.Collapsed)
            {
                //专为Mini修改，因为Mini图片单独占了一个图层所以需要单独处理按钮切换的贴图
                ImageSource normalImageVisb = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_recover_hover.png"));
                this.myTheam.Source = normalImageVisb;
                normalImageVisb = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_language_hover.png"));
                this.choseLanguage.Source = normalImageVisb;
                normalImageVisb = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_download_nor.png"));
                this.phoneload.Source = normalImageVisb;
                DisPlayCard("theamcontainer");
            }
            else
            {
                //专为Mini修改，因为Mini图片单独占了一个图层所以需要单独处理按钮切换的贴图
                ImageSource normalImage = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_skin_hover.png"));
                this.myTheam.Source = normalImage;
                DisPlayCard("logincontainer");
            }
        }

        private void myTheam_MouseEnter(object sender, MouseEventArgs e)
        {
            if (myTheam.IsEnabled)
            {
                myTheam.Opacity = 1;
            }
        }

        private void myTheam_MouseLeave(object sender, MouseEventArgs e)
        {
            if (myTheam.IsEnabled)
            {
                myTheam.Opacity = .8;
            }
        }

        #endregion

        #region 主动开启动画事件
        /// <summary>
        /// 界面登录之后开始加载动画
        /// </summary>
        private void LoginAnimationStart()
        {
            // Called for message 1347. It switches to the animation card, starts its timers and
            // locks the top buttons; if the QR page is open it is closed and the QR and settings
            // buttons are hidden, and ReInitLogin brings them back.
            this.Dispatcher.BeginInvoke(new Action(() =>
              {
                  //初始化动画界面 加载完毕之后自动开启
                  DisPlayCard("loginanimation");
                  loginanimation.StartTheStoryboardTimer();
                  loginanimation.CreateAnimationLoginBtnTimer();
                  //屏蔽设置界面按钮
                  setImgBtnEnable(false);

                  if (this.qrcodelogin.Visibility == Visibility.Visible)
                  {
                      this.qrcodelogin.Visibility = Visibility.Collapsed;
                      this.LoginContent.Visibility = Visibility.Visible;
                      CvsSettings.Visibility = Visibility.Hidden;
                      btnQRCode.Visibility = Visibility.Hidden;
                      btnQRCode2.Visibility = Visibility.Hidden;
                  }
              }), null);
        }
        #endregion

        #region 设置按钮状态
        /// <summary>
        /// 设置顶层按钮不可用状态
        /// </summary>
        /// <param name="state"></param>
        private void setImgBtnEnable(bool state)
        {
            // Enables or disables the five top buttons together: enabled ones rest at 0.8 opacity,
            // which hover raises to 1, and disabled ones at 0.2.
            SetConfigBtn.IsEnabled = state;
            choseLanguage.IsEnabled = state;
            myTheam.IsEnabled = state;
            imgUpdate.IsEnabled = state;
            phoneload.IsEnabled = state;
            if (state)
            {
                SetConfigBtn.Opacity = .8;
                choseLanguage.Opacity = .8;
                myTheam.Opacity = .8;
                imgUpdate.Opacity = .8;
                phoneload.Opacity = .8;
            }
            else
            {
                SetConfigBtn.Opacity = .2;
                choseLanguage.Opacity = .2;
                myTheam.Opacity = 0.2;
                imgUpdate.Opacity = .2;
                phoneload.Opacity = .2;
            }
        }
        #endregion

        #region 获取焦点并触发
        /// <summary>
        /// 选择显示列表
        /// </summary>
        /// <param name="cardName">获取焦点的名字</param>
        private void DisPlayCard(string cardName)
        {

            // Shows the child of LoginContent whose Name equals cardName and collapses every other
            // child of the listed types; matching is by exact type. Each type adds its own setup:
            // the login card's buttons follow isinitSuc, the error card sends a tracking event
            // with its text, the update cards move the top buttons to make room for the update
            // icon, and logos change for IsMini or IsTT.
            foreach (UIElement ele in LoginContent.Children)
            {
                if (ele.GetType() == typeof(LoginContainer))
                {
                    LoginContainer card = ele as LoginContainer;
                    if (card.Name == cardName)
                    {
                        ChoselagNew.SetChoseLanguageOpacity();
                        theamcontainer.SetChoseTheamOpacity();
                        // A login card shown before work_initLogin has succeeded stays locked with
                        // the waiting text.
                        if (!isinitSuc)
                        {
                            setImgBtnEnable(false);
                            logincontainer.lbError.Text = strLoginWait;
                            logincontainer.btnLogin.IsEnabled = false;
                            logincontainer.LoginBtnBackGround = false;
                        }
                        else
                        {
                            setImgBtnEnable(true);
                            card.SetbtnLoginBg(true, "");
                            logincontainer.lbError.Text = "";
                        }
                        card.Visibility = Visibility.Visible;
                        card.ISMINI = this.IsMini;
                        if (IsMini)
                        {
                            card.ImgLogo.Width = 136;
                            card.ImgLogo.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSMINI/logo_login.png"));
                        }
                        else if (IsTT)
                        {
                            card.ImgLogo.Width = 133;
                            card.ImgLogo.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/logo_login.png"));
                            card.imgkey1.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/ic_login_zsk1.png"));
                            card.imgKeyUsb.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/ic_login_usb.png"));
                            card.imgkey2.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/ic_login_zsk2.png"));
                            card.imgloginzsk.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/ic_login_zsk.png"));
                        }
                    }
                    else
                    {
                        card.Visibility = Visibility.Collapsed;
                    }
                }
                if (ele.GetType() == typeof(NetError))
                {
                    NetError card = ele as NetError;
                    if (card.Name == cardName)
                    {
                        setImgBtnEnable(false);
                        card.Visibility = Visibility.Visible;
                        if (IsTT)
                        {
                            card.imgnetcheck.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/netcheck.png"));
                        }
                    }
                    else
                    {
                        card.Visibility = Visibility.Collapsed;
                    }
                }
                if (ele.GetType() == typeof(ComError))
                {
                    ComError card = ele as ComError;
                    if (card.Name == cardName)
                    {
                        card.Visibility = Visibility.Visible;
                        // Each time the error card is shown its current text is sent as an error
                        // tracking event, so ErrorText has to be set before
                        // DisPlayCard("comError") is called.
                        card.btnLogin.BtnBackGround = TryFindResource("imgbtn_login_bg_normal") as ImageBrush;
                        //埋点 - (记录一个错误发生在哪个页面，以及报错的内容，这里记录到操作日志表TB_CBS7_OPRLOG即可)
                        BuriedPointBLL.BuriedPoint(new BuriedInfo()
                        {
                            OBJCOD = "CBSExceptionLog",
                            EVTCOD = "ERR",
                            OBJTYP = "ERR",
                            STATIM = DateTime.Now,
                            ENDTIM = DateTime.Now,
                            USRNBR = strUserNum,
                            PRJCOD = projectNum.ToString(),
                            OTHINF = card.txtError.Text.ToString()
                        });
                    }
                    else
                    {
                        card.Visibility = Visibility.Collapsed;
                    }
                }
                if (ele.GetType() == typeof(ChoseLanguageContainer))
                {
                    ChoseLanguageContainer card = ele as ChoseLanguageContainer;
                    if (card.Name == cardName)
                    {
                        // The language card is repositioned and its list rebuilt for languageCode
                        // every time it is shown.
                        ChoselagNew.MoveChoseLanguageContainer();
                        ChoselagNew.initLgBox(languageCode, false);
                        card.Visibility = Visibility.Visible;
                        card.IsMini = this.IsMini;
                        if (IsMini)
                        {
                            card.ImgLogo.Width = 136;
                            card.ImgLogo.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSMINI/logo_login.png"));
                        }
                        else if (IsTT)
                        {
                            card.ImgLogo.Width = 133;
                            card.ImgLogo.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/logo_login.png"));
                        }
                    }
                    else
                    {
                        ChoselagNew.SetChoseLanguageOpacity();
                        card.Visibility = Visibility.Collapsed;
                    }
                }
                if (ele.GetType() == typeof(TheamContainer))
                {
                    TheamContainer card = ele as TheamContainer;
                    if (card.Name == cardName)
                    {
                        theamcontainer.MoveChoseTheamContainer();
                        card.Visibility = Visibility.Visible;
                        card.IsMini = IsMini;
                        if (IsMini)
                        {
                            card.ImgLogo.Width = 136;
                            card.ImgLogo.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSMINI/logo_login.png"));
                        }
                        else if (IsTT)
                        {
                            card.ImgLogo.Width = 133;
                            card.ImgLogo.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/logo_login.png"));
                        }
                    }
                    else
                    {
                        theamcontainer.SetChoseTheamOpacity();
                        card.Visibility = Visibility.Collapsed;
                    }
                }
                if (ele.GetType() == typeof(LoginPhone))
                {
                    LoginPhone card = ele as LoginPhone;
                    if (card.Name == cardName)
                    {
                        card.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        card.Visibility = Visibility.Collapsed;
                    }
                }
                if (ele.GetType() == typeof(UpdateContainer))
                {
                    UpdateContainer card = ele as UpdateContainer;
                    if (card.Name == cardName)
                    {
                        setImgBtnEnable(false);
                        card.Visibility = Visibility.Visible;
                        card.SetbtnDownBg();
                        card.IsMini = this.IsMini;
                        if (IsMini)
                        {
                            // In the mini variant the update icon takes the theme button's slot:
                            // 80, 122, 164, 206. Otherwise five buttons sit at 62, 104, 146, 188
                            // and 230, 42 pixels apart.
                            SetConfigBtn.SetValue(Canvas.LeftProperty, Convert.ToDouble(80));
                            choseLanguage.SetValue(Canvas.LeftProperty, Convert.ToDouble(122));
                            imgUpdate.SetValue(Canvas.LeftProperty, Convert.ToDouble(164));
                            phoneload.SetValue(Canvas.LeftProperty, Convert.ToDouble(206));
                            imgUpdate.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            SetConfigBtn.SetValue(Canvas.LeftProperty, Convert.ToDouble(62));
                            choseLanguage.SetValue(Canvas.LeftProperty, Convert.ToDouble(104));
                            myTheam.SetValue(Canvas.LeftProperty, Convert.ToDouble(146));
                            imgUpdate.SetValue(Canvas.LeftProperty, Convert.ToDouble(188));
                            phoneload.SetValue(Canvas.LeftProperty, Convert.ToDouble(230));
                        }
                        if (IsTT)
                        {
                            card.imglogindownload.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/pic_login_download.png"));
                        }
                    }
                    else
                    {
                        card.Visibility = Visibility.Collapsed;
                    }
                }
                if (ele.GetType() == typeof(UpdateContainerC9))
                {
                    UpdateContainerC9 card = ele as UpdateContainerC9;
                    if (card.Name == cardName)
                    {
                        setImgBtnEnable(false);
                        card.Visibility = Visibility.Visible;
                        card.SetbtnDownBg(languageCode);
                        card.IsMini = this.IsMini;
                        if (IsMini)
                        {
                            SetConfigBtn.SetValue(Canvas.LeftProperty, Convert.ToDouble(80));
                            choseLanguage.SetValue(Canvas.LeftProperty, Convert.ToDouble(122));
                            imgUpdate.SetValue(Canvas.LeftProperty, Convert.ToDouble(164));
                            phoneload.SetValue(Canvas.LeftProperty, Convert.ToDouble(206));
                            imgUpdate.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            SetConfigBtn.SetValue(Canvas.LeftProperty, Convert.ToDouble(62));
                            choseLanguage.SetValue(Canvas.LeftProperty, Convert.ToDouble(104));
                            myTheam.SetValue(Canvas.LeftProperty, Convert.ToDouble(146));
                            imgUpdate.SetValue(Canvas.LeftProperty, Convert.ToDouble(188));
                            phoneload.SetValue(Canvas.LeftProperty, Convert.ToDouble(230));
                        }

                        if (IsTT)
                        {
                            card.imglogindownload.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/pic_login_download.png"));
                        }
                    }
                    else
                    {
                        card.Visibility = Visibility.Collapsed;
                    }
                }

                if (ele.GetType() == typeof(LoginAnimation))//切换到动画界面
                {
                    LoginAnimation card = ele as LoginAnimation;
                    if (card.Name == cardName)
                    {
                        card.Visibility = Visibility.Visible;
                        card.SetTheamStyle();
                        if (IsMini)
                        {
                            card.ImgLogo.Width = 136;
                            card.ImgLogo.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSMINI/logo_login.png"));
                        }
                        else if (IsTT)
                        {
                            card.ImgLogo.Width = 133;
                            card.ImgLogo.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/logo_login.png"));
                        }
                        // The animation's progress text starts again at "0" each time the card is
                        // shown.
                        card.txb.Content = "0";
                    }
                    else
                    {
                        card.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }
        #endregion

        #region 关闭配置窗体
        /// <summary>
        /// Closing the window quits the whole program through SysCom.ForceQuit.
        /// </summary>
        private void imgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SysCom.ForceQuit();
        }
        #endregion

        #region 消息处理
        /// <summary>
        /// Hook for the library's custom window messages; each code maps to one UI action. It
        /// returns IntPtr.Zero without setting handled, so WPF goes on processing every message.
        /// Text payloads arrive as ANSI string pointers in LParam, and wParam is the key that ties
        /// later messages to the window opened for it.
        /// </summary>
        protected IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam,
            IntPtr LParam, ref bool handled)
        {
            // 系统信息处理
            switch (msg)
            {
                case 1328:
                    // 填充登陆验证必要信息
                    string strMsg = Marshal.PtrToStringAnsi(LParam);

                    // Code 1328 adds the ANSI text from LParam to the message block on the login
                    // screen.
                    messageContainer.addLoginMessage(strMsg);

                    break;
                case 1330:    // 交易开始
                    // LParam 1 opens a message window keyed by wParam. The Add comes before the
                    // dispatch, so a duplicate key throws into the empty catch and no window
                    // opens.
                    if (LParam.ToInt32().Equals(1))
                    {
                        try
                        {
                            LoginMsgWindow frm = new LoginMsgWindow(wParam);
                            showDialogList.Add(wParam.ToInt32(), frm);
                            this.Dispatcher.BeginInvoke(
                            new Action(() =>
                            {
                                frm.Owner = this;
                                frm.ShowInTaskbar = false;
                                frm.ShowDialog();
                            }), null);
                        }
                        catch (Exception ee)
                        {

                        }
                    }
                    // LParam 3 opens the update window; its handle is stored inside the dispatched
                    // action, so messages 1327 and 1332 can match it only after that action has
                    // run.
                    if (LParam.ToInt32().Equals(3))
                    {
                        AutoUpdataWindow _autoUpdataWin = new AutoUpdataWindow(wParam);
                        this.Dispatcher.BeginInvoke(
                          new Action(() =>
                          {
                              win_autoUpdata = _autoUpdataWin;
                              handle_autoUpdataWin = wParam;
                              _autoUpdataWin.Owner = this;
                              _autoUpdataWin.ShowInTaskbar = false;
                              _autoUpdataWin.ShowDialog();
                              this.Activate();
                          }), null);
                       
                    }
                    break;
                case 1333://动态反馈
                    // Code 1333 resizes the matching message window to the height in LParam;
                    // unknown keys are ignored.
                    if (showDialogList.ContainsKey(wParam.ToInt32()))
                    {
                        showDialogList[wParam.ToInt32()].SetHeight(LParam.ToInt32());
                    }
                    break;
                case 1327:  //关闭框体
                    // Code 1327 closes the update window when wParam matches its handle; otherwise
                    // a listed message window is removed and closed only when LParam is 1.
                    if (win_autoUpdata != null && handle_autoUpdataWin == wParam)
                    {
                        win_autoUpdata.Close();
                    }
                    else if (showDialogList.ContainsKey(wParam.ToInt32()))
                    {
                        if (LParam.ToInt32().Equals(1))
                        {
                            LoginMsgWindow frm = showDialogList[wParam.ToInt32()];
                            showDialogList.Remove(wParam.ToInt32());
                            frm.Close();
                        }
                    }
                    break;
                case 1332:  //设置抬头
                    // Code 1332 sets a title. Once an update window exists it takes titles only
                    // for its own handle, and the message-window list is not consulted.
                    if (win_autoUpdata != null)
                    {
                        if (handle_autoUpdataWin == wParam)
                        {
                            win_autoUpdata.SetFrmTitle(Marshal.PtrToStringAnsi(LParam));
                        }
                    }
                    else if (showDialogList.ContainsKey(wParam.ToInt32()))
                    {
                        showDialogList[wParam.ToInt32()].SetFrmTitle(Marshal.PtrToStringAnsi(LParam));
                    }
                    break;
                case 1337://关闭后台进程
                    // Code 1337 shuts the application down.
                    Application.Current.Shutdown();
                    break;
                case 1346://获取错误代码
                    DisplayErrorMsg(wParam, LParam);
                    break;
                case 1347://登陆成功后开启动画界面
                    LogHelper.WriteInfoLog("323 开始启动登录动画");
                    LoginAnimationStart();
                    break;
                    
                case 1348:
                    //获取web的访问地址
                    LogHelper.WriteInfoLog("324 start");
                    // Code 1348 reads the web info stored under WM_WEBURL and starts building the
                    // main pages for the user from the last login click.
                    string strWebInfo = SysCom.GetMessageLParam("WM_WEBURL");
                    LogHelper.WriteInfoLog("324 end " + strWebInfo);
                    GetPageUrl(strWebInfo, _userNo);
                    break;

                case 1329:
                case 1331:
                case 1334:
                case 1335:
                case 1336:
                    break;
                default:
                    break;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// 错误处理
        /// </summary>
        /// <param name="WParam"></param>
        /// <param name="LParam"></param>
        private void DisplayErrorMsg(IntPtr WParam, IntPtr LParam)
        {
            //暴露就进入错误界面，只暴露 1 LoadLibrary 失败  5 升级中
            string strError = SysCom.ErrorFormate(Marshal.PtrToStringAnsi(LParam));
            // Handles error code 1346 after resetting LoginState. Texts containing ADVMGSHW or
            // SYNTCNOW stop here. Types 1 and 5 switch to the error card without its retry button,
            // with type 5 keeping the settings button usable; every other type goes to the login
            // card's own error display with the top buttons unlocked.
            int iErrorType = WParam.ToInt32();
            logincontainer.LoginState = false;

            LogHelper.WriteInfoLog("iErrorType:" + iErrorType + ", strError:" + strError);

            if (strError.Contains("ADVMGSHW")||strError.Contains("SYNTCNOW"))
            {
                return;
            }
            if (iErrorType == 1 || iErrorType == 5)//ComError界面的在此处切换
            {
                comError.SetBtnVisible(false);
                comError.ErrorText = strError;
                setImgBtnEnable(false);
                if (iErrorType == 5)
                {
                    SetConfigBtn.IsEnabled = true;
                    SetConfigBtn.Opacity = .8;
                }
                DisPlayCard("comError");
            }
                //情境响应框错误处理   2-4-6
            else
            {
                logincontainer.SetCardError(iErrorType, strError);
                setImgBtnEnable(true);
            }
        }
        #endregion

        /// <summary>
        /// 升级弹出框只有C7显示
        /// </summary>
        /// <param name="btnType"></param>
        private void updatePnl_UpdateBtnClickEvent(string btnType)
        {
            // Handles the C7 update panel. m_iInstallType 0 makes later clicks on the update icon
            // reopen the C7 panel. Button "0" returns to the login card with the update icon
            // visible and space made for it; any other button opens the library's update window as
            // queued work.
            SysCom.m_iInstallType = 0;
            if (btnType == "0")
            {
                DisPlayCard("logincontainer");
                if (IsMini)
                {
                    SetConfigBtn.SetValue(Canvas.LeftProperty, Convert.ToDouble(80));
                    choseLanguage.SetValue(Canvas.LeftProperty, Convert.ToDouble(122));
                    imgUpdate.SetValue(Canvas.LeftProperty, Convert.ToDouble(164));
                    phoneload.SetValue(Canvas.LeftProperty, Convert.ToDouble(206));
                }
                else
                {
                    SetConfigBtn.SetValue(Canvas.LeftProperty, Convert.ToDouble(62));
                    choseLanguage.SetValue(Canvas.LeftProperty, Convert.ToDouble(104));
                    myTheam.SetValue(Canvas.LeftProperty, Convert.ToDouble(146));
                    imgUpdate.SetValue(Canvas.LeftProperty, Convert.ToDouble(188));
                    phoneload.SetValue(Canvas.LeftProperty, Convert.ToDouble(230));
                }
                imgUpdate.Visibility = Visibility.Visible;
            }
            else
            {
                //启动线程
                WorkThread.SendWorkMessage(new InvokeWrok((par) =>
                {
                    FMBaseDllBLL.OpenAutoUpdateWin();
                }), null);
            }
        }

        /// <summary>
        /// Same as the C7 handler but sets m_iInstallType 1; button "1" falls back to the C7 check,
        /// which then runs here on the UI thread.
        /// </summary>
        private void updatePnlC9_UpdateBtnClickEvent(string btnType)
        {
            SysCom.m_iInstallType = 1;
            if (btnType == "0")
            {
                DisPlayCard("logincontainer");
                if (IsMini)
                {
                    SetConfigBtn.SetValue(Canvas.LeftProperty, Convert.ToDouble(80));
                    choseLanguage.SetValue(Canvas.LeftProperty, Convert.ToDouble(122));
                    imgUpdate.SetValue(Canvas.LeftProperty, Convert.ToDouble(164));
                    phoneload.SetValue(Canvas.LeftProperty, Convert.ToDouble(206));
                }
                else
                {
                    SetConfigBtn.SetValue(Canvas.LeftProperty, Convert.ToDouble(62));
                    choseLanguage.SetValue(Canvas.LeftProperty, Convert.ToDouble(104));
                    myTheam.SetValue(Canvas.LeftProperty, Convert.ToDouble(146));
                    imgUpdate.SetValue(Canvas.LeftProperty, Convert.ToDouble(188));
                    phoneload.SetValue(Canvas.LeftProperty, Convert.ToDouble(230));
                }
                imgUpdate.Visibility = Visibility.Visible;
            }
            else if (btnType == "1")//平滑升级C9到C7
            {
                //候补存量CBS7流程
                isHasUpdateC7();
            }
            else
            {//启动线程
                WorkThread.SendWorkMessage(new InvokeWrok((par) =>
                {
                    SellaTro.CBSDll.FMBaseDllBLL.OpenAutoUpdateWin();
                }), null);
            }
        }

        #region 右下角升级
        #region 升级按钮事件

        /// <summary>
        /// 弹出升级界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgUpdate_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // m_iInstallType, set by the last update-panel button, decides which panel the icon
            // reopens.
            if (SysCom.m_iInstallType == 1)
            {
                showC9UpdateUI();
            }
            else
            {
                showC7UpdateUI();
            }
        }

        /// <summary>
        /// DownloadState 1 opens the install prompt, 2 does nothing, and any other state toggles
        /// between the C9 panel and the login card.
        /// </summary>
        private void showC9UpdateUI()
        {
            if (updatePnlC9.DownloadState == 1)
            {
                InstallWarn winInstallWarn = new InstallWarn(updatePnlC9.StrCource);
                winInstallWarn.Owner = Window.GetWindow(this);
                winInstallWarn.ShowDialog();
            }
            else if (updatePnlC9.DownloadState != 2)
            {
                if (updatePnlC9.Visibility == Visibility.Collapsed)
                {
                    //专为Mini修改，因为Mini图片单独占了一个图层所以需要单独处理按钮切换的贴图
                    ImageSource normalImageVisb = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_language_hover.png"));
                    this.choseLanguage.Source = normalImageVisb;
                    normalImageVisb = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_skin_hover.png"));
                    this.myTheam.Source = normalImageVisb;
                    normalImageVisb = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_download_nor.png"));
                    this.phoneload.Source = normalImageVisb;
                    DisPlayCard("updatePnlC9");
                }
                else
                {
                    DisPlayCard("logincontainer");
                }
            }
        }
        /// <summary>
        /// Same rules as showC9UpdateUI, applied to the C7 panel.
        /// </summary>
        private void showC7UpdateUI()
        {
            if (updatePnl.DownloadState == 1)
            {
                InstallWarn winInstallWarn = new InstallWarn(updatePnl.StrCource);
                winInstallWarn.Owner = Window.GetWindow(this);
                winInstallWarn.ShowDialog();
            }
            else if (updatePnl.DownloadState != 2)
            {
                if (updatePnl.Visibility == Visibility.Collapsed)
                {
                    //专为Mini修改，因为Mini图片单独占了一个图层所以需要单独处理按钮切换的贴图
                    ImageSource normalImageVisb = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_language_hover.png"));
                    this.choseLanguage.Source = normalImageVisb;
                    normalImageVisb = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_skin_hover.png"));
                    this.myTheam.Source = normalImageVisb;
                    normalImageVisb = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_download_nor.png"));
                    this.phoneload.Source = normalImageVisb;
                    DisPlayCard("updatePnl");
                }
                else
                {
                    DisPlayCard("logincontainer");
                }
            }
        }

        private void imgUpdate_MouseEnter(object sender, MouseEventArgs e)
        {
            imgUpdate.Opacity = 1;
        }

        private void imgUpdate_MouseLeave(object sender, MouseEventArgs e)
        {
            // While the update panel is visible the icon goes back to 0.2, the disabled look that
            // DisPlayCard's update branch gives it through setImgBtnEnable.
            if (updatePnl.Visibility == Visibility.Visible)
            {
                imgUpdate.Opacity = 0.2;
            }
            else
            {
                imgUpdate.Opacity = 0.8;
            }
        }
        #endregion
        #endregion

        #region 移动端安装
        /// <summary>
        /// Toggles the phone card and swaps the three button images, the same way the language
        /// button toggles its card.
        /// </summary>
        private void phoneload_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (loginphone.Visibility == Visibility.Hidden || loginphone.Visibility == Visibility.Collapsed)
            {
                //专为Mini修改，因为Mini图片单独占了一个图层所以需要单独处理按钮切换的贴图
                ImageSource normalImageVisb = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_recover_hover.png"));
                this.phoneload.Source = normalImageVisb;
                normalImageVisb = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_skin_hover.png"));
                this.myTheam.Source = normalImageVisb;
                normalImageVisb = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_language_hover.png"));
                this.choseLanguage.Source = normalImageVisb;
                DisPlayCard("loginphone");
            }
            else
            {
                //专为Mini修改，因为Mini图片单独占了一个图层所以需要单独处理按钮切换的贴图
                ImageSource normalImage = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_download_nor.png"));
                this.phoneload.Source = normalImage;
                DisPlayCard("logincontainer");
            }
        }
        private void phoneload_MouseEnter(object sender, MouseEventArgs e)
        {
            if (phoneload.IsEnabled)
            {
                phoneload.Opacity = 1;
            }
        }

        private void phoneload_MouseLeave(object sender, MouseEventArgs e)
        {
            if (phoneload.IsEnabled)
            {
                phoneload.Opacity = .8;
            }
        }
        #endregion

        private void BaseWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        /// <summary>
        /// 增加更新版本进度
        /// </summary>
        /// <param name="downloadState"></param>
        public void setUpdImgState(int downloadState)
        {
            // State 1 (download finished) stops the animation and shows the finished icon for the
            // variant; state 2 starts the 50 ms animation timer, which is created once and reused.
            if (downloadState == 1)
            {
                bdUpd.Visibility = Visibility.Collapsed;
                if (setUpdImgTimer != null)
                {
                    setUpdImgTimer.Stop();
                }
                this.imgUpdateNew.Source =  strCBSVersion.Equals("CBSTT")? new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/btn_login_download_complte.png")): new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_download_complte.png"));

            }
            else if (downloadState == 2)//达到此状态才出
            {
                bdUpd.Visibility = Visibility.Collapsed;//中间的红色框
                if (setUpdImgTimer == null)
                {
                    setUpdImgTimer = new DispatcherTimer();
                    setUpdImgTimer.Interval = TimeSpan.FromMilliseconds(50);
                    setUpdImgTimer.Tick += new EventHandler(setUpdImgTimer_Tick);
                }
                setUpdImgTimer.Start();
            }
        }
        private int popDownloadDisplayTime = 0;
        private int downloadImgIndex = 1;
        /// <summary>
        /// Advances the download animation. popDownloadDisplayTime grows by 50 per tick and is not
        /// reset here, so the popup opens only on the first tick (50 &lt; 100) and closes once the
        /// total passes 3000, on the 61st tick. downloadImgIndex is raised before the frame loads,
        /// so frames 2 to 8 repeat: after frame 8 it resets to 1 and the next tick shows 2.
        /// </summary>
        private void setUpdImgTimer_Tick(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // imgUpdateNew 右下角动画图标的刷新
                    downloadImgIndex++;
                    popDownloadDisplayTime = popDownloadDisplayTime + 50;
                    //第一次打开的时候，进入弹出方法。
                    if (updatePnl.Visibility != Visibility.Visible)
                    {                                                ////界面弹出时不要显示
                        if (popDownloadDisplayTime < 100)
                        {
                            popDownload.IsOpen = true;
                        }
                    }
                    //在显示三秒之后，关闭
                    if (popDownloadDisplayTime > 3000 && popDownload.IsOpen == true)
                    {
                        popDownload.IsOpen = false;
                    }
                    //图片太大了需要切换

                    this.imgUpdateNew.Source =  strCBSVersion.Equals("CBSTT")? new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/downloadAnimation/download_" + downloadImgIndex + ".png")): new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/downloadAnimation/download_" + downloadImgIndex + ".png"));
                    if (downloadImgIndex > 7)
                    {
                        downloadImgIndex = 1;
                    }

                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog(ex.Message + ex.StackTrace);
                }
            }));
        }

        #region 登录类型改变事件
        /// <summary>
        /// 登录类型改变事件
        /// </summary>
        /// <param name="loginType"></param>
        private void logincontainer_ChangeLoginTypeClick(string loginType)
        {
        }
        #endregion

        #region 带权限手机登录列表
        /// <summary>
        /// Keeps names that look like 11-digit mobile numbers: a leading 1, a second digit from 3
        /// to 9, then nine more digits. "13912345678" is kept; "12912345678" and names containing
        /// letters are dropped.
        /// </summary>
        private string[] GetPhoneAccount(string[] src)
        {
            List<string> phoneList = new List<string>();
            foreach (string str in src)
            {
                bool IsMatch = Regex.IsMatch(str, @"^[1][3,4,5,6,7,8,9][0-9]{9}$");
                if (IsMatch)
                {
                    phoneList.Add(str);
                }
            }
            return phoneList.ToArray();
        }
        #endregion

        #region 扫码登录
        /// <summary>
        /// 点击扫码登录按钮切换界面，显示二维码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQRCode_Click(object sender, RoutedEventArgs e)
        {
            // Toggles between QR login and password login. Polling stops first so the old code is
            // no longer checked; showing the QR page requests a fresh code, and polling restarts
            // when it arrives.
            try
            {
                if (getQRCodeStatusTimer != null)
                {
                    this.getQRCodeStatusTimer.Stop();
                }
                if (qrcodelogin.Visibility == Visibility.Hidden || qrcodelogin.Visibility == Visibility.Collapsed)
                {
                    qrcodelogin.Visibility = Visibility.Visible;
                    btnQRCode.Visibility = Visibility.Hidden;
                    btnQRCode2.Visibility = Visibility.Visible;
                    LoginContent.Visibility = Visibility.Hidden;
                    GetQRCodeAndInit();
                }
                else
                {
                    qrcodelogin.Visibility = Visibility.Collapsed;
                    btnQRCode.Visibility = Visibility.Visible;
                    btnQRCode2.Visibility = Visibility.Hidden;
                    LoginContent.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("btnQRCode_Click" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 点击时获取二维码信息
        /// </summary>
        private void GetQRCodeAndInit()
        {
            // Requests a new QR code as queued work. A valid reply stores the code number for
            // polling, shows the image decoded from base64 and starts the one-second status timer;
            // a failed or empty reply shows the error page and stops polling.
            try
            {
                WorkThread.SendWorkMessage(
                    new InvokeWrok(
                        (para) =>
                        {
                            string sQrcNbr = string.Empty;
                            string sQrCode = string.Empty;
                            string sErrMsg = string.Empty;
                            int ret = FMBaseDllBLL.GetQRCode(out sQrcNbr, out sQrCode, out sErrMsg);
                            if (1 == ret && !string.IsNullOrEmpty(sQrcNbr) && !string.IsNullOrEmpty(sQrCode))
                            {
                                m_sQrcNbr = sQrcNbr;

                                //转化成二进制流图片
                                this.Dispatcher.Invoke(() =>
                                {
                                    byte[] arr = SysCom.base64StrToByteArr(sQrCode);
                                    BitmapImage bmpQRCode = new BitmapImage();
                                    bmpQRCode.BeginInit();
                                    bmpQRCode.StreamSource = new MemoryStream(arr);
                                    bmpQRCode.EndInit();
                                    qrcodelogin.qrcodepage.imgQRCode.Source = bmpQRCode;

                                    qrcodelogin.qrcodepage.Visibility = Visibility.Visible;
                                    qrcodelogin.qrcodeerror.Visibility = Visibility.Collapsed;
                                    qrcodelogin.qrcodescansucc.Visibility = Visibility.Collapsed;
                                    qrcodelogin.qrcodepage.imgQRCode.Opacity = 1;
                                    qrcodelogin.qrcodepage.imgRefresh.Visibility = Visibility.Hidden;
                                    qrcodelogin.qrcodepage.grdImgQRCode.Cursor = null;
                                });
                                CreateGetQRCodeStatusTimer();
                            }
                            else
                            {
                                this.Dispatcher.Invoke(() =>
                                {
                                    qrcodelogin.qrcodepage.Visibility = Visibility.Collapsed;
                                    qrcodelogin.qrcodeerror.Visibility = Visibility.Visible;
                                    qrcodelogin.qrcodescansucc.Visibility = Visibility.Collapsed;
                                });

                                if (getQRCodeStatusTimer != null)
                                {
                                    getQRCodeStatusTimer.Stop(); //异常了也该停止状态取得定时器
                                }
                            }
                        }), null);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetQRCodeAndInit" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 创建获取二维码状态计时器
        /// </summary>
        private void CreateGetQRCodeStatusTimer()
        {
            // Creates the one-second polling timer on first use and only restarts it afterwards,
            // so the Tick handler is attached once.
            if (getQRCodeStatusTimer == null)
            {
                getQRCodeStatusTimer = new DispatcherTimer();
                getQRCodeStatusTimer.Interval = new TimeSpan(0, 0, 0, 1);
                getQRCodeStatusTimer.Tick += new EventHandler(GetQRCodeStatusTimer_Tick);
                getQRCodeStatusTimer.Start();
            }
            else
            {
                getQRCodeStatusTimer.Start();
            }
        }
        /// <summary>
        /// 获取扫码状态, 状态转换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetQRCodeStatusTimer_Tick(object sender, EventArgs e)
        {
            // Polls the status of m_sQrcNbr as queued work each second. Status "0" shows the
            // expired tip; "1" shows the scanned page with the user's avatar or a default one; "2"
            // stops polling, marks the Chromium home page loaded, sets login type "3" and stores
            // the ERP flag; "3" dims the code and offers refresh. Other values and failed calls
            // change nothing.
            try
            {
                WorkThread.SendWorkMessage(
                    new InvokeWrok((para) =>
                    {
                        string sUsHead = string.Empty;
                        string sErrMsg = string.Empty;
                        string sQrcSts = string.Empty;
                        string sErpDoc = string.Empty;
                        int ret = FMBaseDllBLL.GetQRCodeStatus(m_sQrcNbr, out sQrcSts, out sUsHead, out sErpDoc, out sErrMsg);
                        Console.WriteLine("ret={0}, m_sQrcNbr={1}, sQrcSts={2}, sUsHead={3}, sErrMsg={4}", ret, m_sQrcNbr, sQrcSts, sUsHead, sErrMsg);

                        if (1 == ret && !string.IsNullOrEmpty(sQrcSts) && null != sQrcSts)
                        {
                            switch (sQrcSts)
                            {
                                case "0":               //0-失效
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        qrcodelogin.qrcodepage.tbTips.Text = LanguageStr.getLocalTrans("YCUI008");
                                    });
                                    break;

                                case "1":               //1-已打开小程序
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        qrcodelogin.qrcodepage.Visibility = Visibility.Collapsed;
                                        qrcodelogin.qrcodeerror.Visibility = Visibility.Collapsed;
                                        qrcodelogin.qrcodescansucc.Visibility = Visibility.Visible;
                                        btnQRCode.Visibility = Visibility.Hidden;
                                        btnQRCode2.Visibility = Visibility.Hidden;
                                        if (!string.IsNullOrEmpty(sUsHead))
                                        {
                                            byte[] arr = SysCom.base64StrToByteArr(sUsHead);
                                            BitmapImage bmpUsHead = new BitmapImage();
                                            bmpUsHead.BeginInit();
                                            bmpUsHead.StreamSource = new MemoryStream(arr);
                                            bmpUsHead.EndInit();
                                            qrcodelogin.qrcodescansucc.imgQRCode.Background = new ImageBrush() { ImageSource = bmpUsHead };
                                        }
                                        else
                                        {
                                            qrcodelogin.qrcodescansucc.imgQRCode.Background = new ImageBrush(
                                                        new BitmapImage(
                                                            new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/login_qrcode_default_avater.png")));
                                        }
                                    });
                                    break;

                                case "2":  //已授权     
                                    this.Dispatcher.Invoke(() =>
                                    {

                                        getQRCodeStatusTimer.Stop(); //授权不在查询
                                        if (SysCom.GetIeVersion().Major <= 8)
                                        {
                                            //主界面提前加载
                                            if (homeCwb != null)
                                                home_Chrome_DocumentCompleted(homeCwb, null);
                                            else if (!homePageLoaded)
                                                homePageLoaded = true;
                                        }
                                    });
                                    logincontainer.loginTab.LoginType = "3";

                                    // m_sErpDoc later makes getMenus request the hidden menus and
                                    // is copied into lgObjMain.ErpDoc.
                                    m_sErpDoc = sErpDoc;

                                    break;
                                case "3":  //授权有误
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        qrcodelogin.qrcodepage.Visibility = Visibility.Visible;
                                        qrcodelogin.qrcodeerror.Visibility = Visibility.Collapsed;
                                        qrcodelogin.qrcodescansucc.Visibility = Visibility.Collapsed;
                                        btnQRCode.Visibility = Visibility.Hidden;
                                        btnQRCode2.Visibility = Visibility.Visible;
                                        qrcodelogin.qrcodepage.imgQRCode.Opacity = 0.3;
                                        qrcodelogin.qrcodepage.imgRefresh.Visibility = Visibility.Visible;
                                        qrcodelogin.qrcodepage.grdImgQRCode.Cursor = Cursors.Hand;
                                        qrcodelogin.qrcodepage.tbTips.Text = LanguageStr.getLocalTrans("YCUI009");
                                    });
                                    break;

                                default: break;
                            }
                        }
                    }), null);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetQRCodeStatusTimer_Tick" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion

        #region 记录进程使用CPU、内存
        /// <summary>
        /// Prepares the CPU counter for this process and the machine info, then starts a
        /// four-minute timer that is created once and restarted on later calls.
        /// </summary>
        public void CreateRecordMonitorLogTimer()
        {
            cur = Process.GetCurrentProcess();
            curtime = new PerformanceCounter("Process", "% Processor Time", cur.ProcessName);
            computer = new Computer();
            if (recordMonitorLogTimer == null)
            {
                recordMonitorLogTimer = new DispatcherTimer();
                recordMonitorLogTimer.Interval = new TimeSpan(0, 0, 4, 0);//4分钟
                recordMonitorLogTimer.Tick += new EventHandler(RecordMonitorLogTimer_Tick);
                recordMonitorLogTimer.Start();
            }
            else
            {
                recordMonitorLogTimer.Start();
            }
        }
        
        public void StopRecordMonitorLogTimer()
        {
            if (recordMonitorLogTimer != null)
            {
                recordMonitorLogTimer.Stop();
            }
        }

        /// <summary>
        /// 计算当前机器CPU和内存情况
        /// (1).计算实例化CPU时会一直是0，因为需要计算系统从实例化到当前时刻的CPU使用情况，所以dpiCpuCounter.NextValue() != 0  
        /// (2).计算实例化内存值时，也要先计算下，测试后发现内存计算可以性能计算是有问题(后得知实例化内存值时的第一次调用是为了和后续获取的值有参考关系才会获取不准确)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        PerformanceCounter cpuCounter;
        PerformanceCounter ramCounter;
        Process[] allPro;
        /// <summary>
        /// This program's process, set in CreateRecordMonitorLogTimer and refreshed on each tick so
        /// thread and handle counts are current.
        /// </summary>
        static Process cur;
        PerformanceCounter curtime;
        Computer computer;
        /// <summary>
        /// Writes one resource snapshot to the test log. Memory for this program includes every
        /// CefSharp subprocess whose executable lies under the base directory. The one-second Sleep
        /// between the two CPU samples runs on the dispatcher thread that raised the tick. Process
        /// CPU is divided by the core count, so 200 on four cores is logged as 50; byte totals are
        /// divided twice by 1024 with integer division.
        /// </summary>
        private void RecordMonitorLogTimer_Tick(object sender, EventArgs e)
        {
            //解决进程数量太大时，造成CPU计算时间过长的问题

            allPro = Process.GetProcesses(); 
            //从所有进程遍历找出cefSharp的内存数
            long chromProcessMemory = 0;

            cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
            ramCounter = new PerformanceCounter("Memory", "Available MBytes");
            foreach (Process pro in allPro)
            {
                if (pro.ProcessName == "CefSharp.BrowserSubprocess" && pro.MainModule.FileName.Contains(AppDomain.CurrentDomain.BaseDirectory))
                {
                    chromProcessMemory += pro.PrivateMemorySize64;
                }
            }

            //计算CPU和内存总值
            cpuCounter.NextValue();
            System.Threading.Thread.Sleep(1000);
            float cpuUsage = cpuCounter.NextValue();
            string tmepCPU = string.Format("{0:f2} %", cpuUsage);
            float availableMB = ramCounter.NextValue();
            string tempRAM = string.Format("{0} MB", availableMB);

            //记录信息
            StringBuilder sbMonitor = new StringBuilder();
            cur.Refresh();//本进程资源信息重新赋值,不这样cur.Threads.Count和cur.HandleCount是不更新的
            sbMonitor.Append("系统总CPU使用率:" + tmepCPU + "\r\n");
            sbMonitor.Append("系统总内存剩余可用:" + tempRAM + "\r\n");
            sbMonitor.Append("系统总内存量：" + (computer.Info.TotalPhysicalMemory / 1024 / 1024).ToString() + "MB" + "\r\n");
            sbMonitor.Append("系统总进程数：" + allPro.Length.ToString() + "\r\n");

            
            sbMonitor.Append("本进程的CPU使用率：" + (curtime.NextValue() / Environment.ProcessorCount).ToString() + "   本进程内存占用：" + (((cur.PrivateMemorySize64 + chromProcessMemory) / 1024 / 1024)).ToString() + "MB" + "\r\n");
            sbMonitor.Append("当前系统的线程数：" + cur.Threads.Count.ToString() + "\r\n");

            DriveInfo drivInfo = GetCurrentDrive();
            sbMonitor.Append("当前安装磁盘剩余空间大小：" + (drivInfo.TotalFreeSpace / 1024 / 1024) + "MB" + "\r\n");
            sbMonitor.Append("本进程句柄数：" + cur.HandleCount.ToString() + "\r\n");

            Console.WriteLine(sbMonitor.ToString());
            LogHelper.WriteTestLog(sbMonitor.ToString());
        }
        /// <summary>
        /// 获取程序当前磁盘
        /// </summary>
        /// <returns></returns>
        static DriveInfo GetCurrentDrive()
        {
            // Takes the first three characters of the base directory, such as "C:\", and returns
            // the drive whose Name matches, or null when none does.
            string path = AppDomain.CurrentDomain.BaseDirectory.Substring(0, 3);
            return DriveInfo.GetDrives().FirstOrDefault(p => p.Name.Equals(path));
        }
        #endregion

        #region 二维码错误页面-重新获取二维码事件
        /// <summary>
        /// 二维码错误页-重新获取二维码事件
        /// </summary>
        void qrcodeerror_QRCodeErrorClickEvent()
        {
            // Both QR pages' refresh actions request a new code the same way.
            GetQRCodeAndInit();
        }
        /// <summary>
        /// 二维码页-重新获取二维码事件
        /// </summary>
        void qrcodepage_QRCodePageClickEvent()
        {
            GetQRCodeAndInit();
        }
        #endregion

        /// <summary>
        /// Replaces the four placeholder keys in each theme description with their translations as
        /// queued work. The replacement matches the key text, so a description changes only while
        /// it still contains the key.
        /// </summary>
        private void InitTheamDesc()
        {
            WorkThread.SendWorkMessage(new InvokeWrok((acObjArray_pa) =>
            {
                #region 主题转换 - Theam

                foreach (Theam theam in theamcontainer.TheamList)
                {
                    theam.Desc = theam.Desc.Replace("YCUI139", LanguageStr.getTranStr("YCUI139"));
                    theam.Desc = theam.Desc.Replace("YCUI140", LanguageStr.getTranStr("YCUI140"));
                    theam.Desc = theam.Desc.Replace("YCUI141", LanguageStr.getTranStr("YCUI141"));
                    theam.Desc = theam.Desc.Replace("YCUI142", LanguageStr.getTranStr("YCUI142"));
                }

                #endregion
            }), null);
        }

        #region 广告功能

        /// <summary>
        /// 广告轮播计时器
        /// </summary>
        private DispatcherTimer showAdvertTimer;
        /// <summary>
        /// Index of the advert image on screen; ShowAdvert wraps it to 0 after the last image.
        /// </summary>
        private int m_iCurrPic;
        /// <summary>
        /// False until the dots for the current advert set exist; GetAdvert clears it when a new
        /// set arrives so ShowNewAdvert rebuilds them.
        /// </summary>
        private bool m_bHasCreateDot;
        /// <summary>
        /// Index and dot flag for the built-in background rotation used when no advert set is
        /// available.
        /// </summary>
        private int m_iCurrDefaultPic;
        private bool m_bHasCreateDefaultDot;
        /// <summary>
        /// Guards m_advertInfo, which GetAdvert replaces from queued work while the dispatcher
        /// timer reads it.
        /// </summary>
        private object lockAdvert = new object();
        /// <summary>
        /// Advert set being rotated; an empty AdvertInfo makes ShowAdvert fall back to the built-in
        /// pictures.
        /// </summary>
        private AdvertInfo m_advertInfo = new AdvertInfo();
        /// <summary>
        /// 默认背景图片数量
        /// </summary>
        private int MAX_DEFAULT_BACKGROUND_COUNT = 3;
        private List<string> m_listLocalPic = new List<string>();

        /// <summary>
        /// 登录广告
        /// </summary>
        private void InitAdvert()
        {
            // Restarts the advert display for the current project: clears state, starts the
            // five-second timer, shows the cached advert or a built-in picture, then queries the
            // server with the cached banner number, which is empty when nothing is cached.
            lock (lockAdvert)
            {
                m_advertInfo = new AdvertInfo();
            }
            m_iCurrPic = 0;
            m_bHasCreateDot = false;
            m_iCurrDefaultPic = 0;
            m_bHasCreateDefaultDot = false;

            CreateAdvertTimer();

            string strBNRNBR = LoadFirstAdvert();

            GetAdvert(strBNRNBR);
        }

        /// <summary>
        /// Shows the cached advert when ReadAdvertConfig finds one and returns its banner number;
        /// otherwise shows a built-in picture and returns an empty string.
        /// </summary>
        private string LoadFirstAdvert()
        {
            string strBNRNBR = string.Empty;

            AdvertInfo advertInfo = null;

            bool bHasAdvertConfig = ReadAdvertConfig(out advertInfo);
            if (bHasAdvertConfig && advertInfo != null)
            {
                strBNRNBR = advertInfo.BNRNBR;
                lock (lockAdvert)
                {
                    m_advertInfo = advertInfo;
                }
                m_iCurrPic = 0;
                ShowNewAdvert(m_iCurrPic, advertInfo);
            }
            else
            {
                LoadDefaultAdvert();

            }

            return strBNRNBR;
        }

        /// <summary>
        /// Advances the built-in picture in a loop of three: 0 → 1 → 2 → 0. On the first call the
        /// index is forced back to 0 and three dots are created, so the rotation begins with 1.png.
        /// </summary>
        private void LoadDefaultAdvert()
        {
            if (m_iCurrDefaultPic < MAX_DEFAULT_BACKGROUND_COUNT - 1)
            {
                m_iCurrDefaultPic++;
            }
            else
            {
                m_iCurrDefaultPic = 0;
            }
            if (!m_bHasCreateDefaultDot)
            {
                m_bHasCreateDefaultDot = true;
                m_iCurrDefaultPic = 0;
                CreateEllipseEx(MAX_DEFAULT_BACKGROUND_COUNT);
            }

            ShowDefaultAdvert(m_iCurrDefaultPic);
        }

        /// <summary>
        /// Five-second rotation timer, created once with its Tick handler and only restarted
        /// afterwards.
        /// </summary>
        private void CreateAdvertTimer()
        {
            LogHelper.WriteInfoLog("CreateAdvertTimer()");

            if (showAdvertTimer == null)
            {
                showAdvertTimer = new DispatcherTimer();
                showAdvertTimer.Interval = new TimeSpan(0, 0, 0, 5);
                showAdvertTimer.Tick += new EventHandler(ShowAdvert_Tick);
                showAdvertTimer.Start();
            }
            else
            {
                showAdvertTimer.Start();
            }
        }

        private void ShowAdvert_Tick(object sender, EventArgs e)
        {
            LogHelper.WriteInfoLog("ShowAdvert_Tick()");
            ShowAdvert();
        }

        /// <summary>
        /// Moves to the next advert image under the lock, wrapping after the last: three images go
        /// 0 → 1 → 2 → 0. Without images it shows the next built-in picture.
        /// </summary>
        private void ShowAdvert()
        {
            lock (lockAdvert)
            {
                if (m_advertInfo != null
                    && m_advertInfo.lstAdvertImage != null
                    && m_advertInfo.lstAdvertImage.Count > 0)
                {
                    if (m_iCurrPic < m_advertInfo.lstAdvertImage.Count - 1)
                    {
                        m_iCurrPic++;
                    }
                    else
                    {
                        m_iCurrPic = 0;
                    }
                    ShowNewAdvert(m_iCurrPic, m_advertInfo);
                }
                else
                {
                    LoadDefaultAdvert();
                }
            }
        }

        /// <summary>
        /// 执行显示方式
        /// -- 1. 首次显示，创建圆点，播放第一个广告图
        /// -- 2. 播放剩余广告图
        /// -- 3. 广告一张处理
        /// </summary>
        /// <param name="intPictrue"></param>
        /// <param name="advertInfo"></param>
        private void ShowNewAdvert(int intPictrue, AdvertInfo advertInfo)
        {
            // Shows image intPictrue of the set when the set has a banner number, images and a
            // valid index; otherwise the built-in picture with that index. The first display of a
            // set builds its dots, pausing the timer meanwhile and restarting it only for two or
            // more images; a single-image set stops the rotation.
            if (advertInfo != null
                && !string.IsNullOrEmpty(advertInfo.BNRNBR)
                && advertInfo.lstAdvertImage != null
                && advertInfo.lstAdvertImage.Count > 0
                && 0 <= intPictrue && intPictrue < advertInfo.lstAdvertImage.Count)
            {
                bool bNeedPlay = false;
                if (!m_bHasCreateDot)
                {
                    m_bHasCreateDot = true;
                    m_iCurrPic = 0;
                    showAdvertTimer.Stop();
                    bNeedPlay = true;
                    CreateEllipseEx(advertInfo.lstAdvertImage.Count);
                }

                byte[] btImgBase64Code = null;
                // IMGEPG holds the image as base64 text, decoded here into a stream for the
                // BitmapImage.
                btImgBase64Code = SysCom.base64StrToByteArr(advertInfo.lstAdvertImage[intPictrue].IMGEPG);

                //转化成二进制流图片
                BitmapImage bmpImage = new BitmapImage();
                bmpImage.BeginInit();
                bmpImage.StreamSource = new MemoryStream(btImgBase64Code);
                bmpImage.EndInit();
                ImgBackGround.Source = bmpImage;

                LogHelper.WriteInfoLog("ShowNewAdvert() - intPictrue=" + intPictrue);

                int iOrder = 0;
                // The dot at the shown index is fully opaque and the rest 0.3; dots are matched by
                // position because CreateEllipseEx adds them in image order.
                foreach (Ellipse elli in DplCircleDot.Children)
                {
                    elli.Visibility = Visibility.Visible;
                    if (iOrder == intPictrue)
                    {
                        elli.Opacity = 1;
                    }
                    else
                    {
                        elli.Opacity = 0.3;
                    }
                    iOrder++;
                }

                if (bNeedPlay && advertInfo.lstAdvertImage.Count > 1)
                {
                    showAdvertTimer.Start();
                }

                if (1 == advertInfo.lstAdvertImage.Count)
                {
                    showAdvertTimer.Stop();
                }
            }
            else
            {
                ShowDefaultAdvert(intPictrue);
            }
        }

        /// <summary>
        /// 请求广告图片信息
        /// -- 情况1：该企业不存在广告图片信息
        /// -- 情况2：该企业存在广告图片信息
        /// ---- 1. 与存量的广告图片一致，不需要处理
        /// ---- 2. 与存量的广告图片不一致，更新存量广告图片
        /// </summary>
        /// <param name="sBNRNBR"></param>
        private void GetAdvert(string sBNRNBR)
        {
            // Queries the project's advert set as queued work; only a return of 1 with sUPTADV "Y"
            // changes anything. A new banner number whose images all carry data and that differs
            // from the cached one replaces the set, shows it and caches it on disk. An empty new
            // number while a cached one existed resets everything to the built-in pictures.
            WorkThread.SendWorkMessage(new InvokeWrok((para) =>
            {
                string sInBNRNBR = sBNRNBR;
                string sPRJCOD = ProjectNum;
                string sQRYTYP = "S";
                string sQRYRES = "C";
                string sUPTADV = string.Empty;
                string sOutBNRNBR = string.Empty;
                List<AdvertImage> lstAdvertImage = new List<AdvertImage>();
                string sErrMsg = string.Empty;
                int ret = FMBaseDllBLL.GetAdvertInfo(sInBNRNBR, sPRJCOD, sQRYTYP, sQRYRES, out sUPTADV, out sOutBNRNBR, out lstAdvertImage, out sErrMsg);
                LogHelper.WriteInfoLog("sPRJCOD=" + sPRJCOD + ",sInBNRNBR=" + sInBNRNBR + "." + "|||| GetAdvertInfo ret=" + ret + ",sUPTADV=" + sUPTADV + ",sOutBNRNBR=" + sOutBNRNBR);
                if (1 == ret && sUPTADV.ToUpper().Equals("Y"))
                {
                    if (!string.IsNullOrEmpty(sOutBNRNBR))
                    {
                        // A set in which any image lacks data is ignored as a whole.
                        AdvertImage advertImageEmpty = lstAdvertImage.Find(x => { return string.IsNullOrEmpty(x.IMGEPG); });
                        if (advertImageEmpty == null && !sOutBNRNBR.Equals(sInBNRNBR))
                        {
                            #region 修改存在的广告信息
                            AdvertInfo _advertInfo = new AdvertInfo();
                            _advertInfo.BNRNBR = sOutBNRNBR;
                            _advertInfo.lstAdvertImage = lstAdvertImage;
                            lock (lockAdvert)
                            {
                                m_advertInfo = _advertInfo;
                                m_bHasCreateDot = false;
                            }
                            LogHelper.WriteInfoLog("GetAdvertInfo success! count:" + lstAdvertImage.Count);
                            //display new advert
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                ShowAdvert();
                            }));
                            SaveAdvert2Local(_advertInfo);
                            #endregion
                        }
                    }
                    else if (!string.IsNullOrEmpty(sInBNRNBR))//有广告图片，无广告编号为广告到期下线
                    {
                        #region 修改存在的广告信息
                        LogHelper.WriteInfoLog("广告到期下线");
                        lock (lockAdvert)
                        {
                            m_advertInfo = new AdvertInfo();
                        }
                        m_iCurrPic = 0;
                        m_bHasCreateDot = false;

                        m_iCurrDefaultPic = 0;
                        m_bHasCreateDefaultDot = false;

                        //display new advert
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            LoadDefaultAdvert();
                            CreateAdvertTimer();
                        }));
                        #endregion
                    }
                }
            }), null);
        }

        /// <summary>
        /// 动态创建指示点
        /// </summary>
        /// <param name="iCircleDotCount"></param>
        private void CreateEllipseEx(int iCircleDotCount)
        {
            // Rebuilds the indicator dots; with one dot or none the panel is just cleared. Dots
            // are 4 pixels wide with 9-pixel gaps after a 28-pixel lead, and the last dot's right
            // margin fills an 800-pixel row: for three dots it is 800 − (28 + 2×9 + 3×4) = 742.
            try
            {
                if (iCircleDotCount > 1)
                {
                    //清除原有定制点
                    DplCircleDot.Children.Clear();
                    //画新的定制点
                    for (int i = 0; i < iCircleDotCount; i++)
                    {
                        Ellipse elli = new Ellipse();
                        elli.Visibility = Visibility.Visible;
                        // Tag holds the dot's index; EllipseEx_MouseEnter reads it to jump to that
                        // image.
                        elli.Tag = i;
                        elli.Width = 4;
                        elli.Height = 4;
                        elli.Margin = i == 0 ? new Thickness(28, 10, 0, 10) : new Thickness(9, 10, 0, 10);
                        //最后一个圆点修饰
                        if (i == iCircleDotCount - 1)
                        {
                            elli.Margin = new Thickness(9, 10, 800 - (28 + i * 9 + (i + 1) * 4), 10);
                        }
                        elli.Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
                        elli.Cursor = Cursors.Hand;
                        elli.MouseEnter += EllipseEx_MouseEnter;
                        elli.MouseLeave += EllipseEx_MouseLeave;
                        DplCircleDot.Children.Add(elli);
                    }
                }
                else
                {
                    DplCircleDot.Children.Clear();
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("CreateEllipseEx" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Hovering a dot shows that image, sets both rotation indexes to it so rotation continues
        /// from there, and pauses the timer until the mouse leaves.
        /// </summary>
        private void EllipseEx_MouseEnter(object sender, MouseEventArgs e)
        {
            Console.WriteLine("EllipseEx_MouseEnter");
            int num = Convert.ToInt32(((Ellipse)sender).Tag);
            ShowNewAdvert(num, m_advertInfo);
            m_iCurrPic = num;
            m_iCurrDefaultPic = num;
            showAdvertTimer.Stop();
        }

        private void EllipseEx_MouseLeave(object sender, MouseEventArgs e)
        {
            Console.WriteLine("EllipseEx_MouseLeave");
            showAdvertTimer.Start();
        }
        /// <summary>
        /// Shows built-in picture intPictrue + 1 for the variant, so index 0 loads 1.png, and
        /// highlights the matching dot.
        /// </summary>
        private void ShowDefaultAdvert(int intPictrue)
        {
            LogHelper.WriteInfoLog("ShowDefaultAdvert()");

            ImageSource img = IsMini ? new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSMINI/LoginBackGround/" + (intPictrue + 1) + ".png")) : 
                IsTT ?  new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/LoginBackGround/" + (intPictrue + 1) + ".png")) :
                new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/LoginBackGround/" + (intPictrue + 1) + ".png"));
            ImgBackGround.Source = img;

            int iOrder = 0;
            foreach (Ellipse elli in DplCircleDot.Children)
            {
                elli.Visibility = Visibility.Visible;
                if (iOrder == intPictrue)
                {
                    elli.Opacity = 1;
                }
                else
                {
                    elli.Opacity = 0.3;
                }
                iOrder++;
            }
        }
        /// <summary>
        /// 读取广告配置文件
        /// </summary>
        /// <param name="advertInfo"></param>
        /// <returns></returns>
        private bool ReadAdvertConfig(out AdvertInfo advertInfo)
        {
            // Looks for the cached advert at the base path's Images\Advert\<project>\Advert.xml,
            // reading nothing without a project number. It returns true as soon as the file
            // exists; if parsing fails, ShowNewAdvert's checks send the empty or missing list to
            // the built-in pictures.
            advertInfo = null;
            bool bExistsAdvert = false;

            if (!string.IsNullOrEmpty(ProjectNum))
            {
                string strPath = SysConfig.GetBasePath + "\\Images\\Advert\\" + ProjectNum;
                LogHelper.WriteInfoLog("Advert Confit Path=" + strPath);

                if (Directory.Exists(strPath))
                {
                    string strFilePath = strPath + "\\Advert.xml";
                    if (File.Exists(strFilePath))
                    {
                        AdvertInfo advertInfoTemp = new AdvertInfo();
                        advertInfoTemp = ReadXMLFile(strFilePath);
                        advertInfo = advertInfoTemp;
                        bExistsAdvert = true;
                    }
                }
            }
            return bExistsAdvert;
        }
        /// <summary>
        /// 把广告图片保存在本地
        /// </summary>
        /// <param name="advertInfo"></param>
        /// <returns></returns>
        private bool SaveAdvert2Local(AdvertInfo advertInfo)
        {
            // Makes sure the project folder and file exist, then rewrites the file through
            // WriteAdvertConfig; it returns true even when writing fails, because that method only
            // logs.
            string strPath = SysConfig.GetBasePath + "\\Images\\Advert\\" + ProjectNum;
            LogHelper.WriteInfoLog("Advert Config folder=" + strPath);
            if (!Directory.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }
            string strFilePath = strPath + "\\Advert.xml";
            LogHelper.WriteInfoLog("Advert Config path=" + strFilePath);
            if (!File.Exists(strFilePath))
            {
                FileStream fs = File.Create(strFilePath);
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }

            //更新广告配置文件
            WriteAdvertConfig(advertInfo, strFilePath);

            return true;
        }
        /// <summary>
        /// 写广告配置信息
        /// </summary>
        /// <param name="advertInfo">广告信息</param>
        /// <param name="fullFilePath">文件全路径</param>
        private void WriteAdvertConfig(AdvertInfo advertInfo, string fullFilePath)
        {
            // Writes ROOT/Advert with a BNRNBR attribute and one Image element per picture
            // carrying NORDER, DTLNAM and the base64 IMGEPG, which is the layout ReadXMLFile
            // expects. Any exception is logged.
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                XmlElement xmlElementRoot = xmlDocument.CreateElement("ROOT");
                xmlDocument.AppendChild(xmlElementRoot);
                //广告信息
                XmlElement xmlElement = xmlDocument.CreateElement("Advert");
                xmlElementRoot.AppendChild(xmlElement);
                //广告编号
                XmlAttribute xmlAttribute = xmlDocument.CreateAttribute("BNRNBR");
                xmlAttribute.Value = advertInfo.BNRNBR;
                xmlElement.SetAttributeNode(xmlAttribute);

                foreach (AdvertImage advertImage in advertInfo.lstAdvertImage)
                {
                    //广告图片信息
                    XmlElement xmlElementChild = xmlDocument.CreateElement("Image");
                    //顺序
                    XmlAttribute xmlAttribute1 = xmlDocument.CreateAttribute("NORDER");
                    xmlAttribute1.Value = advertImage.NORDER.ToString();

                    xmlElementChild.SetAttributeNode(xmlAttribute1);

                    XmlAttribute xmlAttribute2 = xmlDocument.CreateAttribute("DTLNAM");
                    xmlAttribute2.Value = advertImage.DTLNAM.ToString();

                    xmlElementChild.SetAttributeNode(xmlAttribute2);

                    XmlAttribute xmlAttribute3 = xmlDocument.CreateAttribute("IMGEPG");
                    xmlAttribute3.Value = advertImage.IMGEPG.ToString();

                    xmlElementChild.SetAttributeNode(xmlAttribute3);

                    xmlElement.AppendChild(xmlElementChild);
                }

                xmlDocument.Save(fullFilePath);

            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("CreateFirstXMLFile:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="strPath">文件路径</param>
        private AdvertInfo ReadXMLFile(string strPath)
        {
            // Reads the layout written by WriteAdvertConfig, taking the document's first child as
            // the root. XmlResolver null stops external resources from being resolved while
            // loading. A missing attribute throws, and the catch returns the object without
            // assigning lstAdvertImage.
            AdvertInfo advertInfo = new AdvertInfo();
            List<AdvertImage> lstAdvertImage = new List<AdvertImage>();
            if (File.Exists(strPath))
            {
                try
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.XmlResolver = null;
                    xmlDocument.Load(strPath);
                    foreach (XmlNode xmlnodeRoot in xmlDocument.ChildNodes[0].ChildNodes)
                    {
                        if (xmlnodeRoot.Name.Equals("Advert"))
                        {
                            advertInfo.BNRNBR = xmlnodeRoot.Attributes["BNRNBR"].Value;
                            foreach (XmlNode xmlnodeChild in xmlnodeRoot.ChildNodes)
                            {
                                if (xmlnodeChild.Name.Equals("Image"))
                                {
                                    AdvertImage advertImage = new AdvertImage();
                                    advertImage.NORDER = xmlnodeChild.Attributes["NORDER"].Value;
                                    advertImage.DTLNAM = xmlnodeChild.Attributes["DTLNAM"].Value;
                                    advertImage.IMGEPG = xmlnodeChild.Attributes["IMGEPG"].Value;
                                    lstAdvertImage.Add(advertImage);
                                }
                            }
                        }
                    }
                    advertInfo.lstAdvertImage = lstAdvertImage;

                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog("ReadXMLFile:" + ex.Message + "\r\n" + ex.StackTrace);
                }
            }
            LogHelper.WriteInfoLog("ReadXMLFile end");
            return advertInfo;
        }

        #endregion

        #region CefSharp的统一处理
        /// <summary>
        /// Cef can be initialized only once per process, so the settings apply only while
        /// Cef.IsInitialized is false: GPU use off, device scale factor fixed at 1, insecure
        /// content allowed inside https pages, zh-CN locale and accept-language, and the cache
        /// folder from BrowserManager.
        /// </summary>
        private void InitializeCefSettings()
        {
            if (!Cef.IsInitialized)
            {
                CefSettings settings = new CefSettings();
                CefSharpSettings.LegacyJavascriptBindingEnabled = true;
                CefSharpSettings.WcfEnabled = true;
                // 是否使用硬件加速，设置为1时不使用硬件加速
                settings.CefCommandLineArgs.Add("disable-gpu", "1");
                settings.CefCommandLineArgs.Add("disable-gpu-compositing");
                // 缩放1
                settings.CefCommandLineArgs.Add("force-device-scale-factor", "1");
                // 启动可以在https网页中调用http
                settings.CefCommandLineArgs.Add("--allow-running-insecure-content", "1");

                settings.Locale = "zh-CN";// sets the value from the "--lang" command line argument
                settings.AcceptLanguageList = "zh-CN,zh;q=0.9";//sets the value from the "--accept-language" command line argument

                BrowserManager.SetCachePath();
                BrowserManager.isHasCacheFile();
                settings.CachePath = BrowserManager.BrowserCachePath;
                //浏览器用户代理版本
                settings.UserAgent = "Mozilla/5.0 (Windows NT 6.2; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/84.0.4147.105 Safari/537.36";

                Cef.Initialize(settings);
                Cef.EnableHighDPISupport();//为了解决界面渲染显示问题增加此处理 2020-03-23
            }
        }
        #endregion

        #region 运行监控日志

        /// <summary>
        /// The resource log timer starts only when the IsLogMonitor registry value is exactly "Y";
        /// a read failure is logged and no timer starts.
        /// </summary>
        private void InitMonitorLog()
        {
            try
            {
                object isLogMonitor = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("IsLogMonitor");
                string sIsLogMonitor = isLogMonitor == null ? "" : isLogMonitor.ToString();
                if (sIsLogMonitor.Equals("Y"))
                {
                    CreateRecordMonitorLogTimer();                       
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("获取注册表打印监控日志异常 " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion

        #region 获取本机IP和mac地址
        /// <summary>
        /// 获取本机ip地址
        /// </summary>
        public void GetLocalIpMac()
        {
            // Picks the IP and MAC of the interface in use: this host's IPv4 addresses from DNS,
            // matched against interfaces that are up, are Ethernet or Wi-Fi, have an IPv4 address
            // and pass the name filter. The break leaves only the inner loop, so when several
            // interfaces match the last one wins; with no match m_ipMacInfo keeps its default
            // object.
            try
            {
                #region 取本机IP

                IPAddress[] arrIPAddresses = Dns.GetHostAddresses(Dns.GetHostName());
                LogHelper.WriteInfoLog("Dns.GetHostAddresses()获取到已启用、已连接的IP数量为：" + arrIPAddresses.Length);


                //华为网卡/无线网卡/虚拟机专用网络，可能存在一个网卡多个IP的情况
                //获取可用IP
                List<IPAddress> enableAdr = arrIPAddresses.ToList().FindAll(x => { return x.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork; });
                LogHelper.WriteInfoLog("enableAdr 数量：" + enableAdr.Count);

                //获取正在使用的IP，该步骤可取当前使用的IP
                var curUseNetInter = NetworkInterface.GetAllNetworkInterfaces().ToList().FindAll(x =>
                {
                    //状态为上线的才获取
                    if (x.OperationalStatus == OperationalStatus.Up)
                    {
                        //类型为以太网或无线网络的才是本机IP
                        if (x.NetworkInterfaceType == NetworkInterfaceType.Ethernet || x.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                        {
                            return x.GetIPProperties().UnicastAddresses.ToList().Find(y => { return y.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork; }) != null;

                        }
                    }
                    return false;
                });
                LogHelper.WriteInfoLog("curUseNetInter 数量：" + curUseNetInter.Count);

                var netEthernet = curUseNetInter.FindAll(x => x.NetworkInterfaceType == NetworkInterfaceType.Ethernet);

                LogHelper.WriteInfoLog("netEthernet 数量：" + netEthernet.Count);

                var netWireless80211 = curUseNetInter.FindAll(x => x.NetworkInterfaceType == NetworkInterfaceType.Wireless80211);

                LogHelper.WriteInfoLog("netWireless80211 数量：" + netWireless80211.Count);

                List<NetworkInterface> notVMwareNet = curUseNetInter.FindAll(x => !x.Name.Contains("VMware"));

                LogHelper.WriteInfoLog("notVMwareNet 数量：" + notVMwareNet.Count);

                foreach (NetworkInterface net in notVMwareNet)
                {
                    UnicastIPAddressInformation[] ipArray = net.GetIPProperties().UnicastAddresses.ToArray();

                    LogHelper.WriteInfoLog("ipArray 数量：" + ipArray.Length);

                    foreach (var x in ipArray)
                    {
                        if (x.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)//以太网
                        {
                            if (enableAdr.Contains(x.Address))
                            {
                                // MAC bytes as two-digit upper-case hex joined by dashes, such as
                                // "0A-0B-0C-0D-0E-0F".
                                string mac = String.Join("-", net.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));

                                LogHelper.WriteInfoLog(string.Format("本机正在使用接口为:{0}， MAC为：{1}， IP为：{2}", net.Name, mac, x.Address.ToString()));
                                m_ipMacInfo = new IpMacInfo() { Ip = x.Address.ToString(), Mac = mac, Name = net.Name };

                                break;
                            }
                        }

                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 请求C7Pb，调用原始Dll，把IpMac地址设置到C7流程dll中--供界面跳转时用
        /// </summary>
        /// <param name="sIp"></param>
        /// <param name="sMac"></param>
        public void SetIpMac(string sIp, string sMac)
        {
            // Passes the IP and MAC to the library; initDll calls it after a successful login
            // init.
            try
            {
                FMBaseDllBLL.SetIpMac(sIp, sMac);
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// 获取设备信息和主机信息
        /// </summary>
        public void GetDevInfoAndBaseBoard()
        {
            // Fills m_devBaseBoard with the CPU id, host name and, when GetBaseBoard returns 1,
            // the board maker and serial number.
            try
            {
                m_devBaseBoard.CPUNBR = GetCpuID();
                m_devBaseBoard.DVCNAM = GetHostName();
                string manufacturer = string.Empty;
                string serialNumber = string.Empty;
                int ret = GetBaseBoard(out manufacturer, out serialNumber);
                if (1 == ret)
                {
                    m_devBaseBoard.MBDMFC = manufacturer;
                    m_devBaseBoard.MBDNBR = serialNumber;
                }
                else
                    LogHelper.WriteTestLog("获取主板信息失败");
                LogHelper.WriteInfoLog("cpuid：" + m_devBaseBoard.CPUNBR + "，设备名称：" + m_devBaseBoard.DVCNAM + "，主板厂商：" + manufacturer + "，主板序号：" + serialNumber);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetDevInfoAndBaseBoard exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 请求C7Pb，调用原始Dll，把设备信息和主机信息设置到C7流程dll中--供界面跳转时用
        /// </summary>
        /// <param name="sCPUNBR"></param>
        /// <param name="sDVCNAM"></param>
        /// <param name="sMBDMFC"></param>
        /// <param name="sMBDNBR"></param>
        public void SetDevBaseBoard(string sCPUNBR, string sDVCNAM, string sMBDMFC, string sMBDNBR)
        {
            // Passes the device data to the library; initDll calls it after a successful login
            // init.
            try
            {
                FMBaseDllBLL.SetDevBaseBoard(sCPUNBR, sDVCNAM, sMBDMFC, sMBDNBR);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("调用SetDevBaseBoard方法失败：" + ex.Message);
            }
        }

        #region 获取设备信息和主机信息
        /// <summary>
        /// Returns the ProcessorId of the first Win32_Processor instance, an empty string when
        /// there is none, or "unknow" on an exception.
        /// </summary>
        public string GetCpuID()
        {
            try
            {
                string cpuInfo = ""; //cpu序列号 

                ManagementClass managementClass = new ManagementClass("Win32_Processor");

                ManagementObjectCollection moc = managementClass.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    cpuInfo = mo.Properties["ProcessorId"].Value.ToString();

                    break;
                }

                return cpuInfo;

            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetCpuID exception:" + ex.Message + "\r\n" + ex.StackTrace);

                return "unknow";
            }
        }

        /// <summary>
        /// Returns Dns.GetHostName(), or "unknow" on an exception.
        /// </summary>
        public string GetHostName()
        {
            try
            {
                string dvcName = ""; //设备名称

                LogHelper.WriteInfoLog("System.Environment.MachineName：" + System.Environment.MachineName + "，System.Net.Dns.GetHostName()：" + System.Net.Dns.GetHostName());

                dvcName = System.Net.Dns.GetHostName();

                return dvcName;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetHostName exception:" + ex.Message + "\r\n" + ex.StackTrace);

                return "unknow";
            }
        }

        /// <summary>
        /// Reads WMI baseboard data; with several instances the last one wins. It returns 1 even
        /// when no instance exists, leaving both outputs empty, and 0 only on an exception.
        /// </summary>
        public int GetBaseBoard(out string manufacturer, out string serialNumber)
        {
            manufacturer = "";
            serialNumber = "";
            try
            {
                ManagementClass managementClass = new ManagementClass("WIN32_BaseBoard");

                ManagementObjectCollection moc = managementClass.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    manufacturer = mo["Manufacturer"].ToString();
                    serialNumber = mo["SerialNumber"].ToString();
                    var product = mo["Product"].ToString();

                    LogHelper.WriteInfoLog("GetBaseBoard 主板厂商：" + manufacturer + "，主板序号：" + serialNumber + "，型号：" + product);
                }

                return 1;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetBaseBoard exception:" + ex.Message + "\r\n" + ex.StackTrace);

                return 0;
            }
        }

        #endregion

        #endregion

        #region 版本信息
        /// <summary>
        /// Collects the client version from the registry, the engine label (IE when the IE major
        /// version is above 8, the same rule GetSession uses), and the Windows NT version and
        /// product name. A missing key or value throws and is logged, leaving the later fields
        /// unset.
        /// </summary>
        public void GetUserVersionInfo()
        {
            try
            {
                #region 版本和类型
                object appVer = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application").GetValue("Version");
                string curVersion = appVer.ToString();
                m_userVersionInfo.CLTVSN = curVersion;

                if (SysCom.GetIeVersion().Major > 8)
                {
                    m_userVersionInfo.BRWSER = SysCom.CURRENT_BROWSER_IE;
                }
                else
                {
                    m_userVersionInfo.BRWSER = SysCom.CURRENT_BROWSER_CHROME;
                }

                string os = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion").GetValue("CurrentVersion").ToString();
                m_userVersionInfo.DVCEOS = os;
                string osv = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion").GetValue("ProductName").ToString();
                m_userVersionInfo.DVCOSV = osv;
                LogHelper.WriteInfoLog("客户端版本：" + curVersion + "，浏览器内核：" + m_userVersionInfo.BRWSER + "，windows系统版本：" + osv + "，windows NT版本：" + os);
                #endregion
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetUserVersionInfo exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// Passes the version data to the library; initDll calls it after a successful login init.
        /// </summary>
        public void SetUserVersionInfo(string szCLTVSN, string szBRWSER, string szDVCEOS, string szDVCOSV)
        {
            try
            {
                FMBaseDllBLL.SetUserVersionInfo(szCLTVSN, szBRWSER, szDVCEOS, szDVCOSV);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("调用SetUserVersionInfo方法失败：" + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// 抽离登录成功的短信验证
        /// </summary>
        private void CertUsrSMSLogin()
        {
            #region 二代租户特殊验证短信验证码
            // SMS second-step check after login. When the library flag is Y, the mobile number
            // must match the same 11-digit pattern as GetPhoneAccount, otherwise a message is
            // shown and the login is cancelled. A valid number opens the code dialog on the UI
            // thread from a new thread, so this method returns at once; a confirmed dialog calls
            // SetAllowLogin with PageSessionId, a cancelled one calls CancelSecondLogin.
            string sFlg = string.Empty;
            string sMblnbr = string.Empty;
            string sErrMsg = string.Empty;

            int ret = FMBaseDllBLL.CertUsrSMSVerifyFlg(out sFlg, out sMblnbr, out sErrMsg);
            LogHelper.WriteInfoLog(string.Format("GetRdmCodFlgAfterLogin: result={0}, sFlg={1}, sMblnbr={2}", ret, sFlg, sMblnbr));
            if (sFlg.ToUpper().Equals("Y"))
            {

                if (string.IsNullOrEmpty(sMblnbr) || !Regex.IsMatch(sMblnbr, @"^[1][3,4,5,6,7,8,9][0-9]{9}$"))
                {
                    this.Dispatcher.Invoke(() =>
                    {                        
                        NewMsgBox.Show(1, "WSMB001", true, "YCUI198", this, false, 198, 360);
                    });
                    CancelSecondLogin();
                }
                else
                {
                    Thread thread = new Thread(() =>
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            LoginYZ loginYZ = new LoginYZ(sMblnbr, "0", false);
                            loginYZ.Owner = this;
                            // ShowDialog returns a nullable bool whose Value is true only when the
                            // dialog was confirmed.
                            if (loginYZ.ShowDialog().Value)
                            {
                                WorkThread.SendWorkMessage(new InvokeWrok((acObjArray_pa) =>
                                {
                                    try
                                    {
                                        int iRet = FMBaseDllBLL.SetAllowLogin(PageSessionId);
                                        LogHelper.WriteInfoLog("允许登录 SetAllowLogin - ret" + iRet);

                                        if (1 == iRet)
                                        {
                                            this.Dispatcher.Invoke(() =>
                                            {
                                                if (SysCom.GetIeVersion().Major <= 8)
                                                {
                                                    if (this.homeCwb != null)
                                                        this.home_Chrome_DocumentCompleted(this.homeCwb, null);
                                                    else if (!this.homePageLoaded)
                                                        this.homePageLoaded = true;
                                                }
                                            });
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LogHelper.WriteExceptionLog("证书登录短信验证 SetAllowLogin Exception:" + ex.Message + "\r\n" + ex.StackTrace);
                                    }
                                }), null);
                            }
                            else
                            {
                                CancelSecondLogin();
                            }
                        });
                    });
                    thread.Start();
                }
            }
            #endregion
        }
        /// <summary>
        /// Undoes a login stopped at a second-step check. The first queued item calls Logout(false)
        /// and restores the login card state, certificate timer, QR button, type selector and top
        /// buttons; the second re-runs work_initLogin so a fresh session and session id are ready
        /// for the next attempt.
        /// </summary>
        private void CancelSecondLogin()
        {
            WorkThread.SendWorkMessage(new InvokeWrok((acObjArray_pa) =>
            {
                bool bRslt = FMBaseDllBLL.Logout(false);
                LogHelper.WriteInfoLog("取消登录 Logout - ret" + bRslt);

                this.Dispatcher.Invoke(() =>
                {
                    LogHelper.WriteInfoLog("ERP前置用户取消登录，恢复证书卡检查");
                    logincontainer.LoginState = false;
                    logincontainer.checkTimer.Start();

                    //登录失败后恢复扫码控件及下拉框控件状态
                    btnQRCode.IsEnabled = true;
                    logincontainer.lblLoginType.IsEnabled = true;

                    //解锁界面
                    setImgBtnEnable(true);
                    //退出系统时要清理登录界面上的消息提示块。
                    messageContainer.ClearMsg();
                });
            }), null);

            //若验证不通过则按照自助模式重新初始化一遍C7的通道
            WorkThread.SendWorkMessage(new InvokeWrok((acObjArray_pa) =>
            {
                LogHelper.WriteInfoLog("ERP前置用户取消登录，重新初始化安全通道");
                work_initLogin(null);
            }), null);
        }
    }
}
