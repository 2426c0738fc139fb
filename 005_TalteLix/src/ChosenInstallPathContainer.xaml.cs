/*
 * A wizard page that shows the install folder and lets the user choose a different one.
 * ChosenInstallPathContainerMain reads SetupCbs.Installed. If it is set, the folder comes from the
 * registry and browsing is disabled. If not, the folder is built from the "Setup/Default" setting,
 * with the Program Files folder put in. Both browse handlers store the chosen folder plus
 * "BELBERIA\SellaTro\" in insallPath. showPathTxt then renders a display form of the path,
 * shortened when it is too wide. Next copies insallPath to SetupCbs.InstallPath and raises
 * ChosenInstallPathFunEvent with "installlicesectn"; Previous raises it with "checkinstallctn".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TalteLix
{
    /// <summary>
    /// ChosenInstallPathContainer.xaml 的交互逻辑
    /// </summary>
    public partial class ChosenInstallPathContainer : UserControl
    {
        /// <summary>
        /// Handlers receive the name of the page to switch to.
        /// </summary>
        public delegate void ChosenInstallPathFun(string ContainerName);
        public event ChosenInstallPathFun ChosenInstallPathFunEvent;
        /// <summary>
        /// Copied from SetupCbs.Installed in Main. While true, both browse handlers do nothing and
        /// showPathTxt keeps the installed path's own last segments.
        /// </summary>
        private bool isInstalled;
        /// <summary>
        /// The folder that Next publishes. It stays null until Main or a browse sets it.
        /// </summary>
        private string insallPath;
        /// <summary>
        /// Writing this property does not refresh the labels; showPathTxt has to be called for
        /// that.
        /// </summary>
        public string InstallPath
        {
            get { return insallPath; }
            set { insallPath = value; }
        }
        public bool IsCLose { get; set; }
        public ChosenInstallPathContainer()
        {
            InitializeComponent();
        }

        public void ChosenInstallPathContainerMain()
        {
            try
            {
                string progPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                // Adds a trailing backslash so that the later Replace of "_$ProgramFiles\" keeps a
                // separator. For example, "C:\Program Files" becomes "C:\Program Files\". An empty
                // folder path makes progPath[-1] throw; the exception is logged and the labels
                // stay unset.
                if (progPath[progPath.Length - 1] != '\\')
                {
                    progPath += "\\";
                }
                        {
                            lb_installPath.Content = SetupCbs.GetValue("Interface/ChosenInstallPath", "Text_InstallPath");                       
                            lb_pre.Content = SetupCbs.GetValue("Interface/ChosenInstallPath", "Btn_Pre");                            
                            lb_next.Content = SetupCbs.GetValue("Interface/ChosenInstallPath", "Btn_Next");                         
                            BrdNext.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTT") as LinearGradientBrush : TryFindResource("btnBackGround") as LinearGradientBrush; 
                            isInstalled = SetupCbs.Installed;
                            setBrowserIsEnabel(!isInstalled); 
                            if (isInstalled)
                            {
                                Imgbrowser.Source = new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/btn_install_files_dis.png", UriKind.Absolute));
                                // The installed folder is read from the "InstallPath" value under
                                // the registry key named by the "Setup/OldReg" setting.
                                insallPath = SetupCbs.GetRegistryValue(SetupCbs.OpenRegSubKey(SetupCbs.GetValue("Setup/OldReg",string.Empty)), "InstallPath");
                            }
                            else
                            {
                                BrdSelect.Opacity = 1;
                                Imgbrowser.Source = new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/btn_install_files_nor.png", UriKind.Absolute));
                                BrdSelect.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
                                BrdSelect.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#9FA5B6"));
                                // With progPath "C:\Program Files\", a setting such as
                                // "_$ProgramFiles\X" becomes "C:\Program Files\X".
                                insallPath = SetupCbs.GetValue("Setup/Default",string.Empty).Replace("_$ProgramFiles\\", progPath);
                            }
                            // The raw path is passed in, so showPathTxt itself adds the product
                            // folders when "SellaTro" is missing.
                            showPathTxt(insallPath);

                        }
            }
            catch (Exception ex)
            {
                BuClass.LogHelper.WriteExceptionLog("ChosenInstallPathContainerMain():"+ex.Message);
            }
        }
        private void setBrowserIsEnabel(bool fp_statues)
        {

        }
        /// <summary>
        /// Puts the full path in lb_path1 and compares the panel widths. When dockPanel2 is wider
        /// than dockPanel1 minus 18 pixels, it builds the elided form. Otherwise it shows the full
        /// path, with the product folders appended when absent. Any exception is logged, and
        /// lb_path then keeps its old content.
        /// </summary>
        public void showPathTxt(string pPath)
        {
            try
            {
                lb_path1.Content = pPath;
                // Forces a layout pass so the ActualWidth values compared next reflect the new
                // lb_path1 text rather than the previous one.
                this.UpdateLayout();
                if (dockPanel2.ActualWidth > dockPanel1.ActualWidth - 18)
                {
                    char[] c = { '\\' };
                    string[] strs = pPath.Split(c, StringSplitOptions.RemoveEmptyEntries);
                    // Elided form for a chosen base folder, e.g. "D:\Apps\Tools\" becomes "D:\. .
                    // . \Tools\BELBERIA\SellaTro\". A path with no segments makes strs[0] throw,
                    // and that exception is logged below.
                    pPath = strs[0] + "\\. . . \\" + strs[strs.Length - 1] + "\\BELBERIA\\SellaTro\\";
                    if (isInstalled)
                    {
                        // An installed path already ends in the product folders, so the last two
                        // segments are kept and nothing is appended. For example,
                        // "C:\A\BELBERIA\SellaTro" becomes "C:\. . . \BELBERIA\SellaTro".
                        if (strs.Length > 2)
                        {
                            pPath = strs[0] + "\\. . . \\" + strs[strs.Length - 2] + "\\" + strs[strs.Length - 1];
                        }
                        else
                        {
                            pPath = strs[0] + "\\. . . \\" + strs[strs.Length - 1];
                        }
                    }
                }
                else
                {
                    // For example, "D:\Apps\" and "D:\Apps" both display as
                    // "D:\Apps\BELBERIA\SellaTro\". A path that already contains "SellaTro"
                    // anywhere is shown unchanged.
                    if (pPath.IndexOf("SellaTro") < 0)
                    {
                        if (pPath.EndsWith("\\"))
                        {
                            pPath += "BELBERIA\\SellaTro\\";
                        }
                        else
                        {
                            pPath += "\\BELBERIA\\SellaTro\\";
                        }

                    }
                }
                // WPF labels treat a single underscore as an access-key marker, so each one is
                // doubled to make it show literally.
                lb_path.Content = pPath.Replace("_","__");
            }
            catch (Exception ex)
            {
                BuClass.LogHelper.WriteExceptionLog("showPathTxt():"+ex.Message);
            }
        }
        private void lb_installProtocol_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lb_installProtocol_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Does nothing after an install. Cancelling the dialog leaves insallPath and the labels
        /// unchanged.
        /// </summary>
        private void lb_browser_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!isInstalled)
                {
                    System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();

                    System.Windows.Forms.DialogResult result = fbd.ShowDialog();

                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        string pPath = fbd.SelectedPath;
                        // A drive root such as "D:\" already ends in a backslash; other folders
                        // get one. For example, "D:\Apps" gives insallPath
                        // "D:\Apps\BELBERIA\SellaTro\".
                        if (pPath[pPath.Length - 1] != '\\')
                        {
                            pPath += "\\";
                        }
                        insallPath = pPath + "BELBERIA\\SellaTro\\";
                        // The base folder, not insallPath, is passed here, so the shortened
                        // display appends the product folders itself.
                        showPathTxt(pPath);
                    }
                }
            }
            catch (Exception ex)
            {
                BuClass.LogHelper.WriteExceptionLog("选择路径lb_browser_MouseLeftButtonDown():"+ex.Message);
            }
        }

        private void lb_pre_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsCLose = false;

            // Previous returns to "checkinstallctn", the same name the agreement page's Next
            // passes.
            if (null != ChosenInstallPathFunEvent)
            {
                ChosenInstallPathFunEvent("checkinstallctn");
            }
        }

        private void lb_next_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The chosen folder is published only when Next is pressed. Browsing alone does not
            // change SetupCbs.InstallPath.
            SetupCbs.InstallPath = insallPath;
            // SetupCbs.InstallPath is set before the event, so handlers already see the new
            // folder.
            if(null != ChosenInstallPathFunEvent)
            {
                ChosenInstallPathFunEvent("installlicesectn");
            }
            // IsCLose becomes true only after the handlers have run.
            IsCLose = true;
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            // Unlike on the agreement page, this hover highlight has no precondition.
            BrdNext.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTTFocuse") as LinearGradientBrush : TryFindResource("btnBackGroundFocuse") as LinearGradientBrush;
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            BrdNext.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTT") as LinearGradientBrush : TryFindResource("btnBackGround") as LinearGradientBrush;
        }

        /// <summary>
        /// Works like lb_browser_MouseLeftButtonDown. After a successful pick it also switches
        /// Imgbrowser to the disabled image, and nothing here switches it back.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!isInstalled)
                {
                    System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();

                    System.Windows.Forms.DialogResult result = fbd.ShowDialog();

                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        string pPath = fbd.SelectedPath;
                        if (pPath[pPath.Length - 1] != '\\')
                        {
                            pPath += "\\";
                        }
                        insallPath = pPath + "BELBERIA\\SellaTro\\";
                        showPathTxt(pPath);
                        Imgbrowser.Source = new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/btn_install_files_dis.png", UriKind.Absolute));
                    }
                }
            }
            catch(Exception ex)
            {
                BuClass.LogHelper.WriteExceptionLog("Border_MouseLeftButtonDown():"+ex.Message);
            }
        }
    }
}
