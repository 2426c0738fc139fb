using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SellaTro.Entity;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// UserMenuItem.xaml 的交互逻辑: one entry of the user menu; the menu it stands for is kept in
    /// SysMenu for the click handler.
    /// </summary>
    public partial class UserMenuItem
    {
        public UserMenuItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 菜单名称
        /// </summary>
        public string MenuValue
        {
            set
            {
                if (value != null)
                {
                    LbTitle.Content = value;
                }
            }
            get
            {
                return LbTitle.Content as string;
            }
        }

        /// <summary>
        /// 菜单
        /// </summary>
        public SystemMenu SysMenu { get; set; }

        /// <summary>
        /// Shows the arrow of an entry that opens a sub-panel.
        /// </summary>
        public void SetImgrightarrowShow(bool isShow)
        {
            imgrightarrow.Visibility = isShow ? Visibility.Visible : Visibility.Collapsed;
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#EBECF0"));
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
        }
    }
}
