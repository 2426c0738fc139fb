/*
 * Shows one second-level menu entry: a label whose text and color callers set directly, next to a
 * stored SystemMenu that nothing here ties to that label.
 */
using SellaTro.Entity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// SecondMenuItem.xaml 的交互逻辑
    /// </summary>
    public partial class SecondMenuItem : UserControl
    {
        public SecondMenuItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Write-only; only sets the label text, not Value.
        /// </summary>
        public string LowerContent
        {
            set
            {
                lblValue.Content = value;
            }
        }
        private SystemMenu m_MenuVaue;
        public SystemMenu Value
        {
            get { return m_MenuVaue; }
            set { m_MenuVaue = value; }
        }

        /// <summary>
        /// Passes straight through to the label's Foreground with no backing field, so a get
        /// returns whatever brush the label currently has.
        /// </summary>
        public Brush FontForeground
        {
            get { return lblValue.Foreground; }
            set { lblValue.Foreground = value; }
        }
    }
}
