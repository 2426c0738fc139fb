/*
 * Builds the main window and the user-level state it hangs on. The parameterless constructor lays
 * out popups, toolbar buttons and their click handlers, and sets isUserIE from the installed IE
 * version. The three-argument constructor chains to it, marks the session connected, attaches a
 * ComBasic and calls Init. InitUsrMnu fills dicUsrMnu from the login mode and user type, so lgObj,
 * userType and loginFrm must be set before it runs. UploadHeadPhoto shows the avatar from a
 * per-user cache folder or downloads it first. Two DispatcherTimers run alongside: one reports
 * memory and thread counts every four minutes, the other clears the status label.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Globalization;
using SellaTro.CBSControl;
using SellaTro.Entity;
using SellaTro.CBSDll;
using System.Windows.Interop;
using Point = System.Windows.Point;
using SellaTro.CBSControl.CBS6Control;
using System.Xml.Linq;
using CefSharp;
using CefSharp.WinForms;
using Microsoft.VisualBasic;



namespace SellaTro
{
    public partial class MainFrm : BaseWindow  
    {
        private OnlineFriendInfoContainer friendContainer;
        public string CloseType = "0";
        public string userType;
        public string mnuId;
        public IntPtr intHand;
        public string mnuName;
        /// <summary>
        /// Set by the parameterless constructor: true when the installed IE major version is above
        /// 8, otherwise false.
        /// </summary>
        public bool isUserIE = false;
        public ChromiumWebBrowser cwb = null;
        public Dictionary<string, string> dicSecMnu = new Dictionary<string, string>();
        public Dictionary<string, System.Windows.Controls.Control> dicFrm = new Dictionary<string, System.Windows.Controls.Control>();
        private Dictionary<string, SystemMenu> dicCommMenu = new Dictionary<string, SystemMenu>();
        /// <summary>
        /// Keyed by the menu command number as a string. InitUsrMnu adds each entry only once.
        /// </summary>
        private Dictionary<string, SystemMenu> dicUsrMnu = new Dictionary<string, SystemMenu>();
        private Dictionary<int, ShowWindowFrm> showDialogList = new Dictionary<int, ShowWindowFrm>();
        public List<ChromiumWebBrowser> m_lstCwbInternal = new List<ChromiumWebBrowser>();
        public string strWebUrl = "";
        /// <summary>
        /// Starts from the CLOSE_LOAD_INTERVAL constant and is kept per window, so it can change
        /// without touching the constant.
        /// </summary>
        private int closeLoadInterval = CLOSE_LOAD_INTERVAL;
        private Dictionary<string, string> webStateList = new Dictionary<string, string>();
        string PageSessionId = string.Empty;
        public ExtendedWebBrowser webBrowser_ie;
        public ExtendedWebBrowser homeWebBrowser_ie;
        public ChromiumWebBrowser homeCwb = null;
        private Window widCfg;
        public System.Windows.Forms.Integration.WindowsFormsHost frm = new System.Windows.Forms.Integration.WindowsFormsHost();
        private string[] Server;
        private string[] Language;
        private System.Windows.Media.Imaging.BitmapImage headImg;
        public LoginCBS6 loginFrm;
        public bool IsRelogin;
        private string m_sICNO = string.Empty;
        private int m_iCetRtyTim = 30;
        private bool m_bShowLogoutError = true;
        public long m_maxFileSize = 10;
        public int m_maxFileNameLen = 60;
        public LoginInitObj lgObj;
        private List<FepState> m_listFepStatus = new List<FepState>();
        public int m_iRenewalUniTkn = 25;
        public string m_strUniLgnFlg = "0";
        public string m_strMblFlg = "0";
        public int m_iRenewalC9Tkn = 5;
        private bool advertisingIsShowReturn = true;
        public LoadingAnimationWindow _LaodingAnimationWin;
        public LoadingAnimation _LaodingAniCustom;
        private System.Windows.Threading.DispatcherTimer closeLoadTimer;
        private bool loadingAnimationIsOpen = false;
        private DateTime menuClickTime;
        private long clickMenu_interval = 5000;
        public Dictionary<string, bool> dicFrmState = new Dictionary<string, bool>();
        private Dictionary<string, long> dicFrmTime = new Dictionary<string, long>();
        public Dictionary<string, Object> webWaitList = new Dictionary<string, Object>();
        private string exportFileSuffix;
        private string curentWebId = "";
        private System.Windows.Threading.DispatcherTimer closeHomeLoadTimer;
        private System.Windows.Threading.DispatcherTimer HomeWebLoadedTimer;
        private Dictionary<string, string> newWindowTab = new Dictionary<string, string>();
        public ComBasic comBasic;
        public bool ShowHome = true;
        public string[] strUrlRules;
        public UserMess useMsg;
        private Process process = new Process();
        public bool topPanelStatus = true; 
        private ThicknessAnimation myDoubleAnimation = new ThicknessAnimation();
        private Thickness minThick = new Thickness(-2, 0, 0, 0);
        private Thickness maxThick = new Thickness(0, 0, 0, 0);
        private int m_thickDuration = 100; 
        private CBSDll.BankStatuesMange bankStatueManage;
        private CBSDll.AutoLockManage autoLockManage;
        private int RealPayType = 1;
        private CBSDll.SkinBll skinBll;
        private bool LoginSuccResInitComplete = false;
        private List<Theam> theamList;
        public DateTime InitCompleteDate;
        private System.Windows.Threading.DispatcherTimer shutdownTimer;
        public bool hasUndefidedBg;
        public BitmapImage downLoadImage;
        public NewMsgBoxWindow noNetWinFrm = null;
        private System.Windows.Threading.DispatcherTimer webZoomTime;
        /// <summary>
        /// Default colour strings in #RRGGBB form for the title bar, menu corner, status bar, menu
        /// bottom, menu and text.
        /// </summary>
        private string m_strTitleBackground = "#1959B7";
        private string m_strMenuCornerBackground = "#1959B7";
        private string m_strStatusBarBackground = "#061233";
        private string m_strMenuBottomBackground = "#0C1C47";
        private string m_strMenuBackground = "#0C1C47";
        private string m_strText = "#FFFFFF";

        bool IsCloseing = false;
        private System.Windows.Threading.DispatcherTimer getCetStsTimer;
        private System.Windows.Threading.DispatcherTimer getCetPullOutTimer;
        private int m_iUkeyOutCnt = 0;

        private System.Windows.Threading.DispatcherTimer getFepStatusTimer;
        private System.Windows.Threading.DispatcherTimer renewalUniTknTimer;
        //是否启用qtrobot截图功能
        public bool m_bNTCameraEnable;
        public bool m_bOpenThirdPartyWebInChrome;
        private System.Windows.Threading.DispatcherTimer renewalC9TknTimer;
        /// <summary>
        /// Created lazily by CreateSaveCBSinfoTimer; it stays null until that method first runs.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer SaveCBSinfoTimer;
        /// <summary>
        /// Creates the timer and attaches the SaveCBSinfo handler on the first call only. Later
        /// calls just restart the existing timer, so calling this repeatedly never stacks duplicate
        /// Tick handlers.
        /// </summary>
        private void CreateSaveCBSinfoTimer()
        {
            if (SaveCBSinfoTimer == null)
            {
                SaveCBSinfoTimer = new System.Windows.Threading.DispatcherTimer();
                // Four minutes: TimeSpan(hours, minutes, seconds).
                SaveCBSinfoTimer.Interval = new TimeSpan(0, 4, 0);
                SaveCBSinfoTimer.Tick += new EventHandler(SaveCBSinfo);
                SaveCBSinfoTimer.Start();
            }
            else
            {
                SaveCBSinfoTimer.Start();
            }
        }

        /// <summary>
        /// Timer tick that samples this process's private memory and its number of threads in the
        /// Running state. Each value is sent as a buried point only while SysCom.m_bIsConnected is
        /// true, and both are written to the test log. lgObj and loginFrm must already be set when
        /// the connected flag is on. Any exception is logged and swallowed, so the timer keeps
        /// ticking.
        /// </summary>
        private void SaveCBSinfo(Object sender, EventArgs e)
        {
            try
            {
                Process proc = Process.GetCurrentProcess();
                // PrivateMemorySize64 is in bytes, which matches the "Byte" unit in the log line
                // below.
                long size = proc.PrivateMemorySize64;
                if (SysCom.m_bIsConnected)
                {
                    BuriedPointBLL.BuriedPoint(new BuriedInfo()
                    {
                        OBJCOD = "CBS-CurrentProcessMemory",
                        EVTCOD = "RUN",
                        OBJTYP = "SYS",
                        STATIM = DateTime.Now,
                        ENDTIM = DateTime.Now,
                        USRNBR = lgObj.LoginUser.USRNBR.ToString(),
                        PRJCOD = loginFrm.ProjectNum.ToString(),
                        OTHINF = "",
                        KEYVA1 = size.ToString()
                    });
                }
                // Counts only threads whose state is Running at the moment of sampling; waiting or
                // sleeping threads are left out.
                int threads = 0;
                foreach (ProcessThread pt in Process.GetCurrentProcess().Threads)
                {
                    if (pt.ThreadState == System.Diagnostics.ThreadState.Running)
                    {
                        ++threads;
                    }
                }
                if (SysCom.m_bIsConnected)
                {
                    BuriedPointBLL.BuriedPoint(new BuriedInfo()
                    {
                        OBJCOD = "CBS-CurrentProcessThreads",
                        EVTCOD = "RUN",
                        OBJTYP = "SYS",
                        STATIM = DateTime.Now,
                        ENDTIM = DateTime.Now,
                        USRNBR = lgObj.LoginUser.USRNBR.ToString(),
                        PRJCOD = loginFrm.ProjectNum.ToString(),
                        OTHINF = "",
                        KEYVA1 = threads.ToString()
                    });
                }
                // The log line uses the total thread count (proc.Threads.Count), not the Running
                // count above. With 40 threads of which 3 are running, the buried point carries 3
                // and the log carries 40.
                LogHelper.WriteTestLog("Memory:" + size.ToString() + " Byte,Threads:" + proc.Threads.Count.ToString());
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("SaveCBSinfo" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }


        /// <summary>
        /// Runs InitializeComponent first, because every later line touches named XAML elements. It
        /// then wires popups and toolbar buttons and decides the browser path. It does not need a
        /// login object, so the three-argument constructor can chain to it.
        /// </summary>
        public MainFrm()
        {
            InitializeComponent();
            CustomHomeBackground();
            // The construction timestamp is stored in Tag. The three-argument constructor logs it,
            // which lets a log line be tied to one window instance.
            String Tagstr = System.DateTime.Now.ToString("yyyyMMdd HH:mm:ss");
            this.Tag = Tagstr;
            LogHelper.WriteInfoLog("[public MainFrm()] set Tag=" + Tagstr);
            popMenu.PlacementTarget = dpMenu;
            setTitle();
            CloseLoadTimeInit();
            // The message hook is attached only if the window already has an HwndSource at this
            // point; otherwise no WndProc hook is added here.
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null)
            {
                source.AddHook(WndProc);
            }
            // The user menu, theme and user-item popups are all placed relative to the small
            // avatar element, each shifted by fixed pixel offsets.
            UserMenuPan.PlacementTarget = MinUserTopImg;
            UserMenuPan.VerticalOffset = 20;
            UserMenuPan.HorizontalOffset = -68;
            popGuid.PlacementTarget = dpMenu;
            popGuid.VerticalOffset = -dpMenu.ActualHeight + 120;
            popGuid.HorizontalOffset = 4;
            UserTheamPan.PlacementTarget = MinUserTopImg;
            UserTheamPan.VerticalOffset = 47;
            UserTheamPan.HorizontalOffset = -239;
            UserItem.PlacementTarget = MinUserTopImg;
            UserItem.VerticalOffset = 47;
            UserItem.HorizontalOffset = -219;

            ConState.StateMenuPan.PlacementTarget = ConState.lb_connSta;
            FepStatus.StateMenuPan.PlacementTarget = FepStatus.lb_connSta;
            // Clicking the connection-state text raises TextClickEvent, which is routed to
            // ConState_TextClickEvent.
            ConState.TextClickEvent += new ConnectionState.TextClickDelegate(ConState_TextClickEvent);

            minMyNotice.isBigOrSmall = false;
            minMyNotice.LabelTitle = "";
            minMyNotice.IconName = "icon_myInformation_small.png";
            minMyNotice.LabelTitle = "";

            minDownloadCenter.IconName = "icon_download_center_small.png";
            // The download-center button is shown only when SysCom.m_bGetC9Tkn is set; otherwise
            // it is collapsed and takes no layout space.
            if (SysCom.m_bGetC9Tkn)
            {
                minDownloadCenter.Visibility = Visibility.Visible;
            }
            else
            {
                minDownloadCenter.Visibility = Visibility.Collapsed;
            }

            BtnQuesSurvey.isBigOrSmall = false;
            BtnQuesSurvey.LabelTitle = "";
            BtnQuesSurvey.IconName = "ic_QuesSurvey.png";

            BtnCompanyNet.isBigOrSmall = false;
            BtnCompanyNet.LabelTitle = "";
            BtnCompanyNet.IconName = "ic_CompanyNet.png";

            BtnRefresh.isBigOrSmall = false;
            BtnRefresh.LabelTitle = "";
            BtnRefresh.IconName = "ic_RefreshWeb.png";

            SetHelpContainerWidth();

            minNeedDeal.isBigOrSmall = false;
            minNeedDeal.LabelTitle = "";
            minNeedDeal.IconName = "icon_myMatter_small.png";



            minMyNotice.ImgLabeMouseLeftButtonDownEvent +=
                new ImgLabelButton.ImgLabelMouseLeftButtonDown(imgLabelButton_myNotice_ImgLabelButtonMouseDownEvent);

            minDownloadCenter.ImgLabeMouseLeftButtonDownEvent +=
                new ImgLabelButton.ImgLabelMouseLeftButtonDown(imgLabelButton_minDownloadCenter_ImgLabelButtonMouseDownEvent);


            BtnQuesSurvey.ImgLabeMouseLeftButtonDownEvent +=
                new ImgLabelButton.ImgLabelMouseLeftButtonDown(imgLabelButton_BtnQuesSurvey_ImgLabelButtonMouseDownEvent);

            BtnCompanyNet.ImgLabeMouseLeftButtonDownEvent +=
                new ImgLabelButton.ImgLabelMouseLeftButtonDown(imgLabelButton_BtnCompanyNet_ImgLabelButtonMouseDownEvent);


            BtnRefresh.ImgLabeMouseLeftButtonDownEvent +=
                new ImgLabelButton.ImgLabelMouseLeftButtonDown(imgLabelButton_BtnRefresh_ImgLabelButtonMouseDownEvent);


            minNeedDeal.ImgLabeMouseLeftButtonDownEvent +=
                new ImgLabelButton.ImgLabelMouseLeftButtonDown(imgLabelButton_needDeal_ImgLabelButtonMouseDownEvent);

            imgHelp.StpnlHelpMouseLeftButtonDownEvent += new ComHelpContainer.StpnlHelpMouseLeftButtonDown(StpnlHelpMouseLeftButtonDown);

            lbSysStatus.LabelVisibleEvent += new ScrollingTextControl.LabelVisible(SetLabelVisibleClickEvent);
            // bgHomePan is taken out of HomePan at startup, so it is not shown with the home
            // panel.
            HomePan.Children.Remove(bgHomePan);
            //i3. IE10网页在延迟状态下呈白屏的问题，通过开启IE设置功能解决。
            CBSDll.BrowserManager.SetCachePath();
            // For IE major versions 9 and up, isUserIE is set. For older versions,
            // CancelIEAutoDetect is queued as a work message with no arguments, so the constructor
            // does not wait for it.
            if (SysCom.GetIeVersion().Major > 8)
            {
                isUserIE = true;
            }
            else
            {
                isUserIE = false;
                WorkThread.SendWorkMessage(
               (object[] acObjArray_pa) =>
               {
                   CBSDll.FMBaseDllBLL.CancelIEAutoDetect();
               }
               , null
               );
            }
        }

        /// <summary>
        /// Sets the help container width from the language value stored in the registry, not from
        /// the login object.
        /// </summary>
        private void SetHelpContainerWidth()
        {
            // A missing key reads as a missing value.
            object objgetLanguage = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("Language");
            // "Simplified Chinese" maps to 936, "English" to 437, any other present value to 950,
            // and a missing key or value to 0. Only a result equal to SysCom.LANG_CODE_EN takes
            // the wider 136 width.
            int languageCode = objgetLanguage == null ? 0 : (objgetLanguage.ToString() == "Simplified Chinese" ? 936 : (objgetLanguage.ToString() == "English" ? 437 : 950));
            if (languageCode == SysCom.LANG_CODE_EN)
            {
                //英文状态下留出更宽的区域给在线客户。
                imgHelp.Width = 136;
            }
            else
            {
                imgHelp.Width = 120;
            }

        }

        /// <summary>
        /// Handler for the scrolling label's LabelVisibleEvent: it hides the status label and keeps
        /// its layout space (Hidden, not Collapsed).
        /// </summary>
        private void SetLabelVisibleClickEvent()
        {
            lbSysStatus.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// time counts ticks of LableShowTimer across its whole lifetime and is never reset here.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer LableShowTimer;
        private int time = 0;

        private SellaTro.CBSDll.DllInvoke ERPDLL;
        private bool setShowHomePage;
        private int advertisingIsShow_callCnt;
        private long lastClickMenuTim;
        private DateTime ShowMenuStartTime;
        public bool isUniLoginSuccess;
        public bool homeIEComplete;
        private long lastNewWindowTim;
        private Thread DoMsgThread;
        public DateTime ShowHomeStartTime;
        private MobileInfo mobileinfo;
        private BitmapImage CompanyImage;
        private bool bllockStatueChanged;
        private bool isPrint;
        private System.Windows.Threading.DispatcherTimer closebgHomeLoadTimer;
        private ExitWaiting exitWaiting;
        /// <summary>
        /// Creates the 5-second label timer and its CloseLable handler on the first call only.
        /// Later calls restart the same timer, so no duplicate handlers are attached.
        /// </summary>
        private void CreateLableShowTimer()
        {
            if (LableShowTimer == null)
            {
                LableShowTimer = new System.Windows.Threading.DispatcherTimer();
                LableShowTimer.Interval = new TimeSpan(0, 0, 5);
                LableShowTimer.Tick += new EventHandler(CloseLable);
                LableShowTimer.Start();
            }
            else
            {
                LableShowTimer.Start();
            }
        }

        /// <summary>
        /// On the first tick time is 0, so nothing is cleared; the label is cleared and the timer
        /// stopped on the second tick, about 10 seconds after the first start. Because time stays
        /// above 0 afterwards, each restart clears the label on its first tick, after 5 seconds.
        /// </summary>
        private void CloseLable(Object sender, EventArgs e)
        {
            if (time > 0)
            {
                lbSysStatus.SetContent = "";
                comtextTooltip.LabTooltipTitle = "";
                LableShowTimer.Stop();
                lbSysStatus.Visibility = Visibility.Hidden;
            }
            time++;
        }

        /// <summary>
        /// Measures how wide a label's current text would render with the label's own font
        /// settings. A null Content throws at ToString.
        /// </summary>
        public static double GetTextDisplayWidth(System.Windows.Controls.Label label)
        {
            return GetTextDisplayWidth(label.Content.ToString(), label.FontFamily, label.FontStyle,
                label.FontWeight, label.FontStretch, label.FontSize);
        }

        /// <summary>
        /// Builds a FormattedText with the current UI culture and left-to-right flow, and returns
        /// its Width in device-independent units. The brush is only required by the constructor and
        /// does not change the width.
        /// </summary>
        public static double GetTextDisplayWidth(string str, FontFamily fontFamily, FontStyle fontStyle,
             FontWeight fontWeight, FontStretch fontStretch, double FontSize)
        {
            FormattedText formattedText = new FormattedText(str, CultureInfo.CurrentUICulture, System.Windows.FlowDirection.LeftToRight,
                new Typeface(fontFamily, fontStyle, fontWeight, fontStretch), FontSize, Brushes.Black);
            return formattedText.Width;
        }
        /// <summary>
        /// 用来加载用户的头像，因为通常在线程中调用，故需要参数
        /// </summary>
        /// <param name="parms"></param>
        private void UploadHeadPhoto(object[] parms)
        {
            // Reads lgObj.LoginUser before the null check below, so the method expects lgObj to be
            // set.
            string ThumbnailId = lgObj.LoginUser.IMGLOG;
            string filePath = "";
            string ExistedPic = "";
            if (lgObj != null)
            {
                // With no thumbnail ID there is nothing to show or cache, and the current avatar
                // background is left as it is.
                if (string.IsNullOrEmpty(ThumbnailId))
                {
                    return;
                }

                LogHelper.WriteInfoLog("缩略图ID:" + ThumbnailId + "   原图ID:" + lgObj.LoginUser.IMGORG);
                filePath = System.AppDomain.CurrentDomain.BaseDirectory;
                int i = filePath.LastIndexOf("\\");
                // Takes the base directory up to its last separator and drops four more
                // characters. With C:\App\Bin\ that gives C:\App, so images live in
                // C:\App\SysData\<USRNBR>\Image\.
                filePath = filePath.Substring(0, i - 4) + "\\SysData\\" + lgObj.LoginUser.USRNBR + "\\Image\\";

                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }

                // Looks up an already-cached file for the thumbnail ID in that folder. An empty
                // result means it must be downloaded.
                ExistedPic = SysCom.IsFileExistsInPath(ThumbnailId, filePath);
                // On a fresh login (not a relogin), cached files whose path contains neither the
                // thumbnail ID nor the original-image ID are deleted. A relogin keeps every cached
                // file.
                if (!loginFrm.IsRelogin)
                {
                    DirectoryInfo Image_Content = new DirectoryInfo(filePath);
                    FileInfo[] files = Image_Content.GetFiles();
                    if (files.Any())
                    {
                        foreach (FileInfo file in files)
                        {
                            if (!file.FullName.Contains(ThumbnailId) && !file.FullName.Contains(lgObj.LoginUser.IMGORG))
                            {
                                file.Delete();
                            }
                        }
                    }
                }
                if (!string.IsNullOrEmpty(ExistedPic))
                {
                    LogHelper.WriteInfoLog("本地存在缩略图，路径为:" + filePath + ExistedPic);
                    // Invoke runs the image load on the UI thread, because MinUserTopImg and
                    // headImg belong to it, and blocks this worker until it finishes. A failed
                    // decode is swallowed and leaves the previous avatar.
                    this.Dispatcher.Invoke(
                        new Action(
                        () =>
                        {
                            try
                            {
                                Stream STREAM = File.Open(filePath + ExistedPic, FileMode.Open);
                                headImg = new BitmapImage();
                                headImg.BeginInit();
                                headImg.CacheOption = BitmapCacheOption.OnLoad; //必须设置该属性，否则会一直占用文件流
                                headImg.StreamSource = STREAM;//文件流流入bmp中
                                headImg.EndInit();
                                STREAM.Close();//图片加进来后，关闭文件流，释放文件，否则文件会占用
                                MinUserTopImg.Background = new ImageBrush() { ImageSource = headImg };
                            }
                            catch (Exception)
                            {

                            }

                        }));
                }
                else
                {
                    // Downloads the thumbnail; ExistedPic receives the server-side file name,
                    // whose extension is reused for the local copy. An empty byte array skips both
                    // saving and display.
                    byte[] imgByte = FMBaseDllBLL.DownloadAttachFile(ThumbnailId, out ExistedPic);
                    if (imgByte.Length > 0)
                    {
                        int txtIntp = ExistedPic.LastIndexOf('.');
                        string txtExtp = ExistedPic.Substring(txtIntp);
                        LogHelper.WriteInfoLog("调用接口下载缩略图,文件ID为" + ThumbnailId + "   保存的地址为" + filePath + ThumbnailId + txtExtp);
                        // Saved as <thumbnail ID><extension>, the same naming the cache lookup
                        // above searches for on the next login.
                        File.WriteAllBytes(filePath + ThumbnailId + txtExtp, imgByte);

                        this.Dispatcher.Invoke(
                        new Action(
                            () =>
                            {
                                try
                                {
                                    BitmapImage img = new BitmapImage();
                                    img.BeginInit();
                                    // Decodes straight from the downloaded bytes, so the display
                                    // does not depend on the file write above.
                                    img.StreamSource = new MemoryStream(imgByte);
                                    img.EndInit();
                                    headImg = img;
                                    MinUserTopImg.Background = new ImageBrush() { ImageSource = img };
                                }
                                catch (Exception)
                                {

                                }

                            }));

                    }
                }

            }
        }

        /// <summary>
        /// Builds dicUsrMnu from a list of command numbers. The list is chosen by the safe-login
        /// flag first, then by user type; for type "p" it also depends on two logo settings fetched
        /// from FMBaseDllBLL.
        /// </summary>
        private void InitUsrMnu()
        {
            int[] MnuArr;
            try
            {

                // A safe login gets items 14 and 15 in addition to the common ones, whatever the
                // user type.
                if (lgObj.IsSafeLogin == 1)
                {
                    MnuArr = new int[] { 100, 16, 13, 19, 14, 15, 20, 99 };
                }
                else
                {

                    // Any user type other than a, n or p falls here. Type "a" gets no item 20, and
                    // "p" with a logo of its own also gets the logo items.
                    if (userType.ToLower() != "a" && userType.ToLower() != "n" && userType.ToLower() != "p")
                    {
                        MnuArr = new int[] { 100, 16, 13, 19, 20, 99 };
                    }
                    else if (userType.ToLower() == "a")
                    {
                        MnuArr = new int[] { 100, 16, 13, 19, 99 };
                    }
                    else if (userType.ToLower() == "p")
                    {
                        string logoAutStr = FMBaseDllBLL.getLogoAut();
                        string showLogoAutStr = FMBaseDllBLL.getShowPrjLogo();
                        if (logoAutStr == "Y")//使用自定义背景图片
                        {
                            // 22 changes the logo; 24 hides a shown logo and 23 shows a hidden one.
                            if (showLogoAutStr == "Y")
                            {
                                MnuArr = new int[] { 100, 16, 13, 19, 20, 22, 24, 99 };
                            }
                            else
                            {
                                MnuArr = new int[] { 100, 16, 13, 19, 20, 22, 23, 99 };
                            }
                        }
                        else
                        {

                            MnuArr = new int[] { 100, 16, 13, 19, 20, 99 };

                        }


                    }
                    else
                    {
                        // Only user type "n" reaches this branch, because every other type was
                        // handled above. It gets the same list as the first branch.
                        MnuArr = new int[] { 100, 16, 13, 19, 20, 99 };
                    }
                }

                // Array order decides insertion order: 100 is always first and 99 always last.
                foreach (int Mnu in MnuArr)
                {
                    // Item 19 is left out entirely when loginFrm.IsMini is true.
                    if (Mnu == 19 && loginFrm.IsMini)
                    {
                        continue;
                    }
                    else
                    {
                        // Every entry points at FMBaseDLL.dll with COMMAND set to the number as a
                        // string. The switch only fills in localized text, and numbers with an
                        // empty case keep the default text.
                        SystemMenu mnu = new SystemMenu();
                        mnu.MnuMnuDll = "FMBaseDLL.dll";
                        mnu.COMMAND = Mnu.ToString();
                        switch (Mnu)
                        {
                            #region 用户菜单
                            case 11:
                                LanguageStr.ChangeLanguage_SystemMenu("WSUM001", mnu);//帮助菜单
                                break;
                            case 13:
                                LanguageStr.ChangeLanguage_SystemMenu("WSUM002", mnu);//切换用户菜单
                                break;
                            case 14:
                                LanguageStr.ChangeLanguage_SystemMenu("WSUM003", mnu);// 修改密码
                                break;
                            case 15:
                                LanguageStr.ChangeLanguage_SystemMenu("WSUM004", mnu);//重定向菜单
                                break;
                            case 16:
                                LanguageStr.ChangeLanguage_SystemMenu("WSMB047", mnu);//外表信息菜单
                                break;
                            case 18:
                                LanguageStr.ChangeLanguage_SystemMenu("WSUM006", mnu);//UKEY服务管理菜单
                                break;
                            case 19:
                                LanguageStr.ChangeLanguage_SystemMenu("WSTH002", mnu);//换肤功能菜单
                                break;
                            case 20:
                                LanguageStr.ChangeLanguage_SystemMenu("WSTH003", mnu);//还原菜单
                                break;
                            case 21:
                                LanguageStr.ChangeLanguage_SystemMenu("WSMF005", mnu);//客户端设置菜单
                                break;
                            case 22:
                                LanguageStr.ChangeLanguage_SystemMenu("WSSH009", mnu);//升级服务菜单
                                break;
                            case 23:
                                LanguageStr.ChangeLanguage_SystemMenu("WSSH007", mnu);//配置下载菜单
                                break;
                            case 24:
                                LanguageStr.ChangeLanguage_SystemMenu("WSSH008", mnu);//整包升级菜单
                                break;
                            case 25:
                                LanguageStr.ChangeLanguage_SystemMenu("WSBG001", mnu);//关于菜单
                                break;
                            case 94:
                                LanguageStr.ChangeLanguage_SystemMenu("WSUM007", mnu);//获取口令菜单
                                break;
                            case 95:
                                LanguageStr.ChangeLanguage_SystemMenu("WSUM008", mnu);//重置口令菜单
                                break;
                            case 99:
                                LanguageStr.ChangeLanguage_SystemMenu("WSMF003", mnu);//退出系统菜单
                                break;
                            case 100:
                                LanguageStr.ChangeLanguage_SystemMenu("WSUM009", mnu);//注销用户菜单
                                break;
                            case 12:
                                break;
                            case 17:
                                break;
                            case 96:
                                break;
                            case 97:
                                break;
                            case 98:
                                break;
                            #endregion
                        }
                        // A command that is already present is not added again, so calling this
                        // method again keeps the first entries and does not throw.
                        if (!dicUsrMnu.ContainsKey(Mnu.ToString()))
                        {
                            dicUsrMnu.Add(Mnu.ToString(), mnu);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null userType reaching ToLower, ends here with a
                // message box. dicUsrMnu then keeps whatever entries were added before the
                // failure.
                MessageBox.Show(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor so all XAML setup is done before Init runs.
        /// </summary>
        public MainFrm(LoginInitObj _lgObj, LoginCBS6 _loginFrm, ComBasic comFun)
            : this()
        {
            // Sets the global connected flag that SaveCBSinfo checks before sending buried points.
            SysCom.m_bIsConnected = true;
            if (this.Tag != null)
            {
                LogHelper.WriteInfoLog("[ public MainFrm(): this()] ClientMainFrm.Tag=" + this.Tag.ToString());
            }
            // Uses the caller's ComBasic when given, otherwise a new one. Either way SetHandle is
            // called with this window before Init.
            if (comFun != null)
            {
                comBasic = comFun;
            }
            else
            {
                comBasic = new ComBasic();
            }
            comBasic.SetHandle(this);
            Init(_lgObj, _loginFrm);
        }


    }
}
