/*
 * Shows a borderless message dialog with a localized title and message and one of six button
 * layouts, and reports which button closed it. A constructor picks the button grid for the model
 * number and sets size and icon visibility. It then calls initLanguage, which localizes buttons,
 * title and message and sets the icon through showWindow. Each button handler stores its own
 * result code and closes the window. Callers read the code with GetResult after the window closes,
 * and read IsOk once showWindow has run.
 */
using SellaTro.CBSControl;
using SellaTro.CBSDll;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SellaTro
{
    public partial class MsgBoxNewWin : Window
    {
        /// <summary>
        /// Result codes are 1 know, 2 yes, 3 no, 4 ok, 5 cancel and 6 i_know. The code stays 0 when
        /// the window closes through the close image or the Enter key.
        /// </summary>
        private int result;
        private bool isError;
        /// <summary>
        /// Holds the model number from the first constructor and is read by Window_KeyDown; the
        /// other constructor leaves it at 0.
        /// </summary>
        private int msgBoxModel;
        /// <summary>
        /// Set to true by showWindow, after which IsOk reports it.
        /// </summary>
        private bool isok;

        public MsgBoxNewWin()
        {
            this.InitializeComponent();
        }

        public bool IsOk
        {
            get
            {
                return this.isok;
            }
        }

        public MsgBoxNewWin(
          int fp_MessageBoxModel,
          string fp_TitleStr,
          bool fp_isError,
          string fp_MessageStr,
          bool fp_showImg = true,
          int height = 198,
          int width = 360)
          : this()
        {
          // The window stays hidden while its size, button grid and text are set, so the caller
          // has to show it afterwards.
          this.Hide();
          this.Height = height;
          this.Width = width;
          this.isError = fp_isError;
          this.msgBoxModel = fp_MessageBoxModel;
          this.dp_3.Children.Clear();
          // Model 1 or any unknown number shows grid_know; 2 shows ok, 3 ok/cancel, 4
          // yes/no/cancel, 5 yes/no and 6 i_know. dp_3 is cleared first so exactly one grid is
          // shown.
          switch (fp_MessageBoxModel)
          {
            case 1:
              this.dp_3.Children.Add(this.grid_know);
              break;
            case 2:
              this.dp_3.Children.Add(this.grid_ok);
              break;
            case 3:
              this.dp_3.Children.Add(this.grid_okCancel);
              break;
            case 4:
              this.dp_3.Children.Add(this.grid_yesNoCancel);
              break;
            case 5:
              this.dp_3.Children.Add(this.grid_yesNo);
              break;
            case 6:
              this.dp_3.Children.Add(this.grid_i_know);
              break;
            default:
              this.dp_3.Children.Add(this.grid_know);
              break;
          }
          if (fp_showImg)
            this.image_icon.Visibility = Visibility.Visible;
          else
            this.image_icon.Visibility = Visibility.Collapsed;
          this.initLanguage(fp_TitleStr, fp_MessageStr);
        }

        /// <summary>
        /// Chooses the layout the same way as the constructor above. isError stays false, so the
        /// normal icon is used, and msgBoxModel stays 0, so Enter never closes the window. Height,
        /// width and icon visibility keep their XAML values.
        /// </summary>
        public MsgBoxNewWin(int fp_MessageBoxModel, string fp_TitleStr, int fp_iconType, string fp_MessageStr)
          : this()
        {
          this.dp_3.Children.Clear();
          switch (fp_MessageBoxModel)
          {
            case 1:
              this.dp_3.Children.Add(this.grid_know);
              break;
            case 2:
              this.dp_3.Children.Add(this.grid_ok);
              break;
            case 3:
              this.dp_3.Children.Add(this.grid_okCancel);
              break;
            case 4:
              this.dp_3.Children.Add(this.grid_yesNoCancel);
              break;
            case 5:
              this.dp_3.Children.Add(this.grid_yesNo);
              break;
            case 6:
              this.dp_3.Children.Add(this.grid_i_know);
              break;
            default:
              this.dp_3.Children.Add(this.grid_know);
              break;
          }
          this.initLanguage(fp_TitleStr, fp_MessageStr);
        }

        /// <summary>
        /// Returns 0 until a button handler has run; see the result field for the codes.
        /// </summary>
        public int GetResult() => this.result;

        private void btn_know_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
          this.result = 1;
          this.Close();
        }

        private void btn_yes_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
          this.result = 2;
          this.Close();
        }

        private void btn_no_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
          this.result = 3;
          this.Close();
        }

        private void btn_ok_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
          this.result = 4;
          this.Close();
        }

        private void btn_cancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
          this.result = 5;
          this.Close();
        }

        private void btn_i_know_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
          this.result = 6;
          this.Close();
        }

        private void image_close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
          // Closes without setting result, which therefore stays 0.
          this.Close();
        }

        private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
          // DragMove is only valid while the left button is down and throws otherwise.
          if (e.LeftButton != MouseButtonState.Pressed)
            return;
          this.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Localizes the buttons by key and hands showWindow to LanguageStr.SendTheLastOneSingle
        /// instead of calling it directly. Title and message text are not set here.
        /// </summary>
        private void initLanguage()
        {
          this.btn_cancel_cancelOk.ChangeLanguage("WSMG005");
          this.btn_yes_yesNoCancel.ChangeLanguage("WSMG002");
          this.btn_yes_yesNo.ChangeLanguage("WSMG002");
          this.btn_ok_ok.ChangeLanguage("WSMG004");
          this.btn_ok_cancelOk.ChangeLanguage("WSMG004");
          this.btn_no_yesNoCancel.ChangeLanguage("WSMG003");
          this.btn_no_yesNo.ChangeLanguage("WSMG003");
          this.btn_know_know.ChangeLanguage("WSMG001");
          this.btn_i_know.ChangeLanguage("YCUI207");
          LanguageStr.SendTheLastOneSingle(new InvokeWrok(this.showWindow));
        }

        /// <summary>
        /// The icon is set through Dispatcher.Invoke, so this works when called from a non-UI
        /// thread. isError picks the error image over the default one; both are relative pack URIs
        /// in the SellaTro assembly.
        /// </summary>
        private void showWindow(object[] fp_ss)
        {
          this.isok = true;
          this.Dispatcher.Invoke(new Action(() =>
          {
            if (this.isError)
              this.image_icon.Source = (ImageSource) new BitmapImage(new Uri("/SellaTro;component/Images/icon_msgBox_wrong.png", UriKind.Relative));
            else
              this.image_icon.Source = (ImageSource) new BitmapImage(new Uri("/SellaTro;component/Images/icon_msgBox_pai_new.png", UriKind.Relative));
          }));
        }

        private void initLanguage(string fp_title, string fp_message)
        {
          this.btn_cancel_cancelOk.ChangeLanguage("WSMG005");
          this.btn_yes_yesNoCancel.ChangeLanguage("WSMG002");
          this.btn_yes_yesNo.ChangeLanguage("WSMG002");
          this.btn_ok_ok.ChangeLanguage("WSMG004");
          this.btn_ok_cancelOk.ChangeLanguage("WSMG004");
          this.btn_no_yesNoCancel.ChangeLanguage("WSMG003");
          this.btn_no_yesNo.ChangeLanguage("WSMG003");
          this.btn_know_know.ChangeLanguage("WSMG001");
          this.btn_i_know.ChangeLanguage("YCUI207");
          // Title and message are filled through LanguageStr using this window's Dispatcher.
          LanguageStr.ChangeLanguage_ContentControl1(fp_title, (ContentControl) this.lb_title, this.Dispatcher);
          LanguageStr.ChangeLanguage_TextBox(fp_message, this.tb_messStr, this.Dispatcher);
          // showWindow is called directly with an empty array, so the icon and isok are set during
          // construction.
          this.showWindow(new object[0]);
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
          // Enter closes only the single-button layouts, model 1 (know) and model 2 (ok), without
          // setting result. Any other key or model is ignored.
          if (e.Key != Key.Return || this.msgBoxModel != 1 && this.msgBoxModel != 2)
            return;
          this.Close();
        }
    }
}
