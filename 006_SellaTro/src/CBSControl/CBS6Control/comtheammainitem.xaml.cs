/*
 * Theme tile that shows a theme's description and preview image and changes its background on
 * hover. The constructor that takes a Theam stores it and fills the label and images through
 * bindTheam. The parameterless constructor leaves them as the markup defines them. TheamName is a
 * separate field that bindTheam never sets.
 */
using System; 
using System.Windows;
using System.Windows.Controls; 
using System.Windows.Input;
using System.Windows.Media; 
using System.Windows.Media.Imaging; 

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// ComTheamMainItem.xaml 的交互逻辑
    /// </summary>
    public partial class ComTheamMainItem : System.Windows.Controls.UserControl
    {
        private SellaTro.Entity.Theam theamData;
        public SellaTro.Entity.Theam TheamData
        {
            get
            {
                return this.theamData;
            }
            set
            {
                this.theamData = value;
            }
        }

        private string theamname;
        public string TheamName
        {
            get
            {
                return this.theamname;
            }
            set
            {
                this.theamname = value;
            }
        }

        public ComTheamMainItem()
        {
            InitializeComponent();
        }


        public ComTheamMainItem(SellaTro.Entity.Theam theam)
            : this()
        {
            theamData = theam;

            // Binding runs after InitializeComponent through this(), so the named elements already
            // exist when bindTheam assigns them.
            bindTheam(theam);
        }


        private void bindTheam(SellaTro.Entity.Theam tItem)
        {
            try
            {
                lbTheamName.Content = tItem.Desc;

                string appPath = System.AppDomain.CurrentDomain.BaseDirectory;
                // The path is built from the base directory with the characters from four before
                // its last backslash onward dropped, then ImgPathMain appended. For example,
                // "C:\App\bin\" has its last backslash at index 10, so Substring(0, 6) gives
                // "C:\App", to which ImgPathMain is added.
                int servicePath = appPath.LastIndexOf(@"\");
                appPath = appPath.Substring(0, servicePath - 4) + tItem.ImgPathMain;

                // new Uri needs an absolute path. If it or the bitmap load throws, or tItem is
                // null, the catch ends binding and the later images are left unset.
                imgTheam.ImageSource = new BitmapImage(new Uri(appPath));
                ImgCheck.ImageSource = this.TryFindResource("Imgpic_skin_selected") as BitmapImage;
            }
            catch (Exception ex)
            {


            }
        }

        private void splBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover colour; MouseLeave resets the background to white rather than to whatever it
            // was before.
            splBtn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#EBECEF"));
        }
        private void splBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            splBtn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
        }
    }
}
