/*
 * Wraps a ComPassword.PasswordBox inside the PwdBox container and adds a caption label. The hosted
 * box is created in the constructor and can be swapped through CpwdBox. Value reads and writes
 * through whichever box is hosted at the time.
 */
using SellaTro.CBSDll;
using System.Windows;
using System.Windows.Controls;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// PasswordBox.xaml 的交互逻辑
    /// </summary>
    public partial class PasswordBox : UserControl
    {
        private string _Value = "";
        private ComPassword.PasswordBox pwdBox;

        /// <summary>
        /// LableText and LabelTip both write the same caption label.
        /// </summary>
        public string LableText
        {
            set
            {
                lbTitle.Content = value;
            }
        }

        public ComPassword.PasswordBox CpwdBox
        {
            get
            {
                return pwdBox;
            }

            // Swaps the hosted control into the container; an exception here is swallowed, so the
            // field can hold the new box even if attaching it failed. Assigning null makes Value
            // throw until another box is set.
            set
            {
                try
                {
                    pwdBox = null;
                    pwdBox = value;
                    PwdBox.Child = pwdBox;
                }
                catch
                {
                }
            }
        }

        public PasswordBox()
        {
            InitializeComponent();

            if (pwdBox == null)
                pwdBox = new ComPassword.PasswordBox();
            PwdBox.Child = pwdBox;
        }

        public string Value
        {
            get
            {
                // Delegates to the hosted box; this control keeps no copy of the text.
                return pwdBox.Value;
            }

            set
            {
                pwdBox.Value = value;
            }
        }

        public string LabelTip
        {
            set
            {
                lbTitle.Content = value;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void ChangeLanguage(string fp_key)
        {
            LanguageStr.ChangeLanguage_ContentControl1(fp_key, lbTitle, this.Dispatcher);
        }
    }
}
