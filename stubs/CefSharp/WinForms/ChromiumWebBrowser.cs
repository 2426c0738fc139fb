// Stand-in for CefSharp's Windows Forms browser control (CefSharp.WinForms.ChromiumWebBrowser), the
// embedded Chromium engine, which no package registry serves here. It renders nothing, fetches
// nothing and runs no script. What a client does around a browser still runs: the browser comes up
// when the control gets its window (IsBrowserInitializedChanged, then the address given at
// construction is loaded), and a load sets the address and raises the events a browser raises for
// a page. Objects bound for script and the handlers set on it are kept.
namespace CefSharp.WinForms
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly BrowserHost browser;

        /// <summary>The address of the page last loaded, or null before the first load.</summary>
        private string loadedUrl;

        public ChromiumWebBrowser()
        {
            browser = new BrowserHost(this);
            BrowserSettings = new BrowserSettings();
            JavascriptObjectRepository = new JavascriptObjectRepository();
        }

        public ChromiumWebBrowser(string address)
            : this()
        {
            Address = address;
        }

        public event EventHandler IsBrowserInitializedChanged;

        public event EventHandler<AddressChangedEventArgs> AddressChanged;

        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

#pragma warning disable CS0067 // Never raised: nothing is fetched, so no load fails.
        public event EventHandler<LoadErrorEventArgs> LoadError;
#pragma warning restore CS0067

        /// <summary>The address last asked for; before the browser is up, the one it will open.</summary>
        public string Address { get; private set; }

        public bool IsBrowserInitialized { get; private set; }

        public bool IsLoading { get; private set; }

        /// <summary>Nothing is drawn, so the browser never takes focus from the control.</summary>
        public bool IsActivating
        {
            get { return false; }
        }

        public IBrowserSettings BrowserSettings { get; private set; }

        public IJavascriptObjectRepository JavascriptObjectRepository { get; private set; }

        public IRequestHandler RequestHandler { get; set; }

        public IDownloadHandler DownloadHandler { get; set; }

        public IContextMenuHandler MenuHandler { get; set; }

        /// <summary>Opens the address now, or once the browser is up if it is not yet.</summary>
        public void Load(string url)
        {
            Address = url;
            if (IsBrowserInitialized)
            {
                Navigate(url);
            }
        }

        public void Reload()
        {
            if (IsBrowserInitialized && loadedUrl != null)
            {
                Navigate(loadedUrl);
            }
        }

        public IBrowser GetBrowser()
        {
            if (!IsBrowserInitialized)
            {
                throw new InvalidOperationException("The browser is not created yet: the control has no window.");
            }

            return browser;
        }

        /// <summary>There is no engine, so there are no developer tools to open.</summary>
        public void ShowDevTools()
        {
        }

        public void CloseDevTools()
        {
        }

        /// <summary>Nothing is drawn, so there is nothing to zoom.</summary>
        public void SetZoomLevel(double zoomLevel)
        {
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (IsBrowserInitialized)
            {
                return;
            }

            IsBrowserInitialized = true;
            IsBrowserInitializedChanged?.Invoke(this, EventArgs.Empty);
            if (!string.IsNullOrEmpty(Address))
            {
                Navigate(Address);
            }
        }

        private void Navigate(string url)
        {
            if (loadedUrl != url)
            {
                loadedUrl = url;
                AddressChanged?.Invoke(this, new AddressChangedEventArgs(url));
            }

            IsLoading = true;
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(true));
            FrameLoadStart?.Invoke(this, new FrameLoadStartEventArgs());
            FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs());
            IsLoading = false;
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(false));
        }

        /// <summary>The browser behind the control; it lives and dies with the control.</summary>
        private sealed class BrowserHost : IBrowser, IFrame
        {
            private readonly ChromiumWebBrowser owner;

            public BrowserHost(ChromiumWebBrowser owner)
            {
                this.owner = owner;
            }

            public bool IsDisposed
            {
                get { return owner.IsDisposed; }
            }

            public IFrame MainFrame
            {
                get { return this; }
            }

            public bool IsValid
            {
                get { return !owner.IsDisposed; }
            }

            public string Url
            {
                get { return owner.loadedUrl; }
            }

            public Task<JavascriptResponse> EvaluateScriptAsync(string script, string scriptUrl = "about:blank")
            {
                return Task.FromResult(new JavascriptResponse
                {
                    Success = false,
                    Message = "No script engine: the page's script was not run.",
                });
            }
        }
    }
}
