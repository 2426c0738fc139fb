// Stand-in for CefSharp's default request handler (CefSharp.Handler.RequestHandler) of the
// embedded Chromium engine, which no package registry serves here. Each method gives the default
// answer a subclass falls back on through base.
namespace CefSharp.Handler
{
    public class RequestHandler : IRequestHandler
    {
        /// <summary>No handler of its own: the request takes the default path.</summary>
        protected virtual IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
        {
            return null;
        }

        /// <summary>False lets the navigation go on.</summary>
        protected virtual bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
        {
            return false;
        }

        /// <summary>False cancels the request with the bad certificate.</summary>
        protected virtual bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
        {
            return false;
        }
    }
}
