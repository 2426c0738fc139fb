/*
 * Password input with a floating label. The label acts as a placeholder while the password is
 * empty, and the PasswordBox appears once there is a value or the control is clicked. The mouse
 * and IsEnabledChanged handlers read TxtValue.Password to choose the border color, the background
 * and which of the two elements is visible. In Num mode the key, text and paste handlers reject
 * anything that is not all digits. Accepted text input raises UsrTextChangeEvent later on the
 * dispatcher, and the label text is translated from a key that KeyTag stores in LbTitle.Tag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SellaTro.CBSDll;
namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// ComPwdLabelTextBox.xaml 的互動邏輯
    /// </summary>
    public partial class ComPwdLabelTextBox : System.Windows.Controls.UserControl, IChangeLanguage
    {
        /// <summary>
        /// Selects input filtering: only Num is checked by the handlers here, so Str and IP text
        /// goes through unfiltered.
        /// </summary>
        public enum TextType
        {
            Str,
            Num,
            IP
        }
        public delegate void UsrTextChange();
        /// <summary>
        /// Raised through the dispatcher only after text input this control accepts; Backspace and
        /// Delete raise no text input, so they do not trigger it.
        /// </summary>
        public event UsrTextChange UsrTextChangeEvent;
        public delegate void LostFocusHandler(string intput);
        public event LostFocusHandler LostFocusEvent;
        string lbColor = "#1B7CF8";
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
                if (ismini)
                {
                    lbColor = "#B1120D";
                }
            }
        }
		
        public ComPwdLabelTextBox()
        {
            this.InitializeComponent();
        }
        public string LabelText
        {
            set
            {
                this.LbTitle.Content = value;
            }
        }
        public string Value
        {
            set
            {
                // Besides storing the password, the setter picks what is visible: an empty value
                // brings back the label as the placeholder, and anything else shows the box
                // instead.
                this.TxtValue.Password = value;
				if (!string.IsNullOrEmpty(value))
				{
					LbTitle.Visibility = Visibility.Hidden;
					this.TxtValue.Visibility = Visibility.Visible;
				}
				else
				{
					LbTitle.Visibility = Visibility.Visible;
					this.TxtValue.Visibility = Visibility.Hidden;
				}
            }
            get
            {
                return this.TxtValue.Password;
            }

        }

        /// <summary>
        /// Uses the same white and light grey pair as UserControl_IsEnabledChanged but changes only
        /// the background, leaving visibility and label color alone.
        /// </summary>
        public void SetbdContentBackGround(bool IsEnabled)
        {
            if (IsEnabled)
            {
                this.brdCom.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
            }
            else
            {
                this.brdCom.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F5F5F5"));
            }
        }

        public TextType InputType { get; set; }

        /// <summary>
        /// Enabling always shows the password box; disabling always hides it and shows the label
        /// only when there is no password, so a disabled empty box reads as its placeholder.
        /// </summary>
        private void UserControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsEnabled)
            {
                this.brdCom.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
                this.LbTitle.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
                this.TxtValue.Visibility = Visibility.Visible;
            }
            else
            {
                this.brdCom.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F5F5F5"));
                this.LbTitle.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
                if (string.IsNullOrEmpty(this.TxtValue.Password))
                {
                    LbTitle.Visibility = Visibility.Visible;
                    this.TxtValue.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.TxtValue.Visibility = Visibility.Hidden;
                }
            }
        }

        public object KeyTag
        {
            // The tag is the translation key that ChangeLanguage() reads; getStrByKey casts it to
            // string, so it must be a string.
            set
            {
                LbTitle.Tag = value;
            }
        }

        /// <summary>
        /// 更改页面语言
        /// </summary>
        public void ChangeLanguage()
        {
            // Without a key there is nothing to translate, and the label keeps whatever LabelText
            // set.
            if (LbTitle.Tag != null)
            {
                // The key and the label travel as one object array, which getStrByKey unpacks by
                // position: index 0 is the key and index 1 is the label.
                WorkThread.SendWorkMessage(new InvokeWrok(getStrByKey), new object[] { LbTitle.Tag, LbTitle });
            }
        }

        private void getStrByKey(object[] fp_objectArray)
        {
            // Translation happens on the calling thread, and only the label assignment is
            // marshalled to the UI thread with Dispatcher.Invoke, so this can run off the UI
            // thread.
            string t_Content = FMBaseDllBLL.TranslateMsgCode((string)fp_objectArray[0]);
            // A colon suffix is appended, so a key that translates to "Password" shows "Password
            // :".
            this.Dispatcher.Invoke(new Action(() =>
            {
                ((System.Windows.Controls.ContentControl)fp_objectArray[1]).Content = t_Content + " :";
            }));
        }

        /// <summary>
        /// This overload takes the key directly instead of reading LbTitle.Tag, and hands the work
        /// to LanguageStr with this control's dispatcher.
        /// </summary>
        public void ChangeLanguage(string fp_key)
        {
            LanguageStr.ChangeLanguage_ContentControl1(fp_key, LbTitle, this.Dispatcher);
        }

        private bool isNumberic(string _string)
        {
            // Null or empty counts as not numeric, so in Num mode an empty paste or empty text
            // input is rejected; char.IsDigit also accepts non-ASCII Unicode decimal digits, not
            // only 0-9.
            if (string.IsNullOrEmpty(_string))
            {
                return false;
            }
            foreach (var item in _string)
            {
                if (!char.IsDigit(item))
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsIPAddress(string ip)
        {
            if (string.IsNullOrEmpty(ip) || ip.Length < 7 || ip.Length > 15)
            {
                return false;
            }
            System.Text.RegularExpressions.Regex rx1 = new System.Text.RegularExpressions.Regex(@"^(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return rx1.IsMatch(ip);
        }

        public void SetbrdComBorderBrush(string color)
        {
            // The color must be a string ColorConverter accepts, such as "#9FA5B6"; otherwise
            // ConvertFromString throws.
            this.brdCom.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
        }

        private void TxtValue_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Only Num mode filters pastes. Non-text clipboard data is cancelled outright, and
            // text is cancelled unless every character is a digit: "123" pastes, but "12 3" is
            // refused.
            if (InputType != TextType.Num)
            {
                return;
            }
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                string _ClipboardData = (string)e.DataObject.GetData(typeof(string));
                if (!isNumberic(_ClipboardData))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }
        }

        private void TxtValue_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Space is stopped at key-down in Num mode because WPF text boxes can take a space
            // without it reaching the PreviewTextInput digit check.
            if (e.Key == Key.Space && InputType == TextType.Num)
            {
                e.Handled = true;
            }
        }

        private void TxtValue_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {

            // Setting Handled to true drops the typed text; in Str and IP modes everything is let
            // through.
            if (!isNumberic(e.Text) && InputType == TextType.Num)
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
            // Raised for accepted text input only, once the box's password has changed.
            if (UsrTextChangeEvent != null && !e.Handled)
            {
                // BeginInvoke queues the notification to run after this event completes, and the
                // null check is repeated because handlers may unsubscribe in between.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (UsrTextChangeEvent != null)
                    {
                        UsrTextChangeEvent();
                    }
                }));
            }
        }

        DateTime dtEnter;
        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {           
            dtEnter = System.DateTime.Now;
            // TryFindResource gives null when BorderLineColor is missing, and the as cast gives
            // null for a resource that is not a SolidColorBrush, leaving the border with no brush.
            this.brdCom.BorderBrush = this.TryFindResource("BorderLineColor") as SolidColorBrush;
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            this.brdCom.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#9FA5B6"));
            // The placeholder comes back only when the box is empty; a box holding a password
            // stays visible after the pointer leaves.
            if (string.IsNullOrEmpty(this.TxtValue.Password))
            {
                LbTitle.Visibility = Visibility.Visible;
                this.TxtValue.Visibility = Visibility.Hidden;
            }
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            LbTitle.Visibility = Visibility.Hidden;
            this.TxtValue.Visibility = Visibility.Visible;
            this.TxtValue.Focus();
            // Clicking anywhere on the control reveals and focuses the box even when it is empty,
            // and marking the event handled keeps the click from reaching parent elements.
            e.Handled = true;
            this.brdCom.BorderBrush = this.TryFindResource("BorderLineColor") as SolidColorBrush;
            this.brdCom.Opacity = 1;
        }
    }
}
