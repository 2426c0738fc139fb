using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

// The tests drive the new-window sink directly, since no browser engine runs there.
[assembly: InternalsVisibleTo("Program.Tests")]

namespace SellaTro.CBSControl
{
    /// <summary>
    /// The Windows Forms browser with two additions: BeforeNewWindow, raised with the target
    /// address before the browser opens a new window (the WebBrowser's own NewWindow event
    /// carries no address), and Zoom.
    /// </summary>
    public class ExtendedWebBrowser : WebBrowser
    {
        private const int OLECMDID_OPTICAL_ZOOM = 63;
        private const int OLECMDEXECOPT_DONTPROMPTUSER = 2;

        private AxHost.ConnectionPointCookie cookie;
        private ExtendedWebBrowserEvents events;

        /// <summary>
        /// e is a WebBrowserExtendedNavigatingEventArgs. Setting its Cancel stops the browser from
        /// opening the window itself.
        /// </summary>
        public event EventHandler BeforeNewWindow;

        /// <summary>
        /// Connects a second event sink to the browser, next to the one the WebBrowser keeps for its
        /// own events, to receive NewWindow3.
        /// </summary>
        protected override void CreateSink()
        {
            base.CreateSink();
            events = new ExtendedWebBrowserEvents(this);
            cookie = new AxHost.ConnectionPointCookie(this.ActiveXInstance, events, typeof(DWebBrowserEvents2));
        }

        protected override void DetachSink()
        {
            if (cookie != null)
            {
                cookie.Disconnect();
                cookie = null;
            }
            base.DetachSink();
        }

        /// <summary>
        /// Raises BeforeNewWindow for url and returns whether a handler cancelled the window.
        /// </summary>
        internal bool OnBeforeNewWindow(string url)
        {
            WebBrowserExtendedNavigatingEventArgs args = new WebBrowserExtendedNavigatingEventArgs(url);
            EventHandler handler = BeforeNewWindow;
            if (handler != null)
            {
                handler(this, args);
            }
            return args.Cancel;
        }

        /// <summary>
        /// Zooms the page to the given percentage (100 is the normal size).
        /// </summary>
        public void Zoom(int percent)
        {
            object browser = this.ActiveXInstance;
            browser.GetType().InvokeMember("ExecWB", BindingFlags.InvokeMethod, null, browser,
                new object[] { OLECMDID_OPTICAL_ZOOM, OLECMDEXECOPT_DONTPROMPTUSER, percent, null });
        }
    }

    /// <summary>
    /// The browser's event interface, limited to the one event used here; the browser calls it
    /// through IDispatch by DISPID.
    /// </summary>
    [ComImport, Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DWebBrowserEvents2
    {
        /// <summary>
        /// Raised before a new window opens, with the address it would open (bstrUrl) and the page
        /// that asked for it (bstrUrlContext).
        /// </summary>
        [DispId(273)]
        void NewWindow3([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object ppDisp, [In, Out] ref bool Cancel, [In] uint dwFlags, [In, MarshalAs(UnmanagedType.BStr)] string bstrUrlContext, [In, MarshalAs(UnmanagedType.BStr)] string bstrUrl);
    }

    /// <summary>
    /// Sink that passes NewWindow3 on to the browser's BeforeNewWindow.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class ExtendedWebBrowserEvents : DWebBrowserEvents2
    {
        private readonly ExtendedWebBrowser browser;

        public ExtendedWebBrowserEvents(ExtendedWebBrowser browser)
        {
            this.browser = browser;
        }

        public void NewWindow3(ref object ppDisp, ref bool Cancel, uint dwFlags, string bstrUrlContext, string bstrUrl)
        {
            // A window already cancelled earlier stays cancelled.
            if (browser.OnBeforeNewWindow(bstrUrl))
            {
                Cancel = true;
            }
        }
    }
}
