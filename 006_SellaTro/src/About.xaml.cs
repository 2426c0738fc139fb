/*
 * Shows an About window whose logo, title and text are set once in the constructor. The
 * constructor reads the SimpleName value from the application's HKLM registry key and then loads a
 * logo image. It then calls InitLanguage, which uses that SimpleName value to pick the title text,
 * fills every other label from localization keys, and shows the AppInfo and Version registry
 * values. After that, the window only handles dragging, closing when the image is clicked, and
 * opening hyperlinks in the shell.
 */
using SellaTro.CBSDll;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SellaTro
{
    /// <summary>
    /// About.xaml 的交互逻辑
    /// </summary>
    public partial class About : Window
    {
        private string strIsMini = String.Empty;
        public About()
        {
            InitializeComponent();
            // The key is opened twice. A missing key or value leaves "N", which matches no product
            // name, so InitLanguage falls back to the default title key.
            this.strIsMini = ((Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("SimpleName")) == null ? "N" : (Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("SimpleName")).ToString());
            string filepath = System.AppDomain.CurrentDomain.BaseDirectory;
            int slashIndex = filepath.LastIndexOf("\\");
            // BaseDirectory ends with a backslash, so LastIndexOf finds that trailing one. Cutting
            // four more characters removes the last folder, assuming a three-letter name:
            // "C:\App\bin\" has index 10, Substring(0, 6) gives "C:\App", and the result is
            // "C:\App\Images\About.jpg".
            filepath = filepath.Substring(0, slashIndex - 4) + "\\Images\\About.jpg";
            if (File.Exists(filepath))
            {
                imgLogo.Source = new BitmapImage(new Uri(filepath, UriKind.Absolute));
            }
            else
            {
                // Falls back to the logo embedded in the assembly when no About.jpg exists on
                // disk.
                imgLogo.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/logo_about.png"));
            }
            // Must run after strIsMini is set, because the title key depends on it.
            InitLanguage();
        }
        #region 加载语言包
        private void InitLanguage()
        {
            var win = this.Owner;

            // Equals is case-sensitive, so a SimpleName of "cbs7" gets the default title WSAB001.
            if (this.strIsMini.Equals("CBSMINI"))
            {
                LanguageStr.ChangeLanguage_ContentControl1("WSAB012", lbTitle, this.Dispatcher);
            }
            else if (this.strIsMini.Equals("CBSTT"))
            {
                LanguageStr.ChangeLanguage_ContentControl1("WSAB014", lbTitle, this.Dispatcher);
            }
            else if (this.strIsMini.Equals("CBS7"))
            {
                LanguageStr.ChangeLanguage_ContentControl1("WSAB013", lbTitle, this.Dispatcher);
            }
            else
            {
                LanguageStr.ChangeLanguage_ContentControl1("WSAB001", lbTitle, this.Dispatcher);
            }
            LanguageStr.ChangeLanguage_ContentControl1("WSAB002", lbVersion, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSAB003", lbOnwer, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSAB004", lbAddTitle, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSAB005", lbYoubian, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSAB006", lbTel, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSAB007", lbFax, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSAB008", lbEmail, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSAB009", lbWeb, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSAB010", lbHot, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSAB011", lbAddress, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSAB015", lbMobileQRCode, this.Dispatcher);
            // A missing Application key reads as a missing value.
            object t = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("AppInfo");
            // A missing value shows as an empty label rather than throwing on ToString.
            this.lbSysName.Content = ((t == null) ? "" : t.ToString());
            object z = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("Version");
            this.lbVersionVal.Content = ((z == null) ? "" : z.ToString());
        }
        #endregion

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, hence the state check.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The sender is assumed to be a Hyperlink. Its absolute URI is handed to
            // Process.Start, which opens it with the associated program.
            Process.Start(new ProcessStartInfo((sender as System.Windows.Documents.Hyperlink).NavigateUri.AbsoluteUri));
        }
    }
}
