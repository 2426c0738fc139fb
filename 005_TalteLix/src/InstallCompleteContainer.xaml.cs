/*
 * The wizard's finished card shows the completion text and two tick boxes, one for the desktop
 * link and one for starting the client. Each click on a box image flips its flag and redraws the
 * box. The finish button acts on both flags and then raises CloseFormFunEvent so that the owner
 * can close the wizard. The captions and box images are set only in InstallCompleteContainerMain,
 * not in the constructor, so the owner has to call it before the card is seen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TalteLix
{
    /// <summary>
    /// InstallCompleteContainer.xaml 的交互逻辑
    /// </summary>
    public partial class InstallCompleteContainer : UserControl
    {
        /// <summary>
        /// The event carries no arguments; it only tells the owner that the finish button has done
        /// its work.
        /// </summary>
        public delegate void CloseFormFun();
        public event CloseFormFun CloseFormFunEvent;

        /// <summary>
        /// Both offers start ticked, as the XAML images show.
        /// </summary>
        private bool isDeskLnk = true;
        private bool isRunSoft = true;

        public InstallCompleteContainer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each box is drawn from its current flag, so calling this again after the user has
        /// clicked keeps the user's choice instead of resetting both ticks.
        /// </summary>
        public void InstallCompleteContainerMain()
        {
            lb_installComplete.Content = SetupCbs.GetValue("Interface/InstallComplete", "Text_InstallComplete");
            lb_deskLnk.Content = SetupCbs.GetValue("Interface/InstallComplete", "Text_DeskLnk");
            lb_runSoft.Content = SetupCbs.GetValue("Interface/InstallComplete", "Text_RunSoft");
            lb_complete.Content = SetupCbs.GetValue("Interface/InstallComplete", "Btn_Complete");
            image_deskLnk.Source = checkBoxImage(isDeskLnk);
            image_runSoft.Source = checkBoxImage(isRunSoft);
            BrdComplete.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTT") as LinearGradientBrush : TryFindResource("btnBackGround") as LinearGradientBrush;
        }

        /// <summary>
        /// The unticked image is the same for both brands; only the ticked image has a CBSTT
        /// version.
        /// </summary>
        private BitmapImage checkBoxImage(bool fp_isChosen)
        {
            if (!fp_isChosen)
            {
                return new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_checkbox_normal.png", UriKind.Absolute));
            }
            return (SetupCbs.IsCBSTT) ? new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/CBSTT/ic_checkbox_focused.png", UriKind.Absolute)) : new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_checkbox_focused.png", UriKind.Absolute));
        }

        /// <summary>
        /// The flag and the image change together, so the picture always matches what the finish
        /// button will do; two clicks bring back the first state.
        /// </summary>
        private void image_deskLnk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isDeskLnk = !isDeskLnk;
            image_deskLnk.Source = checkBoxImage(isDeskLnk);
        }

        private void image_runSoft_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isRunSoft = !isRunSoft;
            image_runSoft.Source = checkBoxImage(isRunSoft);
        }

        private void lb_complete_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The start-menu links are always made; the desktop link only when ticked. A failure
            // goes to the application's handler, which shows it.
            SetupCbs.CreateShortcut(isDeskLnk);
            // When unticked, the links are still made but the client is not started.
            if (isRunSoft)
            {
                SetupCbs.RunSoft();
            }
            // The null check lets the card work with no subscriber, which would otherwise throw
            // here.
            if (null != CloseFormFunEvent)
            {
                CloseFormFunEvent();
            }
        }

        /// <summary>
        /// Hovering swaps in the brand's focus brush; leaving puts back the plain brush that
        /// InstallCompleteContainerMain set.
        /// </summary>
        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            BrdComplete.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTTFocuse") as LinearGradientBrush : TryFindResource("btnBackGroundFocuse") as LinearGradientBrush;
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            BrdComplete.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTT") as LinearGradientBrush : TryFindResource("btnBackGround") as LinearGradientBrush;
        }
    }
}
