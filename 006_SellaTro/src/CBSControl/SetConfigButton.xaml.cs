/*
 * A control whose caption label is set from the translation key passed to ChangeLanguage.
 */
using SellaTro.CBSDll;
using System.Windows.Controls;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// SetConfigButton.xaml 的交互逻辑
    /// </summary>
    public partial class SetConfigButton : UserControl
    {
        public SetConfigButton()
        {
            InitializeComponent();
        }

        public void ChangeLanguage(string fp_key)
        {
            LanguageStr.ChangeLanguage_ContentControl1(fp_key, lbTitle, this.Dispatcher);
        }
    }
}
