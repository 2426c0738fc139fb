/*
 * A dialog that edits four application options kept as string values under one LocalMachine
 * registry key. The constructor loads those values into checkboxes, sets the translated captions,
 * and then records the checkbox state as a snapshot. On submit, every option is written back to
 * the key. If the current state differs from the snapshot, a message is shown and ReLoginEvent is
 * raised before the window closes. The class also has a CPU and memory sampling routine and a
 * helper that finds the drive the application runs from.
 */
using System;
using System.Management;//需要引入的空间
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SellaTro.CBSDll;
using Microsoft.Win32;
using System.Diagnostics;
using Microsoft.VisualBasic.Devices;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// OperationConfig.xaml 的交互逻辑
    /// </summary>
    public partial class OperationConfig
    {
        /// <summary>
        /// 回调函数
        /// </summary>
        public event ReLoginClick ReLoginEvent;
        /// <summary>
        /// Parameterless callback raised from btnSubmit_Click only when a changed setting needs a
        /// new login.
        /// </summary>
        public delegate void ReLoginClick();
        /// <summary>
        /// Checkbox state as it was right after LoadingReg ran; btnSubmit_Click compares it with
        /// the current state.
        /// </summary>
        private string checkInitStr = "";
        /// <summary>
        /// The constructor does not set this; it only follows the registry after btnSubmit_Click
        /// runs.
        /// </summary>
        public bool isLogMonitor = false;//是否开启日志监控
        public OperationConfig()
        {
            InitializeComponent();
            // The drag handler is attached once the window has loaded, and DragMove is called only
            // while the left button is down.
            Loaded += (r, s) =>
            {
                this.MouseDown += (x, y) =>
                {
                    if (y.LeftButton == MouseButtonState.Pressed)
                    {
                        this.DragMove();
                    }
                };
            };            
            // This must run before GetCheckStatus at the end of the constructor, or the snapshot
            // would show default checkbox states instead of the saved ones.
            LoadingReg();
            lbloamc.Content = LanguageStr.getTranStr("YCUI169");
            lblAppSettings.Content = LanguageStr.getTranStr("YCUI170");
            lblEnableChrome.Content = LanguageStr.getTranStr("YCUI171");
            lblrfo.Content = LanguageStr.getTranStr("YCUI172");
            lblLogPrinting.Content = LanguageStr.getTranStr("YCUI173");
            lblPrintDebugLog.Content = LanguageStr.getTranStr("YCUI174");
            lblPrintMonitoringLog.Content = LanguageStr.getTranStr("YCUI175");
            btnSubmit.Content = LanguageStr.getTranStr("WSLG019");
            btnCancel.Content = LanguageStr.getTranStr("WSLG021");

            // With Chrome and log monitoring checked, the snapshot is "TrueFalseFalseTrue".
            checkInitStr = GetCheckStatus();
        }
        /// <summary>
        /// 加载注册表设置
        /// </summary>
        public void LoadingReg()
        {
            // Each option opens the key again; a missing key reads as a missing value.
            object IsChromeVal = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("IsChrome");
            // The match is exact, so "y" or "N" leaves the box as it is; this method only ever
            // checks boxes and never unchecks them.
            if (((IsChromeVal == null) ? "" : IsChromeVal.ToString()) == "Y")
            {
                chbIsChrome.IsChecked = true;
            }


            object IsReConnOptzVal = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("IsReConnOptz");
            if (((IsReConnOptzVal == null) ? "" : IsReConnOptzVal.ToString()) == "Y")
            {
                chbIsReConnection.IsChecked = true;
            }

            object  LogLevVal= Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("LogLev");
            // Unlike the other options, this value holds "debug" rather than "Y", matching what
            // btnSubmit_Click writes.
            if (((LogLevVal == null) ? "" : LogLevVal.ToString()) == "debug")
            {
                chbLogLev.IsChecked = true;
            }

            object  IsLogMonitorVal= Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("IsLogMonitor");
            if (((IsLogMonitorVal == null) ? "" : IsLogMonitorVal.ToString()) == "Y")
            {
                chbIsLogMonitor.IsChecked = true;
            }
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            // Opens the same key with write access; every checkbox is written back whether it
            // changed or not.
            var key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application", true);

            //设置各项注册表键值
            if (chbIsChrome.IsChecked == true)
            {
                key.SetValue("IsChrome", "Y");
            }
            else
            {
                key.SetValue("IsChrome", "N");
            }

            if (chbIsReConnection.IsChecked == true)
            {
                key.SetValue("IsReConnOptz", "Y");
            }
            else
            {
                key.SetValue("IsReConnOptz", "N");
            }
            if (chbLogLev.IsChecked == true)
            {
                key.SetValue("LogLev", "debug");
            }
            else
            {
                // Unchecking stores an empty string instead of deleting the value; LoadingReg
                // reads this the same as a missing value.
                key.SetValue("LogLev", "");
            }

            if (chbIsLogMonitor.IsChecked == true)
            {
                isLogMonitor = true; //开启监管日志
                key.SetValue("IsLogMonitor", "Y");
            }
            else
            {
                isLogMonitor = false;
                key.SetValue("IsLogMonitor", "N");
            }

            // Only a change from the loaded state prompts a re-login; the registry has already
            // been updated whether or not they differ.
            if (checkInitStr != GetCheckStatus())
            {
                MessageBox.Show(LanguageStr.getTranStr("YCUI176"));
                // This null check skips the callback when no one has subscribed.
                if (ReLoginEvent != null)
                    ReLoginEvent();
            }
            Close();
        }
        /// <summary>
        /// 获取选中状态
        /// </summary>
        /// <returns></returns>
        public string GetCheckStatus()
        {
            // IsChecked is a nullable bool, so a box in the null state adds nothing to the string;
            // each box adds "True" or "False" in a fixed order.
            string checkStr = chbIsChrome.IsChecked.ToString() + chbIsReConnection.IsChecked.ToString()
                + chbLogLev.IsChecked.ToString()+ chbIsLogMonitor.IsChecked.ToString(); ;

            return checkStr;
        }       


        //获取CPU利用率
        public void getCPU()
        {
            PerformanceCounter cpuCount = new PerformanceCounter("Processor", "% Processor Time", "_Total");//获取CPU信息
            PerformanceCounter memryCount = new PerformanceCounter("Memory", "Available MBytes"); //获取内存信息
            Process[] arrayProcess = Process.GetProcesses(); //获取当前的所有进程  
            Process process = Process.GetCurrentProcess();  //获取当前进程
            PerformanceCounter proceccCount = new PerformanceCounter("Process", "% Processor Time", process.ProcessName);  //获取cpu信息
            Computer pc = new Computer();
            // The first NextValue on a rate counter returns 0, so it is read once to prime it
            // before the value that is kept.
            cpuCount.NextValue();
            var cpuPrecent = cpuCount.NextValue();
            // Formats to two decimals, so 12.3456 becomes "12.35 %".
            string cpuPrecentInfo = string.Format("{0:f2} %", cpuPrecent);
            var freeMemory = memryCount.NextValue();
            string freememoryInfo = string.Format("{0} MB", freeMemory);
            System.Console.WriteLine();
            LogHelper.WriteTestLog("");
        }
        private static DriveInfo GetCurrentDrive()
        {
            // The first three characters of the base directory give a root such as "C:\\", which
            // is compared with DriveInfo.Name; if no drive matches, for example with a UNC path,
            // FirstOrDefault returns null.
            var curPath = AppDomain.CurrentDomain.BaseDirectory.Substring(0, 3);
            return DriveInfo.GetDrives().FirstOrDefault(p => p.Name.Equals(curPath));
        }

    }
}
