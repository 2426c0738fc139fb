using System;
using System.IO;
using System.Net;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 安装包下载: 先下载到 本地文件.tmp, 完成后改为本地文件
    /// </summary>
    public static class FileDownLoad
    {
        private const string TMP_SUFFIX = ".tmp";

        /// <summary>
        /// 下载地址对应的本地文件: 目录 + 地址中的文件名
        /// </summary>
        public static string getLoaclPath(string fp_url, string fp_dir)
        {
            // Stays empty when the address is neither absolute nor a non-empty string.
            // Path.Combine then returns the folder alone.
            string fileName = string.Empty;
            Uri uri;
            if (Uri.TryCreate(fp_url, UriKind.Absolute, out uri))
            {
                fileName = Path.GetFileName(Uri.UnescapeDataString(uri.AbsolutePath));
            }
            else if (!string.IsNullOrEmpty(fp_url))
            {
                // A relative address is cut at the first '?', so "setup.exe?v=2" gives
                // "setup.exe".
                fileName = Path.GetFileName(fp_url.Split('?')[0]);
            }
            return Path.Combine(fp_dir, fileName);
        }

        /// <summary>
        /// 下载状态: 1 已下载完成, 2 正在下载(只有临时文件), 0 未下载
        /// </summary>
        public static int IsFileComplete(string fp_url, string fp_dir)
        {
            string localPath = getLoaclPath(fp_url, fp_dir);
            if (string.IsNullOrEmpty(Path.GetFileName(localPath)))
            {
                return 0;
            }
            // A finished file wins over a leftover .tmp, so with both present the result is 1.
            if (File.Exists(localPath))
            {
                return 1;
            }
            if (File.Exists(localPath + TMP_SUFFIX))
            {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// 下载文件到目录, 成功为true
        /// </summary>
        public static bool DownLoadFile(string fp_url, string fp_dir)
        {
            string localPath = getLoaclPath(fp_url, fp_dir);
            string tmpPath = localPath + TMP_SUFFIX;
            try
            {
                if (!Directory.Exists(fp_dir))
                {
                    Directory.CreateDirectory(fp_dir);
                }
                using (WebClient client = new WebClient())
                {
                    // Writing under the .tmp name first means an interrupted download never leaves
                    // a file under the final name, which would count as finished.
                    client.DownloadFile(fp_url, tmpPath);
                }
                // File.Move fails when the target exists, so an older copy is deleted first.
                if (File.Exists(localPath))
                {
                    File.Delete(localPath);
                }
                File.Move(tmpPath, localPath);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("DownLoadFile:" + fp_url + " " + ex.Message);
                return false;
            }
        }
    }
}
