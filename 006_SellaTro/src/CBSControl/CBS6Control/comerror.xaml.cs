/*
 * An error panel that shows a message in txtError and offers two buttons. One button, btnKnow,
 * shuts the application down. The other, btnLogin, which is a ComButton, raises
 * LoginBtnClickClickEvent with the user number and session ids that were stored earlier by
 * SetLoginInfo. SetLoginInfo therefore has to be called before the button is clicked, or the
 * handlers receive nulls. The hover handlers give the login button one of two image brushes from
 * resources. ChangeLanguage sets its caption through the language lookup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SellaTro.CBSControl.CBS6Control;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// ComError.xaml 的交互逻辑
    /// </summary>
    public partial class ComError : UserControl
    {
        public ComError()
        {
            InitializeComponent();
        }
        public delegate void LoginBtnClick(string userNo, string PageSessionId, string homePageSessionId);

        public event LoginBtnClick LoginBtnClickClickEvent;

        public void ChangeLanguage()
        {
            this.btnLogin.BtnText = SellaTro.CBSDll.LanguageStr.getTranStr("WSLG056");
        }

        private string errorText="";
        public string ErrorText
        {
            get { return errorText; }

            set
            {
                // The setter writes only to the text block.
                this.txtError.Text = value;
            }
        }
        public void SetBtnVisible(bool isShow)
        {
            if (isShow)
            {
                this.btnLogin.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden keeps the button's layout space, so the panel does not reflow when the
                // button is hidden; Collapsed would remove that space.
                this.btnLogin.Visibility = Visibility.Hidden;
            }
        }

        public void SetLoginInfo(string userNo, string pageSessionId, string homePageSessionId)
        {
            UserNo = userNo;
            PageSessionId = pageSessionId;
            HomePageSessionId = homePageSessionId;
        }
        private string UserNo;
        private string PageSessionId;
        private string HomePageSessionId;

        private void btnKnow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // This ends the whole application, not just this panel.
            Application.Current.Shutdown();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void btnLogin_MouseEnter(object sender, MouseEventArgs e)
        {
            this.btnLogin.BtnBackGround = this.TryFindResource("imgbtn_login_bg_hover") as System.Windows.Media.ImageBrush;
        }

        private void btnLogin_MouseLeave(object sender, MouseEventArgs e)
        {
            this.btnLogin.BtnBackGround = this.TryFindResource("imgbtn_login_bg_normal") as System.Windows.Media.ImageBrush;
        }

        private void btnLogin_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // When no handler is attached, a click on the login button does nothing.
            if (LoginBtnClickClickEvent != null)
                LoginBtnClickClickEvent(UserNo, PageSessionId, HomePageSessionId);
        }
    }
}
