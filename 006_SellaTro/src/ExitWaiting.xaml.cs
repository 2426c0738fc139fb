/*
 * Shows a waiting window and, once its XAML is loaded, fills label lbContent with the localized
 * text for YCUI197.
 */
using System.Windows;
using System.Windows.Controls;
using SellaTro.CBSDll;

namespace SellaTro
{
    /// <summary>
    /// ExitWaiting.xaml 的交互逻辑
    /// </summary>
    public partial class ExitWaiting : Window
    {
        public ExitWaiting()
        {
            InitializeComponent();
            lbContent.Content = LanguageStr.getLocalTrans("YCUI197");
        }
    }
}
