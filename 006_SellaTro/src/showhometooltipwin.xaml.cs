/*
 * Tooltip window for the first home-page login, closed either by clicking its label or by a
 * 2-second timer. Both routes run lab_MouseLeftButtonDown, which stops the timer and sets the
 * IsFirstLogin app setting to "F". It then appends the current user to the semicolon-separated
 * UserName setting if absent, and closes. Window_Closed then raises ClosedClickEvent, so
 * subscribers hear about either kind of close.
 */
using SellaTro.CBSDll;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace SellaTro
{
    /// <summary>
    /// ShowHomeTooltipWin.xaml 的交互逻辑
    /// 主页首次登录弹出提示控件，当点击“我知道了”时关闭
    /// </summary>
    public partial class ShowHomeTooltipWin : Window
    {
        /// <summary>
        /// 关闭工具提示的事件的委托
        /// </summary>
        public delegate void ClosedEvent();
        /// <summary>
        /// 关闭工具提示的事件
        /// </summary>
        public event ClosedEvent ClosedClickEvent;

        /// <summary>
        /// When this is empty, the UserName setting is left untouched on close.
        /// </summary>
        private string UserName = string.Empty;
        private System.Windows.Threading.DispatcherTimer autoCloseTimer = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="strtxb">tooltip语言</param>
        /// <param name="username">当前用户名</param>
        public ShowHomeTooltipWin(string strtxb, string username)
        {    
            this.InitializeComponent();

            // strtxb is a language code resolved into the tooltip text, not the text itself.
            ChangeLanguage(strtxb);

            UserName = username;

            //添加定时器表示2秒后自动关闭自己
            this.autoCloseTimer.Interval = new TimeSpan(0, 0, 2);
            this.autoCloseTimer.Tick += new EventHandler(autoCloseTimer_Tick);
            this.autoCloseTimer.Start();
        }


        /// <summary>
        /// 语言转换
        /// </summary>
        /// <param name="strtxb">tooltip语言</param>
        private void ChangeLanguage(string strtxb)
        {
            //语言转换
            LanguageStr.ChangeLanguage_ContentControl1("WSSH027", lab, this.Dispatcher);
            LanguageStr.ChangeLanguage_textBlock(strtxb, txbTooltip, this.Dispatcher);
        }


        /// <summary>
        /// 自动触发的关闭方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void autoCloseTimer_Tick(object sender, EventArgs e)
        {
            //添加自动关闭的时候，执行“我知道了”点击事件
            lab_MouseLeftButtonDown(null, null);
        }


        /// <summary>
        /// 单击“我知道了”时关闭
        /// </summary>
        private void lab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Stopping first keeps the timer from calling this handler again; the timer path
            // passes null arguments, which this method never reads.
            this.autoCloseTimer.Stop();

            //标记界面结束了，第一次登录的状态修改为false
            SysCom.SetAppSetting("IsFirstLogin", "F");

            if (!string.IsNullOrEmpty(UserName))
            {
                string userNames = SysCom.GetAppSetting("UserName");

                // Starts as an empty array so Contains works when the setting is empty.
                string[] spiliUserNames = new string[] { };
                if (!string.IsNullOrEmpty(userNames))
                {
                    // RemoveEmptyEntries skips blanks from doubled or trailing semicolons.
                    spiliUserNames = userNames.Split(new string[] {
                        ";"
                    }, StringSplitOptions.RemoveEmptyEntries);
                }
                // Exact, case-sensitive match: with "u1;u2" stored, user "u3" gives "u1;u2;u3"
                // while "u2" leaves it unchanged.
                if (!spiliUserNames.Contains(UserName))
                {
                    userNames = string.IsNullOrEmpty(userNames) ? userNames + UserName : userNames + ";" + UserName;
                }

                // Written back even when the list did not change.
                SysCom.SetAppSetting("UserName", userNames);
            }

            Close();
        }


        /// <summary>
        /// 关闭提示窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Runs after every close, whether it came from the timer or a click.
            if (this.ClosedClickEvent != null)
            {
                this.ClosedClickEvent.Invoke();
            }
        }
    }
}
