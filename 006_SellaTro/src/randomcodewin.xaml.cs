/*
 * Dialog that shows a random code and checks its status once per second until the backend reports
 * status "1". When that happens it records result "0" and closes itself. Each tick queues
 * GetRdmCodStatus through WorkThread.SendWorkMessage, and every change to the window is passed
 * back through Dispatcher.Invoke. Refresh pauses the checks, fetches a new code and restarts them.
 * Window_Closing sets isClosing and discards the timer, so a refresh that finishes late does not
 * restart polling. The caller reads GetResult after the window closes: "0" approved, "1" return
 * button, "2" close image, and empty if it closed any other way.
 */
using SellaTro.CBSDll;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Microsoft.Win32;
using System;
using System.Windows.Controls;
using System.Net.NetworkInformation;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using SellaTro.CBSControl;
using System.ComponentModel;

namespace SellaTro
{
    /// <summary>
    /// RandomCodeWin.xaml 的交互逻辑
    /// </summary>
    public partial class RandomCodeWin : Window
    {
        /// <summary>
        /// Stays empty unless a close path sets it; once it is "0", queued status checks return
        /// early.
        /// </summary>
        private string result = string.Empty;

        /// <summary>
        /// rdmCodStsTimer.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer getRdmCodStsTimer;

        /// <summary>
        /// Set once the window starts closing.
        /// </summary>
        private bool isClosing;

        /// <summary>
        /// 构造函数.
        /// </summary>
        public RandomCodeWin(string sRdmCod)
        {
            this.InitializeComponent();

            this.tbRdmCod.Text = sRdmCod;
            // Polling starts in the constructor, so the first status check runs about one second
            // after construction.
            StartRdmCodStsTimer();

            //语言转换
            lbTitle.Content = CBSDll.LanguageStr.getLocalTrans("YCUI015");
            txtPrompt.Text = CBSDll.LanguageStr.getLocalTrans("YCUI016");
            btnReturn.TextStr = CBSDll.LanguageStr.getLocalTrans("YCUI017");
            btnRefresh.TextStr = CBSDll.LanguageStr.getLocalTrans("YCUI018");
        }

        /// <summary>
        /// 鼠标左键按下改变界面位置.
        /// </summary>
        private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// 关闭界面.
        /// </summary>
        private void imgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // "2" marks a close through the close image, as distinct from "1" for the return
            // button.
            this.result = "2";
            Close();
        }

        /// <summary>
        /// 返回按钮点击事件
        /// </summary>
        private void btnReturn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.result = "1";
            Close();
        }

        /// <summary>
        /// 更新按钮点击事件
        /// </summary>
        private void btnRefresh_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Polling stays stopped unless the fetch succeeds with a non-empty code; on failure
            // the old code stays shown and no status checks run until the timer is started again.
            StopRdmCodStsTimer();
            WorkThread.SendWorkMessage(new InvokeWrok(delegate(object[] para)
            {
                string sRdmCod = string.Empty;
                string sRetMsg = string.Empty;
                int ret = FMBaseDllBLL.GetRdmCod(out sRdmCod, out sRetMsg);
                LogHelper.WriteInfoLog(string.Format("GetRdmCod: ret={0}, RdmCod={1}",ret, sRdmCod));
                if (1 == ret && !string.IsNullOrEmpty(sRdmCod))
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.tbRdmCod.Text = sRdmCod;
                        // If the window began closing while the fetch ran, polling is not
                        // restarted; Window_Closing nulled the timer, so starting it here would
                        // create a new one.
                        if (!this.isClosing)
                        {
                            StartRdmCodStsTimer();
                        }
                    }));
                }
            }), null);
        }

        /// <summary>
        /// 获取提交结果.
        /// </summary>
        /// <returns>返回.</returns>
        public string GetResult()
        {
            return this.result;
        }


        /// <summary>
        /// 设置RdmCod.
        /// </summary>
        public void SetRdmCod(string sRdmCod)
        {
            this.tbRdmCod.Text = sRdmCod;
        }


        /// <summary>
        /// StartRdmCodStsTimer
        /// </summary>
        public void StartRdmCodStsTimer()
        {
            // The timer is created and its Tick handler attached on the first call only; later
            // calls just restart it, so the handler is never attached twice.
            if (getRdmCodStsTimer == null)
            {
                getRdmCodStsTimer = new System.Windows.Threading.DispatcherTimer();
                getRdmCodStsTimer.Interval = new TimeSpan(0, 0, 1);
                this.getRdmCodStsTimer.Tick += new EventHandler(GetRdmCodStsTimer_Tick);
                this.getRdmCodStsTimer.Start();
            }
            else
            { 
                this.getRdmCodStsTimer.Start();
            }
        }

        /// <summary>
        /// StopRdmCodStsTimer.
        /// </summary>
        public void StopRdmCodStsTimer()
        {
            if (this.getRdmCodStsTimer != null)
            {
                this.getRdmCodStsTimer.Stop();
            }
        }

        /// <summary>
        /// rdmCodStsTimer.
        /// </summary>
        public void GetRdmCodStsTimer_Tick(object sender, EventArgs e)
        {
            WorkThread.SendWorkMessage(new InvokeWrok(delegate(object[] para)
            {
                // An earlier tick already approved the code and closed the window, so this queued
                // check does nothing.
                if (this.result.Equals("0"))
                {
                    return;
                }

                string sRdmCod = string.Empty;
                string sRdmCodSts = string.Empty;
                string sRetMsg = string.Empty;
                int ret = FMBaseDllBLL.GetRdmCodStatus(out sRdmCod, out sRdmCodSts, out sRetMsg);
                LogHelper.WriteInfoLog(string.Format("GetRdmCodStatus: ret={0}, RdmCod={1}, RdmCodSts={2}", ret, sRdmCod, sRdmCodSts));
                // Status "1" stops polling, sets result "0" and closes; status "2" only stops
                // polling and leaves the window open; any other status, or ret other than 1, keeps
                // the one-second checks going.
                if (1 == ret && sRdmCodSts.Equals("1"))
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        StopRdmCodStsTimer();

                        this.result = "0";
                        Close();

                        LogHelper.WriteInfoLog("GetRdmCodStsTimer_Tick - WorkThread.SendWorkMessage -允许登录");
                    }));
                }
                else if (1 == ret && sRdmCodSts.Equals("2"))
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        StopRdmCodStsTimer();
                    }));
                }
            }), null);
        }

        /// <summary>
        /// 关闭定时器
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            LogHelper.WriteInfoLog("RandomCodeWin Window_Closing");
            // isClosing is set before the timer is dropped so an in-flight refresh sees it and
            // skips StartRdmCodStsTimer.
            this.isClosing = true;

            if (this.getRdmCodStsTimer != null)
            {
                this.getRdmCodStsTimer.Stop();
            }
            // With the field null, StopRdmCodStsTimer becomes a no-op, and a later start would
            // create a fresh timer.
            this.getRdmCodStsTimer = null;
        }
    }
}
