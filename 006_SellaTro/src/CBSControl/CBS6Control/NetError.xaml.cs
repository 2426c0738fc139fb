/*
 * Samples the network state of a host once per second and reports the sum of every three samples
 * through NetErrorFunEvent.
 */
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using SellaTro.CBSDll;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// NetError.xaml 的交互逻辑
    /// </summary>
    public partial class NetError : UserControl
    {
        /// <summary>
        /// Each instance owns its own timer, bound to that instance's Tick handler. The host
        /// argument is the host probed on each tick.
        /// </summary>
        private DispatcherTimer checkTimer;
        private string checkHost;

        public NetError()
        {
            InitializeComponent();
        }
        private int netSpeed = 0;
        private int checkCnt = 0;

        public event NetErrorFun NetErrorFunEvent;
        public delegate void NetErrorFun(int NetSpeed);

        /// <summary>
        /// A repeat call only changes the probed host and restarts the timer; the Tick handler is
        /// attached once, when the timer is created.
        /// </summary>
        public void InitCheckTimer(string host)
        {
            checkHost = host;
            if (checkTimer == null)
            {
                checkTimer = new DispatcherTimer();
                checkTimer.Interval = TimeSpan.FromSeconds(1);
                checkTimer.Tick += checkTimer_Tick;
            }
            checkTimer.Start();
        }
        private void checkTimer_Tick(object sender, EventArgs e)
        {
            netSpeed += CheckNetState.GetNetNew(checkHost);
            checkCnt++;
            // On the third tick the sum is reported, not an average: samples 10, 20 and 30 are
            // reported as 60, then the sum and count restart from zero.
            if (checkCnt == 3)
            {                               
                if (NetErrorFunEvent != null)
                {
                    NetErrorFunEvent(netSpeed);
                }
                    checkCnt =0;
                netSpeed = 0;
            }
        }

        public void ChangeLanguage()
        {
            txtNetError.Text = LanguageStr.getLocalTrans("WSNS011");         
        }
    }
}
