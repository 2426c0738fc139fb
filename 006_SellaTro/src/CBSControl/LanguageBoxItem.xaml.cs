using System.Windows.Input;
using System.Windows.Media;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// LanguageBoxItem.xaml 的交互逻辑: one language of the language chooser, shown in its own
    /// name whatever the current language is.
    /// </summary>
    public partial class LanguageBoxItem
    {
        private int boxType;
        private bool isChosen;

        public LanguageBoxItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Language code: 936 Simplified Chinese, 950 Traditional Chinese, 437 English.
        /// </summary>
        public int BoxType
        {
            get { return boxType; }
            set
            {
                boxType = value;
                ChangeLanguage(string.Empty);
            }
        }

        /// <summary>
        /// The chosen item stands in the header of the chooser; the others wait in its pop-up.
        /// </summary>
        public bool IsChosen
        {
            get { return isChosen; }
            set
            {
                isChosen = value;
                lbLanguage.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(value ? "#1B7CF8" : "#58627C"));
                this.Background = Brushes.Transparent;
            }
        }

        /// <summary>
        /// 改变语言: sets the caption for BoxType. fp_key is not used, since each language keeps
        /// its own name.
        /// </summary>
        public void ChangeLanguage(string fp_key)
        {
            switch (boxType)
            {
                case 936:
                    lbLanguage.Content = "简体中文";
                    break;
                case 950:
                    lbLanguage.Content = "繁體中文";
                    break;
                case 437:
                    lbLanguage.Content = "English";
                    break;
                default:
                    lbLanguage.Content = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// The caption, so that the chooser can keep the current language by name.
        /// </summary>
        public override string ToString()
        {
            return lbLanguage.Content as string;
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!isChosen)
            {
                this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#EBECF0"));
            }
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Background = Brushes.Transparent;
        }
    }
}
