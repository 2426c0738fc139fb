/*
 * A communication-test panel with two actions on the CommTest.BAT script, which is kept in a
 * SysData folder beside the application's folder: Run starts the script and Save copies it to a
 * place the user picks. Both actions find the folder by cutting four characters off the base
 * directory, so "C:\App\Bin\" becomes "C:\App\" and then "C:\App\SysData\". Each action first
 * raises StaysOpenClickEvent. The close image raises CancelCommTestEvent and then
 * CloseNetStatusWinEvent. Errors in either action go to LogHelper, not to the user.
 */
using SellaTro.CBSDll;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// CommTest.xaml 的交互逻辑
    /// </summary>
    public partial class CommTest : UserControl
    {
        public delegate void CloseNetStatusWin();
        public event CloseNetStatusWin CloseNetStatusWinEvent;
        public delegate void CancleCommTestClick(object sender);
        public event CancleCommTestClick CancelCommTestEvent;
        public delegate void StaysOpenClick(object sender);
        public event StaysOpenClick StaysOpenClickEvent;
        public CommTest()
        {
            InitializeComponent();
            
            // Both button captions come from LanguageStr keys, with the control's Dispatcher
            // passed along.
            LanguageStr.ChangeLanguage_ContentControl1("WSNS008", txtbSave, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSNS009", txtbRun, this.Dispatcher);
        }

        /// <summary>
        /// 运行当前程序目录下SysData目录中的命令行程序
        /// </summary>
        private void RunCommTestBAT()
        {
            try
            {
                string s = AppDomain.CurrentDomain.BaseDirectory;
                s = s.Substring(0, s.Length - 4) + "SysData\\" + "CommTest.BAT";
                s = AppDomain.CurrentDomain.BaseDirectory;
                s = s.Substring(0, s.Length - 4) + "SysData\\";
                // When the script is absent, Run returns without any message.
                if (!System.IO.File.Exists(s + "CommTest.BAT"))
                {
                    return;
                }
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                // The script runs with SysData as its working directory, so FileName can be just
                // the script's name.
                p.StartInfo.WorkingDirectory = s;
                p.StartInfo.FileName = "CommTest.BAT";
                p.Start();
            }
            catch (Exception e)
            {
                LogHelper.WriteExceptionLog("RunCommTestBAT excption" + e.Message + "\r\n" + e.StackTrace);
            }
            
            
        }
        private void imgClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A cancel handler gates both events; when one is attached, the close-window event is
            // raised right after it.
            if (CancelCommTestEvent != null)
            {
                CancelCommTestEvent(sender);
                CloseNetStatusWinEvent();
            }
        }
        private void brdSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (StaysOpenClickEvent != null)
                {
                    // This event goes out before anything else, even when the script then turns
                    // out to be missing.
                    StaysOpenClickEvent(sender);
                }
                string s = AppDomain.CurrentDomain.BaseDirectory;
                int i = s.LastIndexOf("\\");//x64//
                s = s.Substring(0, s.Length - 4) + "SysData\\" + "CommTest.BAT";
                if (!System.IO.File.Exists(s))
                {
                    return;
                }
                string filename = string.Empty;
                // 创建“另存为”对话框的一个实例
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.FileName = "CommTest.BAT"; // Default file name
                dlg.DefaultExt = ".txt"; // Default file extension
                dlg.Filter = "BATFiles(.BAT|*.BAT)"; // Filter files by extension 
                // 指定一个初始目录，系统将在该目录上显示对话框
                string dd = System.IO.Path.GetDirectoryName(s);
                // The dialog opens in SysData with the script's own name as the default.
                dlg.InitialDirectory = dd;//path//
                // 显示“另存为”对话框
                Nullable<bool> result = dlg.ShowDialog();
                // 如果用户选择了保存位置（并不是点击了“cancel”按钮）
                if (result == true)
                {
                    // 保存文档的路径名
                    filename = dlg.FileName;

                    // Passing true lets the copy replace an existing file at the chosen path; a
                    // cancelled dialog copies nothing.
                    File.Copy(s, filename, true);
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("FileMove excption" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        private void brdRun_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (StaysOpenClickEvent != null)
            {
                StaysOpenClickEvent(sender);
            }
            RunCommTestBAT();
        }

        private void brdSave_MouseEnter(object sender, MouseEventArgs e)
        {
            // Both buttons share one hover colour and drop back to no background when the pointer
            // leaves.
            brdSave.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#59B9FB"));
        }

        private void brdSave_MouseLeave(object sender, MouseEventArgs e)
        {
            brdSave.Background = null;
        }

        private void brdRun_MouseEnter(object sender, MouseEventArgs e)
        {
            brdRun.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#59B9FB"));
        }

        private void brdRun_MouseLeave(object sender, MouseEventArgs e)
        {
            brdRun.Background = null;
        }
    }
}
