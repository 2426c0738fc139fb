/*
 * A window whose only code is an optional size given at construction; its look comes from its
 * XAML.
 */
using System.CodeDom.Compiler;
using System.Windows;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// TransparentWin.xaml 的交互逻辑
    /// </summary>
    public partial class TransparentWin : Window
    {
        public TransparentWin()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Applies the given width and height after the XAML has loaded, so they override any size
        /// set there.
        /// </summary>
        public TransparentWin(double width,double height)
        {
            InitializeComponent();
            this.Width = width;
            this.Height = height;
        }
    }
}
