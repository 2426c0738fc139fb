/*
 * Covers the main window with a lock screen that slides into the lock area and requires the login
 * password before unlocking. On Loaded, an automatic lock goes straight to the slide, while a
 * manual lock first shows a modal CloseWindow that gets showPwdPanel as a callback. The password
 * is checked on a worker thread and the result applied back on the dispatcher. Success raises
 * LockCloseEvent and reactivates the owner; WinCloseResult carries the CloseWindow outcome for the
 * owner to read when that event fires.
 */
using System;
using System.Linq;
using System.Windows;
using SellaTro.CBSDll;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace SellaTro
{
    /// <summary>
    /// PwdLockWin.xaml 的交互逻辑
    /// </summary>
    public partial class PwdLockWin : Window
    {
        public delegate void LockClose();

        /// <summary>
        /// True when the main program locked itself; chooses the Loaded path and whether the window
        /// takes focus while sliding.
        /// </summary>
        private bool _isAutoLock;

        private double bgHeight;
        private double bgWidth;
        private double lockAreaLeft;
        /// <summary>
        /// Target Top of the slide animation, taken from lockArea[1].
        /// </summary>
        private double lockAreaTop;
        /// <summary>
        /// 锁定窗口的Top
        /// </summary>
        private double _WinTop;
        /// <summary>
        /// 当前主窗体是否处于最小化状态
        /// </summary>
        private bool _isMinSize;
        /// <summary>
        /// top的动画定义
        /// </summary>
        private DoubleAnimation _tDouAmt;
        /// <summary>
        /// Created on the first completed slide and reused after that.
        /// </summary>
        DispatcherTimer tSetop;
        
        /// <summary>
        /// Stays 0 unless a manual lock's CloseWindow returns something other than 1.
        /// </summary>
        private int result_winClose = 0;
        public int WinCloseResult {
            get {
                return result_winClose;
            }
        }

        /// <summary>
        /// WinCloseResult values, as CloseWindow sets them, that the main window acts on.
        /// </summary>
        public enum CloseResult { CLoseWebEx = 2, UnLock = 3 }

        /// <summary>
        /// 锁定事件
        /// </summary>
        public event LockClose LockCloseEvent;

        public PwdLockWin()
        {
            InitializeComponent();
            // Becomes null if no btnOutBg resource is found or it is not a LinearGradientBrush.
            btnDoUnLock.BtnBackGround = this.TryFindResource("btnOutBg") as LinearGradientBrush;
        }

        /// <summary>
        /// Number of the next lock-screen frame image, cycled by loadingtimer_Tick.
        /// </summary>
        int currentLoadIndex = 1;

        /// <summary>
        /// lockArea is read as left, top, width, height, so it needs at least four items; the
        /// window starts at lockWinTop with the area's left, width and height, and later moves to
        /// lockArea[1].
        /// </summary>
        public PwdLockWin(double[] lockArea, bool isAutoLock, bool isMinSize, double lockWinTop)
            : this()
        {
            this.Top = lockWinTop;
            this.Left = lockArea[0];
            this.Width = lockArea[2];
            this.Height = lockArea[3];
            _isAutoLock = isAutoLock;
            _isMinSize = isMinSize;
                     
            bgHeight = lockArea[3];
            bgWidth = lockArea[2];
            lockAreaTop = lockArea[1];
            lockAreaLeft = lockArea[0];
            _WinTop = lockWinTop;

            this.img_bg2.Height = bgHeight;
            this.img_bg2.Width = bgWidth;

            LanguageStr.ChangeLanguage_ContentControl1("WSMF014", lbLocking, this.Dispatcher);//窗口已锁定，请输入密码解锁！
            btnUnLock.BtnText = LanguageStr.getTranStr("WSMF015");//解锁
            btnDoUnLock.BtnText = LanguageStr.getTranStr("WSMF016");//解&#12288;锁
            btnCancel.BtnText = LanguageStr.getTranStr("WSMG005");//取&#12288;消
            lockPwd.InitLanguage();
            

            img_bg2.MouseMove += new System.Windows.Input.MouseEventHandler(img_bg2_MouseMove);

            // Both panels sit at 65% of the window height from the top; a height of 600 gives a
            // top margin of 390.
            System.Windows.Thickness centerThick = new Thickness(0, this.Height * 0.65, 0, 0);
            pnlUnLock.Margin = centerThick;
            pnlPwd.Margin = centerThick;
        }

        private void img_bg2_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        public void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // An auto lock of a minimized main window jumps straight to the lock area without
            // animation; otherwise it slides in.
            if (_isAutoLock)//主程序自动加锁时执行这段代码
            {
                if (_isMinSize)
                {
                    Top = lockAreaTop;
                }
                else
                {
                    showPwdPanel();
                }
            }
            else//手动锁定
            {
                // The dialog may call showPwdPanel itself. After it closes, any result other than
                // 1, such as the CloseResult values 2 or 3, is stored in WinCloseResult and
                // announced through LockCloseEvent.
                CloseWindow frm = new CloseWindow(showPwdPanel);
                frm.Owner = this.Owner;
                frm.WindowState = this.WindowState;
                frm.ShowDialog();
                if (frm.WinCloseResult != 1) {
                    result_winClose = frm.WinCloseResult;
                    if (LockCloseEvent != null)
                    {
                        LockCloseEvent();
                    }
                }
            }
        }

        /// <summary>
        /// 验证密码
        /// </summary>
        private void Label_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            txtError.Text = "";
            string tPwd = lockPwd.PwdValue;
            // Empty and short entries are rejected locally without a check call; a 7-character
            // entry is cleared and refocused, while 8 or more goes on to the check.
            if (string.IsNullOrEmpty(tPwd))
            {
                txtError.Text = "*" + LanguageStr.getTranStr("SFOIL03");//密码不能为空
                lockPwd.setFocus();
                return;
            }
            if (tPwd.Length < 8)
            {
                txtError.Text = "*" + LanguageStr.getTranStr("SFOIL15");//登录密码不能小于八个字符或八个数字
                lockPwd.PwdValue = "";
                lockPwd.setFocus();
                return;
            }
            // checkPassword runs on the worker thread so the window stays responsive; control
            // updates are posted back through the dispatcher because WPF controls may only be
            // touched on their own thread.
            WorkThread.SendWorkMessage(new InvokeWrok(para => {
                string tErrMsg = "";
                bool tResult = FMBaseDllBLL.checkPassword(tPwd, out tErrMsg);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (!tResult)
                    {
                        txtError.Text = SysCom.ErrorFormate(tErrMsg);
                        lockPwd.PwdValue = "";
                        lockPwd.setFocus();
                    }
                    else
                    {
                        if (LockCloseEvent != null)
                        {
                            LockCloseEvent();
                        }
                        // Owner must have been set by whoever showed this window; it is brought to
                        // the front after unlocking.
                        this.Owner.Activate();
                    }
                }));
            }), null);
        }

        private void passwordBox1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // The validation never reads e, so passing null is accepted.
                Label_MouseDown(sender, null);
            }
        }

        private void showPwdPanel()
        {
            {
                // The animation object is kept and reused, with From and To reset on each call,
                // moving Top from its current value to lockAreaTop over two seconds.
                if (_tDouAmt == null)
                    _tDouAmt = new DoubleAnimation();
                _tDouAmt.From = this.Top;
                _tDouAmt.To = lockAreaTop;
                LogHelper.WriteTestLog("from ->to:" + this.Top.ToString() + "->" + lockAreaTop.ToString());
                _tDouAmt.Duration = new Duration(TimeSpan.FromSeconds(2));//设置动画持续时间
                _tDouAmt.Completed += new EventHandler(_tDouAmt_Completed);//设置动画播放结束后触发方法
                if (!_isAutoLock)
                {
                    this.Activate();
                }
                // SnapshotAndReplace starts from the Top value in effect now, replacing any slide
                // still running.
                this.BeginAnimation(Window.TopProperty, _tDouAmt, HandoffBehavior.SnapshotAndReplace);
                               
            }
        }
        /// <summary>
        /// top动画结束
        /// </summary>
        private void _tDouAmt_Completed(object sender, EventArgs e)
        {
            //定时器
            if (tSetop == null)
            {
                // Created once; its tick stops it, so each completed slide runs it for a single
                // two-second interval.
                tSetop = new DispatcherTimer();
                tSetop.Interval = new TimeSpan(0, 0, 2);
                tSetop.Tick += new EventHandler(tSetop_tick);
            }
            tSetop.Start();
        }

        void tSetop_tick(object sender, EventArgs e)
        {
            tSetop.Stop();
       }

        private void loadingtimer_Tick(object sender, EventArgs e)
        {
            // Frames 1 to 4 are shown in turn: after frame 4 the index becomes 5, which the next
            // tick resets to 1.
            if (currentLoadIndex == 5)
            {
                currentLoadIndex = 1;
            }
            img_bg2.Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/Animation/LockWin/" + currentLoadIndex + ".jpg", UriKind.Absolute)));
            currentLoadIndex++;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            SysCom.SetProcessWorkingSetSize();
        }

        private void btnUnLock_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Swaps the unlock button panel for the password panel; Cancel swaps them back.
            pnlUnLock.Visibility = Visibility.Hidden;
            pnlPwd.Visibility = Visibility.Visible;
        }

        private void btnCancel_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            pnlUnLock.Visibility = Visibility.Visible;
            pnlPwd.Visibility = Visibility.Hidden;
        }

        private void btnDoUnLock_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btnDoUnLock.Opacity = 1;
        }

        private void btnDoUnLock_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btnDoUnLock.Opacity = 0.5;
        }

        private void lockPwd_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                Label_MouseDown(sender, null);
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The password control is disposed while closing, before Closed fires.
            lockPwd.Dispose();
        }
        ~PwdLockWin() {
            LogHelper.WriteTestLog("PwdLockWin dispose");
        }
    }
}
