/*
 * A row in TabContainer's drop-down list that shows one tab title in a label.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// TabListItem.xaml 的交互逻辑
    /// </summary>
    public partial class TabListItem : UserControl
    {
        private string tabTitle;
        public TabListItem()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Backed by the label itself: the getter reads the label's Content back as text, so the
        /// value is whatever the label currently shows.
        /// </summary>
        public string TabTitle
        {
            get
            {
                return lbTitle.Content.ToString();
            }
            set
            {
                lbTitle.Content = value;
            }
        }
    }
}
