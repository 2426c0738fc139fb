using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TalteLix.BuClass;

namespace TalteLix
{
    /// <summary>
    /// DefaultInstallProcess.xaml 的交互逻辑
    /// The unattended reinstall that the client asks for: the install goes into the folder the
    /// earlier install wrote to the registry, in the system's language, with progress and no
    /// questions; then the links are made again and the client is started, as the wizard's
    /// finished card does by default.
    /// </summary>
    public partial class DefaultInstallProcess : Window
    {
        public DefaultInstallProcess()
        {
            InitializeComponent();
            BackGroundImg.ImageSource = SetupCbs.IsCBSTT ? new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/CBSTT/pic_download_backgroud.png", UriKind.Absolute)) : new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/pic_download_backgroud.png", UriKind.Absolute));
            this.Title = SetupCbs.IsCBSTT ? "CBSTT Setup" : "CBS7 Setup";
        }

        /// <summary>
        /// A failure here goes to the application's handler, which shows it and ends setup.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetupCbs.GetSystemLanguage();
            lb_installing.Content = SetupCbs.GetValue("Interface/Installing", "Text_Installing");
            pb_installing.Foreground = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTT") as LinearGradientBrush : TryFindResource("btnBackGround") as LinearGradientBrush;
            showProgress(0);
            SetupCbs.InstallPath = SetupCbs.GetRegistryValue(SetupCbs.OpenRegSubKey(SetupCbs.GetValue("Setup/OldReg", string.Empty)), "InstallPath");
            // No licence card is shown here, so the install goes on only with the licence file the
            // earlier install left, as the wizard's licence card requires; otherwise the wizard
            // takes over.
            if (!File.Exists(SetupCbs.InstallPath + "Bin\\license.dat"))
            {
                Window_WarnLicense wwl = new Window_WarnLicense(this);
                wwl.ShowDialog();
                new Window_chosenLanguage().Show();
                this.Close();
                return;
            }
            SetupCbs.StartInstall(this.Dispatcher, new InstallingCallBack(installingCallBack), InstallingContainer.GetOldFilePath());
        }

        /// <summary>
        /// Called on the install thread; 100 comes once, after the last install step.
        /// </summary>
        private void installingCallBack(int fp_progress)
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                showProgress(fp_progress);
                if (fp_progress >= 100)
                {
                    SetupCbs.CreateShortcut(true);
                    SetupCbs.RunSoft();
                    this.Close();
                }
            }));
        }

        private void showProgress(int fp_progress)
        {
            pb_installing.Value = fp_progress;
            lb_percent.Content = fp_progress + "%";
        }

        private void GrdProgress_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
