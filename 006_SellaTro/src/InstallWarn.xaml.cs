/*
 * Shows a prompt offering to download and run a new installer, with the choice to carry on without
 * it. The overload that takes a source string reads a SimpleName value from the machine registry
 * to pick the logo and keeps the source for later. The parameterless constructor only sets the
 * captions. Choosing download turns the source into a local file in the temp folder, starts it if
 * it is an .exe, then shuts the whole application down.
 */
using SellaTro.CBSDll;
using SellaTro.CBSControl.CBS6Control;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Microsoft.Win32;

namespace SellaTro
{
    /// <summary>
    /// InstallWarn.xaml 的交互逻辑
    /// </summary>
    public partial class InstallWarn : Window
    {
        /// <summary>
        /// Installer source later passed to FileDownLoad.getLoaclPath; it stays null if only the
        /// parameterless constructor is used.
        /// </summary>
        private string strCouce;
        private string strCBSVersion;
        public InstallWarn()
        {
            InitializeComponent();
            ChangeLanguage();

        }
        public InstallWarn(string _strCouce)
            : this()
        {
            // A missing key or value gives "N"; only the exact value "CBSTT" selects the CBSTT
            // logo, and any other value selects the CBS6Images one.
            object temp = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("SimpleName");
            strCBSVersion = temp == null ? "N" : temp.ToString();
            imgLogo.Source = strCBSVersion.Equals("CBSTT") ? new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/ic_logo_ball.png")) : new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_logo_ball.png"));
            strCouce = _strCouce;
           
        }

        #region 关闭当前窗口
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 窗口拖动
        private void DockPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        #endregion

        /// <summary>
        /// 设置语言
        /// </summary>
        public void ChangeLanguage()
        {
            // The title, message and both button texts come from language keys; only the title
            // goes through the dispatcher-based helper.
            LanguageStr.ChangeLanguage_ContentControl1("WSLG072", lbTitle, this.Dispatcher);
            lbMsg.Text = LanguageStr.getTranStr("WSLG071");
            btnDown.BtnText = LanguageStr.getLocalTrans("WSLG069");
            btnNext.BtnText = LanguageStr.getLocalTrans("WSLG070");
        }
        /// <summary>
        /// 下载安装包（此处如果不关闭客户端,替换安装包可能因文件占有关系导致替换失败,后面安装失败,故此处杀掉当前程序进行替换动作）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            string P_strInstallFile = FileDownLoad.getLoaclPath(strCouce, System.IO.Path.GetTempPath());
            // The check is case-sensitive, so a path ending in ".EXE" goes to the error box.
            if (P_strInstallFile.EndsWith(".exe"))
            {
                // With m_iInstallType 1 the installer starts before SysCom.uninstallAuto;
                // otherwise SysCom.setDefaultInstall runs first and the installer starts after it.
                if (SysCom.m_iInstallType == 1)
                {
                    System.Diagnostics.Process.Start(P_strInstallFile);
                    SysCom.uninstallAuto();
                }
                else
                {
                    SysCom.setDefaultInstall();
                    System.Diagnostics.Process.Start(P_strInstallFile);
                }
                // Reached for both install types, right after the installer process is launched.
                Application.Current.Shutdown();//客户端退出
            }
            else
            {
                MessageBox.Show("Installer error !");
            }
          
        }

        private void btnNext_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void btnNext_MouseEnter(object sender, MouseEventArgs e)
        {
            // TryFindResource with as gives null if BorderLineColor is missing or is not a
            // SolidColorBrush.
            btnNext.BtnForeground = this.TryFindResource("BorderLineColor") as SolidColorBrush;
            btnNext.BRDBrush = this.TryFindResource("BorderLineColor") as SolidColorBrush;
        }

        private void btnNext_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores the fixed text and border colours when the pointer leaves.
            btnNext.BtnForeground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
            btnNext.BRDBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BDC1CB")); ;
        }
    }
}
