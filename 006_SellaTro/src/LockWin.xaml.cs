/*
 * Implements a lock-screen window that raises LockStatuesChangedEvent(true) when loaded and hides
 * the desktop until a password is verified. Loading takes one of three paths: an automatic lock in
 * minimised mode shows the password panel at once; an automatic lock in maximised mode slides the
 * window to WinTop first; a manual lock opens a modal CloseWindow whose result can end the
 * program. After the slide ends, setTopTimer waits 2 seconds and sets amtIsEnd, and only then does
 * mouse movement reveal the panel. Clicking the placeholder tmpPwd creates the real password box,
 * and Label_MouseDown checks the password off the handler and unlocks on success.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using SellaTro.CBSDll;

namespace SellaTro
{
    /// <summary>
    /// LockWin.xaml 的交互逻辑
    /// </summary>
    public partial class LockWin : Window
    {
        #region [=====窗体变量定义=====]

        /// <summary>
        /// Only ever holds 1 to 5; loadingtimer_Tick wraps 5 back to 1, so the pictures shown are
        /// 1.jpg to 4.jpg.
        /// </summary>
        private int currentLoadIndex = 1;       // 显示GIF动画中的图片
        /// <summary>
        /// Used as the negative Canvas.Top of dp_maindP in a minimised automatic lock, which lifts
        /// it fully out of view.
        /// </summary>
        private double bgHeight;                // 锁屏窗口的高度
        private double WinTop;                  // 锁屏窗口的Top位置
        private bool isAutoLock;                // 是否为系统自动锁屏
        private DispatcherTimer changeBgTimer;  // 锁屏窗口背景更换计时器
        /// <summary>
        /// Gates img_bg2_MouseMove. Only setTopTimer_Tick sets it to true; bd2_MouseDown and
        /// slideUpAnimation_ResetCompleted clear it.
        /// </summary>
        private bool amtIsEnd;                  // 显示密码输入框的动画是否结束
        private DispatcherTimer setTopTimer;         // 将密码输入框设置到顶层，最大化窗口的布局会将输入框掩盖，所以延迟执行
        private bool isMinSize;                 // 是否为最小化锁屏
        /// <summary>
        /// Stays -1 until the manual-lock dialog returns something other than 1.
        /// </summary>
        private int result_winClose = -1;       // 关闭锁屏窗口的出口，是否为关闭软件；0为关闭软件，1为取消关闭软件
        /// <summary>
        /// Null while the placeholder tmpPwd is shown; tmpPwd_MouseLeftButtonUp creates it and a
        /// successful unlock discards it.
        /// </summary>
        private CBSControl.PasswordBoxForLock passwordBox1;    // 输入窗体密码

        private DoubleAnimation slideUpAnimation;         // 窗口向上滑动位移的动画

        #endregion

        #region [=====事件声明=====]


        /// <summary>
        /// 锁住窗口的状态发生改变事件
        /// </summary>
        /// <param name="statues">状态</param>
        public delegate void LockStatuesChanged(bool statues);

        /// <summary>
        /// 锁住窗口的状态发生改变事件
        /// </summary>
        public event LockStatuesChanged LockStatuesChangedEvent;

        /// <summary>
        /// 锁住窗口的关闭事件
        /// </summary>
        public delegate void LockClosed();

        /// <summary>
        /// 锁住窗口的关闭事件
        /// </summary>
        public event LockClosed LockClosedEvent;

        #endregion

        /// <summary>
        /// 锁住窗口
        /// </summary>
        public LockWin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 结束锁屏窗口的结果；0为关闭软件，1为取消关闭软件
        /// </summary>
        public int WinCloseResult
        {
            get { return result_winClose; }
        }

        /// <summary>
        /// 锁屏窗口
        /// </summary>
        /// <param name="fpCvsLeft">锁屏窗口左侧位置</param>
        /// <param name="fpCvsTop">锁屏窗口Top位置</param>
        /// <param name="fpCvsWidth">锁屏窗口宽度</param>
        /// <param name="fpCvsHeight">锁屏窗口高度</param>
        /// <param name="fpIsAutoLock">True：系统自动锁屏；Fasle：手动锁屏</param>
        /// <param name="fpIsMinSize">True：最小包装锁屏；False：最大化锁屏</param>
        public LockWin(double fpCvsLeft, double fpCvsTop, double fpCvsWidth, double fpCvsHeight, bool fpIsAutoLock, bool fpIsMinSize)
        {
            InitializeComponent();
            isAutoLock = fpIsAutoLock;
            bgHeight = fpCvsHeight;
            isMinSize = fpIsMinSize;
            WinTop = fpCvsTop;

            // The password panel is always 400 by 282, whatever the canvas size; the background
            // and the container take the full size passed in.
            dp_inputPwd.Height = 282;
            dp_inputPwd.Width = 400;

            img_bg2.Height = fpCvsHeight;
            img_bg2.Width = fpCvsWidth;

            canvas_container.Height = fpCvsHeight;
            canvas_container.Width = fpCvsWidth;
            Canvas.SetTop(canvas_container, 0);
            Canvas.SetLeft(canvas_container, 0);

            // dp_maindP starts at the canvas origin; Window_Loaded may later move it up by
            // bgHeight.
            Canvas.SetTop(dp_maindP, 0);
            Canvas.SetLeft(dp_maindP, 0);

            LanguageStr.ChangeLanguage_ContentControl1("WSMF011", lb_inputPwd, this.Dispatcher);   // 请输入密码
            LanguageStr.ChangeLanguage_ContentControl1("WSMG004", lb_sure, this.Dispatcher);       // 确认

            // The handlers are wired only here, so the parameterless constructor leaves Loaded,
            // mouse move and the bd1 confirm click unhooked.
            this.Loaded += Window_Loaded;
            img_bg2.MouseMove += img_bg2_MouseMove;
            bd1.MouseDown += Label_MouseDown;
        }

        /// <summary>
        /// 解锁按钮，打开动画显示密码输入界面
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">对象参数</param>
        private void bd2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Hides the panel again and clears amtIsEnd. The panel only reappears on mouse
            // movement after setTopTimer ticks.
            dp_inputPwd.Visibility = System.Windows.Visibility.Hidden;
            amtIsEnd = false;
            // setTopTimer is created only in slideUpAnimation_Completed. This call assumes the slide animation
            // has already finished once.
            setTopTimer.Start();
        }

        /// <summary>
        /// 打开动画显示密码输入界面
        /// </summary>
        private void showPwdPanel()
        {
            if (slideUpAnimation == null) {
                slideUpAnimation = new DoubleAnimation();
            }
            // Starts from the window's current Top, so Top 800 and WinTop 0 give an 800-pixel
            // slide over 2 seconds. SnapshotAndReplace takes over any Top animation already
            // running from its present value.
            slideUpAnimation.From = Top; //窗体开始竖坐标
            slideUpAnimation.To = WinTop;      //窗体结束竖坐标
            slideUpAnimation.Duration = new Duration(TimeSpan.FromSeconds(2));
            // A new handler is added on each call. Each completed run then starts setTopTimer once per
            // subscription.
            slideUpAnimation.Completed += slideUpAnimation_Completed;
            this.BeginAnimation(Window.TopProperty, slideUpAnimation, HandoffBehavior.SnapshotAndReplace);
        }

        private void slideUpAnimation_Completed(object sender, EventArgs e)
        {
            // Created once and reused. Its tick stops it, so it acts as a one-shot 2-second delay;
            // after a full slide, the panel can appear about 4 seconds after showPwdPanel.
            if (setTopTimer == null)
            {
                setTopTimer = new DispatcherTimer();         // 用于将输入密码的窗口显示到置顶
                setTopTimer.Interval = new TimeSpan(0, 0, 2);
                setTopTimer.Tick += setTopTimer_Tick;
            }
            setTopTimer.Start();
        }

        /// <summary>
        /// 将密码输入框精置到顶层
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">对象参数</param>
        private void setTopTimer_Tick(object sender, EventArgs e)
        {
            // Only opens the mouse-move gate; the panel itself stays hidden until the mouse moves
            // over img_bg2.
            amtIsEnd = true;
            setTopTimer.Stop();
        }

        /// <summary>
        /// 更换初始化界面的图片计时
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        private void loadingtimer_Tick(object sender, EventArgs e)
        {
            // Trace: the index is 4, so 4.jpg is shown and the index becomes 5; on the next tick
            // it resets to 1 and shows 1.jpg.
            if (currentLoadIndex == 5)
            {
                currentLoadIndex = 1;
            }
            // Loads a new BitmapImage from the assembly's embedded resources on each tick.
            img_bg2.Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/Animation/LockWin/" + currentLoadIndex.ToString() + ".jpg", System.UriKind.Absolute)));
            currentLoadIndex++;
        }

        /// <summary>
        /// 当鼠标滑过整个界面时，如果密码输入框不可见，则显示出来
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        private void img_bg2_MouseMove(object sender, MouseEventArgs e)
        {
            // Only reveals the panel and never hides it; hiding is done by bd2_MouseDown and by a
            // successful unlock.
            if (amtIsEnd && dp_inputPwd.Visibility != Visibility.Visible)
            {
                dp_inputPwd.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        public void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Raised before any branch, so subscribers see the locked state even on the manual
            // path, whose dialog may then close the program.
            if (LockStatuesChangedEvent != null)
            {
                LockStatuesChangedEvent(true);
            }

            if (isAutoLock)
            {
                if (isMinSize)
                {
                    Canvas.SetTop(dp_maindP, -bgHeight);
                    dp_inputPwd.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    showPwdPanel();
                }
            }
            else
            {
                // ShowDialog blocks here until the dialog closes; showPwdPanel is handed to the
                // dialog so that it can start the slide.
                CloseWindow tLockWin = new CloseWindow(showPwdPanel);
                tLockWin.Owner = this;
                tLockWin.WindowState = this.WindowState;
                tLockWin.ShowDialog();
                // A result of 1 keeps the lock open. Any other value is stored for WinCloseResult
                // and announced through LockClosedEvent.
                if (tLockWin.WinCloseResult != 1)
                {
                    result_winClose = tLockWin.WinCloseResult;
                    if (LockClosedEvent != null)
                    {
                        LockClosedEvent();
                    }
                }

            }
            // The timer is created and its Tick wired only on the first Loaded, so later loads
            // don't add more handlers.
            if (changeBgTimer == null)
            {
                changeBgTimer = new DispatcherTimer();
                changeBgTimer.Interval = TimeSpan.FromSeconds(10);
                changeBgTimer.Tick += loadingtimer_Tick;
            }
        }

        /// <summary>
        /// 重新设置窗口属性
        /// </summary>
        /// <param name="fpCvsLeft">Canvas左侧位置</param>
        /// <param name="fpCvsTop">Canvas Top位置</param>
        /// <param name="fpCvsWidth">Canvas宽度</param>
        /// <param name="fpCvsHeight">Canvasp高度</param>
        /// <param name="fpIsAutoLock">True：系统自动锁屏；Fasle：手动锁屏</param>
        /// <param name="fpIsMinSize">True：最小包装锁屏；False：最大化锁屏</param>
        public void ReSetProperty(double fpCvsLeft, double fpCvsTop,
                                  double fpCvsWidth, double fpCvsHeight, bool fpIsAutoLock, bool fpIsMinSize)
        {
            // Runs only if an earlier slide created slideUpAnimation. A 0-second animation snaps dp_maindP
            // to its new Canvas.Top.
            if (slideUpAnimation != null)
            {
                // Not minimised: the animation pins Canvas.Top at 0. Minimised: it moves dp_maindP
                // up by the new height and shows the panel.
                if (!fpIsMinSize)
                {
                    slideUpAnimation.From = 0;     //窗体开始竖坐标
                    slideUpAnimation.To = 0;      //窗体结束竖坐标
                }
                else
                {
                    slideUpAnimation.From = 0;     //窗体开始竖坐标
                    slideUpAnimation.To = -fpCvsHeight;      //窗体结束竖坐标
                    dp_inputPwd.Visibility = System.Windows.Visibility.Visible;
                }

                slideUpAnimation.Duration = new Duration(TimeSpan.FromSeconds(0));
                // Because an animation's default FillBehavior is HoldEnd, the held Canvas.Top
                // value takes precedence over the SetTop calls at the end of this method.
                slideUpAnimation.Completed += slideUpAnimation_ResetCompleted;
                dp_maindP.BeginAnimation(Canvas.TopProperty, slideUpAnimation, HandoffBehavior.SnapshotAndReplace);
            }

            // The stored state changes only after the reset animation has begun, and later
            // Window_Loaded and showPwdPanel runs read these values.
            isAutoLock = fpIsAutoLock;
            bgHeight = fpCvsHeight;
            isMinSize = fpIsMinSize;
            WinTop = fpCvsTop;

            dp_inputPwd.Height = 282;
            dp_inputPwd.Width = 400;

            img_bg2.Height = fpCvsHeight;
            img_bg2.Width = fpCvsWidth;

            canvas_container.Height = fpCvsHeight;
            canvas_container.Width = fpCvsWidth;

            canvas_container.Height = fpCvsHeight;
            canvas_container.Width = fpCvsWidth;
            Canvas.SetTop(canvas_container, 0);
            Canvas.SetLeft(canvas_container, 0);

            Canvas.SetTop(dp_maindP, 0);
            Canvas.SetLeft(dp_maindP, 0);
        }

        /// <summary>
        /// Closes the mouse-move gate after a reset, so the panel is revealed again only after
        /// setTopTimer ticks.
        /// </summary>
        private void slideUpAnimation_ResetCompleted(object sender, EventArgs e)
        {
            amtIsEnd = false;
        }



        /// <summary>
        /// 解锁按钮点击，解锁并退出
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        private void Label_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Does nothing until the panel is visible and a real password box exists. The
            // Enter-key path passes a null e, which is never read.
            if (dp_inputPwd.Visibility != Visibility.Visible || passwordBox1 == null)
            {
                return;
            }
            string con_pwd = passwordBox1.Value;
            // An empty value shows message SFOIL03, clears the box and puts focus back in it.
            if (string.IsNullOrEmpty(con_pwd))
            {
                MsgBox.Show(2, "", true, "SFOIL03", this, true);
                passwordBox1.Value = "";
                passwordBox1.CpwdBox.Focus();
                return;
            }

            // Length check: 7 characters are rejected with SFOIL15, and 8 or more go on to
            // verification.
            if (con_pwd.Length < 8)   //最小8位有效长度为8
            {
                MsgBox.Show(2, "", true, "SFOIL15", this, true);     // 确认密码格式错误或重新输入
                passwordBox1.Value = "";
                passwordBox1.CpwdBox.Focus();
                return;
            }

            // The check is handed to WorkThread, and its outcome is posted back through the
            // window's Dispatcher because the steps that follow touch controls.
            WorkThread.SendWorkMessage(new InvokeWrok(delegate (object[] para)
            {
                string result = "";
                bool tIsOk = FMBaseDllBLL.checkPassword(con_pwd, out result);

                base.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // A failed check only clears the box and refocuses it; nothing else changes.
                    if (!tIsOk)
                    {
                        passwordBox1.Value = "";
                        passwordBox1.CpwdBox.Focus();
                        return;
                    }

                    // Order on success: report unlocked, raise the close event, then swap the
                    // controls back and hide the panel.
                    if (this.LockStatuesChangedEvent != null)
                    {
                        this.LockStatuesChangedEvent(false);
                    }
                    if (LockClosedEvent != null)
                    {
                        LockClosedEvent();
                    }

                    // The next unlock needs a fresh click on tmpPwd to build a new box. The
                    // Contains check stops the placeholder from being added twice.
                    pnlPwd.Children.Remove(passwordBox1);
                    passwordBox1 = null;
                    if (!pnlPwd.Children.Contains(tmpPwd))
                    {
                        pnlPwd.Children.Add(tmpPwd);
                    }
                    dp_inputPwd.Visibility = Visibility.Hidden;


                    Owner.Activate();

                }));
            }), null);
        }

        /// <summary>
        /// 确认密码回车事件
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件参数</param>
        private void passwordBox1_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter runs the same validation as clicking the confirm border.
            if (e.Key == Key.Return)
            {
                Label_MouseDown(sender, null);
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            SysCom.SetProcessWorkingSetSize();
        }

        private void tmpPwd_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Builds a box only when none exists, so repeated clicks don't stack password boxes.
            if (passwordBox1 == null)
            {
                this.pnlPwd.Children.Remove(tmpPwd);
                passwordBox1 = new CBSControl.PasswordBoxForLock();
                passwordBox1.KeyDown += passwordBox1_KeyDown;
                pnlPwd.Children.Add(passwordBox1);
            }
        }
    }
}
