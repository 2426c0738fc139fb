/*
 * Reads the cookie string for a URI from the WinINet cookie store, including HttpOnly cookies, and
 * demands the matching read or connect permission before returning it. GetCookieInternal calls
 * InternetGetCookieEx twice, first to learn the size and then to fill a buffer. UriToString
 * supplies the URL text for both that call and DemandWebPermission.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Text;
using System.Net;
using System.Diagnostics.CodeAnalysis;

namespace SellaTro
{
    public class FullWebBrowserCookie
    {
        /// <SecurityNote>
        ///   Critical - unsafe methods
        /// </SecurityNote>
        [SecurityCritical]
        public static string GetCookieInternal(Uri uri, bool throwIfNoCookie)
        {
            // Starts at zero with a null buffer, so the first call only writes the needed size
            // into this variable.
            uint pchCookieData = 0;
            string urlString = UriToString(uri);
            uint dwFlags = NativeMethods.INTERNET_COOKIE_HTTPONLY;

            // Get the size of the cookie
            if (NativeMethods.InternetGetCookieEx(urlString, null, null, ref pchCookieData, dwFlags, IntPtr.Zero))
            {
                // Adds one character of capacity beyond the reported size before the buffer is
                // allocated and passed to the second call.
                pchCookieData++;
                StringBuilder sb = new StringBuilder((int)pchCookieData);
                // Get the actual cookie
                if (NativeMethods.InternetGetCookieEx(urlString, null, sb, ref pchCookieData, dwFlags, IntPtr.Zero))
                {
                    // Demand a WebPermission. This will throw SecurityException if caller does not have sufficent permission
                    DemandWebPermission(uri);
                    return sb.ToString();
                }
            }
            int hresult = Marshal.GetLastWin32Error();
            // A missing cookie (ERROR_NO_MORE_ITEMS) returns null unless throwIfNoCookie is set;
            // any other failure throws Win32Exception with the last Win32 error code.
            if (throwIfNoCookie || hresult != (int)NativeMethods.Win32Error.ERROR_NO_MORE_ITEMS)
                throw new Win32Exception(hresult);

            return null;
        }
        private static void DemandWebPermission(Uri uri)
        {
            string uriString = UriToString(uri);
            // File URIs demand read access to the local path; all other URIs demand connect access
            // to the URL text.
            if (uri.IsFile)
            {
                // get the URI path to the file
                string path = uri.LocalPath;
                FileIOPermission filePermission = new FileIOPermission(FileIOPermissionAccess.Read, path);
                filePermission.Demand();
                return;
            }
            WebPermission webPermission = new WebPermission(System.Net.NetworkAccess.Connect, uriString);
            webPermission.Demand();
        }

        private static string UriToString(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");

            // Absolute URIs yield their full form and relative ones their serialized form, both
            // safely unescaped; a null uri has already thrown ArgumentNullException.
            UriComponents components = uri.IsAbsoluteUri ? UriComponents.AbsoluteUri : UriComponents.SerializationInfoString;
            StringBuilder sb = new StringBuilder(uri.GetComponents(components, UriFormat.SafeUnescaped), 2083);
            return sb.ToString();
        }        
    }
}
