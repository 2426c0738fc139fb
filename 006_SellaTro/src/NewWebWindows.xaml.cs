/*
 * Hosts a web page in a borderless WPF window, placing either the WinForms Internet Explorer
 * control or a CefSharp Chromium control in windowsFormsHost1 at construction and leaving the
 * other field null. For Chromium, the constructor first makes sure a Cache folder exists beside
 * the application folder. If that folder lacks its expected files, it is restored from a backup
 * folder. Both browsers watch for URLs containing "client.close": such a URL disposes the browser
 * and closes the window. Other IE pop-ups reopen as a new modal NewWebWindows that receives the
 * same ComBasic object and server URL. FreeBrowser releases whichever control exists before the
 * close control shuts the window.
 */
using System;
using System.Windows;
using System.IO;
using static SellaTro.Chrome.ChromeEvent;
using SellaTro.Chrome;
using SellaTro.CBSDll;
using SellaTro.CBSControl;
using CefSharp.WinForms;
using CefSharp;

namespace SellaTro
{
    /// <summary>
    /// NewWebWindows.xaml 的交互逻辑
    /// </summary>
    public partial class NewWebWindows : Window
    {
        /// <summary>
        /// Chromium control; non-null only after a constructor took the Chromium branch, and reset
        /// to null by FreeBrowser.
        /// </summary>
        private ChromiumWebBrowser cwb;
        /// <summary>
        /// IE control; set instead of cwb when a constructor takes the IE branch.
        /// </summary>
        private ExtendedWebBrowser webBrowser_ie;
        string BrowserCachePath;//be aware of the `\` character at the end of the path string
        /// <summary>
        /// Script object passed on to every child window opened from this one, and exposed to IE
        /// page script only for URLs in the server domain.
        /// </summary>
        private ComBasic thisComBasic;
        private bool IsWebBrowserContextMenuEnabled = true;
        /// <summary>
        /// Server URL used by SysCom.checkDomain to decide whether a page is in the application's
        /// domain; also handed on to child windows.
        /// </summary>
        private string serverUrl = "";

        //打开新的webbrowser窗口
        public NewWebWindows(string fp_url, ComBasic comBasic, string _serverUrl)
        {
            InitializeComponent();
            thisComBasic = comBasic;
            SetCachePath();
            serverUrl = _serverUrl;
            // A missing key or value leaves tRegValue null, which counts the same as not set.
            object tRegValue = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BELBERIA\SellaTro\Application", false)?.GetValue("openWinUseIE");
            //是否弹框用IE打开
            bool isContainDomain = SysCom.checkDomain(fp_url, serverUrl);
            // IE is chosen only when its major version exceeds 8 and either the registry value is
            // exactly "Y" or the URL is in the server domain; for example IE 11 with an in-domain
            // URL takes this branch without any registry value, while IE 8 never does.
            if ((SysCom.GetIeVersion().Major > 8 && tRegValue != null && tRegValue.ToString() == "Y") ||(SysCom.GetIeVersion().Major > 8 && isContainDomain))//IE版本大于8
            {
                webBrowser_ie = new ExtendedWebBrowser();
                webBrowser_ie.Dock = System.Windows.Forms.DockStyle.Fill;
                webBrowser_ie.IsWebBrowserContextMenuEnabled = IsWebBrowserContextMenuEnabled;
                webBrowser_ie.ScriptErrorsSuppressed = true;
                webBrowser_ie.BeforeNewWindow += winform_webBrowser_NewWindow;
                webBrowser_ie.Navigating += winform_webBrowser_Navigating;
                if (isContainDomain)
                {
                    // Page script can reach comBasic through window.external only for in-domain
                    // URLs; other pages get no script object.
                    webBrowser_ie.ObjectForScripting = comBasic;
                }
                windowsFormsHost1.Child = webBrowser_ie;
                webBrowser_ie.Navigate(fp_url);

                // Returning here keeps the Chromium control from being created, so cwb stays null
                // for IE windows.
                return;
            }



            cwb = new ChromiumWebBrowser();

            //添加右键菜单
            cwb.BrowserSettings.DefaultEncoding = "GBK";
            CefSettings p = new CefSettings();
            p.Locale = "zh-CN";
            cwb.MenuHandler = new MenuHandler();

            p.CachePath = SetCachePath();

            // Must run after SetCachePath, because it reads BrowserCachePath, which SetCachePath
            // fills in.
            isHasCacheFile();

            // Registers this window under the script name "CallCSharpMethod" only when nothing is
            // bound yet; camel-casing is off, so page script calls its public methods by their
            // exact C# names.
            if (!cwb.JavascriptObjectRepository.HasBoundObjects)
            {
                cwb.JavascriptObjectRepository.Register("CallCSharpMethod", this, false, new BindingOptions { CamelCaseJavascriptNames = false });
            }

            cwb.FrameLoadStart += Cwb_FrameLoadStart;
            cwb.AddressChanged += Cwb_AddressChanged;
            windowsFormsHost1.Child = cwb;
            // Loading starts only after the handlers are attached and the control is in the host,
            // so the first address change is seen.
            cwb.Load(fp_url);
            cwb.InitializeLifetimeService();
        }

