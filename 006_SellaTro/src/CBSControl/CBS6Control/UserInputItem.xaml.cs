using System.Windows.Input;
using System.Windows.Media;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// UserInputItem.xaml 的交互逻辑: one user name in the drop-down list of a user input.
    /// </summary>
    public partial class UserInputItem
    {
        /// <summary>
        /// 选择用户委托
        /// </summary>
        public delegate void UserItemClick(string strName);
        public event UserItemClick UserItemClickEvent;

        public UserInputItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName
        {
            set { lbUserName.Content = value; }
            get { return lbUserName.Content as string; }
        }

        /// <summary>
        /// Highlights the item as the current name when the list opens; moving the mouse off it
        /// clears the highlight.
        /// </summary>
        public void setSelected()
        {
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#EBECF0"));
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#EBECF0"));
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (UserItemClickEvent != null)
            {
                UserItemClickEvent(UserName);
            }
        }
    }
}
