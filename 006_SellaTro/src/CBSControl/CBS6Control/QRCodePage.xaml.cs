/*
 * Shows a localized title and tip over a QR code area. A click on that area raises
 * QRCodePageClickEvent only while the refresh image is visible, and each press writes a trace line
 * to the console.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// QRCodePage.xaml 的交互逻辑
    /// </summary>
    public partial class QRCodePage : UserControl
    {
        public QRCodePage()
        {
            InitializeComponent();
            ChangeLanguage();
        }

        public delegate void QRCodePageClick();
        public event QRCodePageClick QRCodePageClickEvent;

        public void ChangeLanguage()
        {
            lblTitle.Content = CBSDll.LanguageStr.getLocalTrans("YCUI007");
            tbTips.Text = CBSDll.LanguageStr.getLocalTrans("YCUI008");
        }

        private void grdImgQRCode_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Console.WriteLine("grdImgQRCode_MouseLeftButtonDown");
            // While imgRefresh is hidden, clicks are ignored, so the host gets a request only when
            // the page shows the refresh image.
            if(imgRefresh.Visibility == Visibility.Visible && QRCodePageClickEvent != null)
            {
                Console.WriteLine(" true -> QRCodePageClickEvent");
                QRCodePageClickEvent.Invoke();
            }
        }
    }
}
