/*
 * Handles CefSharp download events. Before a download starts, it proposes a path in the current
 * user's Downloads folder and opens a save dialog so the user can confirm or change it. Progress
 * updates are only logged.
 */
using CefSharp;
using System;
using System.Security.Principal;


namespace SellaTro.Chrome
{
    public  class ChromeDownloadHandler : IDownloadHandler
    {

        public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            CBSDll.LogHelper.WriteInfoLog("（ChromeDownloadHandler-OnBeforeDownload）");
            // A disposed callback can no longer be used, so it is checked first. The using block
            // disposes it once Continue has run.
            if (callback.IsDisposed == false)
            {

                using (callback)
                {
                    // Example: with a profile folder C:\Users\x and a suggested name report.pdf,
                    // the proposed path is C:\Users\x\Downloads\report.pdf.
                    string fileName = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\Downloads\\" + downloadItem.SuggestedFileName;
                    CBSDll.LogHelper.WriteInfoLog("ChromeDownloadHandler-OnBeforeDownload-fileName:" + fileName);
                    callback.Continue(fileName, showDialog: true);
                }
            }
        }



        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            CBSDll.LogHelper.WriteInfoLog("（ChromeDownloadHandler-OnDownloadUpdated 1）");
        }

        public bool OnDownloadUpdated(DownloadItem downloadItem)
        {
            CBSDll.LogHelper.WriteInfoLog("（ChromeDownloadHandler-OnDownloadUpdated 2）");
            return false;
        }

    }
}
