/*
 * Shows one sub-menu entry, optionally with an update-count badge, and slides its label sideways
 * as a marquee. The LowerContent setter splits "title|count" text into the label and the badge.
 * The mouse enter and leave handlers recolor the label and set two flags. moveTimer_Tick reads
 * those flags and moves the label's left margin by 0.5 per tick, between 0 and 10; nothing in this
 * class calls it, so its caller drives the animation. All three handlers return early when
 * Value.MnuWebFlg equals "Z" ignoring case, so Value must be set before they run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SellaTro.Entity;
using System.Windows.Threading;
using System.Windows.Media;


namespace SellaTro.CBSControl
{
    /// <summary>
    /// LowerMenuItem.xaml 的交互逻辑
    /// </summary>
    public partial class LowerMenuItem : System.Windows.Controls.UserControl
    {
        public LowerMenuItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 下级菜单标题
        /// </summary>
        public string LowerContent
        {
            // With a bar, for example "Pay|3", the text before the bar becomes the label, the
            // piece after it becomes the badge, and the badge is made visible. Empty pieces are
            // dropped before indexing, and any piece after a second bar is ignored.
            set
            {
                //子菜单显示更新次数
                if (value.IndexOf("|") > -1)
                {
                    string[] updInfo = value.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                    this.bdUpt.Visibility = Visibility.Visible;
                    this.lbllVer.Content = updInfo[1].ToString();
                    this.lblValue.Content = updInfo[0].ToString();

                }
                else
                {
                    // Without a bar the whole string is the label, and the badge keeps whatever
                    // visibility it already had.
                    this.lblValue.Content = value;
                }
            }

        }

        /// <summary>
        /// Backing store for Value; all three handlers read its MnuWebFlg.
        /// </summary>
        private SystemMenu m_MenuVaue;

        public SystemMenu Value
        {
            set { m_MenuVaue = value; }
            get { return m_MenuVaue; }
        }
        public Brush FontForeground
        {
            get
            { return this.lblValue.Foreground; }
            set
            { this.lblValue.Foreground = value; }
        }

        // move
        /// <summary>
        /// size for moving
        /// </summary>
        private double moveSize = .5;

        /// <summary>
        /// total for moving
        /// </summary>
        private double moveTotal = 10;

        /// <summary>
        /// IsRightMove picks the direction of the next tick; IsTimerStart decides whether a tick
        /// moves anything at all.
        /// </summary>
        private bool IsRightMove = false;
        private bool IsTimerStart = false;
        public void moveTimer_Tick(Object sender, EventArgs e)
        {
            //如果是新功能菜单则屏蔽跑马灯
            if (((LowerMenuItem)sender).Value.MnuWebFlg.ToUpper().Equals("Z"))
            {
                return;
            }
            if (!IsTimerStart)
            {
                return;
            }
            // Moving right ends at moveTotal. From 0 in steps of 0.5, that takes 20 ticks. If the
            // mouse is still over the control, the label stays at the right end; otherwise the
            // direction flips and later ticks bring it back.
            if (IsRightMove)
            {
                if (moveTotal <= this.lblValue.Margin.Left && this.IsMouseOver)
                {
                    IsTimerStart = false;
                    return;
                }
                if (moveTotal <= this.lblValue.Margin.Left)
                {
                    IsRightMove = false;
                    return;
                }
                // A new Thickness replaces the whole margin, so only the left side is ever
                // non-zero.
                this.lblValue.Margin = new Thickness(this.lblValue.Margin.Left + moveSize, 0, 0, 0);
            }
            else
            {
                // Reaching margin 0 stops the animation and sets the direction back to right,
                // ready for the next hover.
                if (this.lblValue.Margin.Left <= 0)
                {
                    IsTimerStart = false;
                    IsRightMove = true;
                    return;
                }
                this.lblValue.Margin = new Thickness(this.lblValue.Margin.Left - moveSize, 0, 0, 0);
            }
        }



        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            //如果是新功能菜单则屏蔽跑马灯
            if (((LowerMenuItem)sender).Value.MnuWebFlg.ToUpper().Equals("Z"))
            {
                return;
            }
            try
            {
                // TryFindResource gives null when the key is absent. The catch covers only
                // exceptions, and in that case it falls back to a fixed color.
                this.lblValue.Foreground = this.TryFindResource("MenuNameColor") as SolidColorBrush;
            }
            catch (Exception)
            {
                lblValue.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1B7CF8"));
            }
            // An enter within 500 ms of the last accepted enter only recolors the label. The
            // marquee is not restarted, and last_enter_time moves only on accepted enters.
            if (Time() - last_enter_time < 500)
                return;
            IsRightMove = true;
            IsTimerStart = true;
            last_enter_time = Time();
        }


        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            //如果是新功能菜单则屏蔽跑马灯
            if (((LowerMenuItem)sender).Value.MnuWebFlg.ToUpper().Equals("Z"))
            {
                return;
            }
            this.lblValue.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
            this.Background = null;

            // Leave restarts ticking without changing direction. A label mid-way right continues
            // to 10, flips because the mouse is out, and returns to 0.
            if (Time() - last_leave_time < 500)
                return;
            IsTimerStart = true;
            last_leave_time = Time();
        }


        /// <summary>
        /// Millisecond stamps from Time(), used only for the 500 ms debounce in the two mouse
        /// handlers.
        /// </summary>
        public long last_enter_time = 0;
        public long last_leave_time = 0;

        /// <summary>
        /// 获取自1970年1月1日起的毫秒数
        /// </summary>
        /// <returns></returns>
        public static long Time()
        {
            // Uses local DateTime.Now, so the result follows the local clock. Callers only
            // subtract two results, so the choice of base date cancels out.
            DateTime time1 = new DateTime(1970, 1, 1);
            DateTime time2 = DateTime.Now;
            TimeSpan ts = time2 - time1;
            return (long)ts.TotalMilliseconds;
        }
    }
}
