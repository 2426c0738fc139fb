// Stand-in for CefSharp's process-wide entry points (Cef, CefSharpSettings and the global cookie
// manager) of the embedded Chromium engine, which no package registry serves here. No engine is
// started: Initialize only records that the process has set the engine up, since it may do so once.
namespace CefSharp
{
    using System;
    using CefSharp.WinForms;

    public static class Cef
    {
        private static readonly ICookieManager GlobalCookieManager = new CookieManager();

        public static bool IsInitialized { get; private set; }

        public static bool Initialize(CefSettings settings)
        {
            if (IsInitialized)
            {
                throw new InvalidOperationException("Cef can only be initialized once per process.");
            }

            IsInitialized = true;
            return true;
        }

        /// <summary>Nothing is drawn, so there is no scaling to set up.</summary>
        public static void EnableHighDPISupport()
        {
        }

        public static ICookieManager GetGlobalCookieManager()
        {
            return GlobalCookieManager;
        }
    }

    public static class CefSharpSettings
    {
        public static bool LegacyJavascriptBindingEnabled { get; set; }

        public static bool WcfEnabled { get; set; }
    }

    public interface IDeleteCookiesCallback
    {
    }

    public interface ICookieManager
    {
        bool DeleteCookies(string url, string name, IDeleteCookiesCallback callback);
    }

    /// <summary>
    /// The stand-in fetches no page, so no cookie is ever stored and deleting them always succeeds.
    /// </summary>
    internal sealed class CookieManager : ICookieManager
    {
        public bool DeleteCookies(string url, string name, IDeleteCookiesCallback callback)
        {
            return true;
        }
    }
}
