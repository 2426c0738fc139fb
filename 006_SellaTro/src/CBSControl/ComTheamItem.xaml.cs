/*
 * A theme tile: it shows a Theam's description as label text and tooltip, loads its image from a
 * path built off the application's base directory, and highlights the label on hover. The slide
 * button splBtn can be animated with a storyboard supplied by the caller. When that storyboard
 * completes, the button's transform, animation and opacity are reset. The two-argument constructor
 * with isNull true empties splBtn and binds nothing, which leaves TheamData null.
 */
using SellaTro.Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// ComTheamItem.xaml 的交互逻辑
    /// </summary>
    public partial class ComTheamItem : UserControl
    {
        /// <summary>
        /// Kept so that StoryboardCompleted can remove the same storyboard from splBtn.
        /// </summary>
        private Storyboard sdbtheam = null;
        private Theam theamData;
        private string theamname = null;
        public Theam TheamData
        {
            get
            {
                return theamData;
            }
            set
            {
                theamData = value;
            }
        }
        public double splBtnOpacity
        {
            get
            {
                return splBtn.Opacity;
            }
            set
            {
                splBtn.Opacity = value;
            }
        }

        public void SetStoryboard(Storyboard storyboard)
        {
            sdbtheam = storyboard;   //将传进来的变量赋值给成员变量以便其他方法访问
            // The storyboard is begun as controllable, which is what lets Remove(splBtn) later
            // clear its clock; SnapshotAndReplace takes over from any animation already running on
            // the button.
            sdbtheam.Completed += new EventHandler(StoryboardCompleted);
            //通过动作起始点开始一个新的动画
            sdbtheam.Begin(splBtn, HandoffBehavior.SnapshotAndReplace, true);
        }
        //当前动画停止时的事件处理程序
        void StoryboardCompleted(object sender, EventArgs e)
        {
            //将滑动按钮的相对移动点的偏移的xy值初始化为0
            //为splBtn.RenderTransform赋一个新的实例
            splBtn.RenderTransform = new TranslateTransform();
            // Without removing the clock, the animated values would hold at their end state and
            // override the new transform and the reset opacity.
            sdbtheam.Remove(splBtn);   //清除动画终止点的偏移量
            splBtn.Opacity = 1;
        }
        public ComTheamItem()
        {
            InitializeComponent();
        }
        public ComTheamItem(Theam theam,bool isNull)
        {
            InitializeComponent();
            if (isNull)
            {
                this.splBtn.Children.Clear();
                return;
            }
            theamData = theam;
            bindTheam(theam);
        }
        public void SetEllipseFill(LinearGradientBrush myLinearGradientBrush)
        {
            BtnEll.Fill = myLinearGradientBrush;
        }
        public string TheamName
        {
            get{
                return theamname;
            }
            set{
                theamname = value;
            }
        }
        private void bindTheam(Theam tItem)
        {
            try
            {
                lbTheamName.Content = tItem.Desc;
                lbTheamName.ToolTip = tItem.Desc;             
                string s= AppDomain.CurrentDomain.BaseDirectory;
                // BaseDirectory ends with a backslash, so i is its last character; cutting four
                // more characters drops the last folder and its separator, e.g. "C:\App\Bin\"
                // becomes "C:\App", and ImgPath, which begins with a separator, is appended.
                int i = s.LastIndexOf("\\");
                s = s.Substring(0, i-4)+tItem.ImgPath;
                // If loading fails, for example because the image file is missing, the exception
                // is swallowed and the tile keeps its name but shows no image.
                imgTheam.ImageSource = new BitmapImage(new Uri(s));

            }
            catch(Exception)
            {
            }
        }
        private void BtnBlue_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        //鼠标移动到风格列表上
        private void BtnBlue_MouseEnter(object sender, MouseEventArgs e)
        {
            lbTheamName.Foreground = (SolidColorBrush)(TryFindResource("BorderLineColor") as SolidColorBrush);
        }
        //鼠标移出风格列表
        private void BtnBlue_MouseLeave(object sender, MouseEventArgs e)
        {
            // A tile whose check image is visible keeps the hover colour, so the selected theme
            // stays highlighted after the pointer leaves.
            if(ImgCheck.Visibility != Visibility.Visible)
            {
                lbTheamName.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
            }
        }

    }
}
