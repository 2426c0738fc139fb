/*
 * A wizard page that makes the user tick an agreement box before its Next button acts.
 * CheckProtocolContainerMain must run before the page is shown: it loads the label texts, the Next
 * background brush and the initial dimming. Each click on the checkbox image flips isChosen, swaps
 * the image and re-dims or undims Next through IsChosenChanged. Previous and Next (Next only while
 * ticked) raise CheckProtocolFunEvent with a page name and set IsCLose. A click on the protocol
 * label raises ProtocolDetailFunEvent.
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
    /// CheckProtocolContainer.xaml 的交互逻辑
    /// </summary>
    public partial class CheckProtocolContainer : UserControl
    {
        /// <summary>
        /// Handlers receive the name of the page to switch to: "grid1" for Previous and
        /// "checkinstallctn" for Next.
        /// </summary>
        public delegate void CheckProtocolFun(string ContainerName);
        public event CheckProtocolFun CheckProtocolFunEvent;

        /// <summary>
        /// Raised with no arguments when the protocol label is clicked; what gets shown is left to
        /// the subscriber.
        /// </summary>
        public delegate void ProtocolDetailFun();
        public event ProtocolDetailFun ProtocolDetailFunEvent;

        /// <summary>
        /// Starts false, so Next begins dimmed and inert. It is public, but the checkbox image and
        /// Next's opacity follow it only when IsChosenChanged runs, through Main or a checkbox
        /// click.
        /// </summary>
        public bool isChosen = false;
        /// <summary>
        /// False after leaving through Previous and true after leaving through Next with the box
        /// ticked; nothing else in this control changes it.
        /// </summary>
        public bool IsCLose { get; set; }
        public CheckProtocolContainer()
        {
            InitializeComponent();          
        }

        public void CheckProtocolContainerMain()
        {
            lb_next.Content = SetupCbs.GetValue("Interface/WelcomeCheck", "Btn_Next");
            lb_pre.Content = SetupCbs.GetValue("Interface/WelcomeCheck", "Btn_Pre");
            lb_readAgree.Content = SetupCbs.GetValue("Interface/WelcomeCheck", "Text_Agreed");
            lb_installProtocol.Content = SetupCbs.GetValue("Interface/WelcomeCheck", "Text_Protocol");
            // Under IsCBSTT the "TT" gradient is used. The hover handlers switch between the same
            // pair of resources.
            bd_next.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTT") as LinearGradientBrush : TryFindResource("btnBackGround") as LinearGradientBrush;
            IsChosenChanged();
        }

        /// <summary>
        /// Changes appearance only: opacity 1 when ticked and 0.5 when not. Whether Next responds
        /// is checked separately in lb_next_MouseLeftButtonDown.
        /// </summary>
        private void IsChosenChanged()
        {
            if (isChosen)
            {
                bd_next.Opacity = 1;
                
            }
            else
            {
                bd_next.Opacity = 0.5;
            }
        }

        private void image_chosenBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The image is chosen from the state before the toggle. Ticked goes back to the normal
            // image; unticked gets the focused image, which has an IsCBSTT variant.
            if(isChosen)
            {
                image_chosenBox.Source = new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_checkbox_normal.png", UriKind.Absolute));
            }
            else
            {
                image_chosenBox.Source = (SetupCbs.IsCBSTT) ? new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/CBSTT/ic_checkbox_focused.png", UriKind.Absolute)) : new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_checkbox_focused.png", UriKind.Absolute));
            }
            
            // The flip must come after the image branch, because that branch reads the old value.
            isChosen = !isChosen;
            IsChosenChanged();
        }

        private void lb_installProtocol_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ProtocolDetailFunEvent != null)
        	{
        		 ProtocolDetailFunEvent();
        	} 
        }

        private void lb_pre_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsCLose = false;

            if (null != CheckProtocolFunEvent)
            {
                CheckProtocolFunEvent("grid1");
            }

        }

        /// <summary>
        /// Next is highlighted on hover only while the box is ticked, so a dimmed Next gives no
        /// hover feedback.
        /// </summary>
        private void bd_next_MouseEnter(object sender, MouseEventArgs e)
        {
            if(isChosen)
            {
                bd_next.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTTFocuse") as LinearGradientBrush : TryFindResource("btnBackGroundFocuse") as LinearGradientBrush;
            }
        }

        private void bd_next_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isChosen)
            {
                bd_next.Background = (SetupCbs.IsCBSTT) ? TryFindResource("btnBackGroundTT") as LinearGradientBrush : TryFindResource("btnBackGround") as LinearGradientBrush;
            }
        }

        private void lb_next_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // While the box is unticked the click is ignored: no event is raised and IsCLose keeps
            // its value.
            if (isChosen)
            {
                if (null != CheckProtocolFunEvent)
                {
                    CheckProtocolFunEvent("checkinstallctn");
                }
                // This is set after the handlers run, so subscribers still see the previous
                // IsCLose value during the event.
                IsCLose = true;
            }
        }

        private void image_chosenBox_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover art is shown only while unticked; a ticked box keeps its focused image when
            // the mouse enters or leaves.
            if(!isChosen)
            {
                image_chosenBox.Source = (SetupCbs.IsCBSTT) ? new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/CBSTT/ic_checkbox_hover.png", UriKind.Absolute)) : new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_checkbox_hover.png", UriKind.Absolute));
            }
        }

        private void image_chosenBox_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!isChosen)
            {
                image_chosenBox.Source = new BitmapImage(new Uri("pack://application:,,,/Setup;component/image/ic_checkbox_normal.png", UriKind.Absolute));
            }
        }
    }
}
