/*
 * Embeds another window, known only by its handle, inside this WPF window through a
 * WindowsFormsHost that holds a WinForms Panel. The constructor measures the child with
 * GetWindowRect and sizes itself 50 pixels taller and 2 pixels wider than the child, then calls
 * MoveWindow() to set the child-window style and reparent the handle onto the panel. After that,
 * size changes of the host resize the embedded window with the user32 MoveWindow, key presses are
 * forwarded to it as WM_KEYDOWN, and the close image sends it a user-range message.
 */
using SellaTro.CBSDll;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.InteropServices;

namespace SellaTro
{
    /// <summary>
    /// LoginMsgWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginMsgWindow : Window
    {

        /// <summary>
        /// Field order matches the Win32 RECT layout that GetWindowRect fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        private const int WM_USER = 0x0400;

        /// <summary>
        /// Handle of the embedded window; each Win32 call in this class targets it.
        /// </summary>
        private IntPtr frmHand;
        private Boolean IsLoadFrm = false;
        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        static extern long SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport("user32.dll", EntryPoint = "SetWindowLongA", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern long SetWindowLong(IntPtr hwnd, int nIndex, long dwNewLong);
        [DllImport("user32.dll", EntryPoint = "SetWindowLongA", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int SetWindowLong(IntPtr hwnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        static extern bool MoveWindow(IntPtr hwnd, int x, int y, int cx, int cy, bool repaint);
        [DllImport("user32.dll", EntryPoint = "SendMessageA", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool SetWindowPos(IntPtr hwnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint repaint);

        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        static extern long GetWindowLong(IntPtr hWndChild, int nIndex);

        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        static extern bool GetWindowRect(IntPtr hwnd, ref Rect fromRect);

        private const int GWL_EXSTYLE = -16;
        // WS属性窗口值 {GWL_STYLE}  
        private const int WS_VISIBLE = 0x10000000;

        /// <summary>
        /// Filled once in the constructor; MoveWindow() reads it again to decide on scrolling.
        /// </summary>
        private Rect rect;
        /// <summary>
        /// 默认构造函数，不建议使用
        /// </summary>
        public LoginMsgWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_frmHand">子窗体句柄</param>
        public LoginMsgWindow(IntPtr _frmHand)
            : this()
        {
            this.frmHand = _frmHand;
            rect = new Rect();
            GetWindowRect(frmHand, ref rect);
            // Example: a 600 by 400 child gives a window of 602 by 450 and a host of 600 by 398.
            int formHeight = rect.Bottom - rect.Top;
            int formWidth = rect.Right - rect.Left;
            this.Height = formHeight + 48 + 2;
            this.Width = formWidth + 2;
            this.windFrmHost.Height = formHeight - 2;
            this.windFrmHost.Width = formWidth;
            this.MoveWindow();
        }

        #region 窗体移动、关闭事件
        /// <summary>
        /// 关闭子页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void image1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //当主子窗体为子模块是，处理方式有差异。
            Win32API.SendMessage(frmHand, WM_USER + 401, new IntPtr(0), new IntPtr(0));
            // Blocks the UI thread for 100 ms after the message is sent.
            System.Threading.Thread.Sleep(100);
        }

        #endregion

        /// <summary>
        /// 刷新标题头
        /// </summary>
        /// <param name="title">标题值</param>
        public void SetFrmTitle(string title)
        {
            this.lbTitle.Content = title;
        }

        /// <summary>
        /// 变更高度
        /// </summary>
        /// <param name="height">窗体高度</param>
        public void SetHeight(int height)
        {
            // Keeps the same 48 + 2 extra height as the constructor for the panel and the window.
            this.windFrmHost.Height = height;
            this.pnl.Height = height + 48 + 2;
            this.Height = height + 48 + 2;
        }

        /// <summary>
        /// 嵌入子窗体
        /// </summary>
        public void MoveWindow()
        {
            if (!IsLoadFrm)
            {
                // The panel fills the host, and scrolling starts switched off.
                pnl = new System.Windows.Forms.Panel();
                pnl.Dock = System.Windows.Forms.DockStyle.Fill;
                pnl.AutoScroll = false;
                pnl.HorizontalScroll.Visible = false;
                pnl.VerticalScroll.Visible = false;
                pnl.PreviewKeyDown += pnl_PreviewKeyDown;
                this.windFrmHost.Child = pnl;
                // Horizontal scrolling is turned on only when the window is narrower than the
                // child.
                if (this.Width < rect.Right - rect.Left)
                {
                    pnl.AutoScroll = true;
                    pnl.HorizontalScroll.Visible = true;
                }
                int iMinWidth = rect.Right - rect.Left;
                int iMinHeight = 0;
                // Vertical scrolling needs the window height to be no more than the child height
                // plus 20. The window and host then widen by 20, and the minimum scroll height
                // becomes the child height; otherwise iMinHeight stays 0.
                if (this.Height <= rect.Bottom - rect.Top + 20)
                {
                    this.Width = this.Width + 20;
                    this.windFrmHost.Width = this.windFrmHost.Width + 20;
                    iMinHeight = rect.Bottom - rect.Top;
                    pnl.AutoScroll = true;
                    pnl.VerticalScroll.Visible = true;
                }
                if (pnl.AutoScroll == true)
                {
                    pnl.AutoScrollMinSize = new System.Drawing.Size(iMinWidth, iMinHeight);
                }
                // Sets bit 0x40000000, the Win32 WS_CHILD style, on the value read from the
                // handle.
                long currStyle = Win32API.GetWindowLong(frmHand, GWL_EXSTYLE);
                SetWindowLong(frmHand, GWL_EXSTYLE, unchecked((int)(currStyle | 0x40000000L)));
                // Flags 0x1 and 0x2 are SWP_NOSIZE and SWP_NOMOVE, so only the z-order relative to
                // the panel changes.
                SetWindowPos(frmHand, pnl.Handle, 0, 0, 0, 0, 0x1 | 0x2);
                // After reparenting, the child's coordinates are relative to the panel, which is
                // why later resizes place it at 0,0.
                Win32API.SetParent(frmHand, pnl.Handle);
                this.windFrmHost.SizeChanged += windFrmHost_SizeChanged;
            }
        }
        /// <summary>
        /// 禁止panel记录到页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pnl_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
        }

        private void windFrmHost_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Six arguments select the user32 MoveWindow rather than the parameterless method.
            // Sizes are cast to int, so 599.6 becomes 599.
            MoveWindow(frmHand, 0, 0, (int)this.windFrmHost.Width, (int)this.windFrmHost.Height, true);
        }

        private System.Windows.Forms.Panel pnl;

        public void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }


        /// <summary>
        /// 拖入窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is called only while the left button is down.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void ReMoveWindow()
        {
            // Runs the same resize as the SizeChanged handler, for callers who change the host
            // size another way.
            MoveWindow(frmHand, 0, 0, (int)this.windFrmHost.Width, (int)this.windFrmHost.Height, true);
        }

        private const int WM_KEYDOWN = 0x0100;
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Converts the WPF Key to a Win32 virtual-key code, for example Key.Enter to 0x0D. It
            // is sent with lParam 0, and then the owner window is activated.
            int key = KeyInterop.VirtualKeyFromKey(e.Key);
            LoginMsgWindow.SendMessage(frmHand, LoginMsgWindow.WM_KEYDOWN, new IntPtr(key), new IntPtr(0));
            this.Owner.Activate();
        }
    }
}
