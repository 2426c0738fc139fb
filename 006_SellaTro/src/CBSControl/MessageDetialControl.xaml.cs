/*
 * Shows the details of one UserNotices record: the constructor copies its creation time, category,
 * content, name and status code into five text blocks, and on load four captions are filled from
 * language keys. A null record leaves the text blocks as defined in XAML.
 */
using SellaTro.CBSDll;
using SellaTro.Entity;
using System.Windows;
using System.Windows.Controls;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// MessageDetialControl.xaml 的交互逻辑
    /// </summary>
    public partial class MessageDetialControl : UserControl
    {
        public MessageDetialControl(UserNotices fp_un)
        {
            InitializeComponent();
            if (fp_un!=null)
            {
                lb_UN_CRTTIM.Text = fp_un.UN_CRTTIM;
                lb_UN_MSGCAT.Text = fp_un.UN_MSGCAT;
                lb_UN_MSGCNT.Text = fp_un.UN_MSGCNT;
                lb_UN_MSGNAM.Text = fp_un.UN_MSGNAM;
                lb_UN_STSCOD.Text = fp_un.UN_STSCOD;
            }
            
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
           // The captions are set on Loaded, not in the constructor, through the control's own
           // dispatcher.
           LanguageStr.ChangeLanguage_ContentControl1("WSMT010", label1, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSMT013", label2, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSMT011", label3, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSMT014", label4, this.Dispatcher);
        }
    }
}
