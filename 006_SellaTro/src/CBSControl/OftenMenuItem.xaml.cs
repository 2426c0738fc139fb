/*
 * A frequently-used menu entry that shows set and delete icons on hover and toggles
 * SystemMenu.IsFixed through the set icon. SysMenu must be set first, because the hover and click
 * handlers read m_SysMnu. A set click rotates the icon by ±45° over 400 ms. While it runs,
 * blAnimationCompleted keeps hover from showing or hiding the icons. tDa_Completed raises
 * FixedClickEvent and clears the flag. Row clicks, deletes and tracking data are reported through
 * the other events.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SellaTro.Entity;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// OftenMenuItem.xaml 的交互逻辑
    /// </summary>
    public partial class OftenMenuItem
    {
        /// <summary>
        /// Carries an object code, event code, object type and start and end times for the tracking
        /// listener.
        /// </summary>
        public delegate void BuriedPointClick(object sender, MouseButtonEventArgs e, string OBJCOD, string EVTCOD, string OBJTYP, DateTime STATIM, DateTime ENDTIM);
        public delegate void CommonMenuClick(OftenMenuItem sysMenu, MouseButtonEventArgs e, string MenuType);
        public delegate void DelClick(SystemMenu sysMenu);
        public delegate void FixedClick(SystemMenu sysMenu);

        public event FixedClick FixedClickEvent;
        public event DelClick DelClickEvent;
        public event CommonMenuClick CommonMenuClickEvent;
        public event BuriedPointClick BuriedPointClickEvent;
        private bool blAnimationCompleted = true;//默认动画结束
        public OftenMenuItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter ignores null; the getter returns the title label's content as text.
        /// </summary>
        public string MenuValue
        {
            set 
            {
                if (value != null)
                {
                    LbTitle.Content = value;
                }
            }

            get 
            {
                return LbTitle.Content.ToString();
            }
        }

        private string m_MnuId;

        public string MenuId
        {
            get { return m_MnuId; }
            set { m_MnuId = value; }
        }

        private SystemMenu m_SysMnu;

        /// <summary>
        /// Null is ignored, so a previously assigned menu stays in place.
        /// </summary>
        public SystemMenu SysMenu
        {
            set
            {
                if (value != null)
                {
                    m_SysMnu = value;
                }
            }
            get
            {
                return m_SysMnu;
            }
        }

        private void OftenMenu_MouseEnter(object sender, MouseEventArgs e)
        {
            if (blAnimationCompleted)
            {
                imgSet.Visibility = Visibility.Visible;//显示元素
                imgDel.Visibility = Visibility.Visible;
            }
            // Only items that are not fixed get the hover background; fixed items keep their
            // current background.
            if (m_SysMnu.IsFixed != 1)
            {
                this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#EBECF0")); ;
            }
        }

        private void OftenMenu_MouseLeave(object sender, MouseEventArgs e)
        {
            if (blAnimationCompleted)
            {
                imgSet.Visibility = Visibility.Hidden;
                imgDel.Visibility = Visibility.Hidden;
            }
            if (m_SysMnu.IsFixed != 1)
            {
                this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
            }
        }

        /// <summary>
        /// A new RotateTransform each click means the rotation always starts from 0. A fixed item
        /// rotates to -45° and is unfixed. Otherwise it rotates to +45°, becomes fixed and records
        /// the time as yyyyMMddHHmmss. The tracking code is, for example,
        /// "homeMainPan-RightMenu-&lt;trimmed MnuMnuSub&gt;-SetTop", with the start and end times
        /// set to the same moment.
        /// </summary>
        private void imgSet_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            blAnimationCompleted = false; //开始动画

            RotateTransform rt = new RotateTransform();
            rt.CenterX = 15;
            rt.CenterY = 15;
            this.imgSet.RenderTransform = rt;

            if (m_SysMnu.IsFixed == 1)
            {
                m_SysMnu.IsFixed = 0;
                DoubleAnimation dan = new DoubleAnimation(0, -45, new Duration(TimeSpan.FromMilliseconds(400)));
                dan.Completed += new EventHandler(tDa_Completed);
                rt.BeginAnimation(RotateTransform.AngleProperty, dan);
                if (BuriedPointClickEvent!=null)
                {
                    this.BuriedPointClickEvent(sender,e,"homeMainPan-RightMenu-"+m_SysMnu.MnuMnuSub.Trim().ToString() +"-CancleTop", "click", "EVT", DateTime.Now, DateTime.Now);
                }
            }
            else
            {
                m_SysMnu.IsFixed = 1;
                m_SysMnu.FixedTim = DateTime.Now.ToString("yyyyMMddHHmmss");
                DoubleAnimation dan = new DoubleAnimation(0, 45, new Duration(TimeSpan.FromMilliseconds(400)));
                dan.Completed += new EventHandler(tDa_Completed);
                rt.BeginAnimation(RotateTransform.AngleProperty, dan);
                if (BuriedPointClickEvent != null)
                {
                    this.BuriedPointClickEvent(sender, e, "homeMainPan-RightMenu-" + m_SysMnu.MnuMnuSub.Trim().ToString() + "-SetTop", "click", "EVT", DateTime.Now, DateTime.Now);
                }
            }
        }

        private void tDa_Completed(object sender, EventArgs e)
        {
            // Pauses 300 ms on the thread raising Completed, then notifies listeners with the
            // already toggled menu.
            Thread.Sleep(300);
            if (FixedClickEvent != null)
            {
                FixedClickEvent(m_SysMnu);
            }
            blAnimationCompleted = true;//设置动画完成

        }

        private void Canvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Tags the click "Right" and marks it handled, so parent elements do not also process
            // it.
            if (CommonMenuClickEvent != null)
                CommonMenuClickEvent(this, e, "Right");
            e.Handled = true;
        }

        private void imgDel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only reports the menu; removing it is left to the listener.
            if (DelClickEvent != null)
                DelClickEvent(m_SysMnu);
        }
       
    }
}
