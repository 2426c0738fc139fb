using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// ImgLabelButton.xaml 的交互逻辑: a tool button of the main window, an icon with an optional
    /// caption under it and a count badge for unread items.
    /// </summary>
    public partial class ImgLabelButton
    {
        /// <summary>
        /// 点击委托
        /// </summary>
        public delegate void ImgLabelMouseLeftButtonDown(object sender);
        public event ImgLabelMouseLeftButtonDown ImgLabeMouseLeftButtonDownEvent;

        public ImgLabelButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// File name of the icon under Images/MiniMenuIcon.
        /// </summary>
        public string IconName
        {
            set
            {
                imgIcon.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/MiniMenuIcon/" + value, UriKind.Absolute));
            }
        }

        /// <summary>
        /// 标题; an empty title hides the caption.
        /// </summary>
        public string LabelTitle
        {
            set
            {
                lbTitle.Content = value;
                lbTitle.Visibility = string.IsNullOrEmpty(value) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// true gives the large icon (32), false the small one (16).
        /// </summary>
        public bool isBigOrSmall
        {
            set
            {
                imgIcon.Width = value ? 32 : 16;
                imgIcon.Height = value ? 32 : 16;
            }
        }

        /// <summary>
        /// 未读数量: shown in the badge when above 0, as 99+ above 99.
        /// </summary>
        public int NoticesCount
        {
            set
            {
                txtCount.Text = value > 99 ? "99+" : value.ToString();
                brdCount.Visibility = value > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#EBECF0"));
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Background = Brushes.Transparent;
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ImgLabeMouseLeftButtonDownEvent != null)
            {
                ImgLabeMouseLeftButtonDownEvent(this);
            }
        }
    }
}
