/*
 * Handles a form where the user requests a verification code and then enters a new eight-digit
 * password twice. Clicking the code button raises CheckDataClickEvent with "A" and starts a
 * one-second DispatcherTimer. The timer counts TimerSecond down from 30, keeps the button disabled
 * meanwhile and re-enables it at zero. Clicking the confirm button runs CheckSaveData and raises
 * the same event with "B" only when every check passes. A failed check shows a message beside the
 * first failing field and turns its border red. Each field's text-change handler hides that
 * message again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SellaTro.CBSDll;
using System.Windows.Media;
using System.Timers;
using System.Windows.Threading;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// CredentialsContainer.xaml 的交互逻辑
    /// </summary>
    public partial class CredentialsContainer : UserControl
    {
        /// <summary>
        /// Ticks on the UI dispatcher, so SetSecondsTimer can change the button directly. Its Tick
        /// handler is attached once, by CreateSetBackGroundTimer on the first code request; later
        /// requests only restart it.
        /// </summary>
        DispatcherTimer CheckDataStatus = new DispatcherTimer();
        /// <summary>
        /// Seconds left in the countdown. SetSecondsTimer displays it and then decrements it, and
        /// every code request resets it to 30.
        /// </summary>
        private int TimerSecond = 30;
        /// <summary>
        /// Turns true on the first code request and stays true. While it is false, hovering swaps
        /// the code button's gradient background. It also decides whether the timer still needs its
        /// Tick handler attached.
        /// </summary>
        bool IsGetCheckData = false;
        /// <summary>
        /// Subscribers receive "A" when a code is requested and "B" when the form has passed
        /// CheckSaveData; the string is the only way to tell the two apart.
        /// </summary>
        public delegate void CheckDataClick(string strMsgType);
        public event CheckDataClick CheckDataClickEvent;
        public CredentialsContainer()
        {
            InitializeComponent();
            IsGetCheckData = false;
            if (!this.IsGetCheckData)
            {
                this.bd_GetCheckData.BtnBackGround = this.TryFindResource("btnOutBg") as LinearGradientBrush;
            }
            bd_Ok.BtnBackGround = this.TryFindResource("btnOutBg") as LinearGradientBrush;
            //设置“添加新的”字体颜色
            this.labAddCredential.Foreground = this.TryFindResource("BorderLineColor") as SolidColorBrush;
            //Value用来存储当前控件的值需要给用户传进去的控件的字符串类型赋值不然当焦点失去时Value会为空
            textInputCheck.Value = "";
            textInputCheck.SetbdContentBackGround(true);
            textInputPwd.SetbdContentBackGround(true);
            textInputPwd2.SetbdContentBackGround(true);
            // Each input clears its own error label and border when its text changes, so a message
            // from CheckSaveData disappears as soon as the user edits that field.
            textInputCheck.UsrTextChangeEvent += this.textInputCheckTextChangeEvent;
            textInputPwd.UsrTextChangeEvent += this.textInputPwdChangeEvent;
            textInputPwd2.UsrTextChangeEvent += this.textInputPwd2ChangeEvent;
        }
        public void textInputCheckTextChangeEvent()
        {
            //文本改变的时候校验信息要隐藏和边框那恢复之前的颜色
            labInputcheckMsg.Visibility = Visibility.Collapsed;
            labInputcheckMsg.Content = "";
            textInputCheck.SetbrdComBorderBrush("#B4B8C4");
        }
        public void textInputPwdChangeEvent()
        {
            // labCheckResult also carries the length-and-pattern message set by
            // SetlabCheckResult(false), so any edit of the first password clears it too.
            labCheckResult.Visibility = Visibility.Collapsed;
            labCheckResult.Content = "";
            textInputPwd.SetbrdComBorderBrush("#B4B8C4");
        }
        public void textInputPwd2ChangeEvent()
        {
            // labCheckResult1 can hold the empty, mismatch or pattern message for the confirmation
            // field; any edit there clears whichever one is shown.
            labCheckResult1.Visibility = Visibility.Collapsed;
            labCheckResult1.Content = "";
            textInputPwd2.SetbrdComBorderBrush("#B4B8C4");
        }
        private void CreateSetBackGroundTimer()
        {
            // Resetting before Start means the first tick, one second later, shows "30s".
            TimerSecond = 30;
            CheckDataStatus.Interval = new TimeSpan(0, 0, 0, 1);
            // Attaching the handler here is why this method may only run on the first request: a
            // second call would add another handler and make the countdown step twice per tick.
            CheckDataStatus.Tick += new EventHandler(SetSecondsTimer);
            CheckDataStatus.Start();
        }
        private void SetSecondsTimer(object sender, EventArgs e)
        {
            // Trace: ticks with TimerSecond from 30 down to 1 display that number and then
            // decrement it. The 31st tick, about 31 seconds after the click, finds 0. It stops the
            // timer and restores an enabled button with the "get code again" text and plain
            // colours.
            if (TimerSecond <= 0)
            {
                CheckDataStatus.Stop();
                this.bd_GetCheckData.IsEnabled = true;
                bd_GetCheckData.Opacity = 1.0;
                this.bd_GetCheckData.BtnBackGround = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
                this.bd_GetCheckData.BtnForeground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
                this.bd_GetCheckData.BRDBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#B4B8C4"));
                bd_GetCheckData.BtnText = "重新获取验证码";
                return;
            }
            // While the count runs, the button is disabled and half transparent, so it cannot be
            // clicked again before the count reaches zero.
            this.bd_GetCheckData.IsEnabled = false;
            bd_GetCheckData.Opacity = .5;
            bd_GetCheckData.BtnText = TimerSecond.ToString() + "s后可重新获取";
            TimerSecond = TimerSecond - 1;
        }

        private void bd_GetCheckData_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!IsGetCheckData)
            {
                this.bd_GetCheckData.BtnBackGround = this.TryFindResource("btnEnterBg") as LinearGradientBrush;
            }
        }

        private void bd_GetCheckData_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!IsGetCheckData)
            {
                this.bd_GetCheckData.BtnBackGround = this.TryFindResource("btnOutBg") as LinearGradientBrush;
            }
        }

        /// <summary>
        /// First applies the pressed colours. Then it either creates the countdown (first request)
        /// or restarts the existing timer with a fresh count. Start before the reset is harmless:
        /// the tick runs on this same UI thread, a full interval later.
        /// </summary>
        private void bd_GetCheckData_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.bd_GetCheckData.BtnBackGround = this.TryFindResource("btnOutBg") as LinearGradientBrush;
            this.bd_GetCheckData.BtnForeground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
            if (!IsGetCheckData)
            {
                this.CreateSetBackGroundTimer();
            }
            else
            {
                CheckDataStatus.Start();
                TimerSecond = 30;
            }
            // Set only after the branch, so the first click is still treated as the first. From
            // here on, hovering no longer changes the background.
            IsGetCheckData = true;
            if (CheckDataClickEvent != null)
            {
                CheckDataClickEvent.Invoke("A");
            }
        }

        private void bd_Ok_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The pressed background is shown whether or not validation passes. A later mouse
            // enter or leave replaces it.
            bd_Ok.BtnBackGround = this.TryFindResource("btnClickBg") as LinearGradientBrush;
            if (CheckSaveData())
            {
                if (CheckDataClickEvent != null)
                {
                    CheckDataClickEvent.Invoke("B");
                }
            }
        }

        private void bd_Ok_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            bd_Ok.BtnBackGround = this.TryFindResource("btnEnterBg") as LinearGradientBrush;
        }

        private void bd_Ok_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            bd_Ok.BtnBackGround = this.TryFindResource("btnOutBg") as LinearGradientBrush;
        }

        /// <summary>
        /// 保存时检查数据是否合法
        /// </summary>
        /// <returns></returns>
        private bool CheckSaveData()
        {
            // Checks run in a fixed order and return at the first failure: code, password,
            // confirmation, equality, then the length and pattern of each password. So at most one
            // new message appears per click.
            if (string.IsNullOrEmpty(textInputCheck.Value))
            {
                labInputcheckMsg.Visibility = Visibility.Visible;
                labInputcheckMsg.Content = "请输入验证码";
                textInputCheck.SetbrdComBorderBrush("#F44B3B");
                return false;
            }
            if (string.IsNullOrEmpty(textInputPwd.Value))
            {
                labCheckResult.Visibility = Visibility.Visible;
                labCheckResult.Content = "请输入新密码";
                textInputPwd.SetbrdComBorderBrush("#F44B3B");
                return false;
            }
            if (string.IsNullOrEmpty(textInputPwd2.Value))
            {
                labCheckResult1.Visibility = Visibility.Visible;
                labCheckResult1.Content = "请输入新密码";
                textInputPwd2.SetbrdComBorderBrush("#F44B3B");
                return false;
            }
            if (!this.textInputPwd2.Value.Equals(textInputPwd.Value))
            {
                labCheckResult1.Visibility = Visibility.Visible;
                labCheckResult1.Content = "两次输入密码不一致";
                textInputPwd2.SetbrdComBorderBrush("#F44B3B");
                return false;
            }
            // The length must be exactly 8. Too short or too long gets the same combined rule
            // message as a forbidden digit pattern.
            if (textInputPwd.Value.Length != 8)
            {
                this.SetlabCheckResult(false);
                return false;
            }
            if (!ChackPwd(textInputPwd.Value))
            {
                SetlabCheckResult(false);
                return false;
            }
            if (textInputPwd2.Value.Length != 8)
            {
                this.SetlabCheckResult(true);
                return false;
            }
            if (!ChackPwd(textInputPwd2.Value))
            {
                SetlabCheckResult(true);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 检查密码是否合法
        /// </summary>
        /// <param name="strPwd"></param>
        /// <returns></returns>
        private bool ChackPwd(string strPwd)
        {
            // Compares each neighbouring pair of characters as integers. It counts the pairs that
            // are equal, that step down by one, and that step up by one. A non-digit makes
            // Convert.ToInt32 throw, and the catch turns that into false, so only digit strings
            // can pass.
            try
            {
                string strPwdOne = string.Empty;
                string strPwdTwo = string.Empty;
                int isEqualNum = 0; int isNextNum = 0; int isOpposite = 0;
                for (int i = 0; i < strPwd.Length - 1; i++)
                {
                    strPwdOne = strPwd.Substring(i, 1);
                    strPwdTwo = strPwd.Substring(i + 1, 1);
                    if (Convert.ToInt32(strPwdOne) == Convert.ToInt32(strPwdTwo))
                    {
                        isEqualNum++;
                    }
                    else if (Convert.ToInt32(strPwdOne) == Convert.ToInt32(strPwdTwo) + 1)
                    {
                        isNextNum++;
                    }
                    else if (Convert.ToInt32(strPwdOne) == Convert.ToInt32(strPwdTwo) - 1)
                    {
                        isOpposite++;
                    }
                }
                // Eight characters give 7 pairs, so a count of 7 means the whole value is one
                // repeated digit or one unbroken run. "11111111" gives isEqualNum 7, "87654321"
                // gives isNextNum 7 and "12345678" gives isOpposite 7; all three are rejected.
                // "12345679" gives isOpposite 6 and passes.
                if (isEqualNum == 7 || isNextNum == 7 || isOpposite == 7)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// false marks the first password field and true the confirmation field. Both get the same
        /// rule text and a red border.
        /// </summary>
        private void SetlabCheckResult(bool IsCheck)
        {
            if (!IsCheck)
            {
                labCheckResult.Visibility = Visibility.Visible;
                labCheckResult.Content = "需设置8位数字，且不可完全相同和顺序排列";
                textInputPwd.SetbrdComBorderBrush("#F44B3B");
            }
            else
            {
                labCheckResult1.Visibility = Visibility.Visible;
                labCheckResult1.Content = "需设置8位数字，且不可完全相同和顺序排列";
                textInputPwd2.SetbrdComBorderBrush("#F44B3B");
            }
        }

        private void labAddCredential_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
    }
}
