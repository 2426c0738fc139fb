/*
 * Turns a label inside a border into a button with three background looks: pointer over, pointer
 * away and click. Each look uses its solid brush from the BackColor_* properties when one has been
 * set, and otherwise a gradient brush found in resources by key. A left-button release on the
 * label paints the click look and then raises BtnMouseLeftClickEvent, while ControlMouseEnter,
 * ControlMouseLeave and label1_MouseLeftButtonUp_1 switch between the other looks. Every public
 * property is write-only and either applies its value at once or stores it for the next state
 * change.
 */
using SellaTro.CBSDll;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// BtnMsgBox.xaml 的交互逻辑
    /// </summary>
    public partial class BtnMsgBox : UserControl
    {
        public BtnMsgBox()
        {
            InitializeComponent();

            // TryFindResource gives null for a missing key, and the as cast gives null for a brush
            // that is not a gradient. When no solid brush is set, a null gradient then clears the
            // background for that look.
            LinearGradientBrush_mouseEnter = this.TryFindResource("btnEnterBg") as LinearGradientBrush;
            LinearGradientBrush_mouseLeave = this.TryFindResource("btnOutBg") as LinearGradientBrush;
            LinearGradientBrush_mouseClick = this.TryFindResource("btnClickBg") as LinearGradientBrush;
            // No setter can run before the constructor finishes, so color_mouseLeave is still null
            // here and the leave gradient is always the first background.
            if (color_mouseLeave != null)
            {
                this.bd1.Background = color_mouseLeave;
            }
            else {
                this.bd1.Background = LinearGradientBrush_mouseLeave;
            }

            label1.MouseLeftButtonUp += new MouseButtonEventHandler(label1_MouseLeftButtonUp);
        }

        #region 变量

        SolidColorBrush color_mouseEnter;
        SolidColorBrush color_mouseLeave;
        SolidColorBrush color_mouseClick;

        LinearGradientBrush LinearGradientBrush_mouseEnter;
        LinearGradientBrush LinearGradientBrush_mouseLeave;
        LinearGradientBrush LinearGradientBrush_mouseClick;

        #endregion

        #region 方法

        private void label1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The click look is applied before subscribers run, so they see it already in place.
            if (color_mouseClick != null)
            {
                this.bd1.Background = color_mouseClick;
            }
            else
            {
                this.bd1.Background = LinearGradientBrush_mouseClick;
            }


            if (BtnMouseLeftClickEvent != null)
            {
                BtnMouseLeftClickEvent(sender, e);
            }
        }
        /// <summary>
        /// 鼠标点击事件
        /// </summary>
        public delegate void BtnMouseLeftClick(object sender, MouseButtonEventArgs e);
        public event BtnMouseLeftClick BtnMouseLeftClickEvent;

        #endregion

        #region 属性

        /// <summary>
        /// 按钮文本内容
        /// </summary>
        public string TextStr
        {
            set {
                label1.Content = value;
            }
        }
        /// <summary>
        /// 按钮文本颜色
        /// </summary>
        public SolidColorBrush FontColor
        {
            set
            {
                label1.Foreground = value;
            }
        }
        /// <summary>
        /// 按钮背景颜色
        /// </summary>
        public SolidColorBrush BackColor
        {
            // Changes the current background and also becomes the leave colour, so the button
            // returns to it after a hover. BackColor_mouseLeave only stores its colour until the
            // next leave.
            set
            {
                bd1.Background = value;
                color_mouseLeave = value;
            }
        }
        /// <summary>
        /// 背景鼠标进入颜色
        /// </summary>
        public SolidColorBrush BackColor_mouseEnter
        {
            set {
                color_mouseEnter = value;
            }
        }
        /// <summary>
        /// 背景鼠标离开颜色
        /// </summary>
        public SolidColorBrush BackColor_mouseLeave
        {
            set
            {
                color_mouseLeave = value;
            }
        }
        /// <summary>
        /// 背景按钮按下颜色
        /// </summary>
        public SolidColorBrush BackColor_mouseClick
        {
            set
            {
                color_mouseClick = value;
            }
        }
        /// <summary>
        /// 按钮边框颜色
        /// </summary>
        public SolidColorBrush BdColor
        {
            set
            {
                bd1.BorderBrush = value;
            }
        }
        /// <summary>
        /// 边框粗细
        /// </summary>
        public double BdThickness
        {
            set
            {
                // One value is used for all four sides; 1.5 gives a 1.5-unit border everywhere.
                bd1.BorderThickness = new Thickness(value);
            }
        }
        /// <summary>
        /// 按钮文本大小
        /// </summary>
        public double TextFontSize
        {
            set
            {
                label1.FontSize = value;
            }
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 进入样式
        /// </summary>
        private void ControlMouseEnter(object sender, MouseEventArgs e)
        {
            // A solid brush, when set, wins over the gradient; leave and click follow the same
            // order.
            if (color_mouseEnter != null)
            {
                bd1.Background = color_mouseEnter;
            }
            else
            {
                bd1.Background = LinearGradientBrush_mouseEnter;
            }
        }
        /// <summary>
        /// 离开样式
        /// </summary>
        private void ControlMouseLeave(object sender, MouseEventArgs e)
        {
            if (color_mouseLeave != null)
            {
                bd1.Background = color_mouseLeave;
            }
            else
            {
                bd1.Background = LinearGradientBrush_mouseLeave;
            }
        }

        /// <summary>
        /// 按钮松开时恢复进入状态
        /// </summary>
        private void label1_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            // After a release the pointer is still over the label, so the enter look is restored
            // instead of the leave look.
            if (color_mouseEnter != null)
            {
                bd1.Background = color_mouseEnter;
            }
            else
            {
                bd1.Background = LinearGradientBrush_mouseEnter;
            }
        }

        /// <summary>
        /// 设置语言
        /// </summary>
        /// <param name="fp_key"></param>
        public void ChangeLanguage(string fp_key)
        {
            LanguageStr.ChangeLanguage_ContentControl1(fp_key, this.label1, this.Dispatcher);
        }

        #endregion
    }
}
