/*
 * Hosts a ComPassword.PasswordBox inside the PwdBox element and passes its text through Value. The
 * constructor creates and hosts a default box, and CpwdBox can replace it later with another box.
 */
using System.Windows;
using System.Windows.Controls;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// PasswordBoxForLock.xaml 的交互逻辑
    /// </summary>
    public partial class PasswordBoxForLock : UserControl
    {
        private ComPassword.PasswordBox pwdBox = null;

        #region properties
        public string LableText
        {
            set
            {                
            }
        }
        public ComPassword.PasswordBox CpwdBox
        {
            get
            {
                return pwdBox;
            }
            set
            {
                // Swaps in the given box and makes it PwdBox's child; any exception here is
                // swallowed, so a failed assignment raises no error to the caller.
                try
                {
                    pwdBox = null;                   
                    pwdBox = value;
                    PwdBox.Child = pwdBox;
                }
                catch
                { }
            }
        }

        private string _Value = "";
        #endregion

        public PasswordBoxForLock()
        {
            InitializeComponent();
            // pwdBox is still null from its initializer, so a new box is created and hosted,
            // letting Value work as soon as the control exists.
            if (null == pwdBox)
            {
                pwdBox = new ComPassword.PasswordBox();                
            }
            PwdBox.Child = pwdBox;
        }

        public string Value
        {
            // Reads and writes go straight to the hosted box, so CpwdBox must hold a non-null box.
            get { return pwdBox.Value; }
            set { pwdBox.Value = value; }
        }
        #region properties
        public string LabelTip
        {
            set
            {               
            }
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
        public void ChangeLanguage(string fp_key)
        {
        }
    }
}
