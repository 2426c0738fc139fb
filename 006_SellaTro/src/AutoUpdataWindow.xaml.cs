/*
 * Embeds another top-level window, identified by its native handle, inside this WPF window. The
 * native window's rectangle sets this window's width and a height 45 pixels taller. MoveWindow
 * then makes the native window a child of a WinForms panel placed in windFrmHost. After that, size
 * changes of the host resize the native window to match, and the custom button forwards a private
 * message to it. SetHeight relies on MoveWindow having created the panel first.
 */
using SellaTro.CBSDll;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Timers;
using System.Threading;
using WinForms = System.Windows.Forms;


namespace SellaTro
{
    /// <summary>
    /// AutoUpdataWindow.xaml  的交互逻辑
    /// </summary>
    public partial class AutoUpdataWindow : Window
    {
        /// <summary>
        /// Base of the private message range; image1_MouseDown sends WM_USER + 401, which is 1425.
        /// </summary>
        const int WM_USER = 0x400;
        IntPtr frmHand;
        bool IsLoadFrm;
        const int GWL_EXSTYLE = -16;
        const int WS_VISIBLE = 0x10000000;
        const int WS_CHILD = 0x40000000;
        const uint SWP_NOSIZE = 0x0001;
        const uint SWP_NOMOVE = 0x0002;
        Win32API.Rect rect;
        WinForms.Panel pnl;
        DispatcherTimer time_moveFrm;
        public AutoUpdataWindow()
        {
            InitializeComponent();
            // Title text comes from localization key WSLG032.
            lbTitle.Content = LanguageStr.getLocalTrans("WSLG032"); ;
        }

        /// <summary>
        /// For an 800x600 native window this gives a window of 800x645 and a host of 800x597.
        /// </summary>
        public AutoUpdataWindow(IntPtr _frmHand) : this()
        {
            frmHand = _frmHand;
            rect = new Win32API.Rect();
            Win32API.GetWindowRect(frmHand, ref rect);
            int height = rect.Bottom - rect.Top;
            int width = rect.Right - rect.Left;
            Height = height + 48 - 3;
            Width = width;//设置窗口的实际大小

            windFrmHost.Height = height - 3;
            windFrmHost.Width = width;
            // Embedding happens only after the size fields and rect are set above.
            MoveWindow();
        }
        public void SetFrmTitle(string title)
        {
        }

        public void SetHeight(int height)
        {
            windFrmHost.Height = height;
            // pnl is created in MoveWindow, so calling this before MoveWindow throws a
            // NullReferenceException.
            pnl.Height = height + 48 + 2;
            this.Height = height + 48 + 2;
        }

        public void ReMoveWindow()
        {
            Win32API.MoveWindow(frmHand, 0, 0, (int)this.windFrmHost.Width, (int)this.windFrmHost.Height, true);
        }
        public void MoveWindow()
        {
            // Panel creation and reparenting take place only while IsLoadFrm is false.
            if (!IsLoadFrm)
            {
                pnl = new WinForms.Panel();
                pnl.Dock = WinForms.DockStyle.Fill;
                pnl.AutoScroll = false;
                pnl.HorizontalScroll.Visible = false;
                pnl.VerticalScroll.Visible = false;
                windFrmHost.Child = pnl;

                if (Width < (rect.Right - rect.Left))
                {
                    pnl.AutoScroll = true;
                    pnl.HorizontalScroll.Visible = true;
                }
                int minWidth = (rect.Right - rect.Left);
                int minHeight = 0;
                // When the window is not more than 20 pixels taller than the native window, it
                // widens by 20 to leave room for a vertical scrollbar, and scrolling stops at the
                // native height.
                if (this.Height <= (rect.Bottom - rect.Top + 20))
                {
                    this.Width += 20;
                    windFrmHost.Width += 20;
                    minHeight = (rect.Bottom - rect.Top);
                    pnl.AutoScroll = true;
                    pnl.VerticalScroll.Visible = true;
                }
                if (pnl.AutoScroll)
                {
                    pnl.AutoScrollMinSize = new System.Drawing.Size(minWidth, minHeight);
                }

                long style = Win32API.GetWindowLong(frmHand, GWL_EXSTYLE);
                // The child bit is ORed into the existing style bits read above so that SetParent
                // can host the window inside the panel.
                Win32API.SetWindowLong(frmHand, GWL_EXSTYLE, style | WS_CHILD);
                Win32API.SetWindowPos(frmHand, pnl.Handle, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE);//放在申请的句柄上 
                // After reparenting, coordinates passed to MoveWindow are relative to the panel,
                // which is why resizes place the window at 0,0.
                Win32API.SetParent(frmHand, pnl.Handle);
                // Subscribed only once the window is embedded, so later host resizes refit it.
                windFrmHost.SizeChanged += windFrmHost_SizeChanged;
            }
        }

        private void time_moveFrm_Tick(object sender, EventArgs e)
        {
            var rect = new Win32API.Rect();
            Win32API.GetWindowRect(frmHand, ref rect);
            Win32API.MoveWindow(frmHand, rect.Bottom - rect.Top + 1, rect.Right - rect.Left + 1, 0, 0, true);
            // Stopping here makes the timer run once per start.
            time_moveFrm.Stop();
        }

        private void windFrmHost_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Win32API.MoveWindow(frmHand, 0, 0, (int)this.windFrmHost.Width, (int)this.windFrmHost.Height, true);//调整第三方窗口大小
        }

        public void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #region 自定义按钮
        private void image1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Win32API.SendMessage(frmHand, WM_USER + 401, new IntPtr(0), new IntPtr(0));
            // Blocks the UI thread for 100 ms after posting the message.
            Thread.Sleep(100);
        }
        #endregion
    }
}
