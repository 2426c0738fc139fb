/*
 * Customizes browser request handling. Resource and navigation requests go to the CefSharp base
 * handler, and navigation is logged first. Certificate errors are decided on a worker thread that
 * lets through only one known page.
 */
using CefSharp;
using CefSharp.Handler;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SellaTro.Chrome
{
    public class ChromeRequestHandler : RequestHandler
    {

        protected override IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
        {
            return base.GetResourceRequestHandler(chromiumWebBrowser, browser, frame, request, isNavigation, isDownload, requestInitiator, ref disableDefaultHandling);
        }

        protected override bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
        {
            CBSDll.LogHelper.WriteInfoLog("ChromeRequestHandler - OnBeforeBrowse");
            // Logs each navigation, then keeps the base handler's decision on whether to cancel
            // it.
            return base.OnBeforeBrowse(chromiumWebBrowser, browser, frame, request, userGesture, isRedirect);
        }


        /// <summary>
        /// Certificate errors are accepted only for the getcid page ("common!getcid.do") on the host
        /// of the session address the core library gives; every other request with a bad
        /// certificate is cancelled.
        /// </summary>
        protected override bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
        {
            CBSDll.LogHelper.WriteInfoLog("(ChromeRequestHandlerr-OnCertificateError)请求：  "+ DateTime.Now.ToString());

            // The check runs in a thread-pool task. CEF keeps the request waiting until Continue
            // is called on the callback, which the using block then disposes.
            Task.Run(() =>
            {
                if (callback.IsDisposed == false)
                {
                    using (callback)
                    {
                        // Continue(true) allows this single request, and the early return skips
                        // the rejection below.
                        if (requestUrl.Contains("common!getcid.do") && CBSDll.SysCom.checkDomain(requestUrl, CBSDll.FMBaseDllBLL.GetCidUrl()))
                        {
                            callback.Continue(true);

                            return;
                        }

                        callback.Continue(false);
                    }

                }
            });

            // Returning true tells CEF that the callback will be answered later, which the task
            // above does, instead of cancelling the request at once.
            return true;//处理ssl证书验证异常
        }





    }
}
