/*
 * Asks whether to quit or to reinstall over an earlier install. The answer is kept in IsCLose,
 * which the caller reads after the window closes. The texts come from the language file, and a
 * failure there is only logged.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using TalteLix.BuClass;

namespace TalteLix
{
    /// <summary>
    /// Window_warn.xaml 的交互逻辑
    /// </summary>
    public partial class Window_warn : Window
    {
        /// <summary>
        /// True when setup is to end. It starts true, so only Reinstall goes on with the install.
        /// </summary>
        public bool IsCLose { get; set; }

        public Window_warn()
        {
            InitializeComponent();
            // It is set before the texts load, so a failure in the try, or a close by any other
            // means, still counts as quit.
            IsCLose = true;
            try
            {
                tb_warn.Text = SetupCbs.GetValue("Interface/Warn", "Text_Warn");
                lb_quit.Content = SetupCbs.GetValue("Interface/Warn", "Btn_Quit");
                lb_reinstall.Content = SetupCbs.GetValue("Interface/Warn", "Btn_Reinstall");
                BrdReinstall.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTT") as LinearGradientBrush : TryFindResource("btnBackGround") as LinearGradientBrush;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("Window_warn():" + ex.Message);
            }
        }

        private void tb_warn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void lb_quit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Quit sets the flag to true again on purpose, so this button always means quit.
            IsCLose = true;
            this.Close();
        }

        private void lb_reinstall_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This is the only place that sets the flag to false, which makes Reinstall the only
            // answer that lets the install go on.
            IsCLose = false;
            this.Close();
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            // Only the Reinstall button has hover brushes; Quit keeps its look.
            BrdReinstall.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTTFocuse") as LinearGradientBrush : TryFindResource("btnBackGroundFocuse") as LinearGradientBrush;
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            BrdReinstall.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTT") as LinearGradientBrush : TryFindResource("btnBackGround") as LinearGradientBrush;
        }
    }
}