        /// <summary>
        /// Passes each non-null new address to cwb_BrowserUrlChange, which watches for the close
        /// URL.
        /// </summary>
        private void Cwb_AddressChanged(object sender, AddressChangedEventArgs e)
        {
            LogHelper.WriteInfoLog("Cwb_AddressChanged Start");
            if (e.Address != null)
            {
                cwb_BrowserUrlChange(sender, new Sashulin.UrlChangeEventArgs(e.Address));
            }
        }

        private void Cwb_FrameLoadStart(object sender, FrameLoadStartEventArgs e)
        {

            LogHelper.WriteInfoLog("Cwb_FrameLoadStart Start");
        }

        /// <summary>
        /// Drops the four characters before the base directory's trailing backslash and appends
        /// Cache: "D:\App\bin\" has its last backslash at index 10, Substring(0, 6) gives "D:\App",
        /// and the result is "D:\App\Cache\". The base directory is therefore expected to end with
        /// a backslash after a three-letter folder name; the folder is created if absent.
        /// </summary>
        private string SetCachePath()
        {
            string tCurrentAppDir = AppDomain.CurrentDomain.BaseDirectory;
            int lastSlash = tCurrentAppDir.LastIndexOf(@"\");
            tCurrentAppDir = tCurrentAppDir.Substring(0, lastSlash - 4) + @"\Cache\";
            if (!Directory.Exists(tCurrentAppDir))
            {
                Directory.CreateDirectory(tCurrentAppDir);
            }
            return BrowserCachePath = tCurrentAppDir;
        }

        /// <summary>
        /// Keeps the cache folder only when data_0 to data_3 and index are all present; otherwise
        /// it deletes the folder with its contents, recreates it and copies every file from
        /// SysData\ChromeCacheBackup\, found by the same four-character trim, overwriting
        /// same-named files. Errors appear in message boxes instead of being thrown, so the window
        /// still opens.
        /// </summary>
        private void isHasCacheFile()
        {
            try
            {
                // Guarantees a trailing backslash so file names can be appended directly.
                if (BrowserCachePath[BrowserCachePath.Length - 1] != '\\')
                {
                    BrowserCachePath += @"\";
                }
                if (Directory.Exists(BrowserCachePath))
                {
                    if (File.Exists(BrowserCachePath + "data_0") && File.Exists(BrowserCachePath + "data_1") &&
                        File.Exists(BrowserCachePath + "data_2") && File.Exists(BrowserCachePath + "data_3") &&
                        File.Exists(BrowserCachePath + "index"))
                    {
                        return;
                    }
                    else
                    {
                        // A failed delete is only reported; execution goes on to recreate the
                        // folder and copy over whatever files remain.
                        try
                        {
                            DirectoryInfo di = new DirectoryInfo(BrowserCachePath);
                            di.Delete(true);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("清空原有缓存失败！" + ex.Message);
                        }
                    }
                }

                // Reached after deletion and when the folder did not exist; CreateDirectory does
                // nothing if the folder is already there.
                Directory.CreateDirectory(BrowserCachePath);

                string bakcurDir = AppDomain.CurrentDomain.BaseDirectory;
                // The same trailing-backslash guard ensures LastIndexOf finds the separator that
                // ends the base directory, so the trim matches SetCachePath.
                if (bakcurDir[bakcurDir.Length - 1] != '\\')
                {
                    bakcurDir += "\\";
                }
                string realCurDir = bakcurDir.Substring(0, bakcurDir.LastIndexOf("\\") - 4) + "\\" + @"SysData\ChromeCacheBackup\";
                // With no backup folder, the freshly created cache folder is left empty.
                if (!Directory.Exists(realCurDir))
                {
                    return;
                }
                try
                {
                    string[] cacheFiles = Directory.GetFiles(realCurDir);

                    foreach (string _file in cacheFiles)
                    {
                        FileInfo tFileInfo = new FileInfo(_file);
                        File.Copy(_file, BrowserCachePath + tFileInfo.Name, true);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("拷贝备份缓存失败!" + ex.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("IsHasCacheFileFun Unsucess! " + ex.Message);
            }
        }


        /// <summary>
        /// Frees the browser control before closing so its resources go away together with the
        /// window.
        /// </summary>
        private void Rectangle_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            FreeBrowser();
            this.Close();
        }
        /// <summary>
        /// A URL containing "client.close" asks for the window to close. The work is queued on the
        /// window's dispatcher because CefSharp can raise the address event off the WPF UI thread.
        /// Close runs only if Dispose left the control disposed.
        /// </summary>
        private void cwb_BrowserUrlChange(object sender, Sashulin.UrlChangeEventArgs e)
        {
            if (e.Url.IndexOf(@"client.close") > -1)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    cwb.Dispose();
                    if (cwb.IsDisposed)
                    {
                        Close();
                    }
                }));
            }
        }

