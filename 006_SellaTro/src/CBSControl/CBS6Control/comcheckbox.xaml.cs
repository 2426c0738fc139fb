/*
 * A checkbox drawn as an image next to a label: the image source shows one of three resource
 * bitmaps, normal, hover or focused, chosen by the checked state kept in blcheck. The BLCheck
 * setter and the click handler both keep that field and the image in step. The hover handlers
 * change the image only while the box is unchecked, so a checked box keeps its focused image. The
 * RDB properties pass values through to the label lbContent.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// ComCheckBox.xaml 的交互逻辑
    /// </summary>
    public partial class ComCheckBox : UserControl
    {
        /// <summary>
        /// This value is stored and read back but does not change how the control looks.
        /// </summary>
        private bool ismini;
        public bool IsMini
        {
            set
            {
                ismini = value;
            }
            get
            {
                return ismini;
            }
        }

        public string RDBTag
        {
            set
            {
                lbContent.Tag = value;
            }
            get
            {
                return lbContent.Tag.ToString();
            }
        }

        private bool blcheck;
        public bool BLCheck
        {
            set
            {
                // Setting the property in code picks the same images that a click would, so the
                // two paths give the same result.
                if (value == true)
                {
                    imgBtn.Source = this.TryFindResource("imgcheckbox_focused") as BitmapImage;
                }
                else
                {
                    imgBtn.Source = this.TryFindResource("imgcheckbox_normal") as BitmapImage;
                }
                blcheck = value;
            }
            get
            {
                return blcheck;
            }
        }

        public System.Windows.Media.Brush RDBForeground
        {
            set
            {
                lbContent.Foreground = value;
            }
            get
            {
                return lbContent.Foreground;
            }
        }

        public string RDBContent
        {
            set
            {
                lbContent.Content = value;
            }
            get
            {
                return lbContent.Content.ToString();
            }
        }

        public ComCheckBox()
        {
            InitializeComponent();
            // The box starts unchecked in the normal image, which matches blcheck's default of
            // false.
            imgBtn.Source = this.TryFindResource("imgcheckbox_normal") as BitmapImage;
        }

        private void imgBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            if (BLCheck == false)
            {
                imgBtn.Source = this.TryFindResource("imgcheckbox_hover") as BitmapImage;
            }
        }

        private void imgBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            if (BLCheck == false)
            {
                imgBtn.Source = this.TryFindResource("imgcheckbox_normal") as BitmapImage;
            }
        }

        /// <summary>
        /// A click flips the field and the image directly instead of going through the BLCheck
        /// setter; no event is raised, so an owner has to read BLCheck to learn the state.
        /// </summary>
        private void dpnlChkbtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (BLCheck == false)
            {
                blcheck = true;
                imgBtn.Source = this.TryFindResource("imgcheckbox_focused") as BitmapImage;
            }
            else
            {
                blcheck = false;
                imgBtn.Source = this.TryFindResource("imgcheckbox_normal") as BitmapImage;
            }
        }
    }
}
