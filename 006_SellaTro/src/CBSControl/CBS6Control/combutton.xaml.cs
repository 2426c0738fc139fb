/*
 * A reusable button built from a border, bdBtn, and a text label, lbButtonText, where each public
 * property reads or writes a visual property of one of those two elements. The constructor gives
 * the border the "btnOutBg" gradient from resources. The mouse enter and leave handlers swap the
 * border's look on hover. Filled buttons switch between the "btnEnterBg" and "btnOutBg" gradients.
 * Buttons whose background is transparent or white keep their background and change only the
 * border.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Brushes = System.Windows.Media.Brushes;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// ComButton.xaml 的交互逻辑
    /// </summary>
    public partial class ComButton : UserControl
    {
        public ComButton()
        {
            InitializeComponent();
            // A FrameworkElement's Width and Height default to NaN, so the border sizes itself to
            // its content until BtnWidth or BtnHeight is set.
            bdBtn.Width = this.Width;
            bdBtn.Height = this.Height;
            bdBtn.Background = this.TryFindResource("btnOutBg") as LinearGradientBrush;
        }
        private double btnWidth;
        public double BtnWidth
        {
            get
            { return bdBtn.Width; }
            set
            {
                // The control and its border are given the same width so that they stay the same
                // size; the getter reads the width back from the border.
                this.Width = value;
                bdBtn.Width = value;
                btnWidth = value;
            }
        }

        private double btnHeight;
        public double BtnHeight
        {
            get
            { return bdBtn.Height; }
            set
            {
                // Height is kept in step the same way as BtnWidth.
                this.Height = value;
                bdBtn.Height = value;
            }
        }

        private string btnText;
        public string BtnText
        {
            get
            { return lbButtonText.Content.ToString(); }
            set
            {
                lbButtonText.Content = value;
            }
        }

        private Brush btnForeground;
        public Brush BtnForeground
        {
            get
            {
                return lbButtonText.Foreground;
            }
            set
            {
                lbButtonText.Foreground = value;
            }
        }

        private Thickness btnthickness;
        public Thickness Btnthickness
        {
            set
            {
                bdBtn.BorderThickness = value;
            }
            get
            {
                return btnthickness;
            }
        }

        private Brush btnBackGround;
        public Brush BtnBackGround
        {
            set
            {
                bdBtn.Background = value;
            }
            get
            {
                return bdBtn.Background;
            }
        }
        private Brush brdBrush;
        public Brush BRDBrush
        {
            set
            {
                bdBtn.BorderBrush = value;
            }
            get
            {
                return bdBtn.BorderBrush;
            }
        }

        private double btnFontSize;
        public double BtnFontSize
        {
            get
            {
                return lbButtonText.FontSize;
            }
            set
            {
                lbButtonText.FontSize = value;
            }
        }
        public CornerRadius BtnCornerRadius
        {
            get
            {
                return bdBtn.CornerRadius;
            }
            set
            {
                bdBtn.CornerRadius = value;
            }
        }
        private void bdBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            // The checks compare object references with the shared Brushes.Transparent and
            // Brushes.White instances, so any other white brush counts as filled and gets the
            // gradient.
            if (BtnBackGround != Brushes.Transparent && BtnBackGround != Brushes.White)
            {
                bdBtn.Background = this.TryFindResource("btnEnterBg") as LinearGradientBrush;
            }
            // On hover the border always takes the enter gradient, whatever the background is.
            bdBtn.BorderBrush = this.TryFindResource("btnEnterBg") as LinearGradientBrush;
        }

        private void bdBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            if (BtnBackGround != Brushes.Transparent && BtnBackGround != Brushes.White)
            {
                // Filled buttons return here, which leaves the border brush as the hover handler
                // set it.
                bdBtn.Background = this.TryFindResource("btnOutBg") as LinearGradientBrush;
                return;
            }
            // Reached only for transparent or white buttons, which get a fixed solid border colour
            // back.
            bdBtn.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E0E4ED"));
        }
    }
}
