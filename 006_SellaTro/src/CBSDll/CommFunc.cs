/*
 * Opens a URL outside the application and returns "1" when starting the process did not throw, or
 * "0" otherwise. The browser code chooses the system's default handler, Chrome, or Internet
 * Explorer. For Chrome, GetChromePathValue searches the Windows uninstall registry entries, first
 * for the current user and then for the machine, and Internet Explorer is used if nothing is
 * found.
 */
using System;
using System.Linq;

namespace SellaTro.CBSDll
{
    public class CommFunc
    {
        /// <summary>
        /// 功能：在本地浏览器中打开url
        /// 参数说明：
        /// browser值为0或1时（或其他值），使用系统默认浏览器
        /// browser值为2时，谷歌浏览器（未安装时使用ie浏览器）
        /// browser值为3时，是ie浏览器
        /// </summary>
        public static string OpenLinkInLocalBrowser(string url, string browser)
        {
            string result = string.Empty;
            try
            {
                // A null or empty URL returns "0" before any process is started.
                if (string.IsNullOrEmpty(url))
                {
                    LogHelper.WriteInfoLog("OpenLinkInLocalBrowser url is empty!");
                    return "0";
                }
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                // Any code other than "2" or "3", including null, takes the default branch.
                switch (browser)
                {
                    case "0":
                    case "1":
                    default:
                        // The URL itself is the file name of the process, so the system decides
                        // which program opens it.
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url));
                        break;
                    case "2":
                        {
                            // The current user's entries are searched first, and the machine-wide
                            // ones only when that search finds nothing.
                            string chromePath = GetChromePathValue(Microsoft.Win32.Registry.CurrentUser);
                            if (string.IsNullOrEmpty(chromePath))
                            {
                                chromePath = GetChromePathValue(Microsoft.Win32.Registry.LocalMachine);
                            }

                            if (string.IsNullOrEmpty(chromePath))
                            {
                                // iexplore.exe is given by name only, so it must be found on the
                                // system search path.
                                p.StartInfo.FileName = "iexplore.exe"; //本地使用IE浏览器
                            }
                            else
                            {
                                p.StartInfo.FileName = chromePath + "\\chrome.exe"; //本地使用谷歌浏览器
                            }

                            p.StartInfo.Verb = "open";
                            p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized;
                            p.StartInfo.Arguments = url;
                            p.Start();
                        }
                        break;
                    case "3":
                        {
                            p.StartInfo.FileName = "iexplore.exe"; //本地使用IE浏览器
                            p.StartInfo.Verb = "open";
                            p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized;
                            p.StartInfo.Arguments = url;
                            p.Start();
                        }
                        break;
                }
                // "1" only means that no exception was thrown while starting the process, not that
                // the page was loaded.
                result = "1";
            }
            catch (Exception ex)
            {
                result = "0";
                LogHelper.WriteExceptionLog("OpenLinkInLocalBrowser error:" + ex.Message + "\r\n" + ex.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// Returns the InstallLocation of the first Uninstall subkey whose DisplayName contains
        /// "chrome" in any letter case and that has an InstallLocation value. Subkeys are searched
        /// in the order the registry lists them. It returns null when the Uninstall key is missing
        /// or nothing matches.
        /// </summary>
        private static string GetChromePathValue(Microsoft.Win32.RegistryKey registryKey)
        {
            Microsoft.Win32.RegistryKey rUninstall = registryKey.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall");
            if (rUninstall == null)
            {
                return null;
            }
            string[] names = rUninstall.GetSubKeyNames();
            foreach (string name in names)
            {
                Microsoft.Win32.RegistryKey rChrome = rUninstall.OpenSubKey(name);
                if (rChrome == null)
                {
                    continue;
                }
                object dispalyName = rChrome.GetValue("DisplayName");
                // The check matches any part of the name, so any entry whose display name includes
                // chrome qualifies.
                if ((dispalyName != null) && dispalyName.ToString().ToLower().Contains("chrome"))
                {
                    object installLocation = rChrome.GetValue("InstallLocation");
                    if (installLocation != null)
                    {
                        return installLocation.ToString();
                    }
                }
            }
            return null;
        }
    }
}
