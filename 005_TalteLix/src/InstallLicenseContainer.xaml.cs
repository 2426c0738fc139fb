/*
 * Runs one installer step where the user picks a license .dat file, shows its path, and hands page
 * changes to the host through events. InstallLicenseContainerMain must run first: it fills the
 * labels and button brush, and on a machine with a recorded earlier install it prefills the
 * license path from the old install folder and deletes a leftover pending-download list. The
 * chosen path is kept in chosenLicensePath and copied into SetupCbs.LicensePath by Next and by
 * Closing. Next asks the host through ExistLicenseFunEvent whether a license already exists, and
 * raises the warning event instead of advancing when none exists and no file was chosen.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using TalteLix.BuClass;
using System.Windows.Forms;

namespace TalteLix
{
    /// <summary>
    /// InstallLicenseContainer.xaml 的交互逻辑
    /// </summary>
    public partial class InstallLicenseContainer : System.Windows.Controls.UserControl
    {
        #region 全局变量及函数
        /// <summary>
        /// Raised with a container name to switch pages: "choseninstallpathctn" from Previous,
        /// "installlingctn" from Next.
        /// </summary>
        public delegate void InstallLicenseFun(string ContainerName);
        public event InstallLicenseFun InstallLicenseFunEvent;
        /// <summary>
        /// Queried by Next; a true result lets the step advance even when no file was chosen.
        /// </summary>
        public delegate bool ExistLicenseFun();
        public event ExistLicenseFun ExistLicenseFunEvent;
        public delegate void WinWarnLicenseFun();
        public event WinWarnLicenseFun WinWarnLicenseFunEvent;

        /// <summary>
        /// Null until load or a browse sets it; an empty string means the prefilled file did not
        /// exist.
        /// </summary>
        private string chosenLicensePath;
        private bool isInstalled;

        /// <summary>
        /// Set true only after Next advances, and reset to false by Previous.
        /// </summary>
        private bool isClose = false;
        public bool IsCLose
        {
            get { return isClose; }
            set { isClose = value; }
        }
        #endregion
        #region 窗体初始化
        /// <summary>
        /// 窗体初始化
        /// </summary>
        public InstallLicenseContainer()
        {
            InitializeComponent();
        }
        #endregion
        #region 加载
        /// <summary>
        /// 加载
        /// </summary>
        public void InstallLicenseContainerMain()
        {
            try
            {
                lb_installLicense.Content = SetupCbs.GetValue("Interface/InstallLicense", "Text_InstallLicense");
                lb_next.Content = SetupCbs.GetValue("Interface/InstallLicense", "Btn_Next");
                lb_pre.Content = SetupCbs.GetValue("Interface/InstallLicense", "Btn_Pre");

                // Chooses between the two normal brushes by SetupCbs.IsCBSTT; Border_MouseLeave
                // makes the same choice to restore this look.
                BrdNext.Background = (SetupCbs.IsCBSTT) ? this.TryFindResource("btnBackGroundTT") as LinearGradientBrush : this.TryFindResource("btnBackGround") as LinearGradientBrush;
                
                #region 判断是否安装过
                this.isInstalled = SetupCbs.Installed;
                if (isInstalled)
                {
                    // "Bin\\license.dat" is appended with no separator, so the registry
                    // InstallPath has to end with a backslash, e.g. "C:\\App\\" gives
                    // "C:\\App\\Bin\\license.dat".
                    this.chosenLicensePath = SetupCbs.GetRegistryValue(SetupCbs.OpenRegSubKey(SetupCbs.GetValue("Setup/OldReg", "")), "InstallPath") + "Bin\\license.dat";
                    if (File.Exists(this.chosenLicensePath))
                    {
                        showPathTxt(this.chosenLicensePath);
                    }
                    else
                    {
                        // Cleared so that Next treats the step as having no chosen file.
                        this.chosenLicensePath = "";
                    }

                    //上次部分升级包未下载完，删除未下载txt记录
                    string PacList = SetupCbs.GetRegistryValue(SetupCbs.OpenRegSubKey(SetupCbs.GetValue("Setup/OldReg", "")), "InstallPath") + "SysData\\FilesToBeDownloaded.txt";
                    // The stale list is removed only on an earlier install, since it sits under
                    // the old InstallPath.
                    if (File.Exists(PacList))
                    {
                        File.Delete(PacList);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure here, including a registry read, is logged and swallowed; labels
                // already set stay as they are.
                LogHelper.WriteExceptionLog("InstallLicenseContainerMain():" + ex.Message);
            }
        }
        #endregion
        #region 显示License路径
        /// <summary>
        /// 显示License路径
        /// </summary>
        /// <param name="pLincensePath"></param>
        private void showPathTxt(string pLincensePath)
        {
            try
            {
                lb_path1.Content = pLincensePath;
                // Forces a layout pass so the ActualWidth values compared next reflect the path
                // just put in lb_path1.
                this.UpdateLayout(); 

                if (dockPanel2.ActualWidth > dockPanel1.ActualWidth - 18)
                {
                    // Shortens a path that is too wide: "C:\\a\\b\\c\\license.dat" splits into 5
                    // parts and becomes "C:\\. . . \\c\\license.dat"; with two parts,
                    // "C:\\license.dat" becomes "C:\\. . . \\license.dat".
                    String[] tmp= pLincensePath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                    if (tmp.Length > 2)
                    {
                        pLincensePath = tmp[0] + "\\. . . \\" + tmp[tmp.Length - 2] + "\\" + tmp[tmp.Length - 1];

                    }
                    else
                    {
                        pLincensePath = tmp[0] + "\\. . . \\" + tmp[tmp.Length - 1];
                    }
                }
                // A WPF Label reads a single underscore as an access-key marker, so underscores
                // are doubled to show them literally in lb_path.
                lb_path.Content = pLincensePath.Replace("_", "__");
                
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("showPathTxt():" + ex.Message);
            }
        }
        #endregion
        #region 鼠标事件(进入 离开 浏览)
        /// <summary>
        /// 鼠标事件(进入)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lb_installProtocol_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
        /// <summary>
        /// 鼠标事件(离开)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lb_installProtocol_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
        /// <summary>
        /// 鼠标事件(浏览)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lb_browser_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Cancelling the dialog leaves the previous path and display unchanged.
            OpenFileDialog LicensePath = new OpenFileDialog();
            
            LicensePath.Filter = "License File(*.dat)|*.dat";
            
            DialogResult drOpenFile = LicensePath.ShowDialog();

            if (drOpenFile == System.Windows.Forms.DialogResult.OK)
            {
                this.chosenLicensePath = LicensePath.FileName;
                showPathTxt(this.chosenLicensePath);
            }
        }
        #endregion
        #region 下一步操作
        /// <summary>
        /// 上一步操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lb_pre_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Going back clears the advance flag before asking the host for the install-path page.
            IsCLose = false;
            if (null != this.InstallLicenseFunEvent)
                this.InstallLicenseFunEvent("choseninstallpathctn");
        }

        /// <summary>
        /// 下一步操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lb_next_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The path is stored before validation, with null turned into "", so SetupCbs holds it
            // even when the warning stops the step.
            SetupCbs.LicensePath = (this.chosenLicensePath == null ? "" : this.chosenLicensePath);
            // With no existence handler attached, Next only stores the path and does not advance.
            if (this.ExistLicenseFunEvent != null)
            {
                bool IsExistFile = this.ExistLicenseFunEvent();
                // Advancing needs either an existing license reported by the host or a chosen
                // path; the chosen file itself is not checked here.
                if (!IsExistFile && string.IsNullOrEmpty(this.chosenLicensePath))
                {
                    if (this.WinWarnLicenseFunEvent != null)
                        this.WinWarnLicenseFunEvent();
                    return;
                }
                if (null != this.InstallLicenseFunEvent)
                    this.InstallLicenseFunEvent("installlingctn");
                IsCLose = true;
            }
        }
        /// <summary>
        /// Stores the current path without any existence check or page change.
        /// </summary>
        public void Closing()
        {
            SetupCbs.LicensePath = (this.chosenLicensePath == null ? "" : this.chosenLicensePath);
        }
        #endregion

        /// <summary>
        /// Same browse flow as lb_browser, and after a confirmed pick it also swaps the browse
        /// button image.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog LicensePath = new OpenFileDialog();

            LicensePath.Filter = "License File(*.dat)|*.dat";

            DialogResult drOpenFile = LicensePath.ShowDialog();

            if (drOpenFile == System.Windows.Forms.DialogResult.OK)
            {
                this.chosenLicensePath = LicensePath.FileName;
                showPathTxt(this.chosenLicensePath);
                Imgbrowser.Source = new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/btn_install_files_dis.png", UriKind.Absolute));
            }
        }

        private void Border_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hover shows the focus brush that matches the brush pair chosen at load.
            BrdNext.Background = (SetupCbs.IsCBSTT) ? this.TryFindResource("btnBackGroundTTFocuse") as LinearGradientBrush : this.TryFindResource("btnBackGroundFocuse") as LinearGradientBrush;
        }

        private void Border_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            BrdNext.Background = (SetupCbs.IsCBSTT) ? this.TryFindResource("btnBackGroundTT") as LinearGradientBrush : this.TryFindResource("btnBackGround") as LinearGradientBrush;
        }
    }
}
