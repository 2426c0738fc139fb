using SellaTro.CBSDll;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// SetConfigWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetConfigWindow : Window
    {
        /// <summary>
        /// Last configuration string that was applied to the controls. Cancel and CloseWindows
        /// assign it back to CommConfig to reload it.
        /// </summary>
        string commConfig = null;
        /// <summary>
        /// 联网模式及代理设置配置信息，格式：SELHOST=范围式（必填）;PROXYAUTO=代理方式1-系统自动,9-用户指定（必填）;PROXYIP=代理主机（必填）;PROXYPORT=端口（必填）;NEEDAUTH=代理需要鉴权1-是;USERNAME=代理用户名（需要鉴权时必填）;USERPSWD=代理用户密码（需要鉴权时必填）
        /// </summary>
        public string CommConfig
        {
            get
            {
                return commConfig;
            }
            // A null value is ignored. Otherwise the string is parsed, the controls are updated,
            // and only then is it stored, so commConfig always matches the last string displayed.
            set
            {
                if (value != null)
                {
                    string[] strArr = parseCommConfigStr(value);
                    if (strArr != null)
                    {
                        showCommCnfigInfo(strArr);
                        commConfig = value;
                    }
                }
            }
        }

        bool bSucc = false;
        /// <summary>
        /// 登入成功的代理事件
        /// </summary>
        public delegate void IntEvent();
        public event IntEvent LoginEvent;

        bool IsMini = false;

        LoginCBS6 loginFrm;

        #region private function
        /// <summary>
        /// 解析通信设置配置信息
        /// </summary>
        /// <param name="fpStr"></param>
        /// <example>
        /// SELHOST=范围式;PROXYAUTO=代理方式1-系统自动,9-用户指定;PROXYIP=代理主机;PROXYPORT=端口;NEEDAUTH=代理需要鉴权1-是;USERNAME=代理用户名;USERPSWD=代理用户密码
        /// </example>
        /// <returns></returns>
        string[] parseCommConfigStr(string fpStr)
        {
            string[] strArr = null;
            string port = string.Empty;
            string host = string.Empty;
            string usrName = string.Empty;
            string usrPwd = string.Empty;
            string PROXYAUTO = string.Empty;
            string NEEDAUTH = string.Empty;
            string SELHOST = string.Empty;

            strArr = new string[7];
            try
            {
                // Entries are separated by ';', so no value can contain that character. Empty
                // segments, such as the one after a trailing ';', are dropped.
                string[] splitStr = fpStr.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string str in splitStr)
                {
                    // Keys are tested in this fixed order, and a segment feeds only the first key
                    // it contains. A repeated key overwrites the earlier value. The value is cut
                    // at the key's length, so each key is expected at the start of its segment.
                    if (str.Contains("SELHOST="))
                        SELHOST = str.Substring("SELHOST=".Length).Trim();
                    else if (str.Contains("PROXYAUTO="))
                        PROXYAUTO = str.Substring("PROXYAUTO=".Length).Trim();
                    else if (str.Contains("PROXYIP="))
                        host = str.Substring("PROXYIP=".Length).Trim();
                    else if (str.Contains("PROXYPORT="))//代理端口
                        port = str.Substring("PROXYPORT=".Length).Trim();
                    else if (str.Contains("NEEDAUTH="))
                        NEEDAUTH = str.Substring("NEEDAUTH=".Length).Trim();
                    else if (str.Contains("USERNAME="))//代理用户
                        usrName = str.Substring("USERNAME=".Length).Trim();
                    else if (str.Contains("USERPSWD="))
                        usrPwd = str.Substring("USERPSWD=".Length).Trim();
                }
                strArr[0] = SELHOST;
                strArr[1] = PROXYAUTO;
                strArr[2] = host;
                strArr[3] = port;
                strArr[4] = NEEDAUTH;
                strArr[5] = usrName;
                strArr[6] = usrPwd;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex, "paser paserCommCnfigStr error--paserCommCnfigStr");
            }
            return strArr;
        }
        /// <summary>
        /// 界面显示代理信息
        /// </summary>
        /// <param name="fpInfoStrArr"></param>
        void showCommCnfigInfo(string[] fpInfoStrArr)
        {
            // The proxy fields are filled only when PROXYAUTO is exactly "1". Any other value,
            // including an empty one, selects the system option, which clears them.
            if (fpInfoStrArr[1] == "1")
            {
                rbHandCfg.BLCheck = true;
                rbSysCfg.BLCheck = false;
                cbAgtServer.IsEnabled = true;
                cbAgtServer.BLCheck = true;
                // Address, port and credentials are written before the two handler calls below,
                // because those handlers clear the fields of an unchecked box.
                lblAgentAddress.Value = fpInfoStrArr[2];
                lblAgentPort.Value = fpInfoStrArr[3];
                // Credentials are filled only when NEEDAUTH is exactly "1". Otherwise the
                // credential box keeps its current check state, and the next call clears name and
                // password if that box is unchecked.
                if (fpInfoStrArr[4] == "1")
                {
                  cbUsrCef.IsEnabled = true;
                  cbUsrCef.BLCheck = true;
                  lblAgentUsrNam.Value = fpInfoStrArr[5];
                  lblAgentPwd.Value = fpInfoStrArr[6];
                }
                // The handlers are called with null arguments only to reapply enabled state and
                // backgrounds after the check states were set in code. They do not read sender or
                // e.
                cbAgtServer_MouseLeftButtonDown(null, null);
                cbUsrCef_MouseLeftButtonDown(null, null);
            }
            else
            {
                rbSysCfg.BLCheck = true;
                rbSysCfg_Click(null, null);
            }
        }
        #endregion

        #region public

        /// <summary>
        /// 构造函数
        /// </summary>
        public SetConfigWindow()
        {
            InitializeComponent();
            ChangeLanguage();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="getInfo">是否获取通信设置信息</param>
        public SetConfigWindow(Boolean getInfo, LoginCBS6 _loginFrm):this()
        {
            // loginFrm is assigned only in this constructor. Network check tab 2, saving and
            // license import all dereference it, so those paths need this constructor.
            ChangeLanguage();
            loginFrm = _loginFrm;
            // Every custom control follows the login form's IsMini setting.
            IsMini = _loginFrm.IsMini;
            rbSysCfg.IsMini = IsMini;
            rbHandCfg.IsMini = IsMini;
            cbAgtServer.IsMini = IsMini;
            cbUsrCef.IsMini = IsMini;
            lblAgentAddress.IsMini = IsMini;
            lblAgentPort.IsMini = IsMini;
            lblAgentUsrNam.IsMini = IsMini;
            lblAgentPwd.IsMini = IsMini;
            cmbServer.IsMini = IsMini;

            bd_ok.BtnBackGround = TryFindResource("btnOutBg") as System.Windows.Media.LinearGradientBrush;

            BrdConfigSplite.Background = TryFindResource("BrdConfigSpliteBg") as System.Windows.Media.LinearGradientBrush;
            BrdNetCheckSplite.Background = TryFindResource("BrdConfigSpliteBg") as System.Windows.Media.LinearGradientBrush;
            SelectNetCheckTab(1);
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // The stored settings are loaded on the worker thread, and SetListlabelValue hands the
            // results to the controls through the Dispatcher.
            if (getInfo)
            {
                WorkThread.SendWorkMessage(new InvokeWrok(SetListlabelValue), null);
            }

        }

        /// <summary>
        /// 重新刷新上次的界面数据
        /// </summary>
        public void Reflash()
        {
            WorkThread.SendWorkMessage(new InvokeWrok(SetListlabelValue), null);
        }

        /// <summary>
        /// 设置标签值
        /// </summary>
        private void SetListlabelValue(object[] objParam)
        {
            // Runs on the worker thread. The native calls are made here, and only the control
            // updates are marshalled to the UI thread. Dispatcher.Invoke blocks until they finish.
            IntPtr commConfigItp;
            string[] Server;
            try
            {
                commConfigItp = IntPtr.Zero;
                FMBaseDll.GetCommCfg(out commConfigItp);
                Server = FMBaseDllBLL.GetServerHosts();
                // If GetCommCfg leaves the pointer at IntPtr.Zero, PtrToStringAnsi yields null and
                // the CommConfig setter leaves the controls untouched.
                this.Dispatcher.Invoke(
                      () =>
                      {
                          //服务主机
                          cmbServer.ItemsSource = Server;
                          // The selected host is written only when non-empty, so an empty
                          // selection keeps the current button text.
                          if (!string.IsNullOrEmpty (FMBaseDllBLL.GetSelectHost()))
                          {
                            cmbServer.BtnText = FMBaseDllBLL.GetSelectHost();
                         }
                          //联网模式及代理设置
                          CommConfig = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(commConfigItp);
                      });
            }
            catch (Exception ex)
            {
                // Errors from the native calls are shown to the user, not logged.
                MsgBox.Show(2, "", true, ex.Message + ex.Source);
            }
        }

        #region 本地事件
        /// <summary>
        /// A mouse-down here closes the window. The exception is while the network check tab is
        /// visible and a check is running; then a message is shown instead.
        /// </summary>
        private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //判断是否是网络检测页面
            if (netcheckContainer.Visibility == Visibility.Visible)
            {
                if (!netcheckContainer.IsChecking)
                {
                    Cancel(sender);
                }
                else
                {
                    MsgBox.Show(3, "WSMB001", false, "WSMB037", this);
                }
            }
            else
            {
                Cancel(sender);
            }
        }
        /// <summary>
        /// On load the system option is selected and every proxy control is disabled, with
        /// backgrounds painted from the current box states.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            rbSysCfg.BLCheck = true;
            cbAgtServer.IsEnabled = false;
            cbUsrCef.IsEnabled = false;
            lblAgentAddress.IsEnabled = false;
            lblAgentPort.IsEnabled = false;
            lblAgentUsrNam.IsEnabled = false;
            lblAgentPwd.IsEnabled = false;
            lblAgentAddress.SetbdContentBackGround(cbAgtServer.BLCheck);
            lblAgentPort.SetbdContentBackGround(cbAgtServer.BLCheck);
            lblAgentUsrNam.SetbdContentBackGround(cbUsrCef.BLCheck);
            lblAgentPwd.SetbdContentBackGround(cbUsrCef.BLCheck);
        }

        /// <summary>
        /// Assigning CommConfig its own value re-parses the last loaded string and resets the
        /// controls, discarding unsaved edits. If nothing was ever loaded, the field is null and
        /// the setter does nothing.
        /// </summary>
        private void Cancel(object sender)
        {
            CommConfig = commConfig;
                this.Visibility = Visibility.Hidden;
                this.Close();
        }
        /// <summary>
        /// Close handler for the network check container. Closing needs confirmation and is refused
        /// while a check is running.
        /// </summary>
        private void CloseWindows(object sender)
        {
            if (!netcheckContainer.IsChecking)
            {
                if (MsgBox.Show(3, "WSMB001", false, "WSMB035", this) == 4)
                {
                    CommConfig = commConfig;
                    this.Visibility = Visibility.Hidden;
                    this.Close();
                }
            }
            else
            {
                MsgBox.Show(3, "WSMB001", false, "WSMB037", this);
            }

        }
        /// <summary>
        /// The return value goes back to the network check container and tells it whether the user
        /// confirmed stopping the check.
        /// </summary>
        private bool StopCheck(object sender)
        {
            if (MsgBox.Show(3, "WSMB001", false, "WSMB036", this) == 4)
            {
                return true;
            }
            return false;

        }

        public void ChangeLanguage()
        {
            bd_cancel.BtnText = LanguageStr.getTranStr("WSLG021");
            bd_ok.BtnText = LanguageStr.getTranStr("WSLG019");
            LanguageStr.ChangeLanguage_ContentControl1("WSLG010", this.labConfig, this.Dispatcher);
            rbSysCfg.RDBContent = LanguageStr.getTranStr("WSLG012");
            rbHandCfg.RDBContent = LanguageStr.getTranStr("WSLG013");
            cbUsrCef.RDBContent = LanguageStr.getTranStr("WSLG015");
            cbAgtServer.RDBContent = LanguageStr.getTranStr("WSLG014");
            cmbServer.lblUsr.Content = LanguageStr.getTranStr("WSLG031");
            labNetCheck.Content = LanguageStr.getTranStr("WSLG033");
            bd_select_license.BtnText = LanguageStr.getTranStr("WSMB064");
            lbl_select_license_tip.Content = LanguageStr.getTranStr("WSMB065");
            btnIERepair.BtnText = LanguageStr.getTranStr("YCUI199");
            lblAgentAddress.ChangeLanguage("WSLG016");
            lblAgentPort.ChangeLanguage("WSLG017");
            lblAgentPwd.ChangeLanguage("WSLG006");
            lblAgentUsrNam.ChangeLanguage("WSLG005");
        }
        /// <summary>
        /// A server host must be selected and the host list must be non-empty. In manual mode with
        /// the proxy box checked, the address must pass IsIPAddress and the port must be non-empty;
        /// the port's content is not checked further. Credentials are required whenever the
        /// credential box is checked, although they are saved only when the proxy box is also
        /// checked.
        /// </summary>
        private bool CheckCfg()
        {
            if (cmbServer.BtnText == null || cmbServer.ItemsSource.Length ==0)
            {
                MsgBox.Show(2, "", false, "WSMB007");
                cmbServer.Focus();
                return false;
            }
            if (rbHandCfg.BLCheck)
            {
                if (cbAgtServer.BLCheck) //是否开启远端代理
                {
                    if (string.IsNullOrEmpty(lblAgentAddress.Value))
                    {
                        MsgBox.Show(2, "WSMB001", false, "WSMB008");
                        lblAgentAddress.Focus();
                        return false;
                    }
                    if (lblAgentAddress.IsIPAddress(lblAgentAddress.Value) == false)
                    {
                        MsgBox.Show(2, "WSMB001", false, "SFSCF09");
                        lblAgentAddress.Focus();
                        return false;
                    }
                    if (string.IsNullOrEmpty(lblAgentPort.Value))
                    {
                        MsgBox.Show(2, "WSMB001", false, "WSMB009");
                        lblAgentAddress.Focus();
                        return false;
                    }
                }
                if (cbUsrCef.BLCheck)
                {
                    if (string.IsNullOrEmpty(lblAgentUsrNam.Value))
                    {
                        MsgBox.Show(2, "WSMB001", false, "WSMB010");
                        lblAgentAddress.Focus();
                        return false;
                    }
                    if (string.IsNullOrEmpty(lblAgentPwd.Value))
                    {
                        MsgBox.Show(2, "WSMB001", false, "WSMB011");
                        lblAgentAddress.Focus();
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 配置保存
        /// </summary>
        /// <param name="serverAddress"></param>
        /// <param name="agentServerAddress"></param>
        /// <param name="agentServerAccount"></param>
        /// <param name="agentServerPwd"></param>
        /// <param name="languageName"></param>
        private void setConfig1_SaveConfigEvent(string serverAddress, string agentServerAddress, string agentServerAccount, string agentServerPwd, string  languageName )
        {
            // The order of this array is the contract with SaveSetInformation, which reads slots 0
            // to 3 by index.
            Object[] objParam = new Object[] { serverAddress, agentServerAddress, agentServerAccount, agentServerPwd, languageName };
            WorkThread.SendWorkMessage(new InvokeWrok(SaveSetInformation), objParam);
        }

        /// <summary>
        /// 保存系统设置
        /// </summary>
        private void SaveSetInformation(object[] objParam)
        {
            // Runs on the worker thread. Dispatcher.Invoke blocks until the result dialog is
            // dismissed, so LoginEvent is raised after that, on the worker thread.
            try
            {
                bSucc = FMBaseDllBLL.SaveCommCfg(objParam[0].ToString(), objParam[1].ToString(), objParam[2].ToString(), objParam[3].ToString());
                if (bSucc.Equals(true))
                {
                    this.Dispatcher.Invoke(
                   () =>
                   {
                       loginFrm.messageContainer.ClearMsg();
                       if (MsgBox.Show(1, "WSMB001", false, "WSMB021", this) == 1)
                       {
                           this.Close();
                       }
                   });
                    // SysCom.m_bChangeEnv is set on the UI thread after bd_ok_MouseLeftButtonDown
                    // queues this save. This check sees the flag only if it was set before the
                    // worker reaches this line.
                    if (LoginEvent != null && !SysCom.m_bChangeEnv)
                    {
                        LoginEvent();
                    }
                }
                else
                {
                    this.Dispatcher.Invoke(
                   () =>
                   {
                       MsgBox.Show(1, "WSMB001", false, "WSMB022", this);
                   });
                }
            }
            catch (Exception ex)
            {
                {
                    throw ex;
                }
            }
        }

        #endregion
        #endregion

        #region 选择配置选项
        /// <summary>
        /// Choosing the system option clears and disables every proxy field and unchecks both
        /// boxes, so no manual value reaches CheckCfg or the save.
        /// </summary>
        private void rbSysCfg_Click(object sender, RoutedEventArgs e)
        {
            if (rbSysCfg.BLCheck == true)
            {
                lblAgentAddress.IsEnabled = false;
                lblAgentAddress.Value = "";
                lblAgentPort.IsEnabled = false;
                lblAgentPort.Value = "";
                lblAgentUsrNam.IsEnabled = false;
                lblAgentUsrNam.Value = "";
                lblAgentPwd.IsEnabled = false;
                lblAgentPwd.Value = "";
                cbAgtServer.BLCheck = false;
                cbAgtServer.IsEnabled = false;
                cbUsrCef.BLCheck = false;
                cbUsrCef.IsEnabled = false;
            }
        }
        private void rbHandCfg_Checked(object sender, RoutedEventArgs e)
        {
            if (rbSysCfg.BLCheck == true)
            {
                lblAgentAddress.IsEnabled = false;
                lblAgentPort.IsEnabled = false;
                lblAgentUsrNam.IsEnabled = false;
                lblAgentPwd.IsEnabled = false;
                cbAgtServer.IsEnabled = true;
            }
            else
            {
                lblAgentAddress.IsEnabled = false;
                lblAgentPort.IsEnabled = false;
                cbUsrCef.IsEnabled = false;
                lblAgentUsrNam.IsEnabled = false;
                lblAgentPwd.IsEnabled = false;
                cbAgtServer.IsEnabled = true;
            }
        }
        /// <summary>
        /// 远端代理事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbAgtServer_Checked(object sender, RoutedEventArgs e)
        {
            lblAgentAddress.SetbdContentBackGround(cbAgtServer.BLCheck);
            lblAgentPort.SetbdContentBackGround(cbAgtServer.BLCheck);
            if (cbAgtServer.BLCheck == true)
            {
                lblAgentAddress.IsEnabled = true;
                lblAgentPort.IsEnabled = true;
                cbUsrCef.IsEnabled = true;
                lblAgentPwd.IsEnabled = true;
            }
            else
            {
                lblAgentAddress.IsEnabled = false;
                lblAgentPort.IsEnabled = false;
                cbUsrCef.IsEnabled = false;
                lblAgentUsrNam.IsEnabled = false;
                lblAgentPwd.IsEnabled = false;
            }
        }
        private void cbAgtServer_Click(object sender, RoutedEventArgs e)
        {
            lblAgentAddress.SetbdContentBackGround(cbAgtServer.BLCheck);
            lblAgentPort.SetbdContentBackGround(cbAgtServer.BLCheck);
            if (cbAgtServer.BLCheck == true)
            {
                lblAgentAddress.IsEnabled = true;
                lblAgentPort.IsEnabled = true;
                cbUsrCef.IsEnabled = true;
            }
            else
            {
                lblAgentAddress.IsEnabled = false;
                lblAgentPort.IsEnabled = false;
                cbUsrCef.BLCheck = false;
                cbUsrCef.IsEnabled = false;
                lblAgentUsrNam.IsEnabled = false;
                lblAgentPwd.IsEnabled = false;
            }
        }
        private void cbAgtServer_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!this.IsEnabled)
            {
                cbAgtServer.BLCheck = false;
            }
        }
        /// <summary>
        /// 用户验证事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbUsrCef_Checked(object sender, RoutedEventArgs e)
        {
            lblAgentUsrNam.SetbdContentBackGround(cbUsrCef.BLCheck);
            lblAgentPwd.SetbdContentBackGround(cbUsrCef.BLCheck);
            if (cbUsrCef.BLCheck == true)
            {
                lblAgentUsrNam.IsEnabled = true;
                lblAgentPwd.IsEnabled = true;
            }
            else
            {
                lblAgentUsrNam.IsEnabled = false;
                lblAgentPwd.IsEnabled = false;
            }

        }
        private void cbUsrCef_Click(object sender, RoutedEventArgs e)
        {
            lblAgentUsrNam.SetbdContentBackGround(cbUsrCef.BLCheck);
            lblAgentPwd.SetbdContentBackGround(cbUsrCef.BLCheck);
            if (cbUsrCef.BLCheck == true)
            {
                lblAgentUsrNam.IsEnabled = true;
                lblAgentPwd.IsEnabled = true;
            }
            else
            {
                lblAgentUsrNam.IsEnabled = false;
                lblAgentPwd.IsEnabled = false;
            }

        }

        #endregion

        #region 移动
        /// <summary>
        /// DragMove throws unless the left button is down, hence the check.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
        #endregion

        #region 功能设置 设置样式
        /// <summary>
        /// Same reset as rbSysCfg_Click, plus backgrounds repainted from the now unchecked boxes.
        /// </summary>
        private void ComRadioButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            rbSysCfg.BLCheck = true;
            rbHandCfg.BLCheck = false;

            lblAgentAddress.IsEnabled = false;
            lblAgentAddress.Value = "";
            lblAgentPort.IsEnabled = false;
            lblAgentPort.Value = "";
            lblAgentUsrNam.IsEnabled = false;
            lblAgentUsrNam.Value = "";
            lblAgentPwd.IsEnabled = false;
            lblAgentPwd.Value = "";

            cbAgtServer.BLCheck = false;
            cbAgtServer.IsEnabled = false;
            cbUsrCef.BLCheck = false;
            cbUsrCef.IsEnabled = false;

            lblAgentAddress.SetbdContentBackGround(cbAgtServer.BLCheck);
            lblAgentPort.SetbdContentBackGround(cbAgtServer.BLCheck);
            lblAgentUsrNam.SetbdContentBackGround(cbUsrCef.BLCheck);
            lblAgentPwd.SetbdContentBackGround(cbUsrCef.BLCheck);


        }


        /// <summary>
        /// Manual mode enables only the proxy check box. Address, port and credential fields stay
        /// disabled until the box handlers enable them.
        /// </summary>
        private void rbHandCfg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            rbSysCfg.BLCheck = false;
            rbHandCfg.BLCheck = true;

            lblAgentAddress.IsEnabled = false;
            lblAgentPort.IsEnabled = false;

            lblAgentUsrNam.IsEnabled = false;
            lblAgentPwd.IsEnabled = false;

            cbAgtServer.IsEnabled = true;

            lblAgentAddress.SetbdContentBackGround(cbAgtServer.BLCheck);
            lblAgentPort.SetbdContentBackGround(cbAgtServer.BLCheck);
            lblAgentUsrNam.SetbdContentBackGround(cbUsrCef.BLCheck);
            lblAgentPwd.SetbdContentBackGround(cbUsrCef.BLCheck);

        }

        /// <summary>
        /// Unchecking the proxy also unchecks the credential box and clears all four fields. The
        /// credential backgrounds are repainted last because cbUsrCef.BLCheck may have just been
        /// reset.
        /// </summary>
        private void cbAgtServer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
          lblAgentAddress.SetbdContentBackGround(cbAgtServer.BLCheck);
            lblAgentPort.SetbdContentBackGround(cbAgtServer.BLCheck);
            if (cbAgtServer.BLCheck == true)
            {
                lblAgentAddress.IsEnabled = true;
                lblAgentPort.IsEnabled = true;
                cbUsrCef.IsEnabled = true;
            }
            else
            {
                lblAgentAddress.IsEnabled = false;
                lblAgentPort.IsEnabled = false;
                cbUsrCef.IsEnabled = false;
                cbUsrCef.BLCheck = false;
                lblAgentUsrNam.IsEnabled = false;
                lblAgentPwd.IsEnabled = false;
                lblAgentAddress.Value = "";
                lblAgentPort.Value = "";
                lblAgentUsrNam.Value = "";
                lblAgentPwd.Value = "";
            }

            lblAgentUsrNam.SetbdContentBackGround(cbUsrCef.BLCheck);
            lblAgentPwd.SetbdContentBackGround(cbUsrCef.BLCheck);
        }

        /// <summary>
        /// Unchecking clears name and password so earlier credentials are not saved.
        /// </summary>
        private void cbUsrCef_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
          lblAgentUsrNam.SetbdContentBackGround(cbUsrCef.BLCheck);
            lblAgentPwd.SetbdContentBackGround(cbUsrCef.BLCheck);
            if (cbUsrCef.BLCheck == true)
            {
                lblAgentUsrNam.IsEnabled = true;
                lblAgentPwd.IsEnabled = true;
            }
            else
            {
                lblAgentUsrNam.IsEnabled = false;
                lblAgentPwd.IsEnabled = false;
                lblAgentUsrNam.Value = "";
                lblAgentPwd.Value = "";
            }
        }
        #endregion

        #region 确认取消控制
        private void bd_cancel_MouseEnter(object sender, MouseEventArgs e)
        {
            bd_cancel.BtnForeground = TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
            bd_cancel.BRDBrush = TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
        }

        private void bd_cancel_MouseLeave(object sender, MouseEventArgs e)
        {
            bd_cancel.BtnForeground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#58627C"));
            bd_cancel.BRDBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#BDC1CB"));

        }

        private void bd_cancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bd_cancel.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#080d10"));
            Cancel(sender);

        }
        private void bd_ok_MouseEnter(object sender, MouseEventArgs e)
        {
            bd_ok.BtnBackGround = TryFindResource("btnEnterBg") as System.Windows.Media.LinearGradientBrush;
        }

        private void bd_ok_MouseLeave(object sender, MouseEventArgs e)
        {
            bd_ok.BtnBackGround = TryFindResource("btnOutBg") as System.Windows.Media.LinearGradientBrush;

        }

        private void bd_ok_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bd_ok.BtnBackGround = TryFindResource("btnClickBg") as System.Windows.Media.LinearGradientBrush;

            if (CheckCfg())
            {
                // The current language is passed on as the languageName argument.
                string serviceUrl = FMBaseDllBLL.GetCurrentLanguage();
                string serverAddress = cmbServer.BtnText.ToString();

                setConfig1_SaveConfigEvent(serverAddress,
                     cbAgtServer.BLCheck ? lblAgentAddress.Value + ":" + lblAgentPort.Value + ";" : "PROXYAUTO",
                        cbAgtServer.BLCheck && cbUsrCef.BLCheck ? lblAgentUsrNam.Value : "",
                        cbAgtServer.BLCheck && cbUsrCef.BLCheck ? lblAgentPwd.Value : "", serviceUrl);
                 //当前选择的环境变更
              string OldIP = FMBaseDllBLL.GetSelectHost();
               // The environment-change flag is raised only for a non-empty host that differs from
               // the previously selected one, using an exact, case-sensitive comparison.
               if ((!string.IsNullOrEmpty(serverAddress))&& (!serverAddress.Equals(OldIP)))
                    {
                        SysCom.m_bChangeEnv = true;
                    }
            }
        }
        #endregion

        #region 首选项设置或网络检测 切换显示
        private void labConfig_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectNetCheckTab(1);
        }

        private void labNetCheck_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectNetCheckTab(2);
        }

        /// <summary>
        /// 1 shows the preferences, 2 shows the network check, and 3 hides both. Any other value
        /// changes nothing.
        /// </summary>
        public void SelectNetCheckTab(int tab)
        {
            switch (tab)
            {
                case 1:
                    BrdConfigSplite.Visibility = Visibility.Visible;
                    BrdNetCheckSplite.Visibility = Visibility.Hidden;
                    labConfig.Foreground = TryFindResource("BorderLineColor") as SolidColorBrush;
                    labNetCheck.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#374057"));
                    grid_main.Visibility = Visibility.Visible;
                    netcheckContainer.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    BrdNetCheckSplite.Visibility = Visibility.Visible;
                    netcheckContainer.BrdCheckBTNBG = TryFindResource("btnOutBg") as System.Windows.Media.LinearGradientBrush;
                    BrdConfigSplite.Visibility = Visibility.Hidden;
                    labNetCheck.Foreground = TryFindResource("BorderLineColor") as SolidColorBrush;
                    labConfig.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#374057"));
                    grid_main.Visibility = Visibility.Hidden;
                    netcheckContainer.Visibility = Visibility.Visible;
                    netcheckContainer.strCIDURL = loginFrm.strCIDURL;
                    netcheckContainer.Tag = this;
                    // Removing before adding keeps exactly one subscription per event, however
                    // often tab 2 is selected.
                    netcheckContainer.CloseClickEvent -= new NetCheckContainer.CloseClick(CloseWindows);
                    netcheckContainer.CloseClickEvent += new NetCheckContainer.CloseClick(CloseWindows);
                    netcheckContainer.StopClickEvent -= new NetCheckContainer.StopClick(StopCheck);
                    netcheckContainer.StopClickEvent += new NetCheckContainer.StopClick(StopCheck);
                    break;
                case 3:
                    BrdConfigSplite.Visibility = Visibility.Hidden;
                    BrdNetCheckSplite.Visibility = Visibility.Hidden;
                    labNetCheck.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#374057"));
                    labConfig.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#374057"));
                    grid_main.Visibility = Visibility.Hidden;
                    netcheckContainer.Visibility = Visibility.Hidden;
                    break;
            }
        }
        #endregion
        //设置总览页面点击事件
        private void labInternetSet_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectNetCheckTab(3);
        }

        private void bd_select_license_MouseEnter(object sender, MouseEventArgs e)
        {
            bd_select_license.BtnBackGround = TryFindResource("btnEnterBg") as System.Windows.Media.LinearGradientBrush;
        }

        private void bd_select_license_MouseLeave(object sender, MouseEventArgs e)
        {
            bd_select_license.BtnBackGround = TryFindResource("btnOutBg") as System.Windows.Media.LinearGradientBrush;
        }

        private void bd_select_license_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bd_select_license.BtnBackGround = TryFindResource("btnClickBg") as System.Windows.Media.LinearGradientBrush;
            try
            {
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                string filters = "许可证书文件(*.dat)|*.dat";
                openFileDialog.Filter = filters;

                openFileDialog.Multiselect = false;

                openFileDialog.DereferenceLinks = false;


                // GetValueOrDefault treats a null dialog result as cancelled.
                if (openFileDialog.ShowDialog().GetValueOrDefault() == true)
                {
                    string itypesRegFilePath = openFileDialog.FileName;
                    string defaultPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "license.dat");
                    // Picking the default license file itself is refused before File.Copy, which
                    // cannot copy a file onto itself.
                    if (itypesRegFilePath.Equals(defaultPath))
                    {
                        NewMsgBox.Show(2, "WSMB001", false, "WSMB067", this, true, 198, 360);
                        return;
                    }

                    // Any existing license at the default path is overwritten.
                    System.IO.File.Copy(itypesRegFilePath, defaultPath, true);
                    this.Close();
                    NewMsgBox.Show(2, "WSMB001", false, "WSMB066", loginFrm, true, 198, 360);

                    // A failure to delete the host files is logged and does not stop the restart.
                    try
                    {
                        string baseDir = SysConfig.GetBasePath;
                        string hostFile = baseDir + @"\SysProp\HOSTS.TXT";
                        if (System.IO.File.Exists(hostFile))
                        {
                            System.IO.File.Delete(hostFile);
                        }
                        string hostListFile = baseDir + @"\SysProp\hostlist.txt";
                        if (System.IO.File.Exists(hostListFile))
                        {
                            System.IO.File.Delete(hostListFile);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteExceptionLog("Delete SysProp hosts files exception!" + ex.Message + ex.StackTrace);
                    }

                    // The new instance is started before Kill, which ends this process at once
                    // without running further handlers or finally blocks.
                    System.Diagnostics.Process.Start(System.Windows.Forms.Application.ExecutablePath);
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }
            catch (Exception ex)
            {
                // Failures in the dialog, copy or restart are only logged. Nothing is shown to the
                // user.
                LogHelper.WriteExceptionLog(ex.Message + ex.StackTrace);
            }
        }

        private void btnIERepair_MouseEnter(object sender, MouseEventArgs e)
        {
            btnIERepair.BtnBackGround = TryFindResource("btnEnterBg") as System.Windows.Media.LinearGradientBrush;
        }

        private void btnIERepair_MouseLeave(object sender, MouseEventArgs e)
        {
            btnIERepair.BtnBackGround = TryFindResource("btnOutBg") as System.Windows.Media.LinearGradientBrush;
        }

        private void btnIERepair_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            btnIERepair.BtnBackGround = TryFindResource("btnClickBg") as System.Windows.Media.LinearGradientBrush;
            try
            {
                // Both helpers write under HKEY_CURRENT_USER. Registry.SetValue creates a missing
                // key and stores these int values as REG_DWORD. The confirmation appears only if
                // neither write throws.
                SetCertificateVerificationState();
                SetSecureProtocolsState();
                NewMsgBox.Show(1, "WSMB001", true, "YCUI200", this, false, 198, 360);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("IERepair Exception:" + ex.Message
                    + Environment.NewLine + ex.StackTrace);
            }
        }

        public void SetCertificateVerificationState()
        {
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\WinTrust\\Trust Providers\\Software Publishing", "State", 0x200);
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings", "CertificateRevocation",0);
        }
        private void SetSecureProtocolsState() 
        {
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings", "SecureProtocols", 0xAA0);
        }
    }
}
