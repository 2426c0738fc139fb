/*
 * Tooltip body made of a title label, an arrow image and a text block; its properties pass values
 * straight to those elements.
 */
using System.Windows;
using System.Windows.Controls;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// ComTextBlockToolTip.xaml 的互動邏輯
    /// </summary>
    public partial class ComTextBlockToolTip : System.Windows.Controls.UserControl
    {
        public  void SetLabTooltipVisible(bool IsShow)
        {
            // Collapsed rather than Hidden, so a hidden title also gives up its layout space.
            this.labTooltipTitle.Visibility = IsShow ? Visibility.Visible : Visibility.Collapsed;
        }
        public string LabTooltipTitle
        {
            get
            {
                // Throws if the title content was never set, since ToString is called on it.
                return this.labTooltipTitle.Content.ToString();
            }
            set
            {
                this.labTooltipTitle.Content = value;
            }
        }
        public Thickness SetimgarrowMargin
        {
            set
            {
                this.imgarrow.Margin = value;
                // Setting any margin also pins the arrow to vertical centre, replacing the
                // alignment it had before.
                this.imgarrow.VerticalAlignment = VerticalAlignment.Center;
            }
        }
        public string TxtblTooltip
        {
            get
            {
                return this.txtblTooltip.Text.ToString();
            }
            set
            {
                this.txtblTooltip.Text = value;
            }
        }

        public ComTextBlockToolTip()
        {
            this.InitializeComponent();
        }
    }
}
