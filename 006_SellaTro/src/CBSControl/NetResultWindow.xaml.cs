/*
 * A movable dialog that shows detail text under a localized title and start line. It has an OK
 * border-button whose background brush changes on hover, and a close image. Both the OK button and
 * the close image close the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;


namespace SellaTro.CBSControl
{
    /// <summary>
    /// NetResultWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NetResultWindow : Window
    {
        /// <summary>
        /// Wraps the detail TextBlock; reading returns its current text.
        /// </summary>
        public string txtBlckDetailstr
        {
            get { return this.txtBlckDetail.Text.ToString(); }
            set { this.txtBlckDetail.Text = value; }
        }

        public NetResultWindow()
        {
            InitializeComponent();
            this.lbTitle.Content = SellaTro.CBSDll.LanguageStr.getTranStr("WSLG043");
            this.tbckStart.Text = SellaTro.CBSDll.LanguageStr.getTranStr("WSLG019");
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // The OK button starts with the normal brush. If the resource is missing or is not a
            // LinearGradientBrush, the as cast leaves the background null.
            this.BrdOKBTN.Background = this.TryFindResource("btnOutBg") as LinearGradientBrush;
           
        }

        /// <summary>
        /// 关闭窗口事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrdOKBTN_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 关闭窗口事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Shows the click brush just before the window closes.
            this.BrdOKBTN.Background = this.TryFindResource("btnClickBg") as LinearGradientBrush;

            this.Close();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, hence the check.
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }

        #region 悬浮效果


        private void BrdOKBTN_MouseEnter(object sender, MouseEventArgs e)
        {
            this.BrdOKBTN.Background = this.TryFindResource("btnEnterBg") as LinearGradientBrush;
        }

        private void BrdOKBTN_MouseLeave(object sender, MouseEventArgs e)
        {
            this.BrdOKBTN.Background = this.TryFindResource("btnOutBg") as LinearGradientBrush;
        }
        #endregion
    }
}
