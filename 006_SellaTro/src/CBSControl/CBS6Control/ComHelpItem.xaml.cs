using System.Windows.Input;
using System.Windows.Media;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// ComHelpItem.xaml 的交互逻辑: one entry of the help pop-up, an icon and a caption.
    /// </summary>
    public partial class ComHelpItem
    {
        public ComHelpItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 图标
        /// </summary>
        public ImageSource imgHelpImg
        {
            set { imgHelp.Source = value; }
        }

        /// <summary>
        /// 文字
        /// </summary>
        public string labHelpValue
        {
            set { labHelp.Content = value; }
        }

        /// <summary>
        /// Width of the entry, set to the pop-up's column width for the current language.
        /// </summary>
        public double SetStpnlHelpWidth
        {
            set { StpnlHelp.Width = value; }
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            StpnlHelp.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#EBECF0"));
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            StpnlHelp.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
        }
    }
}
