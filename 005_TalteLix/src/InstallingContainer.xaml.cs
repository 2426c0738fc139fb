using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using TalteLix.BuClass;

namespace TalteLix
{
    /// <summary>
    /// InstallingContainer.xaml 的交互逻辑
    /// </summary>
    public partial class InstallingContainer : UserControl
    {
        public delegate void InstallingFun(string ContainerName);
        public event InstallingFun InstallingFunEvent;

        /// <summary>
        /// Set by the window when the user chose to reinstall over an earlier install. The install
        /// then removes the start-menu folder and desktop link that the earlier install made.
        /// </summary>
        public bool IsCBSInstalled { get; set; }

        public InstallingContainer()
        {
            InitializeComponent();
        }

        public void InstallingContainerMain()
        {
            try
            {
                lb_installing.Content = SetupCbs.GetValue("Interface/Installing", "Text_Installing");
                pb_installing.Foreground = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTT") as LinearGradientBrush : TryFindResource("btnBackGround") as LinearGradientBrush;
                showProgress(0);
                // The install runs on its own thread; progress comes back through the callback and
                // a failure is rethrown on this card's dispatcher.
                SetupCbs.StartInstall(this.Dispatcher, new InstallingCallBack(installingCallBack), IsCBSInstalled ? GetOldFilePath() : new SetupCbs.FilePathPar());
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("InstallingContainerMain():" + ex.Message);
            }
        }

        /// <summary>
        /// The earlier install's start-menu folder and desktop link, by the names its uninstall
        /// entry holds, for the install to remove before the new links are made.
        /// </summary>
        internal static SetupCbs.FilePathPar GetOldFilePath()
        {
            SetupCbs.FilePathPar filePath = new SetupCbs.FilePathPar();
            try
            {
                RegistryKey oldUninstall = SetupCbs.OpenRegSubKey(SetupCbs.GetValue("Uninstall", "Path"));
                filePath.proStartDirName = SetupCbs.GetRegistryValue(oldUninstall, "ProgFolder");
                filePath.tShortcutNameItem = SetupCbs.GetRegistryValue(oldUninstall, "DeskLink");
                filePath.tProgramPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms);
                filePath.tDeskPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetOldFilePath():" + ex.Message);
            }
            return filePath;
        }

        /// <summary>
        /// Called on the install thread. 100 comes once, after the last install step, and moves
        /// the wizard on to the finished card.
        /// </summary>
        private void installingCallBack(int fp_progress)
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                showProgress(fp_progress);
                if (fp_progress >= 100 && null != InstallingFunEvent)
                {
                    InstallingFunEvent("installcompletectn");
                }
            }));
        }

        private void showProgress(int fp_progress)
        {
            pb_installing.Value = fp_progress;
            lb_percent.Content = fp_progress + "%";
        }
    }
}
