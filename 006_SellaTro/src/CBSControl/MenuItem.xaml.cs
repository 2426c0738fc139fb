/*
 * A menu row with a left icon, a title, a right image and a guide icon that starts hidden. The
 * ImageKey setter picks the icon path and title color from IsSelected and IsCBSTT, and falls back
 * to a default icon if loading throws. The constructor routes mouse enter and leave on the control
 * and on three of its parts to two handlers. Those handlers set the flags that moveTimer_Tick uses
 * to slide the title between margins 18 and 28. Clicking the guide image raises
 * ItemGuideClickEvent with the control's Name and ShowContent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// MenuItem.xaml 的交互逻辑
    /// </summary>
    public partial class MenuItem 
    {
        /// <summary>
        /// The handler in this class passes the control's Name as menuSub and ShowContent as
        /// menuDsp.
        /// </summary>
        public delegate void ItemGuideClick(object sender, MouseButtonEventArgs e, string menuSub, string menuDsp);

        public event ItemGuideClick ItemGuideClickEvent;//指引菜单点击触发的委托
        private BitmapImage leftPic;
        private BitmapImage leftPic_moveIn;
        private string imageId;
        private bool isSelected;
        private bool isminiversion;
        private bool iscbstt;

        public bool IsMiniVersion
        {
            set { isminiversion = value; }
            get { return isminiversion; }
        }
        /// <summary>
        /// Read only by the ImageKey setter. Changing it afterwards does not reload the icon until
        /// ImageKey is set again.
        /// </summary>
        public bool IsCBSTT
        {
            set { iscbstt = value; }
            get { return iscbstt; }
        }

        /// <summary>
        /// Plain storage. The ImageKey setter and both mouse handlers read it, but setting it
        /// repaints nothing by itself.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }
        public string ImageKey
        {
            get { return imageId; }
            // Set IsSelected and IsCBSTT before this, since they are read here. Example: key
            // "acct", not selected, not CBSTT, gives ".../Images/MenuIcon/acct.png" with a white
            // title. A selected item uses the "_nor" suffix in the CBS6Images folder instead.
            set
            {
                try
                {
                    try
                    {
                        if (this.IsSelected == true)
                        {
                            this.LbTitle.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#58627C"));
                            leftPic = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/MenuIco/" + value + "_nor.png"));
                        }
                        else
                        {
                            if (iscbstt)
                            {
                                this.LbTitle.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#B18441"));
                                leftPic = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/MenuIco/" + value + ".png"));
                            }
                            else
                            {
                                this.LbTitle.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF"));
                                leftPic = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/MenuIcon/" + value + ".png"));
                            }
                            
                        }
                    }
                    catch (Exception)
                    {

                        // If building the bitmap throws, a default icon from the same folder is
                        // used. The title color was already set before the bitmap was built, so it
                        // stays.
                        if (this.IsSelected == true)
                        {
                            leftPic = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/MenuIco/default_nor.png", UriKind.Absolute));
                        }
                        else
                        {
                            if (iscbstt)
                            {
                                leftPic = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBSTT/MenuIco/default.png", UriKind.Absolute));
                            }
                            else
                            {
                                leftPic = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/MenuIcon/default.png", UriKind.Absolute));
                            }
                        }
                    }
                    finally 
                    {
                        // Assigns whatever leftPic holds. If the fallback also threw, that is the
                        // previously loaded icon.
                        this.imgLeft.Source = leftPic;
                    }
                }
                catch (Exception)
                {
                }
                
                // Any exception from the fallback or the assignment is swallowed by the outer
                // catch, so the key is recorded even when no icon loaded.
                imageId = value;

            }
        }

        /// <summary>
        /// LeftPic and RightPic take a relative URI string, ignore null, and have no getter.
        /// </summary>
        public string LeftPic
        {
            set
            {
                if (value != null)
                {
                    this.imgLeft.Source = new BitmapImage(new Uri(value, UriKind.Relative));
                }
            }
        }
        public string RightPic
        {
            set
            {
                if (value != null)
                {
                    this.imgRight.Source = new BitmapImage(new Uri(value, UriKind.Relative));
                }
            }
        }


        private string showContent;

        public string ShowContent
        {
            set
            {
                // Null leaves the title and tooltip unchanged but is still stored and returned by
                // the getter.
                if (value != null)
                {
                    this.LbTitle.Content = value;
                    this.leftPicTip.ToolTip = value;
                }
                showContent = value;
            }
            get
            {
                return showContent;
            }
        }

        // move
        /// <summary>
        /// size for moving
        /// </summary>
        private double moveSize = .5;

        /// <summary>
        /// total for moving
        /// </summary>
        private double moveTotal = 28;

        private bool IsRightMove = false;
        private bool IsTimerStart = false;
        /// <summary>
        /// Same marquee as the sub-menu item, but between margins 18 and 28, which takes 20 ticks
        /// of 0.5 each way.
        /// </summary>
        public void moveTimer_Tick(Object sender, EventArgs e)
        {
            if (!IsTimerStart)
            {
                return;
            }
            if (IsRightMove)
            {
                if (moveTotal <= this.LbTitle.Margin.Left && this.IsMouseOver)
                {
                    IsTimerStart = false;
                    return;
                }
                if (moveTotal <= this.LbTitle.Margin.Left)
                {
                    IsRightMove = false;
                    return;
                }
                this.LbTitle.Margin = new Thickness(this.LbTitle.Margin.Left + moveSize, 0, 0, 0);
            }
            else
            {
                // The resting position is margin 18, not 0. Reaching it stops ticking and resets
                // the direction to right.
                if (this.LbTitle.Margin.Left <= 18)
                {
                    IsTimerStart = false;
                    IsRightMove = true;
                    return;
                }
                this.LbTitle.Margin = new Thickness(this.LbTitle.Margin.Left - moveSize, 0, 0, 0);
            }
        }

        /// <summary>
        /// The control and three of its parts each get both handlers. Moving between parts can fire
        /// them repeatedly, and each call only sets the same flags again.
        /// </summary>
        public MenuItem()
        {
            InitializeComponent();
            this.imgLeft.MouseEnter += new System.Windows.Input.MouseEventHandler(MouseEnterHandle);
            this.imgLeft.MouseLeave += new System.Windows.Input.MouseEventHandler(MouseLeaveHandle);
            this.MouseEnter += new System.Windows.Input.MouseEventHandler(MouseEnterHandle);
            this.MouseLeave += new System.Windows.Input.MouseEventHandler(MouseLeaveHandle);
            this.LbTitle.MouseEnter += new System.Windows.Input.MouseEventHandler(MouseEnterHandle);
            this.LbTitle.MouseLeave += new System.Windows.Input.MouseEventHandler(MouseLeaveHandle);
            this.imgRight.MouseEnter += new System.Windows.Input.MouseEventHandler(MouseEnterHandle);
            this.imgRight.MouseLeave += new System.Windows.Input.MouseEventHandler(MouseLeaveHandle);

            this.imgGuide.Visibility = Visibility.Hidden;
            // The guide icon stays hidden until other code shows it; its tooltip is a localized
            // string looked up by key.
            this.imgGuide.ToolTip = SellaTro.CBSDll.LanguageStr.getLocalTrans("YCUI205");
        }
        /// <summary>
        /// The marquee starts even on a selected item. Only the opacity highlight is skipped for
        /// selected items.
        /// </summary>
        private void MouseEnterHandle(object sender, MouseEventArgs e)
        {
            IsRightMove = true;
            IsTimerStart = true;
            if (isSelected == true)
            {
                return;
            }
            this.imgLeft.Opacity = 1;
            this.LbTitle.Opacity = 1;
        }
        /// <summary>
        /// Leaving restarts ticking in the current direction and dims only the title; the left
        /// image's opacity is not lowered here.
        /// </summary>
        private void MouseLeaveHandle(object sender, MouseEventArgs e)
        {
            IsTimerStart = true;
            if (isSelected == true)
            {
                return;
            }
            this.LbTitle.Opacity = 0.8;
        }

        #region 指引菜单点击触发事件
        private void imgGuide_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ItemGuideClickEvent != null)
            {
                // The guide image's own sender and mouse arguments are passed through, so
                // listeners see the click on the image.
                ItemGuideClickEvent(sender,e,this.Name,this.ShowContent);
            }
        }
        #endregion
    }
     
}
