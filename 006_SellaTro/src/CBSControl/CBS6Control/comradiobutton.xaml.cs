/*
 * Image-based radio button: a label shows the text, and an image shows one of three resource
 * bitmaps for the normal, hover and checked states. BLCheck holds the checked flag and chooses
 * between the checked and normal images. The mouse handlers show the hover image only while the
 * button is unchecked, and a left click marks it checked. Size, text, tag and foreground pass
 * straight through to dpnlRbtn and lbContent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// ComRadioButton.xaml 的交互逻辑
    /// </summary>
    public partial class ComRadioButton : System.Windows.Controls.UserControl
    {
        private bool ismini = false;
        public bool IsMini
        {
            get
            {
                return ismini;
            }
            set
            {
                ismini = value;
            }
        }

        private string rdbtag;
        public string RDBTag
        {
            get
            {
                // The value lives on the label's Tag, and the getter calls ToString on it, so
                // reading before any value is set throws.
                return this.lbContent.Tag.ToString();
            }
            set
            {
                lbContent.Tag = value;
            }
        }

        public double RDBWidth
        {
            get
            {
                return dpnlRbtn.Width;
            }
            set
            {
                dpnlRbtn.Width=value;
            }
        }

        public double RDBHeight
        {
            get
            {
                return dpnlRbtn.Height;
            }
            set
            {
                dpnlRbtn.Height = value;
            }
        }

        private bool blcheck = false;
        public bool BLCheck
        {
            get
            {
                return blcheck;
            }
            set
            {
                // The image is swapped before the flag is stored, so the image matches the value
                // last assigned.
                if (value)
                {
                    this.imgBtn.Source = this.TryFindResource("imgradiobox_focused") as BitmapImage;
                }
                else
                {
                    this.imgBtn.Source = this.TryFindResource("imgradiobox_normal") as BitmapImage;
                }
                blcheck = value;
            }
        }

        private Brush rdbForeground;
        public Brush RDBForeground
        {
            get
            {
                return lbContent.Foreground;
            }
            set
            {
                lbContent.Foreground = value;
            }
        }
        private string rdbcontent;

        public string RDBContent
        {
            get
            {
                // Like RDBTag, the getter calls ToString on the label content, so it throws if no
                // content was ever set.
                return lbContent.Content.ToString();
            }
            set
            {
                lbContent.Content = value;
            }
        }

        public ComRadioButton()
        {
            InitializeComponent();
        }

        private void imgBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            // A checked button keeps its checked image while hovered.
            if (!this.BLCheck)
            {
                imgBtn.Source = this.TryFindResource("imgradiobox_hover") as BitmapImage;
            }

        }
        private void imgBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!this.BLCheck)
            {
                imgBtn.Source = this.TryFindResource("imgradiobox_normal") as BitmapImage;
            }
        }

        private void imgBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Writes the field directly instead of going through BLCheck but sets the same image.
            // A click can only check the button; in this class, unchecking goes through assigning
            // BLCheck = false.
            blcheck = true;
            imgBtn.Source = this.TryFindResource("imgradiobox_focused") as BitmapImage;
        }
    }
}
