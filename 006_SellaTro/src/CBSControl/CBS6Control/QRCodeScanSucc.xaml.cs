/*
 * Shows a localized title and tip, set in the constructor and again each time the host calls
 * ChangeLanguage.
 */
using System.Windows;
using System.Windows.Controls;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// QRCodeScanSucc.xaml 的交互逻辑
    /// </summary>
    public partial class QRCodeScanSucc : UserControl
    {
        public QRCodeScanSucc()
        {
            InitializeComponent();
            ChangeLanguage();
        }

        public void ChangeLanguage()
        {
            lblTitle.Content = CBSDll.LanguageStr.getLocalTrans("YCUI010");
            tbTips.Text = CBSDll.LanguageStr.getLocalTrans("YCUI011");
        }
    }
}
