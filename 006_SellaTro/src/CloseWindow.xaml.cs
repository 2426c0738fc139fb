/*
 * Offers four ways to leave, each of which closes the window and leaves a code in WinCloseResult:
 * 0 for close, 1 for lock, 2 for relogin, 3 for exit. Lock first fades the window out over half a
 * second; when the fade ends, the window is closed and the callback from the second constructor is
 * run. All four handlers check the shared Completed flag, so no choice acts while the fade is
 * running.
 */
using SellaTro.CBSDll;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace SellaTro
{
    /// <summary>
    /// Interaction logic for CloseWindow.xaml
    /// </summary>
    public partial class CloseWindow : Window
    {
        int result_winClose = 0;
        public int WinCloseResult { get { return result_winClose; } }
        /// <summary>
        /// Set only by the callback constructor. The lock path calls it after closing, so the
        /// window must be created that way before lock is used.
        /// </summary>
        private Action cb;
        public CloseWindow()
        {
            InitializeComponent();
            LanguageStr.ChangeLanguage_textBlock("WSMF003", tb_exit, this.Dispatcher);
            LanguageStr.ChangeLanguage_textBlock("WSUM001", tb_relogin, this.Dispatcher);
            LanguageStr.ChangeLanguage_textBlock("WSMF010", tb_lock, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSMF013", lbTitle, this.Dispatcher);
        }
        /// <summary>
        /// 传入构造函数
        /// </summary>
        /// <param name="fpCb">回调方法</param>
        public CloseWindow(Action fpCb) : this()
        {
            this.cb = fpCb;
            // The three icons come from resources first; if any of those steps throws, all three
            // are loaded from the bundled pack URIs instead.
            try
            {
                this.imgsingoutlock.Source = this.TryFindResource("ic_singout_lock_nor") as BitmapImage;//lock
                this.imgsingoutrelogin.Source = this.TryFindResource("ic_singout_relogin_nor") as BitmapImage;//relogin
                this.imgsingoutsafe.Source = this.TryFindResource("ic_singout_safe_nor") as BitmapImage; //safe
            }
            catch (Exception)
            {
                this.imgsingoutlock.Source = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_singout_lock_nor.png"));
                this.imgsingoutrelogin.Source = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_singout_relogin_nor.png"));
                this.imgsingoutsafe.Source = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_singout_safe_nor.png"));
            }
        }

        #region 关闭
        private void CloseClick_lock(object sender, MouseButtonEventArgs e)
        {
            // Clearing Completed before the fade from opacity 1 to 0 blocks repeated lock clicks
            // and the other three choices until tDouAnimation_Completed sets it back.
            if (Completed)
            {
                Completed = false;
                //绑定事件
                DoubleAnimation tDouAnimation = new DoubleAnimation(1, 0, new Duration(TimeSpan.FromSeconds(0.5)));
                tDouAnimation.Completed += tDouAnimation_Completed;
                this.BeginAnimation(OpacityProperty, tDouAnimation);
            }
        }
        private bool Completed = true;

        void tDouAnimation_Completed(object sender, EventArgs e)
        {
            Completed = true;
            result_winClose = 1;
            // The callback runs after Close, so by then the window is already closed with result
            // 1.
            this.Close();
            //click回调方法
            this.cb();
        }

        private void CloseClick_reLogin(object sender, MouseButtonEventArgs e)
        {
            if (Completed)
            {
                result_winClose = 2;
                this.Close();
                // Marking the event handled stops it routing on to parent elements once the window
                // has closed.
                e.Handled = true;
            }
        }

        private void CloseClick_exit(object sender, MouseButtonEventArgs e)
        {
            if (Completed)
            {
                result_winClose = 3;
                this.Close();
                e.Handled = true;
            }
        }

        private void CloseClick_close(object sender, MouseButtonEventArgs e)
        {
            if (Completed)
            {
                result_winClose = 0;
                this.Close();
                e.Handled = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }
        #endregion
        /// <summary>
        /// Only writes a log line when the garbage collector finalizes the instance.
        /// </summary>
        ~CloseWindow()
        {
            LogHelper.WriteTestLog("CloseWindow dispose");
        }
    }
}
