/*
 * Hosts the QRCodeLogin markup and does nothing beyond building its elements in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// QRCodeLogin.xaml 的交互逻辑
    /// </summary>
    public partial class QRCodeLogin : UserControl
    {
        public QRCodeLogin()
        {
            InitializeComponent();
        }
    }
}
