/*
 * Shows a card-password field as a placeholder label until the user clicks it. The first click
 * creates a ComPassword.PasswordBox inside PwdBoxHost, or one can be supplied through CpwdBox. The
 * click also shows a caps-lock indicator, and when the control sits in the expected panel nesting
 * it marks this field as the current one on the enclosing LoginContainer. Setting MousDown to
 * false restores the placeholder look while the box is still empty. Hover and focus handlers
 * switch the border and icon to resource-defined styles.
 */
namespace SellaTro.CBSControl.CBS6Control {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// CardPwd.xaml 的交互逻辑
    /// </summary>
    public partial class CardPwd : UserControl {
        

        public CardPwd() {
            InitializeComponent();
        }

        /// <summary>
        /// Stays null until the first mouse down creates a box or CpwdBox assigns one, so PwdValue,
        /// MousDown and setFocus must all cope with null.
        /// </summary>
        private ComPassword.PasswordBox pwdBox = null;

        /// <summary>
        /// The setter stores the new box before hosting it, and any exception while hosting is
        /// caught and ignored, so pwdBox can hold the value even when PwdBoxHost did not take it.
        /// </summary>
        public ComPassword.PasswordBox CpwdBox {
            get { return pwdBox; }
            set {
                try {
                    pwdBox = null;
                    pwdBox = value;
                    this.PwdBoxHost.Child = this.pwdBox;
                } catch { }
            }
        }
        private string pwdValue;
        /// <summary>
        /// Passes reads and writes through to the hosted box; with no box, reading returns "" and
        /// writing is dropped.
        /// </summary>
        public string PwdValue {
            get { if (this.pwdBox != null) return this.pwdBox.Value; else return ""; }
            set {if (this.pwdBox != null)this.pwdBox.Value = value;}
        }

        private bool mousDown=false;

        /// <summary>
        /// Set true by the click handler and cleared only when MousDown is set false while the box
        /// holds text.
        /// </summary>
        private bool pwdBoxMouseDown;

        /// <summary>
        /// When set false with no box or an empty value, the control goes back to the placeholder
        /// state: default border, normal icon, label shown, host and caps-lock image hidden. When
        /// set false with text, only the caps-lock image is hidden, so the typed value stays
        /// visible. Setting true only stores the flag.
        /// </summary>
        public bool MousDown {
            get { return mousDown; }
            set {
                if (this.pwdBox == null || string.IsNullOrEmpty(this.pwdBox.Value)) {
                    if (!value) {
                        this.bdContent.BorderBrush = new System.Windows.Media.SolidColorBrush( (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#9FA5B6"));
                        this.imgPwd.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_login_password_nor.png", UriKind.Absolute));
                        this.lbPwd.Visibility = Visibility.Visible;
                        this.PwdBoxHost.Visibility = Visibility.Collapsed;
                        this.imgCapLock.Visibility = Visibility.Collapsed;
                    }
                }

                if (this.pwdBox != null && !string.IsNullOrEmpty(this.pwdBox.Value)) {
                    if (!value) {
                        this.imgCapLock.Visibility = Visibility.Collapsed;
                        pwdBoxMouseDown = false;
                    }
                }
                mousDown = value; 
            }
        }
        /// <summary>
        /// Walks exactly four DockPanel levels up from this control; only if the next ancestor is a
        /// LoginContainer does it record "cardpwd" as currentPwd, and any other layout skips this
        /// silently.
        /// </summary>
        private void UserControl_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            if (this.Parent is System.Windows.Controls.DockPanel) {
                DockPanel dockPanelCB = this.Parent as DockPanel;
                if (dockPanelCB.Parent is System.Windows.Controls.DockPanel) {
                    DockPanel dockPanelMain = dockPanelCB.Parent as DockPanel;
                    if (dockPanelMain.Parent is System.Windows.Controls.DockPanel) {
                        DockPanel retPanel = dockPanelMain.Parent as DockPanel;
                        if (retPanel.Parent is System.Windows.Controls.DockPanel) {
                            DockPanel OutPanel = retPanel.Parent as DockPanel;
                            if (OutPanel.Parent is LoginContainer) {
                                LoginContainer logCont = OutPanel.Parent as LoginContainer;
                                logCont.currentPwd = "cardpwd";
                            }
                        }
                    }
                }             
            }

            

            // Writes the backing field directly, so the reset logic in the MousDown setter does
            // not run.
            mousDown = true;
            // The box is created only on the first click. Its MouseEnter is hooked so hovering the
            // inner box also applies the hover look.
            if (pwdBox == null) {
                pwdBox = new ComPassword.PasswordBox();
                this.PwdBoxHost.Child = this.pwdBox;
                this.pwdBox.MouseEnter  += new EventHandler(pwdBox_GotFocus);
            }
            this.lbPwd.Visibility = Visibility.Collapsed;
            this.PwdBoxHost.Visibility = Visibility.Visible;
            pwdBoxMouseDown = true;
            // Caps Lock is read once, at click time; the indicator is not refreshed here
            // afterwards.
            if (Console.CapsLock) {
                this.imgCapLock.Visibility = Visibility.Visible;
            } else {
                this.imgCapLock.Visibility = Visibility.Collapsed;
            }


        }

        /// <summary>
        /// Wired to the box's MouseEnter, not a focus event; it applies the hover styling.
        /// </summary>
        private void pwdBox_GotFocus(object sender, EventArgs e) {
            UserControl_MouseEnter(null, null);
        }

        /// <summary>
        /// Changes only the host's visibility; the placeholder label and the border are left as
        /// they are.
        /// </summary>
        public void SetPwdState(bool state) {
            if (state) {
                this.PwdBoxHost.Visibility = Visibility.Visible;
            } else {
                this.PwdBoxHost.Visibility = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Set on every hover; it is only written in this class.
        /// </summary>
        private DateTime dtEnter;
        private void UserControl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) {
            this.dtEnter = System.DateTime.Now;
            // TryFindResource returns null for a missing key, and the "as" casts also give null
            // for a resource of another type, so the border brush or image can end up null.
            this.bdContent.BorderBrush = this.TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
            this.imgPwd.Source = this.TryFindResource("imgic_login_certificate_hover")  as BitmapImage;
        }



        /// <summary>
        /// The body is empty, so PwdBox_MouseLeave and setLostFocus currently change nothing.
        /// </summary>
        public void UserControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e) {
        }

        private void PwdBox_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) {
            this.UserControl_MouseEnter(null, null);
        }

        private void PwdBox_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e) {
            this.UserControl_MouseLeave(null, null);
        }
        private void UserControl_GotFocus(object sender, System.Windows.RoutedEventArgs e) {
            this.UserControl_MouseEnter(null, null);
        }

        public void setErrorBorder() {
            this.bdContent.BorderBrush = new System.Windows.Media.SolidColorBrush( (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#F44B3B"));
        }

        public void setNomorBorder() {
            this.bdContent.BorderBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#9FA5B6"));
        }

        /// <summary>
        /// Runs the click path first so that pwdBox exists before Focus is called; the handler does
        /// not read its null sender or arguments.
        /// </summary>
        public void setFocus() {
            this.UserControl_MouseDown(null, null);
            
            this.pwdBox.Focus();
        }

        public void setLostFocus() {
            UserControl_MouseLeave(null, null);
        }

        #region 初始化语言

        /// <summary>
        /// Fills the placeholder label with the localized text for key "WSLG007".
        /// </summary>
        public void InitLanguage() {
            SellaTro.CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSLG007", lbPwd, this.Dispatcher);
        }

        #endregion
    }
}
