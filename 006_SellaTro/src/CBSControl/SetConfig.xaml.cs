/*
 * Implements a WPF panel for choosing the host server, the language and the proxy (communication)
 * settings, and hands the chosen values to subscribers of its save and cancel events. Current
 * values are loaded by queuing SetListlabelValue through WorkThread. That method reads the native
 * communication string and the host and language lists, then pushes them into the controls through
 * the Dispatcher. The communication string is a ';'-separated list of KEY=value pairs, which
 * CommConfig parses and shows, and the last accepted string is kept so that Cancel can restore it.
 * A save validates with CheckCfg, raises SaveConfigEvent and then queues a reload, and lb_ok stays
 * disabled from the click until that reload ends.
 */
using SellaTro.CBSDll;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// SetConfig.xaml 的交互逻辑
    /// </summary>
    public partial class SetConfig : UserControl
    {
        /// <summary>
        /// Receives the host, then a proxy string that is either "address:port;" or "PROXYAUTO",
        /// then the proxy user and password, then the language. The user and password are empty
        /// unless both the proxy box and the login box are checked.
        /// </summary>
        public delegate void SaveConfigClick(string serverAddress, string agentServerAddress, string agentServerAccount, string agentServerPwd, string languageName);

        public delegate void CancleConfigClick(object sender);

        public event SaveConfigClick SaveConfigEvent;
        public event CancleConfigClick CancelConfigEvent;

        /// <summary>
        /// Last communication string that parsed and was shown. Cancel applies it again to undo
        /// unsaved edits.
        /// </summary>
        private string commConfig;
        public string CommConfig
        {
            get
            {
                return commConfig;
            }

            set
            {
                // A null value is ignored, so the fields and the stored string stay as they were.
                // This happens when the native call leaves the pointer at zero, because
                // PtrToStringAnsi returns null for IntPtr.Zero.
                if (value != null)
                {
                    string[] cfgArr = parseCommConfigStr(value);
                    if (cfgArr != null)
                    {
                        showCommCnfigInfo(cfgArr);
                        // The string is stored only after its values are on screen.
                        commConfig = value;
                    }
                }
            }
        }



        /// <summary>
        /// Starts in system mode with every proxy control disabled. Nothing is loaded until
        /// SetListlabelValue is queued.
        /// </summary>
        public SetConfig()
        {
            InitializeComponent();

            rbSysCfg.IsChecked = true;
            cbAgtServer.IsEnabled = false;
            lblAgentAddress.IsEnabled = false;
            lblAgentPort.IsEnabled = false;
            cbUsrCef.IsEnabled = false;
            lblAgentUsrNam.IsEnabled = false;
            lblAgentPwd.IsEnabled = false;
        }

        /// <summary>
        /// Passing true also queues a load of the current values. With false the panel keeps its
        /// defaults until Reflash is called.
        /// </summary>
        public SetConfig(Boolean getInfo)
            : this()
        {
            if (getInfo == true)
            {
                WorkThread.SendWorkMessage(SetListlabelValue, null);
            }
        
        }

        public void Reflash()
        {
            WorkThread.SendWorkMessage(SetListlabelValue, null);
        }


        /// <summary>
        /// Runs from the work queue. The native read and the list lookups happen here, and every
        /// control change goes through Dispatcher.Invoke, which waits until the UI thread has run
        /// it. objParam is not read.
        /// </summary>
        private void SetListlabelValue(object[] objParam)
        {
            string[] Server;
            string[] Language;
            IntPtr tCommConfigItp;
            try
            {
                tCommConfigItp = System.IntPtr.Zero;
                // The pointer stays zero unless the call fills it. Its ANSI text is read later,
                // inside the dispatcher block.
                FMBaseDll.GetCommCfg(out tCommConfigItp);

                //获取主机服务器列表
                Server = FMBaseDllBLL.GetServerHosts();
                //获取支持的语言列表
                Language = FMBaseDllBLL.GetSupportedLanguages();

                this.Dispatcher.Invoke(new Action(() =>
                {
                    cmbServer.ItemsSource = Server;
                    cmbLanguage.ItemsSource = Language;

                    this.LanguageName = Language;
                    //显示主机服务器
                    this.cmbServer.SelectedValue = FMBaseDllBLL.GetSelectHost();

                    //显示当前语言
                    this.cmbLanguage.SelectedValue = FMBaseDllBLL.GetCurrentLanguage();
                    //显示通讯配置
                    this.CommConfig = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(tCommConfigItp);
                    // Re-enables save at the end of a successful load, undoing the disable made
                    // when save was clicked.
                    lb_ok.IsEnabled = true;
                }));

            }
            catch (Exception ex1)
            {
                // This catch runs on the work thread, so the message and lb_ok are handled on the
                // UI thread through the dispatcher.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MsgBox.Show(2, "", true,ex1.Message+ex1.Source);
                    lb_ok.IsEnabled = true;
                }));
                return;
            }

        }

        /// <summary>
        /// Clicking this rectangle acts the same as the cancel button.
        /// </summary>
        private void Rectangle_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Cancel(sender);
        }

        public void setConfig(string strServer, string strLanguage)
        {
            
        }

        /// <summary>
        /// Replaces only the host list and ignores null. The selection is set separately through
        /// CurServer.
        /// </summary>
        public string[] ServerName
        {
            set
            {
                if (value != null)
                {
                    foreach (string list in value)
                    {
                        cmbServer.ItemsSource = value;
                    }
                }
            }
        }

        /// <summary>
        /// The value is matched against the items already in the list, so assign ServerName first.
        /// </summary>
        public string CurServer
        {
            set
            {
                if (value != null)
                {
                    cmbServer.SelectedValue = value;
                }
            }
        }

        /// <summary>
        /// Null is ignored, so the current language list stays in place.
        /// </summary>
        public string[] LanguageName
        {
            set
            {
                if (value != null)
                {
                    cmbLanguage.ItemsSource = value;
                }
            }
        }

        public string CurLanguage
        {
            set
            {
                if (value != null)
                {
                    cmbLanguage.SelectedValue = value;
                }
            }
        }

        private void btnSure_Click(object sender, RoutedEventArgs e)
        {
            if (SaveConfigEvent != null && CheckCfg())
            {
                SaveConfigEvent(cmbServer.SelectedValue.ToString(), this.cbAgtServer.IsChecked.Value ? lblAgentAddress.Value + ":" + lblAgentPort.Value + ";" : "PROXYAUTO", this.cbAgtServer.IsChecked.Value && this.cbUsrCef.IsChecked.Value ? lblAgentUsrNam.Value : "", this.cbAgtServer.IsChecked.Value && this.cbUsrCef.IsChecked.Value ? lblAgentPwd.Value : "", cmbLanguage.SelectedValue.ToString());
                // Reloads after the save so that the panel shows what the save produced.
                WorkThread.SendWorkMessage(SetListlabelValue, null);
            }
        }

        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            Cancel(sender);
        }

        /// <summary>
        /// 用户控件取消
        /// </summary>
        private void Cancel(object sender)
        {
            // Re-running the setter on the stored string parses it again and returns the proxy
            // fields to their last loaded state. If nothing was ever loaded, the null is ignored.
            this.CommConfig = commConfig;

            // The panel is set to Hidden, not Collapsed, so it keeps its layout space.
            this.Visibility = Visibility.Hidden;
            if (CancelConfigEvent != null)
            {
                CancelConfigEvent(sender);
            }
        }

        //通讯配置为手动配置
        private void rbHandCfg_Checked(object sender, RoutedEventArgs e)
        {
            // Manual mode unlocks only the proxy check box. The address, port and login fields
            // stay disabled until that box is checked.
            if (rbHandCfg.IsChecked.Value == true)
            {
                rbHandCfg.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
                rbSysCfg.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#666666"));
                //人工配置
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

                cbAgtServer.IsEnabled = false;
            }
        }

        /// <summary>
        /// Checking the proxy box enables the address, the port and the login box, but the user and
        /// password fields wait for the login box. Unlike cbAgtServer_Click, this handler never
        /// unchecks the login box.
        /// </summary>
        private void cbAgtServer_Checked(object sender, RoutedEventArgs e)
        {
            if (cbAgtServer.IsChecked.Value == true)
            {
                cbAgtServer.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
                lblAgentAddress.IsEnabled = true;
                lblAgentPort.IsEnabled = true;
                cbUsrCef.IsEnabled = true;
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

        private void cbUsrCef_Checked(object sender, RoutedEventArgs e)
        {
            if (cbUsrCef.IsChecked.Value == true)
            {
                this.cbUsrCef.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
                lblAgentUsrNam.IsEnabled = true;
                lblAgentPwd.IsEnabled = true;
            }
            else
            {
                lblAgentUsrNam.IsEnabled = false;
                lblAgentPwd.IsEnabled = false;
            }
        }

        /// <summary>
        /// WPF raises Click for user clicks but not when code sets IsChecked. This unchecking
        /// branch is the path that also unchecks and greys the login box, so a login does not stay
        /// selected without a proxy.
        /// </summary>
        private void cbAgtServer_Click(object sender, RoutedEventArgs e)
        {
            if (cbAgtServer.IsChecked.Value == true)
            {
                lblAgentAddress.IsEnabled = true;
                lblAgentPort.IsEnabled = true;
                cbUsrCef.IsEnabled = true;
            }
            else
            {
                this.cbAgtServer.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#666666"));
                lblAgentAddress.IsEnabled = false;
                lblAgentPort.IsEnabled = false;
                this.cbUsrCef.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#666666"));
                cbUsrCef.IsChecked = false;
                cbUsrCef.IsEnabled = false;
                lblAgentUsrNam.IsEnabled = false;
                lblAgentPwd.IsEnabled = false;
            }
        }

        /// <summary>
        /// Runs only on user clicks. Unchecking greys the box and locks the user and password
        /// fields, but keeps their text.
        /// </summary>
        private void cbUsrCef_Click(object sender, RoutedEventArgs e)
        {
            if (cbUsrCef.IsChecked.Value == true)
            {
                lblAgentUsrNam.IsEnabled = true;
                lblAgentPwd.IsEnabled = true;
            }
            else
            {
                this.cbUsrCef.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#666666"));
                lblAgentUsrNam.IsEnabled = false;
                lblAgentPwd.IsEnabled = false;
            }
        }

        /// <summary>
        /// Switching to system mode wipes all four proxy fields and unchecks and disables both
        /// boxes, so nothing from manual mode reaches a later save. showCommCnfigInfo also calls
        /// this with null arguments, which the handler does not read.
        /// </summary>
        private void rbSysCfg_Click(object sender, RoutedEventArgs e)
        {
            if (rbSysCfg.IsChecked.Value == true)
            {
                this.rbSysCfg.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
                this.rbHandCfg.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#666666"));
                //通讯配置为系统配置
                //系统配置
                lblAgentAddress.IsEnabled = false;
                lblAgentAddress.Value = "";
                lblAgentPort.IsEnabled = false;
                lblAgentPort.Value = "";
                lblAgentUsrNam.IsEnabled = false;
                lblAgentUsrNam.Value = "";
                lblAgentPwd.IsEnabled = false;
                lblAgentPwd.Value = "";
                cbAgtServer.IsChecked = false;
                cbAgtServer.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#666666"));
                cbAgtServer.IsEnabled = false;
                cbUsrCef.IsChecked = false;
                cbUsrCef.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#666666"));
                cbUsrCef.IsEnabled = false;


            }
        }

        /// <summary>
        /// 通讯配置检查
        /// </summary>
        private Boolean CheckCfg()
        {
            //检查主机服务器非空
            if (cmbServer.SelectedValue == null || String.IsNullOrEmpty(cmbServer.SelectedValue.ToString()))
            {
                // The checks stop at the first failure, which shows a keyed message and returns
                // false. A host must be chosen in every mode.
                MsgBox.Show(2, "", false, "WSMB007");
                cmbServer.Focus();
                return false;
            }
            // In system mode nothing beyond the host is checked.
            if (rbHandCfg.IsChecked.Value == true)
            {//通讯配置手动配置时检查是否添加 代理服务器 和 代理账号 信息
                if (cbAgtServer.IsChecked.Value == true)
                {
                    if (String.IsNullOrEmpty(lblAgentAddress.Value))
                    {
                        MsgBox.Show(2, "WSMB001", false, "WSMB008");
                        lblAgentAddress.Focus();
                        return false;
                    }
                    else if (!lblAgentAddress.IsIPAddress(lblAgentAddress.Value))
                    {
                        // The address must be present and must also pass the field's own
                        // IsIPAddress test.
                        MsgBox.Show(2, "WSMB001", false, "SFSCF09");
                        lblAgentAddress.Focus();
                        return false;
                    }
                    if (String.IsNullOrEmpty(lblAgentPort.Value))
                    {
                        MsgBox.Show(2, "WSMB001", false, "WSMB009");
                        lblAgentAddress.Focus();
                        return false;
                    }
                }
                // The login values are tested whenever the login box is checked, whatever the
                // state of the proxy box.
                if (cbUsrCef.IsChecked.Value == true)
                {
                    if (String.IsNullOrEmpty(lblAgentUsrNam.Value))
                    {
                        MsgBox.Show(2, "WSMB001", false, "WSMB010");
                        lblAgentAddress.Focus();
                        return false;
                    }
                    if (String.IsNullOrEmpty(lblAgentPwd.Value))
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
        /// Shows the pressed shade, then cancels.
        /// </summary>
        private void lb_cancel_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            bd_cancel.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#080d10"));
            Cancel(sender);
        }

        /// <summary>
        /// Hover shade. MouseLeave restores the resting shade.
        /// </summary>
        private void lb_cancel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            bd_cancel.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#121b22"));
        }

        private void lb_cancel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            bd_cancel.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0d1419"));
        }

        /// <summary>
        /// 处理配置保存事件
        /// </summary>
        private void lb_ok_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The button is disabled first to block a second save while this one runs. It is
            // enabled again when validation fails, when nothing handles the save, or once the
            // panel has reloaded its values after the save (SetListlabelValue).
            lb_ok.IsEnabled = false;
            // With no subscriber nothing is checked or saved, and the button is simply enabled
            // again.
            if (this.SaveConfigEvent != null)
            {
                if (CheckCfg())
                {
                    // With the proxy box unchecked, "PROXYAUTO" is sent in place of
                    // "address:port;". The user name and password are sent only when both the
                    // proxy box and the login box are checked.
                    SaveConfigEvent(cmbServer.SelectedValue.ToString(), this.cbAgtServer.IsChecked.Value ? lblAgentAddress.Value + ":" + lblAgentPort.Value + ";" : "PROXYAUTO", this.cbAgtServer.IsChecked.Value && this.cbUsrCef.IsChecked.Value ? lblAgentUsrNam.Value : "", this.cbAgtServer.IsChecked.Value && this.cbUsrCef.IsChecked.Value ? lblAgentPwd.Value : "", cmbLanguage.SelectedValue.ToString());
                    // The reload queued here is what re-enables lb_ok after a successful save.
                    WorkThread.SendWorkMessage(SetListlabelValue, null);
                }
                else
                {
                    lb_ok.IsEnabled = true;
                }
            }
            else
            {
                lb_ok.IsEnabled = true;
            }
        }

        /// <summary>
        /// Unchecks the proxy box when this whole control, not the check box, reports disabled at
        /// the moment the box's enabled state changes.
        /// </summary>
        private void cbAgtServer_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsEnabled == false)
            {
                cbAgtServer.IsChecked = false;
            }
        }

        /// <summary>
        /// true leaves the proxy box enabled, unchecked and white. false leaves it unchecked, grey
        /// and disabled. Either way the box ends unchecked.
        /// </summary>
        private void SetcbAgtServerEnabelStatues(bool fp_statues)
        {
            if (fp_statues)
            {
                this.cbAgtServer.IsEnabled = true;
                this.cbAgtServer.IsChecked = false;
                this.cbAgtServer.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
                return;
            }

            this.cbAgtServer.IsChecked = false;
            this.cbAgtServer.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#666666"));
            this.cbAgtServer.IsEnabled = false;

        }

        /// <summary>
        /// The localized texts are applied each time the control is loaded.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.ChangeLanguage(null);
        }

        /// <summary>
        /// fp_key is not read, and each control gets the text for its fixed key. Content controls
        /// are updated through the dispatcher, and the proxy fields through their own
        /// ChangeLanguage.
        /// </summary>
        public void ChangeLanguage(string fp_key)
        {
            LanguageStr.ChangeLanguage_ContentControl1("WSLG021", this.lb_cancel, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSLG019", this.lb_ok, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSLG010", this.label1, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSLG011", this.lbTip, this.Dispatcher);

            LanguageStr.ChangeLanguage_ContentControl1("WSLG012", this.rbSysCfg, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSLG013", this.rbHandCfg, this.Dispatcher);

            LanguageStr.ChangeLanguage_ContentControl1("WSLG015", this.cbUsrCef, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSLG014", this.cbAgtServer, this.Dispatcher);

            this.lblAgentAddress.ChangeLanguage("WSLG016");
            this.lblAgentPort.ChangeLanguage("WSLG017");
            this.lblAgentPwd.ChangeLanguage("WSLG006");
            this.lblAgentUsrNam.ChangeLanguage("WSLG005");
        }

        private void cmbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Turns the communication string into seven values for showCommCnfigInfo.
        /// </summary>
        private string[] parseCommConfigStr(string fpStr)
        {
            string[] infoStr = null;
            string proxyport = string.Empty;
            string proxyip = string.Empty;
            string username = string.Empty;
            string userpswd = string.Empty;
            string usepros = string.Empty;
            string useauth = string.Empty;
            string selecthost = string.Empty;
            // The slots are filled in this order: host, proxy flag, proxy address, proxy port,
            // login flag, user name, password.
            infoStr = new string[7];

            try
            {
                // Empty segments are dropped, so a trailing ';' adds nothing.
                string[] strArr = fpStr.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string strTemp in strArr)
                {
                    if (strTemp.Contains("SELHOST="))
                    {
                        selecthost = strTemp.Substring("SELHOST=".Length).Trim();
                    }
                    else if (strTemp.Contains("PROXYAUTO="))
                    {
                        usepros = strTemp.Substring("PROXYAUTO=".Length).Trim();
                    }
                    else if (strTemp.Contains("PROXYIP="))
                    {
                        proxyip = strTemp.Substring("PROXYIP=".Length).Trim();
                    }
                    else if (strTemp.Contains("PROXYPORT="))
                    {
                        proxyport = strTemp.Substring("PROXYPORT=".Length).Trim();
                    }
                    else if (strTemp.Contains("NEEDAUTH="))
                    {
                        useauth = strTemp.Substring("NEEDAUTH=".Length).Trim();
                    }
                    else if (strTemp.Contains("USERNAME="))
                    {
                        username = strTemp.Substring("USERNAME=".Length).Trim();
                    }
                    else if (strTemp.Contains("USERPSWD="))
                    {
                        userpswd = strTemp.Substring("USERPSWD=".Length).Trim();
                    }

                }
                // Keys missing from the string stay as empty strings, not null.
                infoStr[0] = selecthost;
                infoStr[1] = usepros;
                infoStr[2] = proxyip;
                infoStr[3] = proxyport;
                infoStr[4] = useauth;
                infoStr[5] = username;
                infoStr[6] = userpswd;
            }
            catch (Exception ex)
            {
                // If an exception is thrown, the slots are never filled and all seven stay null.
                // The array is still returned, and showCommCnfigInfo then takes the system-mode
                // branch.
                LogHelper.WriteExceptionLog(ex, "paser paserCommCnfigStr error--paserCommCnfigStr");
            }

            return infoStr;
        }

        private void showCommCnfigInfo(string[] fpInfoStrArr)
        {


            // Only a proxy flag of exactly "1" selects manual mode. Any other value, including
            // empty or null, falls through to system mode.
            if (fpInfoStrArr[1] == "1")
            {
                //有代理服务器为手动配置
                this.rbHandCfg.IsChecked = true;
                this.cbAgtServer.IsChecked = true;
                this.lblAgentAddress.Value = fpInfoStrArr[2];
                this.lblAgentPort.Value = fpInfoStrArr[3];

                // If the login flag is not "1", the login box and its fields keep whatever they
                // held before.
                if (fpInfoStrArr[4] == "1")
                {
                    this.cbUsrCef.IsChecked = true;
                    this.lblAgentUsrNam.Value = fpInfoStrArr[5];
                    this.lblAgentPwd.Value = fpInfoStrArr[6];
                }
            }
            else
            {
                //无代理服务器为系统配置
                this.rbSysCfg.IsChecked = true;
                // Called directly because setting IsChecked in code does not raise Click. The call
                // clears and disables every proxy control.
                this.rbSysCfg_Click(null, null);
            }



        }
    }
}
