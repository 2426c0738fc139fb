/*
 * A WinForms user control that shows each opened page in its own tab of a docked TabControl, each
 * tab holding a ChromeWebBrowser. OpenUrl and NewPage both add and select a tab, build a browser
 * with a cache path and new-window, title-change and frame-load-start handlers, dock it to fill,
 * load the address and record it as the current browser. A page's request for a new window reaches
 * NewPage on the UI thread. Title changes rename the sender's tab, and ClosePage removes and
 * disposes a tab by index.
 */
using Sashulin;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CefWebBrowerTC
{
    public class CefWebBrowserTabelControls : UserControl
    {
        /// <summary>
        /// Matches NewPage's signature so that method can be passed to Invoke.
        /// </summary>
        private delegate void NewPageListener(string url, object request);
        public delegate void BrowserFrameLoadStart(object sender, EventArgs e);

        /// <summary>
        /// Raised with the browser as sender whenever the browser in any tab starts loading a
        /// frame.
        /// </summary>
        public event BrowserFrameLoadStart BrowserFrameLoadStartEvent;

        /// <summary>
        /// Set only by OpenUrl and NewPage to the browser they created, so switching or closing
        /// tabs leaves it unchanged.
        /// </summary>
        ChromeWebBrowser browser_nowShow;

        public CefWebBrowserTabelControls()
        {
            InitializeComponent();
            // This static setting affects every control in the process and turns off the check
            // that would throw when browser callbacks touch controls from a non-UI thread.
            Control.CheckForIllegalCrossThreadCalls = false;
        }

        public void OpenUrl(string fp_url)
        {
            TabPage tabPage = new TabPage(fp_url);

            this.tabControl1.TabPages.Add(tabPage);
            this.tabControl1.SelectTab(tabPage);

            CSharpBrowserSettings settings = new CSharpBrowserSettings();
            settings.CachePath = @"C:\temp\caches";
            ChromeWebBrowser chromeWebBrowser1 = new ChromeWebBrowser();
            chromeWebBrowser1.BrowserNewWindow += chromeWebBrowser1_BrowserNewWindow;
            chromeWebBrowser1.BrowserTitleChange += chromeWebBrowser1_BrowserTitleChange;
            chromeWebBrowser1.BrowserFrameLoadStart += browser_BrowserFrameLoadStart;
            // Settings are applied here, before the browser joins the tab and receives its
            // address.
            chromeWebBrowser1.Initialize(settings);
            tabPage.Controls.Add(chromeWebBrowser1);
            chromeWebBrowser1.Validate();
            chromeWebBrowser1.Dock = DockStyle.Fill;
            chromeWebBrowser1.OpenUrl(fp_url);

            browser_nowShow = chromeWebBrowser1;
        }

        /// <summary>
        /// Valid indices run from 0 to Count-1. With three tabs, 3 or -1 returns false and nothing
        /// changes. Disposing the removed page also disposes the browser docked inside it.
        /// </summary>
        public bool ClosePage(int fp_index) {

            if (fp_index > -1 && fp_index < tabControl1.TabPages.Count)
            {
                TabPage closedPage = tabControl1.TabPages[fp_index];
                tabControl1.TabPages.RemoveAt(fp_index);
                closedPage.Dispose();
                return true;
            }
            else
            {
                return false;
            }
                
        }

        private void NewPage(string newUrl, object req)
        {
            TabPage tabPage = new TabPage(newUrl);
            this.tabControl1.TabPages.Add(tabPage);
            this.tabControl1.SelectTab(tabPage);

            ChromeWebBrowser chromeWebBrowser1 = createCWB();

            tabPage.Controls.Add(chromeWebBrowser1);
            chromeWebBrowser1.Validate();
            chromeWebBrowser1.Dock = DockStyle.Fill;
            // Addresses containing an ampersand are loaded from the request object instead. For
            // example, "page?a=1&b=2" uses req, while "page?a=1" uses the string.
            if (!newUrl.Contains("&"))
                chromeWebBrowser1.OpenUrl(newUrl);
            else
                chromeWebBrowser1.OpenUrl(req);

            lastNewWindowRequest = req;

            browser_nowShow = chromeWebBrowser1;
        }
        private ChromeWebBrowser createCWB()
        {
            CSharpBrowserSettings settings = new CSharpBrowserSettings();
            settings.CachePath = @"C:\temp\caches";
            ChromeWebBrowser chromeWebBrowser1 = new ChromeWebBrowser();
            chromeWebBrowser1.BrowserNewWindow += chromeWebBrowser1_BrowserNewWindow;
            chromeWebBrowser1.BrowserTitleChange += chromeWebBrowser1_BrowserTitleChange;

            chromeWebBrowser1.BrowserFrameLoadStart += browser_BrowserFrameLoadStart;
            chromeWebBrowser1.Initialize(settings);

            return chromeWebBrowser1;
        }

        private void browser_BrowserFrameLoadStart(object sender, EventArgs e)
        {
            if (BrowserFrameLoadStartEvent != null)
            {
                BrowserFrameLoadStartEvent(sender, e);
            }

        }

        private void chromeWebBrowser1_BrowserNewWindow(object sender, NewWindowEventArgs e)
        {

            // The browser may raise this event off the UI thread. Invoke blocks until NewPage has
            // run on the control's own thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new NewPageListener(NewPage), new object[] { e.NewUrl, e.Request });
            }
            else
            {
                NewPage(e.NewUrl, e.Request);
            }

            
        }

        private void chromeWebBrowser1_BrowserTitleChange(object sender, TitleEventArgs e)
        {

            // The sender's parent is the TabPage it was added to, and the cast gives null for any
            // other parent.
            TabPage tabPage = ((ChromeWebBrowser)sender).Parent as TabPage;
            tabPage.Text = e.Title;


        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Only the designer's component container is disposed here. The tab control is released by
        /// the base class as a child control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(301, 205);
            this.tabControl1.TabIndex = 0;
            // 
            // CefWebBrowserTabelControls
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "CefWebBrowserTabelControls";
            this.Size = new System.Drawing.Size(301, 205);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl tabControl1;
        private object lastNewWindowRequest;

        #endregion
    }
}
