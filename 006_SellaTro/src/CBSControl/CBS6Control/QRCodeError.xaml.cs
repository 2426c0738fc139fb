/*
 * Shows a localized tip and button label, and swaps the button's brushes on hover. A left-button
 * press on the button raises QRCodeErrorClickEvent, so the host decides what happens next.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// QRCodeError.xaml 的交互逻辑
    /// </summary>
    public partial class QRCodeError : UserControl
    {
        public QRCodeError()
        {
            InitializeComponent();
            // ChangeLanguage writes to named elements that InitializeComponent creates, so it must
            // run after that call.
            ChangeLanguage();
        }

        public delegate void QRCodeErrorClick();
        public event QRCodeErrorClick QRCodeErrorClickEvent;

        public void ChangeLanguage()
        {
            tbTips.Text = CBSDll.LanguageStr.getLocalTrans("YCUI012");
            btnRetry.BtnText = CBSDll.LanguageStr.getLocalTrans("YCUI013");
        }

        private void btnRetry_MouseEnter(object sender, MouseEventArgs e)
        {
            // TryFindResource returns null when no resource with this key is in scope, and the
            // as-cast also gives null for a resource that is not a SolidColorBrush.
            btnRetry.BtnForeground = this.TryFindResource("BorderLineColor") as SolidColorBrush;
            btnRetry.BRDBrush = this.TryFindResource("BorderLineColor") as SolidColorBrush;
        }

        private void btnRetry_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the button restores fixed literal colours rather than the brushes it had
            // before the hover.
            btnRetry.BtnForeground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
            btnRetry.BRDBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BDC1CB"));
        }

        private void btnRetry_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The raise is skipped when no handler is subscribed.
            if(QRCodeErrorClickEvent != null)
            {
                QRCodeErrorClickEvent.Invoke();
            }
        }
    }
}
