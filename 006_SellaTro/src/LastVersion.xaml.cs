/*
 * Shows a version notice window with localized labels, the running version and two clickable items
 * that open web pages through the shell. The string constructor stores an info URL and picks a
 * background image from a registry value. Both click handlers build their target by rewriting that
 * URL, so the window must be built with it. The header drags the window and an image closes it.
 */
using SellaTro.CBSControl.CBS6Control;
using SellaTro.CBSDll;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SellaTro
{
    /// <summary>
    /// LastVersion.xaml 的交互逻辑
    /// </summary>
    public partial class LastVersion : Window
    {
        /// <summary>
        /// Info URL from the string constructor; both click handlers derive their page from it, so
        /// it must be set before they run.
        /// </summary>
        private string infoUrl = null;

        /// <summary>
        /// Registry SimpleName value, or "N" when the key or the value is absent.
        /// </summary>
        private string strCBSVersion = null;

        public LastVersion()
        {
            InitializeComponent();
            ChangeLanguage();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the XAML is loaded and the labels are
        /// localized before the URL, color and background are set.
        /// </summary>
        public LastVersion(string _infoUrl)
            : this()
        {
            infoUrl = _infoUrl;
            lbView.Foreground = this.TryFindResource("MenuNameColor") as SolidColorBrush;
            Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application");
            object objSimpleName = subKey == null ? null : subKey.GetValue("SimpleName");
            strCBSVersion = objSimpleName == null ? "N" : objSimpleName.ToString();
            // Equals is case-sensitive, so only an exact "CBSTT" selects the CBSTT image; any
            // other value, including the "N" default, selects the CBS6Images one.
            DPLImage.Background = strCBSVersion.Equals("CBSTT") ? new ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/pic_download_backgroud_blue.png"))) : new ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/pic_download_backgroud_blue.png")));
        }

        #region 移动窗体
        private void DockPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left button is down and throws otherwise, hence the
            // check.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 设置多语言
        public void ChangeLanguage()
        {
            // Each label is set through the window's Dispatcher; the button text and the running
            // version are assigned directly.
            LanguageStr.ChangeLanguage_ContentControl1("WSLG061", lbTitle, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSLG066", lbLast, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSLG067", lbVersion, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSLG060", lbView, this.Dispatcher);
            btnNext.BtnText = SellaTro.CBSDll.LanguageStr.getLocalTrans("WSLG068");
            lbCurrtVersion.Content = SellaTro.CBSDll.SysCom.getCurrtVersion();
        }
        #endregion

        private void btnNext_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.ProcessStartInfo sinfo = new System.Diagnostics.ProcessStartInfo();
            // Shell execute opens the URL in its default handler instead of running it as a
            // program.
            sinfo.UseShellExecute = true;
            // Swaps the info file path for the download page on the same host, e.g.
            // .../AutoUpdateNew/SellaTro/upinfo/systemLog.json becomes
            // .../Download/downloadoldPage.jsp; if that segment is absent the URL opens unchanged.
            sinfo.FileName = infoUrl.Replace("AutoUpdateNew/SellaTro/upinfo/systemLog.json", "Download/downloadoldPage.jsp");
            System.Diagnostics.Process.Start(sinfo);
        }

        private void lbView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.ProcessStartInfo sinfo = new System.Diagnostics.ProcessStartInfo();
            sinfo.UseShellExecute = true;
            // Only the file name changes, so the log page is index.html in the same folder as
            // systemLog.json.
            sinfo.FileName = infoUrl.Replace("systemLog.json", "index.html");//日志页面
            System.Diagnostics.Process.Start(sinfo);
        }

        private void btnNext_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover uses the theme's BorderLineColor for text and border; if the resource is
            // missing, the as-cast yields null.
            btnNext.BtnForeground = this.TryFindResource("BorderLineColor") as SolidColorBrush;
            btnNext.BRDBrush = this.TryFindResource("BorderLineColor") as SolidColorBrush;
        }

        private void btnNext_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving restores fixed colors rather than a theme resource.
            btnNext.BtnForeground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
            btnNext.BRDBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BDC1CB"));
        }
    }
}
