using SellaTro.CBSDll;
using SellaTro.CBSControl.CBS6Control;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ComPassword;
using System.Windows.Forms.Integration;
using Color = System.Windows.Media.Color;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// UcPwd.xaml 的交互逻辑
    /// </summary>
    public partial class UcPwd : UserControl, IDisposable
    {
        private ComPassword.PasswordBox pwdBox;
        public ComPassword.PasswordBox CpwdBox
        {
            get { return pwdBox; }
            set
            {
                try
                {
                    // Assigning a new box does not dispose the one it replaces.
                    pwdBox = null;
                    this.pwdBox = value;
                    this.PwdBoxHost.Child = this.pwdBox;
                }
                catch { }
            }
        }

        public UcPwd()
        {
            InitializeComponent();
        }

        #region 密码

        private string pwdValue;
        public string PwdValue
        {
            get
            {
                // With no box yet, the value reads as empty and writes are dropped.
                return this.pwdBox == null ? "" : this.pwdBox.Value;
            }
            set
            {
                if (this.pwdBox != null)
                    this.pwdBox.Value = value;
            }
        }
        #endregion

        private bool pwdBoxMouseDown = false;

        private bool mousDown;

        private DateTime dtEnter;
        #region 鼠标按钮状态
        public bool MousDown
        {
            get { return mousDown; }
            set
            {
                //非鼠标状态 并且密码为空 
                if (pwdBox == null || string.IsNullOrEmpty(pwdBox.Value))
                {
                    if (!value)
                    {
                        bdContent.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#9FA5B6"));
                        imgPwd.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_login_password_nor.png"));
                        lbPwd.Visibility = Visibility.Visible;
                        PwdBoxHost.Visibility = Visibility.Hidden;
                        imgCapLock.Visibility = Visibility.Collapsed;
                    }
                }//鼠标非密码框状态
                if (this.pwdBox != null && !string.IsNullOrEmpty(this.pwdBox.Value) && !value)
                {
                    this.imgCapLock.Visibility = Visibility.Collapsed;
                    this.pwdBoxMouseDown = false;
                }
                mousDown = value;
            }
        }
        #endregion
        #region 鼠标点击密码框后 显示密码框
        /// <summary>
        /// 鼠标点击密码框后 显示密码框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Depends on a fixed chain of four DockPanels up to LoginContainer; any change in
            // nesting quietly skips marking this as the current password field.
            var dps = this.Parent as DockPanel;
            if (dps != null)
            {
                var dp = dps.Parent as DockPanel;
                if (dp != null)
                {
                    var gd = dp.Parent as DockPanel;
                    if (gd != null)
                    {
                        var dpgd = gd.Parent as DockPanel;
                        if (dpgd != null)
                        {
                            var loginContainer = dpgd.Parent as LoginContainer;
                            if (loginContainer != null)
                            {
                                loginContainer.currentPwd = "ucpwd";
                            }
                        }
                    }
                }
            }
            // Writes the field directly, so the resets in the MousDown setter do not run.
            mousDown = true;
            if (this.pwdBox == null)
            {
                // The secure box is created lazily on the first click and then kept.
                this.pwdBox = new ComPassword.PasswordBox();
                this.PwdBoxHost.Child = this.pwdBox;
            }

            this.pwdBoxMouseDown = true;
            this.lbPwd.Visibility = Visibility.Hidden;
            this.PwdBoxHost.Visibility = Visibility.Visible;
            // Caps Lock is checked only when the box is clicked, so the hint is not updated while
            // the user types.
            if (System.Console.CapsLock == true)
            {
                this.imgCapLock.Visibility = Visibility.Visible;
            }
            else
            {
                this.imgCapLock.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        private void pwdBox_GotFocus(object sender, EventArgs e)
        {
            // Null arguments are fine because UserControl_MouseEnter reads neither.
            UserControl_MouseEnter(null, null);
        }
        #region 设置密码框状态
        /// <summary>
        /// 设置密码框状态
        /// </summary>
        /// <param name="state"></param>
        public void SetPwdState(bool state)
        {
            if (state)
            {
                this.PwdBoxHost.Visibility = Visibility.Visible;
            }
            else
            {
                this.PwdBoxHost.Visibility = Visibility.Hidden;
            }
        }
        #endregion
        #region 鼠标移入 背景变化
        /// <summary>
        /// 鼠标移入 背景变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            this.dtEnter = DateTime.Now;

            bdContent.BorderBrush = TryFindResource("BorderLineColor") as SolidColorBrush;
            imgPwd.Source = TryFindResource("imgic_login_password_hover") as BitmapImage;
        }
        #endregion

        #region 鼠标移出 改变背景
        /// <summary>
        /// 鼠标移出 改变背景
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void PwdBox_MouseEnter(object sender, MouseEventArgs e)
        {
            UserControl_MouseEnter(null, null);
        }
        private void PwdBox_MouseLeave(object sender, MouseEventArgs e)
        {
            UserControl_MouseLeave(null, null);
        }
        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            UserControl_MouseEnter(null, null);
        }
        public void setErrorBorder()
        {
            this.bdContent.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F44B3B"));
        }

        public void setNomorBorder()
        {
            this.bdContent.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#9FA5B6"));
        }

        public void setFocus()
        {
            // Passing nulls is fine, since MouseDown uses neither argument; it also makes sure
            // pwdBox exists before Focus is called.
            UserControl_MouseDown(null, null);
            pwdBox.Focus();
        }
        #endregion

        #region 初始化界面
        public void InitLanguage()
        {
            SellaTro.CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSLG006", lbPwd, this.Dispatcher);
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        #region 释放资源
        public void Dispose()
        {
            // The WindowsFormsHost is disposed after its child; afterwards this control must not
            // be used again.
            if (this.CpwdBox != null)
                this.CpwdBox.Dispose();
            if (this.PwdBoxHost != null)
                this.PwdBoxHost.Dispose();
        }
        #endregion
    }
}
