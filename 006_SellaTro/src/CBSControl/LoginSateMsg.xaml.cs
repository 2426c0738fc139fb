using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// LoginSateMsg.xaml 的交互逻辑: the login window's message block. Each progress message the
    /// base DLL sends during login is added as a line; the block shows only while it holds one.
    /// </summary>
    public partial class LoginSateMsg
    {
        public LoginSateMsg()
        {
            InitializeComponent();
            ApplySkin();
        }

        /// <summary>
        /// 添加登录消息
        /// </summary>
        public void addLoginMessage(string strMsg)
        {
            if (string.IsNullOrEmpty(strMsg))
            {
                return;
            }
            TextBlock txtMsg = new TextBlock();
            txtMsg.Text = strMsg;
            txtMsg.TextWrapping = TextWrapping.Wrap;
            txtMsg.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
            txtMsg.Margin = new Thickness(0, 2, 0, 2);
            stpnlMsg.Children.Add(txtMsg);
            this.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 清空消息
        /// </summary>
        public void ClearMsg()
        {
            stpnlMsg.Children.Clear();
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 换肤: takes the theme colour of the current skin for the block's edge.
        /// </summary>
        public void ApplySkin()
        {
            SolidColorBrush skinBrush = this.TryFindResource("BorderLineColor") as SolidColorBrush;
            if (skinBrush != null)
            {
                brdMsg.BorderBrush = skinBrush;
            }
        }
    }
}