        /// <summary>
        /// Same close handling for a Chromium pop-up URL; any other pop-up URL opens in a new modal
        /// NewWebWindows with the same ComBasic and server URL, and exceptions are swallowed.
        /// </summary>
        private void cwb_BrowserNewWindow(object sender, Sashulin.NewWindowEventArgs e)
        {
            try
            {
                if (e.NewUrl.IndexOf(@"client.close") > -1)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        cwb.Dispose();
                        if (cwb.IsDisposed)
                        {
                            Close();
                        }
                    }));
                }
                else
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        NewWebWindows frm = new NewWebWindows(e.NewUrl, thisComBasic, serverUrl);
                        frm.ShowDialog();
                    }));
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The close URL frees the browser and closes this window; any other URL opens in a child
        /// NewWebWindows shown modally, so this handler returns only after that child closes. The
        /// native pop-up is cancelled in both cases, so IE never opens its own window.
        /// </summary>
        private void winform_webBrowser_NewWindow(object sender, EventArgs e)
        {
            WebBrowserExtendedNavigatingEventArgs eventArgs = e as WebBrowserExtendedNavigatingEventArgs;
            try
            {
                if (eventArgs.Url.IndexOf(@"client.close") > -1)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        FreeBrowser();
                        Close();
                    }));
                }
                else
                {
                    NewWebWindows frm = new NewWebWindows(eventArgs.Url, thisComBasic, serverUrl);
                    frm.ShowDialog();
                }
                eventArgs.Cancel = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "inform_webBrowser_Navigating");
            }
        }

        /// <summary>
        /// Cancels IE navigation to a close URL and closes the window instead; other URLs navigate
        /// normally.
        /// </summary>
        private void winform_webBrowser_Navigating(object sender, System.Windows.Forms.WebBrowserNavigatingEventArgs e)
        {
            try
            {
                if (e.Url.ToString().IndexOf(@"client.close") > -1)
                {
                    e.Cancel = true;
                    this.Close();
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "inform_webBrowser_Navigating");
            }
        }


        //打开新的webbrowser窗口
        public NewWebWindows(string fp_url, bool fp_isUseIE)
        {
            // Here the caller picks the browser directly: no registry or domain check is made, no
            // script object is exposed, and serverUrl stays empty while thisComBasic stays null,
            // values that child windows opened from here inherit.
            InitializeComponent();
            if (fp_isUseIE)
            {
                webBrowser_ie = new ExtendedWebBrowser();
                webBrowser_ie.Dock = System.Windows.Forms.DockStyle.Fill;
                webBrowser_ie.BeforeNewWindow += winform_webBrowser_NewWindow;
                webBrowser_ie.Navigating += winform_webBrowser_Navigating;
                windowsFormsHost1.Child = webBrowser_ie;
                webBrowser_ie.Navigate(fp_url);
                return;
            }
            // This Chromium path sets no default encoding and binds no CallCSharpMethod object,
            // but runs the same cache check.
            cwb = new ChromiumWebBrowser();

            //添加右键菜单
            CefSettings p = new CefSettings();
            cwb.MenuHandler = new MenuHandler();
            p.CachePath = SetCachePath();
            isHasCacheFile();
            cwb.FrameLoadStart += Cwb_FrameLoadStart;
            cwb.AddressChanged += Cwb_AddressChanged;
            windowsFormsHost1.Child = cwb;
            cwb.Load(fp_url);
            cwb.InitializeLifetimeService();
        }

        /// <summary>
        /// Disposes whichever browser exists and clears its field, so a second call does nothing;
        /// exceptions from Dispose are swallowed.
        /// </summary>
        private void FreeBrowser()
        {
            try
            {
                if (cwb != null)
                {
                    cwb.Dispose();
                    cwb = null;
                }
                if (webBrowser_ie != null)
                {
                    webBrowser_ie.Dispose();
                    webBrowser_ie = null;
                }
            }
            catch (Exception) { }
        }

        private void DockPanel_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Dragging this area moves the borderless window.
            DragMove();
        }
        private void image_min_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// False while the window has its restored size; flipped after each toggle.
        /// </summary>
        private bool isMax = false;
        /// <summary>
        /// Toggles between a 1160 by 700 window centred in the work area and one filling the work
        /// area, swapping the button icon to match. With a 1920 by 1040 work area, restoring gives
        /// Top = (1040 - 700) / 2 = 170 and Left = (1920 - 1160) / 2 = 380.
        /// </summary>
        private void image_max_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (isMax)
            {
                Width = 1160;
                Height = 700;
                Top = (SystemParameters.WorkArea.Height - Height) / 2;
                Left = (SystemParameters.WorkArea.Width - Width) / 2;
                image_max.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/icon_maxSize_nb.png", UriKind.Absolute));

            }
            else
            {
                Left = 0;
                Top = 0;
                Width = SystemParameters.WorkArea.Width;
                Height = SystemParameters.WorkArea.Height;
                image_max.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/icon_nomalSize_nb.png", UriKind.Absolute));
            }
            isMax = !isMax;
        }
    }
}
