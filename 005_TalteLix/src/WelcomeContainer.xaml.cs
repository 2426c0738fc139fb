/*
 * Shows the welcome card and then hands control back to the host window through WelcomeFunEvent. A
 * single DispatcherTimer runs in two phases, switched by isClose. The first tick comes after 4
 * seconds and starts a fade-out. It also checks whether SetupCbs reported a config load error. The
 * second tick comes 1 second later and raises the event with "grid1".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using TalteLix.BuClass;

namespace TalteLix
{
    /// <summary>
    /// WelcomeContainer.xaml 的交互逻辑
    /// </summary>
    public partial class WelcomeContainer : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Receives the name of the card the host should show next.
        /// </summary>
        public delegate void WelcomeFun(string ContainerName);

        public event WelcomeFun WelcomeFunEvent;

        private string pathMedia = string.Empty;
        private DispatcherTimer checkXmlTimer;
        /// <summary>
        /// False during the 4-second phase; set on the first tick so the second tick only hands
        /// off.
        /// </summary>
        private bool isClose;

        public WelcomeContainer()
        {
            InitializeComponent();
            labCN.Content = SetupCbs.IsCBSTT ? "欢迎使用示例金融CBS-TT客户端" : "欢迎使用示例金融CBS7客户端";
            labEN.Content = SetupCbs.IsCBSTT ? "Welcome to use the CBS-TT client of Example Finance" : "Welcome to use the CBS-7 client of Example Finance";
            checkXmlTimer = new DispatcherTimer();
            checkXmlTimer.Interval = TimeSpan.FromSeconds(4);
            checkXmlTimer.Tick += new EventHandler(checkXmlTimer_Tick);
            checkXmlTimer.Start();
        }

        private void checkXmlTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Second tick: stopping first keeps the timer from raising the event again.
                if (isClose)
                {
                    checkXmlTimer.Stop();
                    if (WelcomeFunEvent != null)
                    {
                        WelcomeFunEvent("grid1");
                    }
                    return;
                }
                // The fade lasts 2 s but the next tick comes after 1 s, so the hand-off happens
                // mid-fade, with opacity near 0.5.
                checkXmlTimer.Interval = TimeSpan.FromSeconds(1);
                isClose = true;
                //设置动画 
                DoubleAnimation doubleAnim = new DoubleAnimation();
                doubleAnim.From = 1.0;
                doubleAnim.To = 0.0;
                doubleAnim.Duration = TimeSpan.FromSeconds(2);
                this.BeginAnimation(OpacityProperty, doubleAnim);
                // A non-empty IsLoadXml is treated as error text. The timer stops here so the
                // event is raised once, not again on the next tick.
                if (SetupCbs.IsLoadXml != string.Empty)
                {
                    checkXmlTimer.Stop();
                    System.Windows.MessageBox.Show("加载配置文件失败，" + SetupCbs.IsLoadXml);
                    if (WelcomeFunEvent != null)
                    {
                        WelcomeFunEvent("grid1");
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the timer may keep ticking.
                LogHelper.WriteExceptionLog("checkXmlTimer_Tick():" + ex.Message);
            }
        }
    }
}
