/*
 * A window that shows the full agreement. It is filled with the title, the Continue caption and
 * one wrapped paragraph for each string that GetProtos returns. The caller reads IsClickContinue
 * after the window closes to learn whether the user went on.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TalteLix.BuClass;

namespace TalteLix
{
    /// <summary>
    /// Window_protocolDetail.xaml 的交互逻辑
    /// </summary>
    public partial class Window_protocolDetail : Window
    {
        /// <summary>
        /// True only when the window was left through Continue.
        /// </summary>
        public bool IsClickContinue { get; set; }

        public Window_protocolDetail()
        {
            InitializeComponent();
            try
            {
                lb_title.Content = SetupCbs.GetValue("Interface/WelcomeCheck", "Text_Protocol");
                lb_continue.Content = SetupCbs.GetValue("Interface/WelcomeCheck/Detail", "Btn_Continue");
                BrdContinue.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTT") as LinearGradientBrush : TryFindResource("btnBackGround") as LinearGradientBrush;
                // One paragraph per child of the agreement's Detail node.
                string[] protos = SetupCbs.GetProtos();
                // When GetProtos returns null, the panel stays empty but the window still opens
                // with its title and button.
                if (protos != null)
                {
                    foreach (string item in protos)
                    {
                        // The bottom margin of 8 spaces the paragraphs apart; wrapping keeps long
                        // clauses inside the panel width.
                        sp_detail.Children.Add(new TextBlock() { Text = item, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) });
                    }
                }
            }
            catch (Exception ex)
            {
                // If a step fails part way, the error is only logged, and the paragraphs already
                // added stay on show.
                LogHelper.WriteExceptionLog("Window_protocolDetail():" + ex.Message);
            }
        }

        private void DockPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void lb_continue_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The flag is set before Close so that it is ready when the caller's ShowDialog
            // returns. Closing the window any other way leaves it at its default, false.
            IsClickContinue = true;
            this.Close();
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            BrdContinue.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTTFocuse") as LinearGradientBrush : TryFindResource("btnBackGroundFocuse") as LinearGradientBrush;
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            BrdContinue.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTT") as LinearGradientBrush : TryFindResource("btnBackGround") as LinearGradientBrush;
        }
    }
}
