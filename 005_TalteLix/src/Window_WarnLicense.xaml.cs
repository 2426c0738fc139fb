/*
 * A modal notice that no licence file was chosen, centred on its owner. The text and the OK
 * caption come from the language file; a failure there is only logged, so the window still opens.
 * OK only closes the window, and dragging the text moves it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using TalteLix.BuClass;

namespace TalteLix
{
    /// <summary>
    /// Window_WarnLicense.xaml 的交互逻辑
    /// </summary>
    public partial class Window_WarnLicense : Window
    {
        /// <summary>
        /// Tells that no licence file was chosen; the owner is the window it is centred on.
        /// </summary>
        public Window_WarnLicense(Window owner)
        {
            InitializeComponent();
            // The owner is set before the caller shows the window; DefaultInstallProcess opens it
            // with ShowDialog and goes on only after it closes.
            this.Owner = owner;
            try
            {
                tb_warnLicense.Text = SetupCbs.GetValue("Interface/InstallLicense", "Text_WarnLicense");
                lb_ok.Content = SetupCbs.GetValue("Interface/InstallLicense", "Btn_OK");
                BrdOk.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTT") as LinearGradientBrush : TryFindResource("btnBackGround") as LinearGradientBrush;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("Window_WarnLicense():" + ex.Message);
            }
        }

        private void tb_warnLicense_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void lb_ok_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // OK returns no result, so closing the notice in any way lets the caller go on the
            // same way.
            this.Close();
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            // The hover brush depends on the brand, as on the other cards' buttons.
            BrdOk.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTTFocuse") as LinearGradientBrush : TryFindResource("btnBackGroundFocuse") as LinearGradientBrush;
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            BrdOk.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTT") as LinearGradientBrush : TryFindResource("btnBackGround") as LinearGradientBrush;
        }
    }
}
