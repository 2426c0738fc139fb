/*
 * Runs the setup window as a set of cards inside SetContent. Each card raises an event naming its
 * successor, and all of those events route to DisPlayCard. DisPlayCard shows the matching child,
 * runs its entry method and collapses the rest. The window also handles language choice. Three
 * radio images carry language codes in their Tag, and choosing one calls SetupCbs.ChangeLanguage
 * and refreshes the window's own texts through initWindow. Window_Loaded shows the welcome card
 * and starts a one-second timer that makes MianDp opaque. A separate group of fields and methods
 * plays, pauses and steps back a MediaElement video.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using TalteLix.BuClass;

namespace TalteLix
{
    /// <summary>
    /// Window_chosenLanguage.xaml 的交互逻辑
    /// </summary>
    public partial class Window_chosenLanguage : Window
    {
        /// <summary>
        /// Position in milliseconds at which AddPositionTime pauses playback.
        /// </summary>
        double dblPauseTime = 0;    //定义暂停时间     
        double dblPositionTime = 0; //定义实时时间    
        /// <summary>
        /// Together with dblBackTime this gives the seek target used when stepping back.
        /// </summary>
        double dblLastPauseTime = 0; //定义上一次暂停时间    
        /// <summary>
        /// When above zero, PlayMediaElementControl steps back instead of resuming, and
        /// AddPositionTime does not auto-pause.
        /// </summary>
        double dblBackTime = 0; //点击回退时，需要倒退的时间    
        /// <summary>
        /// Set when Play is called, cleared whenever the video is paused.
        /// </summary>
        bool IsPlay = false; //是否正在播放     
        DispatcherTimer PositionTimer = null; //计时器    
        /// <summary>
        /// Set in the constructor before any mouse handler can run; the click and hover handlers
        /// read its Tag without a null check.
        /// </summary>
        private Image selectedImage;
        /// <summary>
        /// Filled in Window_Loaded with the video path under the application base directory.
        /// </summary>
        private string pathMedia = string.Empty;

        #region  定时加载界面的空间
        /// <summary>
        /// One-shot timer that reveals MianDp one second after load.
        /// </summary>
        private DispatcherTimer close;
        #endregion

        public Window_chosenLanguage()
        {
            InitializeComponent();
            // Every card's "next" event goes through checkContentProtocolFunEvent to DisPlayCard,
            // so a card picks its successor by name.
            welcomectn.WelcomeFunEvent += new WelcomeContainer.WelcomeFun(checkContentProtocolFunEvent);
            checkprotocolctn.CheckProtocolFunEvent += new CheckProtocolContainer.CheckProtocolFun(checkContentProtocolFunEvent);
            checkinstallctn.CheckInstallFunEvent += new CheckInstallContainer.CheckInstallFun(checkContentProtocolFunEvent);
            choseninstallpathctn.ChosenInstallPathFunEvent += new ChosenInstallPathContainer.ChosenInstallPathFun(checkContentProtocolFunEvent);
            installlicesectn.InstallLicenseFunEvent += new InstallLicenseContainer.InstallLicenseFun(checkContentProtocolFunEvent);
            installlingctn.InstallingFunEvent += new InstallingContainer.InstallingFun(checkContentProtocolFunEvent);
            // The completion card closes the whole window instead of naming a card.
            installcompletectn.CloseFormFunEvent += new InstallCompleteContainer.CloseFormFun(CloseWindowsEvent);
            // These events open modal dialogs owned by this window rather than switching cards.
            checkinstallctn.WinWarnFunEvent += new CheckInstallContainer.WinWarnFun(WindowsWarnEvent);
            checkprotocolctn.ProtocolDetailFunEvent += new CheckProtocolContainer.ProtocolDetailFun(WindowsProtocolDetailEvent);
            installlicesectn.ExistLicenseFunEvent += new InstallLicenseContainer.ExistLicenseFun(IsLicenseAlreadyEvent);
            installlicesectn.WinWarnLicenseFunEvent += new InstallLicenseContainer.WinWarnLicenseFun(WindowsLicenseEvent);
            try
            {
                // Background and button brushes follow the IsCBSTT variant.
                if (SetupCbs.IsCBSTT)
                {
                    BackGroundImg.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/CBSTT/pic_download_backgroud.png", UriKind.Absolute));
                }
                else
                {
                    BackGroundImg.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/pic_download_backgroud.png", UriKind.Absolute));
                }
                // If the resource is missing, TryFindResource plus "as" gives null, leaving the
                // border without a background.
                this.BrdNext.Background = SetupCbs.IsCBSTT ? this.TryFindResource("btnBackGroundTT") as LinearGradientBrush : this.TryFindResource("btnBackGround") as LinearGradientBrush;
                this.Title = SetupCbs.IsCBSTT ? "CBSTT Setup" : "CBS7 Setup";
                // Each label shows its language's name in that language; the Tag codes are the
                // keys later passed to ChangeLanguage.
                c1Label.Content = SetupCbs.GetValue_lagnguageText("CHS", "Text_Language");
                c1image.Tag = "CHS";//简体
                c2Label.Content = SetupCbs.GetValue_lagnguageText("CHSBIG5", "Text_Language");
                c2image.Tag = "CHSBIG5";
                eLabel.Content = SetupCbs.GetValue_lagnguageText("ENG", "Text_Language");
                eimage.Tag = "ENG";
                // Must run before CurrentLanguage is read on the next line.
                SetupCbs.GetSystemLanguage();

                string sysLanguage = SetupCbs.CurrentLanguage;
                // Preselects the matching image. Any value other than CHSBIG5 or ENG falls back to
                // the CHS image.
                if (sysLanguage == "CHSBIG5")
                {
                    this.c2image.Source = new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/LanguageCb-on.png", UriKind.Absolute));
                    selectedImage = c2image;
                }
                else if (sysLanguage == "ENG")
                {
                    eimage.Source = new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/LanguageCb-on.png", UriKind.Absolute));
                    selectedImage = eimage;
                }
                else
                {
                    this.c1image.Source = SetupCbs.IsCBSTT ? new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/CBSTT/ic_radiobox_focused.png", UriKind.Absolute)) : new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/LanguageCb-on.png", UriKind.Absolute));
                    selectedImage = c1image;
                }
                // Loads the window's own texts in the current language.
                initWindow();
            }
            catch (Exception ex)
            {
                // Any setup failure shows the message and ends the process with exit code -1.
                System.Windows.MessageBox.Show(ex.Message);
                Application.Current.Shutdown(-1);
            }



        }

        /// <summary>
        /// 调用安装协议详情窗口
        /// </summary>
        private void WindowsProtocolDetailEvent()
        {
            try
            {
                Window_protocolDetail wpd = new Window_protocolDetail();
                wpd.Owner = this;
                // ShowDialog blocks until the dialog closes, so IsClickContinue holds the user's
                // answer.
                wpd.ShowDialog();
                if (wpd.IsClickContinue)
                {
                    // Marks the agreement as accepted, the same as ticking the box on the card.
                    checkprotocolctn.isChosen = true;
                    checkprotocolctn.image_chosenBox.Source = SetupCbs.IsCBSTT ? new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/CBSTT/ic_checkbox_focused.png", UriKind.Absolute)) : new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_checkbox_focused.png", UriKind.Absolute));
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("WindowsProtocolDetailEvent():" + ex.Message);
            }
        }

        /// <summary>
        /// 调用检测到系统已安装cbs弹框
        /// </summary>
        private void WindowsWarnEvent()
        {
            try
            {
                Window_warn ww = new Window_warn();
                ww.Owner = this;
                ww.ShowDialog();
                // If the warning dialog asks to close, the installer window closes. Otherwise
                // setup continues to the install-path card, and the installing card is told a
                // previous install exists.
                if (ww.IsCLose)
                {
                    checkinstallctn.IsCLose = true;
                    this.Close();
                }
                else
                {
                    // The path card's entry method runs before IsCLose is reset and IsCBSInstalled
                    // is set.
                    this.DisPlayCard("choseninstallpathctn");
                    checkinstallctn.IsCLose = false;
                    installlingctn.IsCBSInstalled = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("WindowsWarnEvent():" + ex.Message);
            }
        }
        /// <summary>
        /// 现在已存在的许可文件
        /// </summary>
        /// <returns></returns>
        private bool IsLicenseAlreadyEvent()
        {
            // The path is built by plain concatenation, so InstallPath needs a trailing separator.
            // For example, "C:\App\" gives "C:\App\Bin\license.dat".
            string file = choseninstallpathctn.InstallPath + "Bin\\license.dat";
            return File.Exists(file);
        }

        /// <summary>
        /// 许可文件格式错误
        /// </summary>
        private void WindowsLicenseEvent()
        {
            // Modal; the dialog also receives this window through its constructor.
            Window_WarnLicense wwl = new Window_WarnLicense(this);
            wwl.Owner = this;
            wwl.ShowDialog();
        }

        /// <summary>
        /// Shared target of every card's "next" event.
        /// </summary>
        void checkContentProtocolFunEvent(string ContainerName)
        {
            DisPlayCard(ContainerName);
        }

        /// <summary>
        /// 关闭安装程序
        /// </summary>
        void CloseWindowsEvent()
        {
            this.Close();
        }
        /// <summary>
        /// 创建实时计时器
        /// </summary>
        public void CreatePositionTimer()
        {
            // Resets the sampled position before a new timer starts.
            dblPositionTime = 0;
            PositionTimer = new DispatcherTimer();
            // A one-tick interval makes the timer fire as often as the dispatcher runs it,
            // sampling the position almost continuously.
            PositionTimer.Interval = TimeSpan.FromTicks(1);
            PositionTimer.Tick += new EventHandler(AddPositionTime);
            PositionTimer.Start();
        }
        /// <summary>
        /// 计时器方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddPositionTime(object sender, EventArgs e)
        {
            dblPositionTime = mediaElement1.Position.TotalMilliseconds;
            //判断是否到达停止时间     
            if (dblPositionTime >= dblPauseTime && dblBackTime <= 0 && IsPlay)
            {
                mediaElement1.Pause();
                IsPlay = false;
            }
        }

        private void DockPanel_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this handler guarantees.
            this.DragMove();
        }

        private void image_close_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void lb_next_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The Next button always goes to the protocol card.
            DisPlayCard("checkprotocolctn");
        }

        /// <summary>
        /// Matches children by exact runtime type, so subclasses of these types are ignored. Each
        /// matched child is shown if its Name equals cardName and collapsed otherwise. An unknown
        /// name collapses every listed child. The entry methods run each time a card is shown,
        /// including a re-show.
        /// </summary>
        public void DisPlayCard(string cardName)
        {
            try
            {
                foreach (UIElement child in SetContent.Children)
                {
                    if (child.GetType() == typeof(WelcomeContainer))
                    {
                        WelcomeContainer userCtr = child as WelcomeContainer;
                        if (userCtr.Name == cardName)
                        {
                            userCtr.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            userCtr.Visibility = Visibility.Collapsed;
                        }
                    }
                    // Grid children are only toggled; they have no entry method.
                    if (child.GetType() == typeof(Grid))
                    {
                        Grid userCtr = child as Grid;
                        if (userCtr.Name == cardName)
                        {
                            userCtr.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            userCtr.Visibility = Visibility.Collapsed;
                        }
                    }
                    if (child.GetType() == typeof(CheckProtocolContainer))
                    {
                        CheckProtocolContainer userCtr = child as CheckProtocolContainer;
                        if (userCtr.Name == cardName)
                        {
                            userCtr.Visibility = Visibility.Visible;
                            // The entry method runs after the card is visible.
                            userCtr.CheckProtocolContainerMain();
                        }
                        else
                        {
                            userCtr.Visibility = Visibility.Collapsed;
                        }
                    }
                    if (child.GetType() == typeof(CheckInstallContainer))
                    {
                        CheckInstallContainer userCtr = child as CheckInstallContainer;
                        if (userCtr.Name == cardName)
                        {
                            userCtr.Visibility = Visibility.Visible;
                            userCtr.CheckInstallContainerMain();
                        }
                        else
                        {
                            userCtr.Visibility = Visibility.Collapsed;
                        }
                    }
                    if (child.GetType() == typeof(ChosenInstallPathContainer))
                    {
                        ChosenInstallPathContainer userCtr = child as ChosenInstallPathContainer;
                        if (userCtr.Name == cardName)
                        {
                            userCtr.Visibility = Visibility.Visible;
                            userCtr.ChosenInstallPathContainerMain();
                        }
                        else
                        {
                            userCtr.Visibility = Visibility.Collapsed;
                        }
                    }
                    if (child.GetType() == typeof(InstallLicenseContainer))
                    {
                        InstallLicenseContainer userCtr = child as InstallLicenseContainer;
                        if (userCtr.Name == cardName)
                        {
                            userCtr.Visibility = Visibility.Visible;
                            userCtr.InstallLicenseContainerMain();
                        }
                        else
                        {
                            userCtr.Visibility = Visibility.Collapsed;
                        }
                    }

                    if (child.GetType() == typeof(InstallingContainer))
                    {
                        InstallingContainer userCtr = child as InstallingContainer;
                        if (userCtr.Name == cardName)
                        {
                            userCtr.Visibility = Visibility.Visible;
                            userCtr.InstallingContainerMain();
                        }
                        else
                        {
                            userCtr.Visibility = Visibility.Collapsed;
                        }
                    }

                    if (child.GetType() == typeof(InstallCompleteContainer))
                    {
                        InstallCompleteContainer userCtr = child as InstallCompleteContainer;
                        if (userCtr.Name == cardName)
                        {
                            userCtr.Visibility = Visibility.Visible;
                            userCtr.InstallCompleteContainerMain();
                        }
                        else
                        {
                            userCtr.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // An exception stops the loop; children already visited keep their new visibility.
                LogHelper.WriteExceptionLog("DisPlayCard():" + ex.Message);
            }
        }

        #region 倒计时关闭加载界面

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            pathMedia = AppDomain.CurrentDomain.BaseDirectory;
            pathMedia += "Video\\Set.mp4";
            close = new DispatcherTimer();
            close.Interval = new TimeSpan(0, 0, 1);
            close.Tick += new EventHandler(close_Tick);
            close.Start();
            // The welcome card shows first; its own timer later asks for "grid1".
            DisPlayCard("welcomectn");
            this.ShowInTaskbar = true;
        }

        /// <summary>
        /// 播放方法
        /// </summary>
        public void PlayMediaElementControl()
        {
            try
            {
                if (System.IO.File.Exists(pathMedia))
                {
                    // A position of zero or less is taken to mean playback never started, so the
                    // source is loaded fresh.
                    if (mediaElement1.Position.TotalMilliseconds <= 0)//判断当前是否为开始状态    
                    {
                        // Manual LoadedBehavior is what allows Play and Pause to be called from
                        // code.
                        mediaElement1.LoadedBehavior = MediaState.Manual;
                        mediaElement1.Source = new Uri(pathMedia);
                        mediaElement1.Play();
                        IsPlay = true;
                    }
                    else //如果从暂停状态开始     
                    {
                        //如果类似于回退过程，即回退的话设定了一个界限，判断播放是否到了该界限，如果没有到达界限，会一直    
                        //更新需要回退的时间    
                        if (dblBackTime > 0)//由于回退功能导致暂停     
                        {
                            // Seeks back from the last pause point. For example, dblLastPauseTime
                            // 8000 and dblBackTime 2000 give 6000 ms.
                            mediaElement1.Position = TimeSpan.FromMilliseconds(dblLastPauseTime) - TimeSpan.FromMilliseconds(dblBackTime);
                            mediaElement1.Play();
                            //让当前线程休眠1/24秒，播放一帧刷新画面    
                            Thread.Sleep(42);
                            mediaElement1.Pause();//因为线程为播放状态，因此暂停    
                            // After a step-back the video stays paused on the new frame.
                            IsPlay = false;
                        }
                        else //由于暂停导致暂停的情况，从暂停的位置继续播放    
                        {
                            // Resumes from where the pause left it.
                            mediaElement1.Play();
                            IsPlay = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("PlayMediaElementControl():" + ex.Message);
            }
        }

        void close_Tick(object sender, EventArgs e)
        {
            // Stopped on the first tick, so it fires once.
            close.Stop();
            MianDp.Opacity = 1;
        }
        #endregion

        #region label选中
        private void image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Shared by all three radio images, which are told apart only by their Tag.
            Image image = (Image)sender;
            // Clicking the image that is already selected does nothing.
            if (!((string)image.Tag).Equals((string)selectedImage.Tag))
            {
                // Resets all three images, then marks the clicked one as focused, so exactly one
                // shows as chosen.
                this.c1image.Source = new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_radiobox_normal.png", UriKind.Absolute));
                this.c2image.Source = new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_radiobox_normal.png", UriKind.Absolute));
                this.eimage.Source = new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_radiobox_normal.png", UriKind.Absolute));
                image.Source = SetupCbs.IsCBSTT ? new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/CBSTT/ic_radiobox_focused.png", UriKind.Absolute)) : new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_radiobox_focused.png", UriKind.Absolute));
                selectedImage = image;
                // Switches the language and refreshes the window's texts. The three language
                // labels keep their own texts.
                SetupCbs.ChangeLanguage((string)selectedImage.Tag);
                initWindow();
            }

        }

        private void initWindow()
        {
            // Only these two texts follow the chosen language.
            lb_selectLanguage.Content = SetupCbs.GetValue_RootlagnguageText("Text_ChosenLanguage");
            lb_next.Content = SetupCbs.GetValue_RootlagnguageText("Btn_Next");
        }
        #endregion

        private void closeimg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void mediaElement1_MediaOpened(object sender, RoutedEventArgs e)
        {

        }
        #region 图片变化
        private void c1image_MouseEnter(object sender, MouseEventArgs e)
        {
            Image image = (Image)sender;
            if (!((string)image.Tag).Equals((string)selectedImage.Tag))
            {
                // Hover swaps in the hover icon only for an image that is not selected, so the
                // selected icon stays.
                this.c1image.Source = SetupCbs.IsCBSTT ? new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/CBSTT/ic_radiobox_hover.png", UriKind.Absolute)) : new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_radiobox_hover.png", UriKind.Absolute));
            }
        }

        private void c1image_MouseLeave(object sender, MouseEventArgs e)
        {
            Image image = (Image)sender;
            if (!((string)image.Tag).Equals((string)selectedImage.Tag))
            {
                // Restores the normal icon, whose path is the same for both variants.
                this.c1image.Source = new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_radiobox_normal.png", UriKind.Absolute));
            }
        }

        private void c2image_MouseEnter(object sender, MouseEventArgs e)
        {
            Image image = (Image)sender;
            if (!((string)image.Tag).Equals((string)selectedImage.Tag))
            {
                this.c2image.Source = SetupCbs.IsCBSTT ? new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/CBSTT/ic_radiobox_hover.png", UriKind.Absolute)): new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_radiobox_hover.png", UriKind.Absolute));
            }
        }

        private void c2image_MouseLeave(object sender, MouseEventArgs e)
        {
            Image image = (Image)sender;
            if (!((string)image.Tag).Equals((string)selectedImage.Tag))
            {
                this.c2image.Source = new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_radiobox_normal.png", UriKind.Absolute));
            }
        }

        private void eimage_MouseEnter(object sender, MouseEventArgs e)
        {
            Image image = (Image)sender;
            if (!((string)image.Tag).Equals((string)selectedImage.Tag))
            {
                this.eimage.Source = SetupCbs.IsCBSTT ? new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/CBSTT/ic_radiobox_hover.png", UriKind.Absolute)): new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_radiobox_hover.png", UriKind.Absolute));
            }
        }

        private void eimage_MouseLeave(object sender, MouseEventArgs e)
        {
            Image image = (Image)sender;
            if (!((string)image.Tag).Equals((string)selectedImage.Tag))
            {
                this.eimage.Source = new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_radiobox_normal.png", UriKind.Absolute));
            }
        }

        #endregion

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover brush for the Next border; MouseLeave restores the brushes set in the
            // constructor.
            this.BrdNext.Background = SetupCbs.IsCBSTT ? this.TryFindResource("btnBackGroundTTFocuse") as LinearGradientBrush : this.TryFindResource("btnBackGroundFocuse") as LinearGradientBrush;
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            this.BrdNext.Background = SetupCbs.IsCBSTT ? this.TryFindResource("btnBackGroundTT") as LinearGradientBrush : this.TryFindResource("btnBackGround") as LinearGradientBrush;
        }
    }
}
