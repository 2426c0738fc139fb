using System.ComponentModel;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// Arguments of ExtendedWebBrowser.BeforeNewWindow: the address the new window would open.
    /// Setting Cancel keeps the browser from opening a window of its own.
    /// </summary>
    public class WebBrowserExtendedNavigatingEventArgs : CancelEventArgs
    {
        private readonly string _url;

        public WebBrowserExtendedNavigatingEventArgs(string url)
        {
            _url = url;
        }

        public string Url
        {
            get { return _url; }
        }
    }
}
