// Stand-in for the Sashulin browser library (a Chromium-based Windows Forms browser, not served by
// any package registry). It renders nothing and runs no page script: it keeps the members that
// CefWebBrowerTC and SellaTro call, remembers the address it is asked to open and raises the
// events a browser raises when a load starts and a page gets its title.
namespace Sashulin
{
    using System;
    using System.Windows.Forms;

    public class CSharpBrowserSettings
    {
        public string CachePath { get; set; }
    }

    public class NewWindowEventArgs : EventArgs
    {
        public NewWindowEventArgs(string newUrl, object request)
        {
            NewUrl = newUrl;
            Request = request;
        }

        public string NewUrl { get; private set; }

        public object Request { get; private set; }
    }

    public class TitleEventArgs : EventArgs
    {
        public TitleEventArgs(string title)
        {
            Title = title;
        }

        public string Title { get; private set; }
    }

    public class UrlChangeEventArgs : EventArgs
    {
        public UrlChangeEventArgs(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }
    }

    public class ChromeWebBrowser : ContainerControl
    {
        public event EventHandler<NewWindowEventArgs> BrowserNewWindow;

        public event EventHandler<TitleEventArgs> BrowserTitleChange;

        public event EventHandler BrowserFrameLoadStart;

        public CSharpBrowserSettings Settings { get; private set; }

        /// <summary>The address of the page last opened, or null before the first.</summary>
        public string Address { get; private set; }

        public void Initialize(CSharpBrowserSettings settings)
        {
            Settings = settings;
        }

        public void OpenUrl(string url)
        {
            Address = url;
            BrowserFrameLoadStart?.Invoke(this, EventArgs.Empty);
            // A page without a document title is titled with its address.
            BrowserTitleChange?.Invoke(this, new TitleEventArgs(url));
        }

        /// <summary>Opens the request a new-window notification handed over.</summary>
        public void OpenUrl(object request)
        {
            OpenUrl(Convert.ToString(request));
        }
    }
}
