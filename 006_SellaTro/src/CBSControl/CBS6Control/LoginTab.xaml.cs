/*
 * A tab strip with two labels for the two login kinds of ENUM_TAB_TYPE. Clicking a label raises
 * LoginTabClickEvent with the matching value, and SetLoginType stores a type string and dims one
 * label to half opacity. The constructor does not localize the labels, so InitLanguage has to be
 * called on its own.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// LoginTab.xaml 的交互逻辑
    /// </summary>
    public partial class LoginTab : UserControl
    {
        public enum ENUM_TAB_TYPE
        {
            //非证书登录
            NOT_CERT_LOGIN = 0,
            //证书登录
            CERT_LOGIN = 1
        }

        private string loginType;

        public LoginTab()
        {
            InitializeComponent();

            // Starts as "1", so until SetLoginType is called the stored type falls in the non-"0"
            // case.
            loginType = "1";
        }

        public string LoginType
        {
            get { return loginType; }
            // Setting this property only stores the string. Unlike SetLoginType, it leaves the
            // opacity of both labels unchanged.
            set { loginType = value; }
        }

        public delegate void LoginTabClick(ENUM_TAB_TYPE tabId);

        public event LoginTabClick LoginTabClickEvent;

        private void lbNotKey_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if(LoginTabClickEvent != null)
            {
                LoginTabClickEvent(ENUM_TAB_TYPE.NOT_CERT_LOGIN);
            }
        }

        private void lbKey_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if(LoginTabClickEvent != null)
            {
                LoginTabClickEvent(ENUM_TAB_TYPE.CERT_LOGIN);
            }
        }

        public void InitLanguage()
        {
            CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSLG003", lbNotKey, this.Dispatcher);
            CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSLG004", lbKey, this.Dispatcher);
        }

        public void SetLoginType(string lgnType)
        {
            this.loginType = lgnType;

            // Only the exact string "0" takes this branch, which gives lbKey full opacity and
            // lbNotKey half. Any other value, such as "1", does the reverse, and a null argument
            // throws at Equals.
            if(lgnType.Equals("0"))
            {
                lbKey.Opacity = 1;
                lbNotKey.Opacity = 0.5;
            }
            else
            {
                lbNotKey.Opacity = 1;
                lbKey.Opacity = 0.5;
            }
        }
    }
}
