/*
 * A user control that localizes its two labels from resource keys when it is constructed, and
 * raises LoginPhoneClickEvent when its login area is clicked with the left button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SellaTro.CBSDll;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// LoginPhone.xaml 的交互逻辑
    /// </summary>
    public partial class LoginPhone : UserControl
    {
        public delegate void LoginPhoneClick();

        public event LoginPhoneClick LoginPhoneClickEvent;

        public LoginPhone()
        {
            InitializeComponent();

            ChangeLanguage();
        }

        public void ChangeLanguage()
        {
            LanguageStr.ChangeLanguage_ContentControl1("WSLG052", labAPP, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSLG053", labDownload, this.Dispatcher);
        }

        private void CvsLogin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Without this null check, a click with no subscriber would throw. The event carries
            // no data, so a handler only learns that the area was clicked.
            if (LoginPhoneClickEvent != null)
            {
                LoginPhoneClickEvent();
            }
        }
    }
}
