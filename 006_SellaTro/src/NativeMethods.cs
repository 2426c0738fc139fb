using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SellaTro
{
    /// <summary>
    /// WinINet declarations used by FullWebBrowserCookie to read the cookies of the browser
    /// control, HttpOnly ones included.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Also returns cookies marked HttpOnly.
        /// </summary>
        public const uint INTERNET_COOKIE_HTTPONLY = 0x00002000;

        public enum Win32Error
        {
            /// <summary>
            /// No cookie is set for the URL.
            /// </summary>
            ERROR_NO_MORE_ITEMS = 259
        }

        /// <summary>
        /// With a null buffer, only the size needed (in characters) is written to pchCookieData.
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool InternetGetCookieEx(string url, string cookieName, StringBuilder cookieData, ref uint pchCookieData, uint flags, IntPtr reserved);
    }
}
