/*
 * A drop-down input made of a text box, txtUsrInput, a placeholder label, lblUsr, an arrow image,
 * imgDrop, and a popup border, bdPop, that holds a list of UserInputItem rows. A click on the
 * arrow calls DropClick, which flips blPopOpen at once and rotates the arrow over 200 ms. The
 * popup is shown or hidden only when that animation completes, in tDa_Completed, which reads
 * blPopOpen. Clicking a row copies its name into the text box. The mouse wheel over the text box
 * steps through the same names. Losing focus or the mouse leaving the control restores the idle
 * border and arrow and closes an open list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Brushes = System.Windows.Media.Brushes;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// ComDropDown.xaml 的交互逻辑
    /// </summary>
    public partial class ComDropDown : UserControl
    {
        private bool ismini;
        public bool IsMini
        {
            set
            {
                ismini = value;
                if (ismini)
                    lbColor = "#B1120D";
            }
            get
            {
                return ismini;
            }
        }
        /// <summary>
        /// This is the default colour value; IsMini replaces it only when IsMini is set to true.
        /// </summary>
        private string lbColor = "#1B7CF8";

        public ComDropDown()
        {
            InitializeComponent();
        }

        private double btnWidth;
        public double BtnWidth
        {
            get
            { return bdInput.Width; }
            set
            {
                bdInput.Width = value;
                // The popup is given the same width as the input box.
                bdPop.Width = value;
                // The cached width becomes the width of each row that ItemsSource creates later,
                // so BtnWidth needs to be set before ItemsSource; if it is not, the rows get a
                // width of 0.
                btnWidth = value;
            }
        }

        private double btnHeight;
        public double BtnHeight
        {
            get
            { return bdInput.Height; }
            set
            {
                bdInput.Height = value;
            }
        }

        private string btnText;
        public string BtnText
        {
            get
            { return txtUsrInput.Text.ToString(); }
            set
            {
                // Setting the text swaps the placeholder for the text box, the same swap that a
                // mouse press on the control does.
                lblUsr.Visibility = Visibility.Hidden;
                this.txtUsrInput.Text = value;
                this.txtUsrInput.Visibility = Visibility.Visible;
            }
        }

        private string[] itemsSource;
        public string[] ItemsSource
        {
            get { return itemsSource; }
            // A null value clears the list but keeps the previous array in itemsSource, so the
            // wheel still uses the old names; the highlight is skipped while the list is empty. A
            // non-null value resets the wheel position to the first name.
            set
            {

                wpNameLst.Children.Clear();
                if (value != null)
                {
                    itemIndex = 0;
                    // More than 16 names, for example 17, turns on the scroll bar borders.
                    if (value.Length > 16)
                    {
                        Brdscrollbar1.Visibility = Visibility.Visible;
                        Brdscrollbar2.Visibility = Visibility.Visible;
                    }
                    foreach (string strName in value)
                    {
                        UserInputItem uItem = new UserInputItem();
                        uItem.Width = btnWidth;
                        uItem.UserName = strName;
                        uItem.UserItemClickEvent += new UserInputItem.UserItemClick(uItem_UserItemClickEvent);
                        wpNameLst.Children.Add(uItem);
                    }

                    itemsSource = value;
                }
            }
        }

        private bool blSelectName = false;
        private void uItem_UserItemClickEvent(string strName)
        {
            // The name goes straight into the text box and the popup is hidden directly, without
            // running the arrow animation.
            blSelectName = true;
            txtUsrInput.Text = strName;
            bdPop.Visibility = Visibility.Hidden;
        }

        private bool blPopOpen = false;
        /// <summary>
        /// This is the wheel position within itemsSource. ItemsSource sets it back to 0, and the
        /// wheel handler moves it.
        /// </summary>
        private int itemIndex;

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            bdInput.BorderBrush = this.TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
            imgDrop.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_arrow_hover.png", UriKind.Absolute));
        }

        private void DropClick()
        {
            // Each call attaches a new RotateTransform that turns about the point (15,15), so each
            // animation starts from a fresh angle.
            System.Windows.Media.RotateTransform RTDrop;
            System.Windows.Media.Animation.DoubleAnimation DAnimation;
            if (blPopOpen)
            {
                // The flag changes before the animation starts, so tDa_Completed sees the new
                // state when it runs 200 ms later.
                blPopOpen = false;
                RTDrop = new System.Windows.Media.RotateTransform();
                RTDrop.CenterX = 15;
                RTDrop.CenterY = 15;
                imgDrop.RenderTransform = RTDrop;
                DAnimation = new System.Windows.Media.Animation.DoubleAnimation(180, 0, new System.Windows.Duration(new TimeSpan(0, 0, 0, 0, 200)));
                DAnimation.Completed += new EventHandler(tDa_Completed);
                RTDrop.BeginAnimation(System.Windows.Media.RotateTransform.AngleProperty, DAnimation);
            }
            else
            {
                // Opening turns the arrow from 0 to 180 degrees; closing turns it from 180 back to
                // 0.
                blPopOpen = true;
                System.Windows.Media.RotateTransform RTDrop1 = new System.Windows.Media.RotateTransform();
                RTDrop1.CenterX = 15;
                RTDrop1.CenterY = 15;
                imgDrop.RenderTransform = RTDrop1;
                System.Windows.Media.Animation.DoubleAnimation DAnimation1 = new System.Windows.Media.Animation.DoubleAnimation(0, 180, new System.Windows.Duration(new TimeSpan(0, 0, 0, 0, 200)));
                DAnimation1.Completed += new EventHandler(tDa_Completed);
                RTDrop1.BeginAnimation(System.Windows.Media.RotateTransform.AngleProperty, DAnimation1);

            }
        }

        /// <summary>
        /// The handler ignores its arguments, which is why the mouse-leave and text-box handlers
        /// can pass null.
        /// </summary>
        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {

            // An empty input brings back the placeholder label.
            if (string.IsNullOrEmpty(txtUsrInput.Text))
            {
                lblUsr.Visibility = Visibility.Visible;
                txtUsrInput.Visibility = Visibility.Hidden;
            }
            bdInput.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#9FA5B6"));
            imgDrop.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_arrow_nor.png", UriKind.Absolute));

            // Only an open list is animated closed; its completion handler then hides the popup.
            if (blPopOpen)
            {
                blPopOpen = false;
                System.Windows.Media.RotateTransform RTDrop1 = new System.Windows.Media.RotateTransform();
                RTDrop1.CenterX = 15;
                RTDrop1.CenterY = 15;
                imgDrop.RenderTransform = RTDrop1;
                System.Windows.Media.Animation.DoubleAnimation DAnimation1 = new System.Windows.Media.Animation.DoubleAnimation(180, 0, new System.Windows.Duration(new TimeSpan(0, 0, 0, 0, 200)));
                DAnimation1.Completed += new EventHandler(tDa_Completed);
                RTDrop1.BeginAnimation(System.Windows.Media.RotateTransform.AngleProperty, DAnimation1);
            }
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            bdInput.BorderBrush = this.TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
            lblUsr.Visibility = Visibility.Hidden;
            txtUsrInput.Visibility = Visibility.Visible;
            txtUsrInput.Focus();
            // Marking the event handled stops the press from bubbling any further up the element
            // tree.
            e.Handled = true;
        }

        private void imgDrop_MouseDown(object sender, MouseButtonEventArgs e)
        {
            DropClick();
            // Marking it handled stops the arrow press from also reaching UserControl_MouseDown,
            // so a click on the arrow toggles the list without focusing the text box.
            e.Handled = true;
        }

        /// <summary>
        /// When the list opens on a name that is in the source, it scrolls in proportion to that
        /// name's position. For example, the 5th of 20 names with ScrollableHeight 400 gives
        /// 4*400/20 = 80. That name is then highlighted. This is done only when the list children
        /// match itemsSource one for one.
        /// </summary>
        private void tDa_Completed(object sender, EventArgs e)
        {
            if (blPopOpen)
            {
                bdPop.Visibility = Visibility.Visible;
                string loWord = this.txtUsrInput.Text;
                if (itemsSource != null && loWord != null)
                {
                    if (itemsSource.Contains(loWord) && wpNameLst.Children.Count == itemsSource.Length)
                    {

                        // This local variable hides the field of the same name, so opening the
                        // list on a name does not move the wheel position.
                        int itemIndex = itemsSource.ToList().IndexOf(loWord);
                        double curheight = itemIndex * sv_List.ScrollableHeight / itemsSource.Length;
                        sv_List.ScrollToVerticalOffset(curheight);
                        UserInputItem tsItem = wpNameLst.Children[itemIndex] as UserInputItem;
                        tsItem.setSelected();
                    }
                }
            }
            else
                bdPop.Visibility = Visibility.Hidden;
        }

        public void setErrorBorder()
        {
            // The red border stays until a focus, press or leave handler sets the border again.
            bdInput.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F44B3B"));
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Moving the mouse out of the control closes the list and restyles it in the same way
            // as losing focus.
            UserControl_LostFocus(sender, null);
        }

        private void txtUsrInput_LostFocus(object sender, RoutedEventArgs e)
        {
            UserControl_LostFocus(null, null);
        }

        private void txtUsrInput_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // With fewer than two names there is nothing to step through.
            if (itemsSource == null || itemsSource.Length < 2)
            {
                return;
            }
            // A positive Delta, which is a wheel turn upward, moves to the previous name, and a
            // negative one moves to the next. Both stop at the ends: with 3 names at index 2, a
            // downward turn changes nothing.
            if (e.Delta > 0)
            {
                if (itemIndex > 0)
                {
                    itemIndex--;
                    // The wheel writes the text directly, so the placeholder is not swapped here.
                    txtUsrInput.Text = itemsSource[itemIndex];
                }
            }
            else
            {
                if (itemIndex < itemsSource.Length - 1)
                {
                    itemIndex++;
                    txtUsrInput.Text = itemsSource[itemIndex];
                }
            }

        }

        /// <summary>
        /// Unlike the RoutedEventArgs overload, this handler changes only the border and leaves the
        /// arrow image as it is.
        /// </summary>
        private void UserControl_GotFocus(object sender, MouseEventArgs e)
        {
            bdInput.BorderBrush = this.TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
        }
    }
}
