/*
 * A tab-like label whose colours follow its selection state and whose caption can be set directly
 * or from a translation key. IsSelect recolours the border and the title, and Title copies its
 * text into the label.
 */
using SellaTro.CBSDll;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// LoginKeyTab.xaml 的交互逻辑
    /// </summary>
    public partial class LoginKeyTab : UserControl
    {
        private bool _IsSelect;
        private string _Title = "";

        public LoginKeyTab()
        {
            InitializeComponent();
        }

        public bool IsSelect
        {
            get
            {
                return _IsSelect;
            }

            set
            {
                // Unselected draws a dark grey border (#414142) with lighter grey text (#757677);
                // selected draws both in white. The colours are reapplied on every assignment,
                // even when the value is unchanged.
                if (!value)
                {
                    Color sss = (Color)ColorConverter.ConvertFromString("#757677");
                    Color sss1 = (Color)ColorConverter.ConvertFromString("#414142");
                    lbBorder.BorderBrush = new SolidColorBrush(sss1);
                    lbTitle.Foreground = new SolidColorBrush(sss);
                }
                else
                {
                    Color cc = (Color)ColorConverter.ConvertFromString("#FFFFFF");
                    Color cc1 = (Color)ColorConverter.ConvertFromString("#FFFFFF");
                    lbBorder.BorderBrush = new SolidColorBrush(cc1);
                    lbTitle.Foreground = new SolidColorBrush(cc);
                }
                _IsSelect = value;
            }
        }

        public string Title
        {
            get
            {
                return _Title;
            }

            set
            {
                lbTitle.Content = value;
                _Title = value;
            }
        }

        public void ChangeLanguage(string fp_key)
        {
            // Replaces the label content with the translated text for fp_key; _Title keeps the
            // last value given to Title, so Title and the shown text can then differ.
            LanguageStr.ChangeLanguage_ContentControl1(fp_key, lbTitle, this.Dispatcher);
        }
    }
}
