/*
 * Shows a translated confirmation message with a sure label and a cancel label, and reports
 * through WinCloseResult how the window was closed. The constructor sets the label texts and loads
 * the message string, then queues SetTextBlockContent through WorkThread. That method reads the
 * current language code and then switches to the UI thread to indent and break the message before
 * showing it. Callers read WinCloseResult after the window closes: 1 if CloseClick_close was
 * raised by a Label, otherwise 0.
 */
using SellaTro.CBSDll;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SellaTro
{
    /// <summary>
    /// CheckUKWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CheckUKWindow : Window
    {
        /// <summary>
        /// Stays 0 unless CloseClick_close is raised by a Label; cancelling or closing any other
        /// way leaves it at 0.
        /// </summary>
        int result_winClose = 0;
        public int WinCloseResult { get { return result_winClose; } }
        /// <summary>
        /// Holds the translated message; SetTextBlockContent rewrites it in place, adding
        /// indentation and a line break, before it reaches textBox1.
        /// </summary>
        private string traContent = "";
        /// <summary>
        /// 构造函数
        /// </summary>
        public CheckUKWindow()
        {
            this.InitializeComponent();
            LanguageStr.ChangeLanguage_ContentControl1("WSLG019", lb_sure, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSLG021", lb_cancel, this.Dispatcher);
            traContent = LanguageStr.getTranStr("WSMF009");
            WorkThread.SendWorkMessage(new InvokeWrok(SetTextBlockContent));
        }

        #region 关闭
        private void CloseClick_close(object sender, MouseButtonEventArgs e)
        {
            // This compares the exact type, so a sender that is a Label subclass or a non-label
            // element closes the window without setting the result.
            if (sender.GetType() == typeof(Label))
            {
                result_winClose = 1;
            }
            Close();
        }

        /// <summary>
        /// 鼠标移到lb标签时，换图
        /// </summary>
        private void Label_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Media.ImageBrush brush = new System.Windows.Media.ImageBrush();
            // The same two images are used for both labels: the highlighted one on MouseEnter and
            // the normal one on MouseLeave.
            brush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/bg_btnMove_checkUk.png", UriKind.Absolute));
            this.lb_sure.Background = brush;
        }
        private void Label_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Media.ImageBrush brush = new System.Windows.Media.ImageBrush();
            brush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/bg_btnNomal_checkUk.png", UriKind.Absolute));
            this.lb_sure.Background = brush;
        }
        private void lb_cancel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void LbCancel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Media.ImageBrush brush = new System.Windows.Media.ImageBrush();
            brush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/bg_btnMove_checkUk.png", UriKind.Absolute));
            this.lb_cancel.Background = brush;
        }

        private void LbCancel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Media.ImageBrush brush = new System.Windows.Media.ImageBrush();
            brush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/bg_btnNomal_checkUk.png", UriKind.Absolute));
            this.lb_cancel.Background = brush;
        }
        /// <summary>
        /// 设置文本框的内容，判断语言，做排版调整
        /// </summary>
        /// <param name="parms"></param>
        private void SetTextBlockContent(object[] parms)
        {
            // The language code is read on the calling thread, before switching to the UI thread.
            int language = FMBaseDllBLL.GetCurrentLanguageCode();
            try
            {
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    // Non-English text gets a leading newline and seven spaces and is broken after
                    // the full-width exclamation mark. If that mark is absent, IndexOf gives -1
                    // and the break is inserted at position 0.
                    if (language != SysCom.LANG_CODE_EN)
                    {
                        traContent = "\n       " + traContent;
                        int index = traContent.IndexOf("！");
                        traContent = traContent.Insert(index + 1, "\n       ");
                    }
                    else
                    {
                        traContent = "       " + traContent;
                        // Example: "Hello!World" becomes seven spaces plus "Hello!World". The
                        // ASCII "!" is then at index 12, so a newline and seven spaces go in at
                        // 13, giving two indented lines.
                        int index = traContent.IndexOf("!");
                        traContent = traContent.Insert(index + 1, "\n       ");
                        this.textBox1.LineHeight = 22d;
                    }
                    this.textBox1.Text = traContent;
                }));
            }
            catch (Exception exp)
            {
                // Failures in the UI work are only logged, and the text box keeps its previous
                // content.
                LogHelper.WriteExceptionLog(exp.Message + "\r\n" + exp.StackTrace);
            }
        }
        #endregion
    }
}
