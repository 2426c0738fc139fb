/*
 * Embeds an external window, given by its handle, inside this WPF window. The constructor measures
 * that window and sizes this window and its WindowsFormsHost around it, then MoveWindow(bool) puts
 * a WinForms Panel in the host, turns on scrolling when space is short, clears a style bit and
 * reparents the handle into the panel. After that, the load handler and timer handler pin the
 * embedded window to the panel's origin. Key presses are forwarded to it as WM_KEYDOWN, and
 * clicking image1 sends it two custom messages.
 */
using SellaTro.CBSDll;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Point = System.Drawing.Point;

namespace SellaTro
{
    /// <summary>
    /// Interaction logic for ShowWindowFrm.xaml
    /// </summary>
    public partial class ShowWindowFrm : Window
    {
        #region API     
        const int WM_USER = 0x400;
        const int WM_APP = 0x8000;
        const int WM_KEYDOWN = 0x100;
        #endregion


        /// <summary>
        /// Laid out like the Win32 RECT (left, top, right, bottom ints), so GetWindowRect fills it
        /// in place; width is Right - Left, height Bottom - Top.
        /// </summary>
        public struct Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        };

        IntPtr frmHand;
        /// <summary>
        /// Guards MoveWindow(bool): the panel setup and reparenting run only while this is false.
        /// </summary>
        bool IsLoadFrm = false;
        /// <summary>
        /// Screen rectangle of the embedded window, captured once in the constructor and reused by
        /// MoveWindow(bool) for its scroll checks.
        /// </summary>
        Rect rect;

        public ShowWindowFrm()
        {
            InitializeComponent();
        }


        /// <summary>
        /// When the embedded window's screen top-left differs from the host's, it is moved to 0,0
        /// in its parent and keeps its own width and height.
        /// </summary>
        private void moveChildTimer_Tick(object sender,
    EventArgs e)
        {
            Win32API.Rect rtChild = new Win32API.Rect();
            Win32API.Rect rtParent = new Win32API.Rect();

            Win32API.GetWindowRect(frmHand, ref rtParent);
            Win32API.GetWindowRect(windFrmHost.Handle, ref rtChild);
            //如果两个窗口的位置不一致，则调整frmHand的大小
            if (rtChild.Top != rtParent.Top ||
                rtChild.Left != rtParent.Left)
            {
                MoveWindow(frmHand, 0, 0, rtParent.Right - rtParent.Left,
                    rtParent.Bottom - rtParent.Top, true);
            }
        }
        /// <summary>
        /// Adds 2 px of width and 48 px of height around the embedded window. For example, an
        /// 800x600 window gives an 802x648 WPF window and an 800x598 host.
        /// </summary>
        public ShowWindowFrm(IntPtr _frmHand, bool IsUpdatePwd)
        {
            this.InitializeComponent();
            this.frmHand = _frmHand;
            rect = new Rect();
            GetWindowRect(frmHand, ref rect);
            int height, width;
            height = rect.Bottom - rect.Top;
            width = rect.Right - rect.Left;
            this.Height = height + 46 + 2;
            this.Width = width + 2;
            this.windFrmHost.Height = height - 2;
            this.windFrmHost.Width = width;
            MoveWindow(IsUpdatePwd);
        }

