/*
 * WPF user control code-behind that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace SellaTro.CommonControl
{
    /// <summary>
    /// RadiusCombox.xaml 的交互逻辑
    /// </summary>
    public partial class RadiusCombox : UserControl
    {
        public RadiusCombox()
        {
            // Builds the content from XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
