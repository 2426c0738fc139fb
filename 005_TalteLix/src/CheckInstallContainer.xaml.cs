/*
 * A user control that shows a checking message, waits two seconds on the UI thread, then checks
 * once whether an installation is already present. CheckInstallContainerMain sets the label and
 * starts a DispatcherTimer; its first tick stops the timer and raises WinWarnFunEvent when
 * SetupCbs.IsInstalled returns true, or CheckInstallFunEvent with the name of the next container
 * otherwise. Both events use hand-written add and remove accessors that update their delegate
 * fields with a compare-and-swap loop.
 */
using System;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using TalteLix;
namespace TalteLix
{
    /// <summary>
    /// checkInstallContainer.xaml 的交互逻辑
    /// </summary>
    public partial class CheckInstallContainer : UserControl
    {
        public delegate void CheckInstallFun(string ContainerName);
        public delegate void WinWarnFun();
        private CheckInstallFun checkInstallHandler;
        private WinWarnFun winWarnHandler;
        private DispatcherTimer timer_checkInstalled;
        /// <summary>
        /// Reads the current delegate, builds the combined one and stores it only if the field
        /// still holds what was read; if another thread changed it meanwhile, CompareExchange
        /// returns the newer value and the loop retries with it.
        /// </summary>
        public event CheckInstallFun CheckInstallFunEvent
        {
            add
            {
                var prevHandler = this.checkInstallHandler;
                CheckInstallFun newHandle;
                do
                {
                    newHandle = prevHandler;
                    var combineHandle = (CheckInstallFun)Delegate.Combine(newHandle, value);
                    prevHandler = System.Threading.Interlocked.CompareExchange<CheckInstallFun>
                        (ref this.checkInstallHandler, combineHandle, newHandle);
                } while (prevHandler != newHandle);
            }
            // Same loop with Delegate.Remove; removing a handler that is not subscribed leaves the
            // list as it was.
            remove
            {
                var prevHandler = this.checkInstallHandler;
                CheckInstallFun newHandle;
                do
                {
                    newHandle = prevHandler;
                    var combineHandle = (CheckInstallFun)Delegate.Remove(newHandle, value);
                    prevHandler = System.Threading.Interlocked.CompareExchange<CheckInstallFun>
                        (ref this.checkInstallHandler, combineHandle, newHandle);
                } while (prevHandler != newHandle);
            }
        }
        /// <summary>
        /// Same compare-and-swap pattern as CheckInstallFunEvent.
        /// </summary>
        public event WinWarnFun WinWarnFunEvent
        {
            add
            {
                var prevHandler = this.winWarnHandler;
                WinWarnFun newHandle;
                do
                {
                    newHandle = prevHandler;
                    var combineHandle = (WinWarnFun)Delegate.Combine(newHandle, value);
                    prevHandler = System.Threading.Interlocked.CompareExchange<WinWarnFun>
                        (ref this.winWarnHandler, combineHandle, newHandle);
                } while (prevHandler != newHandle);
            }
            remove
            {
                var prevHandler = this.winWarnHandler;
                WinWarnFun newHandle;
                do
                {
                    newHandle = prevHandler;
                    var combineHandle = (WinWarnFun)Delegate.Remove(newHandle, value);
                    prevHandler = System.Threading.Interlocked.CompareExchange<WinWarnFun>
                        (ref this.winWarnHandler, combineHandle, newHandle);
                } while (prevHandler != newHandle);
            }
        }
        public bool IsCLose { get; set; }

        public CheckInstallContainer()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The check itself happens only on the first tick, two seconds after this call.
        /// </summary>
        public void CheckInstallContainerMain()
        {
            this.lb_checking.Content = SetupCbs.GetValue("Interface/CheckInstall", "Text_Checking");
            this.timer_checkInstalled = new DispatcherTimer();
            this.timer_checkInstalled.Interval = new TimeSpan(0, 0, 0, 2);
            this.timer_checkInstalled.Tick += new EventHandler(this.timer_checkInstalled_Tick);
            this.timer_checkInstalled.Start();
        }

        private void timer_checkInstalled_Tick(object sender, EventArgs e)
        {
            // Stopped first so the check runs once per Start.
            this.timer_checkInstalled.Stop();

            if (SetupCbs.IsInstalled())
            {
                // With no subscriber, neither branch does anything and the control stays on the
                // checking message.
                if (this.winWarnHandler != null)
                {
                    this.winWarnHandler();
                }
                return;
            }
            if (this.checkInstallHandler != null)
            {
                // The fixed string is the container name a subscriber receives to pick what comes
                // next.
                checkInstallHandler("choseninstallpathctn");

            }
        }
    }
}
