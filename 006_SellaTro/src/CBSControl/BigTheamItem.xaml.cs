/*
 * Displays one Theam as a description label and an image, and shows a 2-pixel border while the
 * pointer is over the image. The image path is the application base directory with its last folder
 * dropped, followed directly by the theme's ImgPath.
 */
using SellaTro.Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// BigTheamItem.xaml 的交互逻辑
    /// </summary>
    public partial class BigTheamItem : UserControl
    {
        private Theam theamData;

        public Theam TheamData
        {
            get { return theamData; }
            set { theamData = value; }
        }

        public BigTheamItem()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Only this constructor binds; assigning TheamData later stores the value but does not
        /// refresh the label or the image.
        /// </summary>
        public BigTheamItem(Theam theam) : this()
        {
            this.theamData = theam;
            bindTheam(theam);
        }

        private void bindTheam(Theam tItem)
        {
            // A failure anywhere, such as an invalid path, is swallowed, and whatever was set
            // before it stays in place.
            try
            {
                this.lbDesc.Content = tItem.Desc;
                string t_theamPath = AppDomain.CurrentDomain.BaseDirectory;
                int t_index = t_theamPath.LastIndexOf(@"\");
                // C:\App\bin\ becomes C:\App, and ImgPath is appended with no separator added.
                t_theamPath = t_theamPath.Substring(0, t_index - 4);
                t_theamPath = t_theamPath + tItem.ImgPath;
                this.imgTheam.Source = new BitmapImage(new Uri(t_theamPath));
            }
            catch (System.Exception)
            {

            }
        }

        private void imgTheam_MouseEnter(object sender, MouseEventArgs e)
        {
            bdBg.BorderThickness = new Thickness(2);
        }

        private void imgTheam_MouseLeave(object sender, MouseEventArgs e)
        {
            bdBg.BorderThickness = new Thickness(0);
        }
    }
}
