/*
 * Disabled overlay window that hosts a PwdLockWin. When loaded, it builds the lock window from the
 * stored lock area, auto-lock flag, minimised flag and top offset. It gives that window its own
 * owner, subscribes to LockCloseEvent and shows it without blocking. A close result other than 1
 * tears both windows down and raises LockClosedEvent with that result. Window_StateChanged must be
 * called from outside to hide or re-show the lock window as the main window changes state.
 */
using System.Windows;
using System.Windows.Controls;
using SellaTro.CBSDll;

namespace SellaTro
{
    /// <summary>
    /// TransparentWin.xaml 的交互逻辑
    /// </summary>
    public partial class TransparentWin : Window
    {
        public delegate void LockClosed(int CloseResult);
        /// <summary>
        /// PwdLockWin关闭的委托
        /// </summary>
        public event LockClosed LockClosedEvent;

        /// <summary>
        /// Null until Window_Loaded runs; Window_StateChanged checks for that.
        /// </summary>
        public PwdLockWin _PwdLockWin;

        //界面是否存在
        public bool isTransparentWinExist = false;
        /// <summary>
        /// PwdLockWin是否存在
        /// </summary>
        public bool isPwdLockWinExist = false;

        /// <summary>
        /// 锁定区域
        /// </summary>
        private double[] _tLockArea;

        /// <summary>
        /// 是否自动锁定
        /// </summary>
        private bool _isAutoLock;

        /// <summary>
        /// 是否最小化锁定
        /// </summary>
        private bool _isMinSize;

        /// <summary>
        /// PwdLockWin高度
        /// </summary>
        private double _lockWinTop;

        /// <summary>
        /// 锁定界面关闭结果
        /// </summary>
        private int result_winClose;

        /// <summary>
        /// 锁定主页面后的返回值.
        /// </summary>
        public int LockWinResult
        {
            get { return this.result_winClose; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public TransparentWin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 构造函数2
        /// </summary>
        public TransparentWin(double width, double height, double[] tLockArea, bool fpIsAutoLock, bool fpIsMinSize, double lockWinTop) : this()
        {
            this.Width = width;
            this.Height = height;
            // Disabled, so the overlay takes no input while PwdLockWin is open.
            this.IsEnabled = false;
            this._tLockArea = tLockArea;
            this._isAutoLock = fpIsAutoLock;
            this._isMinSize = fpIsMinSize;
            this._lockWinTop = lockWinTop;
        }

        /// <summary>
        /// 窗体初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _PwdLockWin = new PwdLockWin(_tLockArea, _isAutoLock, _isMinSize, _lockWinTop);
            _PwdLockWin.LockCloseEvent += PwdLockClosed;
            // PwdLockWin shares this overlay's owner rather than being owned by the overlay.
            _PwdLockWin.Owner = Owner;

            this.isPwdLockWinExist = true;//标识界面已存在
            _PwdLockWin.Show();
        }


        /// <summary>
        /// 关闭锁定界面
        /// </summary>
        private void PwdLockClosed()
        {
            // A result of 1 is ignored, leaving both windows open.
            if (_PwdLockWin.WinCloseResult != 1)
            {
                _PwdLockWin.Close();
                this.isPwdLockWinExist = false;//标识界面已不存在
                // LockWinResult reports this value after the overlay has closed.
                this.result_winClose = _PwdLockWin.WinCloseResult;

                if (this.LockClosedEvent != null)
                {
                    this.LockClosedEvent(this.result_winClose);
                }

                this.Close();
            }
        }


        /// <summary>
        /// 窗口状态改变事件
        /// </summary>
        /// <param name="state"></param>
        public void Window_StateChanged(WindowState state)
        {
            // isPwdLockWinExist turns false after PwdLockClosed, so a closed lock window is never
            // shown again.
            if (_PwdLockWin != null && this.isPwdLockWinExist)
            {
                if (WindowState.Minimized == state)
                {
                    _PwdLockWin.Hide();
                }
                else
                {
                    _PwdLockWin.Show();
                    _PwdLockWin.Activate();
                }
            }
        }

        /// <summary>
        /// The finalizer only writes a test-log line.
        /// </summary>
        ~TransparentWin()
        {
            LogHelper.WriteTestLog("TransparentWin dispose");
        }
    }
}
