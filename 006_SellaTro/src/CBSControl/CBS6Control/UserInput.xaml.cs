/*
 * Provides a user-name field with a watermark label and a drop-down list of known names. StrNames
 * or SetUserNames fill the list with one UserInputItem per non-empty name and select a starting
 * name; clicking an item, the arrow keys or the mouse wheel move itemIndex through strNames and
 * copy that name into the text box. The arrow image toggles the list with a 200 ms rotation, and
 * the popup is shown or hidden only when that animation completes. Losing focus or the mouse
 * leaving closes the list and brings back the watermark when the text is empty.
 */
using SellaTro.CBSDll;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// UserInput.xaml 的交互逻辑
    /// </summary>
    public partial class UserInput : UserControl
    {
        /// <summary>
        /// Names in the order used by itemIndex; the StrNames setter keeps empty entries, while
        /// SetUserNames drops them.
        /// </summary>
        private string[] strNames;
        private bool blSelectName = false;
        /// <summary>
        /// True while the drop-down is open; tDa_Completed reads it to set the popup's final
        /// visibility.
        /// </summary>
        private bool blPopOpen = false;
        /// <summary>
        /// Index into strNames of the shown name; the arrow keys and the wheel move it by one.
        /// </summary>
        private int itemIndex = 0;

        /// <summary>
        /// 水印内容
        /// </summary>
        public object WaterMarkContent
        {
            set
            {
                this.lblUsr.Content = value;
            }
            get
            {
                return this.lblUsr.Content;
            }
        }

        public System.Windows.Media.ImageSource ImgUsrSource
        {
            set
            {
                this.imgUsr.Source = value;
            }
            get
            {
                return this.imgUsr.Source;
            }
        }

        public UserInput()
        {
            InitializeComponent();
        }

        public string[] StrNames
        {
            set
            {
                this.strNames = value;
                wpNameLst.Children.Clear();
                // A null or empty array only clears the list, yet strNames still takes the value.
                if (value != null && value.Length != 0)
                {
                    foreach (string item in value)
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            UserInputItem uItem = new UserInputItem();
                            uItem.Width = 264;
                            uItem.UserName = item;
                            uItem.UserItemClickEvent += uItem_UserItemClickEvent;
                            wpNameLst.Children.Add(uItem);
                        }
                    }
                    this.itemIndex = 0;
                    // The first entry is selected even when empty; then the text stays as it was,
                    // the popup is hidden and itemIndex becomes the last index holding an empty
                    // string.
                    this.uItem_UserItemClickEvent(value[0]);
                }
            }
            get
            {
                return this.strNames;
            }
        }

        // 刷新用户下拉列表
        public void SetUserNames(string[] arrayname, string firstuser)
        {
            try
            {
                // Builds the list from the non-empty names and selects firstuser, or the first
                // name when firstuser is absent; if it appears twice, the later match wins. index
                // counts only kept names, so for ["a", "", "b"] with firstuser "b", strArr is
                // ["a", "b"] and itemIndex is 1. If every name is empty, strNames keeps its old
                // value and firstuser is passed on unchanged.
                var strArr = new List<string>();
                this.wpNameLst.Children.Clear();
                if (arrayname != null && arrayname.Length != 0)
                {
                    int index = 0;
                    this.itemIndex = 0;
                    foreach (string item in arrayname)
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            strArr.Add(item);
                            if (item.Equals(firstuser))
                            {
                                this.itemIndex = index;
                            }
                            UserInputItem uItem = new UserInputItem();
                            uItem.Width = 264;
                            uItem.UserName = item;
                            uItem.UserItemClickEvent += uItem_UserItemClickEvent;
                            wpNameLst.Children.Add(uItem);
                            index++;
                        }
                    }
                    if (strArr.Count > 0)
                    {
                        this.strNames = strArr.ToArray();
                        firstuser = strArr[this.itemIndex].ToString();
                    }
                    this.uItem_UserItemClickEvent(firstuser);
                }
            }
            catch (Exception ex)
            {
                // An exception stops the rebuild, so the list may be left partly filled.
                LogHelper.WriteExceptionLog(ex.StackTrace + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Handles a click on a list item and is also used to select a name from code. Does nothing
        /// while strNames is null; an empty name hides the popup without touching the text.
        /// itemIndex takes the last position matching the name and stays the same when none
        /// matches.
        /// </summary>
        private void uItem_UserItemClickEvent(string strName)
        {
            if (strNames == null)
            {
                return;
            }
            blSelectName = true;
            if (!string.IsNullOrEmpty(strName))
            {
                txtUsrInput.Text = strName;
                lblUsr.Visibility = System.Windows.Visibility.Collapsed;
                txtUsrInput.Visibility = System.Windows.Visibility.Visible;
            }
            bdPop.Visibility = System.Windows.Visibility.Hidden;

            for (int i = 0; i < strNames.Length; i++)
            {
                if (StrNames[i] == strName)
                {
                    this.itemIndex = i;
                }
            }
        }

        private void UserControl_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Switches the arrow to its hover image when the control gets focus.
            imgDrop.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_arrow_hover.png", UriKind.Absolute));
        }

        public delegate void DropClickFun(bool state);

        /// <summary>
        /// Raised with the new open state whenever the list is toggled or closed on focus loss.
        /// </summary>
        public event DropClickFun DropClickEvent;
        /// <summary>
        /// Toggles blPopOpen and rotates the arrow between 0 and 180 degrees around (15, 15) in 200
        /// ms. The popup changes only in tDa_Completed, so it appears after the opening rotation
        /// ends. On opening, DropClickEvent fires before the animation starts; on closing, after.
        /// </summary>
        private void DropClick()
        {
            if (blPopOpen)
            {
                blPopOpen = false;
                System.Windows.Media.RotateTransform r = new System.Windows.Media.RotateTransform();
                r.CenterX = 15;
                r.CenterY = 15;
                imgDrop.RenderTransform = r;
                System.Windows.Media.Animation.DoubleAnimation animation = new System.Windows.Media.Animation.DoubleAnimation(180, 0, new System.Windows.Duration(TimeSpan.FromMilliseconds(200)));
                animation.Completed += tDa_Completed;
                r.BeginAnimation(System.Windows.Media.RotateTransform.AngleProperty, animation);
                if (DropClickEvent != null)
                {
                    DropClickEvent(blPopOpen);
                }
            }
            else
            {
                blPopOpen = true;
                if (DropClickEvent != null)
                {
                    DropClickEvent(blPopOpen);
                }
                System.Windows.Media.RotateTransform r = new System.Windows.Media.RotateTransform();
                r.CenterX = 15;
                r.CenterY = 15;
                imgDrop.RenderTransform = r;
                System.Windows.Media.Animation.DoubleAnimation animation = new System.Windows.Media.Animation.DoubleAnimation(0, 180, new System.Windows.Duration(TimeSpan.FromMilliseconds(200)));
                animation.Completed += tDa_Completed;
                r.BeginAnimation(System.Windows.Media.RotateTransform.AngleProperty, animation);
            }
        }

        /// <summary>
        /// Restores the idle look: watermark when the text is empty, normal border and arrow, and a
        /// closing animation if the list is open. MouseLeave and the text box's LostFocus also call
        /// this, so moving the pointer off the control closes the list.
        /// </summary>
        private void UserControl_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtUsrInput.Text))
            {
                lblUsr.Visibility = System.Windows.Visibility.Visible;
                txtUsrInput.Visibility = System.Windows.Visibility.Collapsed;
            }
            bdInput.BorderBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#9FA5B6"));
            imgDrop.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/btn_login_arrow_nor.png", System.UriKind.Absolute));
            if (blPopOpen)
            {
                blPopOpen = false;
                if (DropClickEvent != null)
                {
                    DropClickEvent(blPopOpen);
                }
                System.Windows.Media.RotateTransform r = new System.Windows.Media.RotateTransform();
                r.CenterX = 15;
                r.CenterY = 15;
                imgDrop.RenderTransform = r;
                System.Windows.Media.Animation.DoubleAnimation animation = new System.Windows.Media.Animation.DoubleAnimation(180, 0, new System.Windows.Duration(TimeSpan.FromMilliseconds(200)));
                animation.Completed += tDa_Completed;
                r.BeginAnimation(System.Windows.Media.RotateTransform.AngleProperty, animation);
            }
        }

        private void UserControl_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            LogHelper.WriteDEBUGLog("UserControl_MouseDownInput");
            lblUsr.Visibility = System.Windows.Visibility.Collapsed;
            txtUsrInput.Visibility = System.Windows.Visibility.Visible;
            txtUsrInput.Focus();
            // Marked handled so the press does not bubble further up the element tree.
            e.Handled = true;
        }

        private void imgDrop_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DropClick();
            // Marked handled so the toggle press does not bubble further up the element tree.
            e.Handled = true;
        }

        /// <summary>
        /// Runs after either rotation; the popup follows blPopOpen at that moment, so a toggle
        /// during the 200 ms decides the outcome.
        /// </summary>
        void tDa_Completed(object sender, EventArgs e)
        {
            if (blPopOpen)
            {
                bdPop.Visibility = System.Windows.Visibility.Visible;
                return;
            }
            bdPop.Visibility = System.Windows.Visibility.Hidden;
        }

        public void setErrorBorder()
        {
            // Error border; setNomorBorder and UserControl_LostFocus put back the normal color.
            bdInput.BorderBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#F44B3B"));
        }

        public void setNomorBorder()
        {
            bdInput.BorderBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#9FA5B6"));
        }

        private void UserControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.UserControl_LostFocus(sender, null);
        }

        private void txtUsrInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            this.UserControl_LostFocus(null, null);
        }

        public void InitLanguage()
        {
        }

        public void setFocus()
        {
            // Shows the text box in place of the watermark and gives it keyboard focus.
            lblUsr.Visibility = System.Windows.Visibility.Collapsed;
            txtUsrInput.Visibility = System.Windows.Visibility.Visible;
            txtUsrInput.Focus();
        }

        public void SetLostFocus()
        {
            if (string.IsNullOrEmpty(txtUsrInput.Text))
            {
                lblUsr.Visibility = System.Windows.Visibility.Visible;
                txtUsrInput.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Raised on every text change, including names set from the list, the arrow keys or the
        /// wheel.
        /// </summary>
        public event UsrTextChange UsrTextChangeEvent;

        public delegate void UsrTextChange();

        /// <summary>
        /// Wheel up (positive Delta) moves to the previous name, wheel down to the next, stopping
        /// at either end without wrapping.
        /// </summary>
        private void txtUsrInput_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (this.itemIndex > 0)
                {
                    this.itemIndex--;
                    this.txtUsrInput.Text = StrNames[this.itemIndex];
                }
                return;
            }
            if (StrNames != null && this.itemIndex < StrNames.Length - 1)
            {
                this.itemIndex++;
                this.txtUsrInput.Text = StrNames[this.itemIndex];
            }
        }

        private void txtUsrInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (UsrTextChangeEvent != null)
            {
                UsrTextChangeEvent();
            }
        }

        /// <summary>
        /// Up and Down step through strNames like the wheel, and each step raises
        /// UsrTextChangeEvent through the text change.
        /// </summary>
        private void txtUsrInput_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Up && this.itemIndex > 0)
            {
                this.itemIndex--;
                this.txtUsrInput.Text = StrNames[this.itemIndex];
            }
            if (e.Key == System.Windows.Input.Key.Down && StrNames != null && this.itemIndex < StrNames.Length - 1)
            {
                this.itemIndex++;
                this.txtUsrInput.Text = StrNames[this.itemIndex];
            }
        }
    }
}
