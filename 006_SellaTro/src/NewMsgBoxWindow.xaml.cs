/*
 * Shows a message box window whose icon, background and border colour are chosen by an integer
 * model, with the text looked up through LanguageStr. The main constructor styles the box, sets
 * its owner and position, stores the dialog flag and loads the content. Releasing the left mouse
 * button over the image raises closeWinEvent for subscribers and then closes the window.
 */
using SellaTro.CBSDll;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SellaTro
{
    /// <summary>
    /// NewMsgBoxWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NewMsgBoxWindow : Window
    {
        /// <summary>
        /// Stores the isDialog argument. This window reads it nowhere else.
        /// </summary>
        public bool isDialogWin;

        public delegate void closeWin();

        public event closeWin closeWinEvent;

        public delegate void winStateChange(WindowState winState);

        public event winStateChange winStateChangeEvent;

        /// <summary>
        /// Every instance builds its own images and brushes. The pack URIs load resources compiled
        /// into the SellaTro assembly.
        /// </summary>
        private ImageSource succeedImg = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/MsgBoxImg/ic_ok.png"));
        private SolidColorBrush succeedColorBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E8F8F0"));

        private ImageSource failedImg = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/MsgBoxImg/ic_no.png"));
        private SolidColorBrush failedColorBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFEEE6"));

        private ImageSource doingImg = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/MsgBoxImg/ic_notic.png"));
        private SolidColorBrush doingColorBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E7F3FC"));

        private ImageSource exceptionImg = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/MsgBoxImg/ic_warn.png"));
        private SolidColorBrush exceptionColorBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFF6E6"));

        public NewMsgBoxWindow()
        {
            InitializeComponent();

        }

        /// <summary>
        /// messageBoxModel picks the style. For example, 1 gives the success style, 2 the failure
        /// style, 4 the notice style and 5 the warning style. Any other value, such as 3 or 0,
        /// falls to the default.
        /// </summary>
        public NewMsgBoxWindow(int messageBoxModel, string messageConetnt, System.Windows.Window owner,
            bool isDialog, bool isWindowCenter, double marginTop, double marginLeft)
        {
            this.InitializeComponent();

            switch (messageBoxModel)
            {

                case 1:
                    this.tipTypeImg.Source = succeedImg;

                    this.msgBoxBorder.Background = succeedColorBrush;
                    this.tipContent.Background = succeedColorBrush;
                    this.msgBoxBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1BB86D"));


                    break;
                case 2:
                    this.tipTypeImg.Source = failedImg;

                    this.msgBoxBorder.Background = failedColorBrush;
                    this.tipContent.Background = failedColorBrush;
                    this.msgBoxBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF5500"));

                    break;
                case 4:
                    this.tipTypeImg.Source = doingImg;

                    this.msgBoxBorder.Background = doingColorBrush;
                    this.tipContent.Background = doingColorBrush;
                    this.msgBoxBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#108EE9"));
                    break;
                case 5:
                    this.tipTypeImg.Source = exceptionImg;

                    this.msgBoxBorder.Background = exceptionColorBrush;
                    this.tipContent.Background = exceptionColorBrush;
                    this.msgBoxBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFAA00"));
                    break;
                default:
                    // The default case reuses the notice icon and background, but takes the border
                    // colour from case 1.
                    this.tipTypeImg.Source = doingImg;

                    this.msgBoxBorder.Background = doingColorBrush;
                    this.tipContent.Background = doingColorBrush;
                    this.msgBoxBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1BB86D"));
                    break;
            }
            // With a null owner, Owner is left at its default.
            if (owner != null)
            {
                this.Owner = owner;
            }
            // marginTop and marginLeft are used only when not centering. They become the window's
            // screen Left and Top.
            if (isWindowCenter)
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            else
            {
                this.WindowStartupLocation = WindowStartupLocation.Manual;
                this.Left = marginLeft;
                this.Top = marginTop;
            }
            isDialogWin = isDialog;
            // The message is passed to LanguageStr as a lookup key, not assigned directly. The
            // text actually shown depends on that helper.
            this.InitLanguage(messageConetnt);
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The null check skips raising the event when nothing has subscribed. Subscribers run
            // before Close.
            if (closeWinEvent != null)
            {
                closeWinEvent();
            }

            this.Close();
        }
        private void InitLanguage(string fp_key)
        {

            LanguageStr.ChangeLanguage_TextBox(fp_key, tipContent, this.Dispatcher);
        }
    }
}
