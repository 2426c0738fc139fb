/*
 * Hosts a Chromium browser in a WPF window through a Windows Forms host and loads a local HTML
 * page. It exposes a .NET object to the page's scripts and opens developer tools when
 * initialization changes and after each frame load.
 */
using CefSharp;
using CefSharp.WinForms;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms.Integration;

namespace SellaTro.Chrome
{


    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();

            // The returned value is discarded, so this call only writes log lines.
            IsDesignMode(this);

            // The WinForms browser control cannot be placed in a WPF grid directly, so it is
            // wrapped in this host. The host is added to grdMain, and the browser becomes its
            // child last.
            WindowsFormsHost wfhost = new WindowsFormsHost();
            ChromiumWebBrowser browser = new ChromiumWebBrowser("D:\\CBS\\CBS_Chrome\\web2csharp\\web2csharp.html");
            browser.FrameLoadStart += ChromeBrowser_FrameLoadStart;
            browser.FrameLoadEnd += ChromeBrowser_FrameLoadEnd;

            browser.IsBrowserInitializedChanged += ChromeBrowser_IsBrowserInitializedChanged;

            grdMain.Children.Add(wfhost);




            ComBasicTest test = new ComBasicTest(this);
            // Registered synchronously under the name CallCSharpMethod. With camel-casing off,
            // scripts call Test and Test2 with their C# spelling.
            browser.JavascriptObjectRepository.Register("CallCSharpMethod", test, isAsync: false, options: new BindingOptions { CamelCaseJavascriptNames = false });  //调用这种方式 避免TypeName出错情况

            wfhost.Child = browser;
        }
        private void ChromeBrowser_IsBrowserInitializedChanged(object sender, EventArgs e)
        {




            // Developer tools open on this initialization change and again from FrameLoadEnd.
            Console.WriteLine("ChromeBrowser_IsBrowserInitializedChanged");
            (sender as ChromiumWebBrowser).ShowDevTools();
        }

        private void ChromeBrowser_FrameLoadStart(object sender, CefSharp.FrameLoadStartEventArgs e)
        {
            Console.WriteLine("ChromeBrowser_FrameLoadStart");
        }

        private void ChromeBrowser_FrameLoadEnd(object sender, CefSharp.FrameLoadEndEventArgs e)
        {
            Console.WriteLine("ChromeBrowser_FrameLoadEnd");


            ChromiumWebBrowser browser = sender as ChromiumWebBrowser;



            // Logs the main frame's URL and the control's address, then opens developer tools.
            // This runs for every frame that finishes loading.
            CBSDll.LogHelper.WriteInfoLog("Url:" + browser.GetBrowser().MainFrame.Url);
            CBSDll.LogHelper.WriteInfoLog("Address:" + browser.Address);

            browser.ShowDevTools();


        }


        //判断是否是设备状态，有bug暂时不使用
        private  bool IsDesignMode(Window ctl)
        {

            CBSDll.LogHelper.WriteInfoLog("[winform] IsDesignMode start");
            CBSDll.LogHelper.WriteInfoLog("IsDesignMode Process.GetCurrentProcess().ProcessName:" + System.Diagnostics.Process.GetCurrentProcess().ProcessName);

            return false;
        }
    }


    //添加接口供web调用
    [ComVisible(true)]//设置com接口可用
    public  class ComBasicTest
    {

        private Window1 mainWin;
        public ComBasicTest(Window1 mainFrm)
        {
            mainWin = mainFrm;
        }
        /// <summary>
        /// Called from page script; shows the passed text in a message box.
        /// </summary>
        public void Test(string strMsg)
        {
            MessageBox.Show(strMsg);
        }

        /// <summary>
        /// Ignores its three arguments and always shows the same fixed text.
        /// </summary>
        public void Test2(string s1, string s2, string s3)
        {
            MessageBox.Show("success");
        }
    }
}
