/*
 * Abstract base for the application's windows. The constructor sets the title and icon from the
 * SimpleName registry value, and derived windows get helpers for applying a skin, fitting to a
 * screen, and acting on a repeated click. ApplySkinFromMenuItem loads a theme through App and
 * records its name in the registry. InitSizeAndLocation covers another window's screen, converting
 * pixels with this window's DPI. DoubleClick shares one counter across calls, so the action fires
 * only on every second call within the timer window.
 */
namespace SellaTro
{
    using System;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using Microsoft.Win32;
    using SellaTro.CBSDll;
    using System.Timers;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using System.Drawing;

    public abstract class BaseWindow : Window
    {

        public BaseWindow()
        {
            this.InitializeStyle();
            this.setTitle();
            this.Loaded += (x, y) => { this.InitializeEvent(); };
        }

        private void InitializeEvent()
        {
        }

        public virtual void InitLanguage() { }

        public void setTitle()
        {
            var obj = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("SimpleName");
            // With no SimpleName value the title is "CBS5", which matches none of the branches
            // below, so the window keeps its default icon.
            var _title = obj == null ? "CBS5" : obj.ToString();
            this.Title = _title;
            // ToUpper makes these product-name matches case-insensitive, unlike the comparisons in
            // About.
            if (_title.ToUpper() == "ITS")
            {
                this.Icon = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/ITSDeskLnk.ico", System.UriKind.Absolute));
            }
            else if (_title.ToUpper() == "CBSMINI")
            {
                this.Icon = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/DeskLnkMini1.ico", System.UriKind.Absolute));
            }
            else if (_title.ToUpper() == "CBS7")
            {
                this.Icon = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/cbs7.ico", System.UriKind.Absolute));
            }
            else if (_title.ToUpper() == "CBSTT")
            {
                this.Icon = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/CBS-TT.ico", System.UriKind.Absolute));
            }

        }

        private void InitializeStyle()
        {
        }
        /// <summary>
        /// apply skin
        /// </summary>
        /// <param name="SelectTheam"></param>
        public void ApplySkinFromMenuItem(SellaTro.Entity.Theam SelectTheam)
        {
            try
            {
                string filepath = System.AppDomain.CurrentDomain.BaseDirectory;
                int slashIndex = filepath.LastIndexOf("\\");
                // The install folder is found with the same trim as in About, and the theme's
                // relative path is appended after a doubled backslash.
                filepath = filepath.Substring(0, slashIndex - 4) + "\\\\" + SelectTheam.Path;
                var app = System.Windows.Application.Current as App;
                app.ApplySkin(filepath, SelectTheam.Name);
                // ApplySkin runs before this write, so if the key is missing or not writable the
                // skin still changes; the failure is only logged below.
                Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application", true).SetValue("Theam", SelectTheam.Name);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ApplySkin exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 二级窗口初始位置和大小
        /// </summary>
        /// <param name="win"></param>
        public void InitSizeAndLocation(Window win)
        {
            var graphics = Graphics.FromHwnd(new WindowInteropHelper(this).Handle);
            // At 144 DPI the factor is 1.5, so a 1920-pixel-wide working area becomes a Width of
            // 1280 device-independent units.
            var dpiFactorX = graphics.DpiX / 96;
            Screen scr = Screen.FromHandle(new WindowInteropHelper(win).Handle);
            // The position uses the full screen bounds, while the size below uses the working
            // area, which leaves out the taskbar.
            Left = scr.Bounds.Left / dpiFactorX;
            Top = scr.Bounds.Top / dpiFactorX;
            this.Width = scr.WorkingArea.Width / dpiFactorX;
            this.Height = scr.WorkingArea.Height / dpiFactorX;
        }
        /// <summary>
        /// Counts calls since the last timer reset; DoubleClick reads and clears it.
        /// </summary>
        int i=0;//点击事件分页处理，不响应多个事件
        /// <summary>
        /// 按钮执行事件多次点击处理，执行第二次事件
        /// </summary>
        /// <param name="fun">执行事件</param>
        public void DoubleClick(Action<object, System.Windows.Input.MouseButtonEventArgs> fun) {
            // Each call adds one to i and starts a 600 ms timer (Interval overrides the 800 passed
            // to the constructor) that sets i back to 0. A first call gives i=1 and does nothing.
            // A second call within 600 ms gives i=2, which is even, so i is reset and fun runs. A
            // longer pause resets i, and the next call counts as a first call again.
            Action caller = () => {
                i++;
                System.Timers.Timer timer = new System.Timers.Timer(800) {
                    Interval = 600
                };
                // Elapsed fires on a thread-pool thread, so this write to i is not marshalled to
                // the UI thread.
                timer.Elapsed += (object sender1, ElapsedEventArgs e1) => {
                    timer.Enabled = false;
                    i = 0;
                };
                timer.Enabled = true;
                if (i % 2 == 0)
                {
                    i = 0;
                    timer.Enabled = false;
                    // fun receives null for both the sender and the event arguments, so it must
                    // not use them.
                    fun(null, null);
                }
            };
            // Invoke runs the counter logic synchronously on the window's UI thread.
            this.Dispatcher.Invoke(caller);
        }
    }
}