        private void image1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Both sends are synchronous, and the 100 ms sleep then blocks the UI thread.
            Win32API.SendMessage(frmHand, WM_USER + 401, new IntPtr(0), new IntPtr(0));
            Win32API.SendMessage(frmHand, WM_USER + 12289, new IntPtr(0), new IntPtr(0));
            Thread.Sleep(100);
        }
        public void SetFrmTitle(string title)
        {
            this.lbTitle.Content = title;
        }

        /// <summary>
        /// Keeps the constructor's 48 px gap between host and window. pnl must already exist, which
        /// the constructor's MoveWindow call ensures.
        /// </summary>
        public void SetHeight(int height)
        {
            this.windFrmHost.Height = height;
            this.pnl.Height = height + 46 + 2;
            this.Height = height + 46 + 2;
        }
        System.Windows.Forms.Panel pnl;
        const int GWL_EXSTYLE = -16;
        const int WS_VISIBLE = 0x10000000;  // 窗口可见
        public void MoveWindow(bool IsUpdatePwd)
        {

            if (!IsLoadFrm)
            {
                pnl = new System.Windows.Forms.Panel();
                pnl.Dock = System.Windows.Forms.DockStyle.Fill;
                pnl.AutoScroll = false;
                pnl.HorizontalScroll.Visible = false; pnl.VerticalScroll.Visible = false;
                 windFrmHost.Child = pnl;

                if (this.Width < rect.Right - rect.Left)
                {
                    pnl.AutoScroll = true;
                    pnl.HorizontalScroll.Visible = true;
                }

                int autoWidth = rect.Right - rect.Left, autohiget = 0;
                // When the window is at most 20 px taller than the embedded window, the window and
                // host widen by 20 px and the scroll height becomes the embedded height. For
                // example, an embedded height of 600 and a window height of 615 give autohiget
                // 600.
                if (this.Height <= rect.Bottom - rect.Top + 20)
                {
                    this.Width = this.Width + 20;
                    this.windFrmHost.Width = this.windFrmHost.Width + 20;
                    autohiget=rect.Bottom - rect.Top;
                    pnl.AutoScroll = true;
                    pnl.VerticalScroll.Visible = true;
                }
                if (pnl.AutoScroll)
                {
                    // The scroll width is always the embedded width; a height of 0 adds no
                    // vertical extent.
                    pnl.AutoScrollMinSize = new System.Drawing.Size(autoWidth, autohiget);
                }
                // Index -16 is the Win32 window style. Masking off bit 0x80000000 (WS_POPUP) lets
                // the window sit as a child of the panel.
                Int64 style = Win32API.GetWindowLong(frmHand, GWL_EXSTYLE);
                style = style & 0x7fffffff;
                SetWindowLong((IntPtr)frmHand, GWL_EXSTYLE, (int)style);
                // Flags 0x0002 | 0x0001 are SWP_NOMOVE | SWP_NOSIZE, so only the z-order changes.
                SetWindowPos(frmHand, pnl.Handle, 0, 0, 0, 0, 0x0002 | 0x0001);
                Win32API.SetParent((IntPtr)frmHand, pnl.Handle);  //设置界面句柄到自己窗口中

            }


        }
        public void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        [DllImport("user32.dll", EntryPoint = "SetParent", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern long SetParent(IntPtr hWndChild, IntPtr hWndNewParent);    //设置父窗口的，这个不详细说明了

        [DllImport("user32.dll", EntryPoint = "SetWindowLongA", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int SetWindowLong(IntPtr hwnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll", EntryPoint = "MoveWindow", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool MoveWindow(IntPtr hwnd, int x, int y, int cx, int cy, bool repaint);  //移动窗口可见区域

        [DllImport("user32.dll", EntryPoint = "SendMessageA", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);   //发送windows底层消息

        [DllImport("user32.dll", EntryPoint = "SetWindowPos", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool SetWindowPos(IntPtr hwnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint repaint);   //设置窗口显示位置

        [DllImport("user32.dll", EntryPoint = "GetWindowLong", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern long GetWindowLong(IntPtr hWndChild, int nIndex);   //获取窗口样式

        [DllImport("user32.dll", EntryPoint = "GetWindowRect", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool GetWindowRect(IntPtr hwnd, ref Rect fromRect);  //获取窗口大小

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }

        }
        /// <summary>
        /// Like the timer handler, but it sizes the embedded window to the host's WPF width and
        /// height instead of its own size.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Win32API.Rect rtChild = new Win32API.Rect();
            Win32API.Rect rtParent = new Win32API.Rect();

            Win32API.GetWindowRect(frmHand, ref rtParent);
            Win32API.GetWindowRect(windFrmHost.Handle, ref rtChild);
            //如果两个窗口的位置不一致，则调整frmHand的大小
            if (rtChild.Top != rtParent.Top ||
                rtChild.Left != rtParent.Left)
            {
                MoveWindow(frmHand, 0, 0, (int)this.windFrmHost.Width, (int)this.windFrmHost.Height, true);
            }
        }
        public void ReMoveWindow()
        {
        }

        /// <summary>
        /// The WM_KEYDOWN send is queued on the dispatcher, so it runs after this handler returns.
        /// Owner must be set, since it is activated directly.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            int keyValue = KeyInterop.VirtualKeyFromKey(e.Key);
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                SendMessage(frmHand, WM_KEYDOWN, new IntPtr(keyValue), new IntPtr(0));
            }));
            this.Owner.Activate();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
    }
}
