// Stand-in for the handler interfaces of CefSharp (the embedded Chromium engine, which no package
// registry serves here) that the client implements, with the types in their signatures. The
// stand-in fetches, downloads and shows nothing, so it never calls a handler; it only keeps them.
namespace CefSharp
{
    using System;

    public enum CefMenuCommand
    {
    }

    public enum CefEventFlags
    {
    }

    public interface IRequest
    {
    }

    public interface ISslInfo
    {
    }

    public interface IResourceRequestHandler
    {
    }

    public interface IRequestCallback : IDisposable
    {
        bool IsDisposed { get; }

        void Continue(bool allow);
    }

    public interface IRequestHandler
    {
    }

    public class DownloadItem
    {
        public string SuggestedFileName { get; set; }
    }

    public interface IBeforeDownloadCallback : IDisposable
    {
        bool IsDisposed { get; }

        void Continue(string downloadPath, bool showDialog);
    }

    public interface IDownloadItemCallback
    {
    }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);

        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    public interface IContextMenuParams
    {
    }

    public interface IMenuModel
    {
        bool Clear();
    }

    public interface IRunContextMenuCallback
    {
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);

        bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);

        void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame);

        bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }
}
