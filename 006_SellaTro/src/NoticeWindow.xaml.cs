/*
 * Shows a system notice in a small window that closes one minute after opening, or when its close
 * image is clicked. Both paths go through CloseWinAnimation: on Windows 8 or later the window
 * closes at once, otherwise its MaxHeight shrinks to zero over half a second and the window closes
 * when the animation completes.
 */
using SellaTro.CBSDll;
using SellaTro.Entity;
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace SellaTro
{
    /// <summary>
    /// NoticeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NoticeWindow : Window
    {
        DispatcherTimer CloseWinTimer = new DispatcherTimer();
        public NoticeWindow()
        {
            InitializeComponent();
        }

        public NoticeWindow(SysNotice notic)
            : this()
        {
            // Each occurrence of the fixed marker token in the notice text becomes a line break.
            lbMsg.Text = notic.Ntcinf.Replace("<+Nx7Ytsc/>","\r\n");
            CreateCloseWindowsTimer();
        }

        public void CreateCloseWindowsTimer()
        {
            // One minute, given as hours, minutes, seconds; only the SysNotice constructor starts
            // this timer, so a window built with the parameterless one never closes by itself.
            CloseWinTimer.Interval = new TimeSpan(0, 1, 0);
            CloseWinTimer.Tick += new EventHandler(CloseWin);
            CloseWinTimer.Start();
        }

        private void imgClose_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            CloseWinAnimation();
        }

        private void myDoubleAnimation_Completed(object sender, EventArgs e)
        {
            CloseWinTimer.Stop();
            this.Close();
        }

        private void CloseWin(object sender, EventArgs e)
        {
            CloseWinAnimation();
        }

        private void CloseWinAnimation()
        {
            try
            {

                Version tVersion = new Version("6.2");//win8系统为6.2
                // Version 6.2 or higher, for example 10.0, closes immediately; 6.1 takes the
                // animation.
                if (System.Environment.OSVersion.Version.CompareTo(tVersion) >= 0)
                {
                    this.Close();
                    return;
                }

                DoubleAnimation tDouAmt = new DoubleAnimation();
                tDouAmt.From = this.ActualHeight;
                tDouAmt.To = 0;
                tDouAmt.Duration = new Duration(TimeSpan.FromMilliseconds(500));
                tDouAmt.Completed += new EventHandler(myDoubleAnimation_Completed);
                // SnapshotAndReplace replaces any running MaxHeight animation and starts from the
                // current value.
                this.BeginAnimation(Window.MaxHeightProperty, tDouAmt, HandoffBehavior.SnapshotAndReplace);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("CloseWinAnimation:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
    }
}
