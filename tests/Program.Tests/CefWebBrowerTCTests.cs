using System;
using System.Reflection;
using System.Windows.Forms;
using CefWebBrowerTC;
using Sashulin;
using Xunit;

namespace Program.Tests
{
    public class CefWebBrowerTCTests
    {
        /// <summary>
        /// The tab strip is read as the control's first child, so the tests can inspect its pages
        /// and selection directly.
        /// </summary>
        static TabControl Tabs(CefWebBrowserTabelControls control) => (TabControl)control.Controls[0];

        [Fact]
        public void OpenUrlAddsASelectedTabPerPage()
        {
            using (var control = new CefWebBrowserTabelControls())
            {
                object started = null;
                // The handler keeps the sender, which must be the browser in the newest tab and
                // not the wrapping control.
                control.BrowserFrameLoadStartEvent += (s, e) => started = s;
                control.OpenUrl("http://localhost/a");
                control.OpenUrl("http://localhost/b");

                var tabs = Tabs(control);
                Assert.Equal(2, tabs.TabPages.Count);
                Assert.Same(tabs.TabPages[1], tabs.SelectedTab);
                var browser = (ChromeWebBrowser)tabs.TabPages[1].Controls[0];
                Assert.Equal("http://localhost/b", browser.Address);
                Assert.Equal(DockStyle.Fill, browser.Dock);
                Assert.Same(browser, started);
            }
        }

        [Fact]
        public void ClosePageRemovesOnlyAnExistingIndex()
        {
            using (var control = new CefWebBrowserTabelControls())
            {
                Assert.False(control.ClosePage(0));
                control.OpenUrl("http://localhost/a");
                control.OpenUrl("http://localhost/b");

                // Two pages exist, so index 2 is one past the last and -1 is below the first.
                Assert.False(control.ClosePage(2));
                Assert.False(control.ClosePage(-1));
                var closed = Tabs(control).TabPages[0];
                Assert.True(control.ClosePage(0));
                // The removed page is disposed, not just taken out, and the remaining page keeps
                // its address.
                Assert.True(closed.IsDisposed);
                Assert.Single(Tabs(control).TabPages);
                Assert.Equal("http://localhost/b", ((ChromeWebBrowser)Tabs(control).TabPages[0].Controls[0]).Address);
            }
        }

        [Fact]
        public void NewWindowFromAPageOpensItInANewTab()
        {
            using (var control = new CefWebBrowserTabelControls())
            {
                object started = null;
                control.BrowserFrameLoadStartEvent += (s, e) => started = s;
                control.OpenUrl("http://localhost/a");
                var page = (ChromeWebBrowser)Tabs(control).TabPages[0].Controls[0];

                // The engine raises BrowserNewWindow when a page opens a window.
                var raise = (EventHandler<NewWindowEventArgs>)typeof(ChromeWebBrowser)
                    .GetField("BrowserNewWindow", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
                // A field-like event keeps its handlers in a private field of the same name, so
                // reading that field lets the test raise the event as the engine would. The
                // ampersands check that the address survives unsplit.
                raise(page, new NewWindowEventArgs("http://localhost/c?x=1&y=2", "http://localhost/c?x=1&y=2"));

                var tabs = Tabs(control);
                Assert.Equal(2, tabs.TabPages.Count);
                Assert.Same(tabs.TabPages[1], tabs.SelectedTab);
                var opened = (ChromeWebBrowser)tabs.TabPages[1].Controls[0];
                Assert.Equal("http://localhost/c?x=1&y=2", opened.Address);
                Assert.Equal("http://localhost/c?x=1&y=2", tabs.TabPages[1].Text);
                Assert.Same(opened, started);
            }
        }
    }
}
