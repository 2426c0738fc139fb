/*
 * Manages the browser cache folder and releases browser controls. SetCachePath derives the cache
 * folder from the application base directory and stores it in BrowserCachePath. isHasCacheFile
 * then checks that folder: if any of five expected cache files is missing, it deletes, recreates
 * and refills the folder from a backup folder. FreeBrowser disposes a Chromium and an IE-based
 * browser control and logs any exception.
 */
using CefSharp.WinForms;
using SellaTro.CBSControl;
using System;
using System.IO;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 浏览器公用操作
    /// </summary>
    public class BrowserManager
    {
        /// <summary>
        /// Null until SetCachePath runs; isHasCacheFile indexes into it, so with null the exception
        /// is swallowed and nothing happens.
        /// </summary>
        public static string BrowserCachePath = null;
        /// <summary>
        /// 获取缓存文件路径，并在程序主目录下创建缓存文件夹
        /// </summary>
        public static void SetCachePath()
        {
            string rootpath = AppDomain.CurrentDomain.BaseDirectory;
            int trimPosition = rootpath.LastIndexOf(@"\");
            // LastIndexOf finds the trailing backslash, and four more characters are cut to remove
            // the last folder. For "C:\App\Bin\" the last backslash is at index 10, so
            // Substring(0, 6) gives "C:\App" and the cache path becomes "C:\App\Cache\". This
            // relies on a three-letter last folder name.
            rootpath = rootpath.Substring(0, trimPosition - 4);
            string web_cache_path = rootpath + @"\Cache\";
            if (!Directory.Exists(web_cache_path))
                Directory.CreateDirectory(web_cache_path);
            BrowserCachePath = web_cache_path;
        }
        /// <summary>
        /// 判断缓存文件夹是否缺失文件，在必要文件缺失情况下复制备份文件至缓存文件夹下
        /// </summary>
        public static void isHasCacheFile()
        {
            try
            {
                // A trailing backslash is needed because file names are appended directly below.
                if (BrowserCachePath[BrowserCachePath.Length-1] != '\\')
                    BrowserCachePath += @"\";
                if (Directory.Exists(BrowserCachePath))
                {
                    // The folder is left untouched only when all five files exist; otherwise a
                    // failed delete is ignored and the folder is recreated over whatever remains.
                    if (!File.Exists(BrowserCachePath + "data_0") || !File.Exists(BrowserCachePath + "data_1") || !File.Exists(BrowserCachePath + "data_2") || !File.Exists(BrowserCachePath + "data_3") || !File.Exists(BrowserCachePath + "index"))
                    {
                        try
                        {
                            DirectoryInfo di = new DirectoryInfo(BrowserCachePath);
                            di.Delete(true);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else 
                        return;
                }
                Directory.CreateDirectory(BrowserCachePath);
                string rootpath = AppDomain.CurrentDomain.BaseDirectory;
                // The backslash is added if missing, so the same trim as in SetCachePath removes
                // the last folder.
                if (rootpath[rootpath.Length - 1] != '\\')
                    rootpath += @"\";
                int trimPosition = rootpath.LastIndexOf(@"\");
                rootpath = rootpath.Substring(0, trimPosition - 4);
                string BackupPath = rootpath + @"\SysData\ChromeCacheBackup\";
                if (Directory.Exists(BackupPath))
                {
                    try
                    {
                        // Only top-level files are copied, and any file of the same name is
                        // overwritten.
                        string[] files = Directory.GetFiles(BackupPath);
                        foreach(var file in files)
                        {
                            FileInfo fi = new FileInfo(file);
                            File.Copy(file, BrowserCachePath + fi.Name, true);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 对浏览器进行释放，注意如果在释放所有浏览器后仍不可清空内存，请在释放前对ChromiumWebBrowser浏览器设置Navigate（“about：blank”）进行强制释放
        /// </summary>
        /// <param name="cwb">chrome浏览器</param>
        /// <param name="webBrowser_ie">IE浏览器</param>
        public static void FreeBrowser(ChromiumWebBrowser cwb, ExtendedWebBrowser webBrowser_ie)
        {
            try
            {
                //显式释放chrome浏览器
                if (cwb != null)
                {
                    cwb.Dispose();
                    // Setting the parameters to null clears only the local copies; the caller's
                    // references still point at the disposed controls.
                    cwb = null;
                }
                //显式释放IE浏览器
                if (webBrowser_ie != null)
                {
                    Win32API.InternetSetOption(IntPtr.Zero, 42, IntPtr.Zero, 0);
                    SysCom.SetProcessWorkingSetSize();
                    webBrowser_ie.Dispose();
                    webBrowser_ie = null;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("FreeBrowser Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
    }
}
