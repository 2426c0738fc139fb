/*
 * Computes folder paths from the application base directory and the temp folder, creating folders
 * where needed. The static constructor creates the friend avatar cache, Data\hdPic, under the
 * parent of the base folder before any member is read. GetBasePath computes that same parent once
 * and caches it in strbasepath.
 */
using System;
using System.IO;

namespace SellaTro.CBSDll
{
    public static class SysConfig
    {
        static string friendPicFilePath;
        static string strbasepath;

        /// <summary>
        /// 获取好友头像路径
        /// </summary>
        public static string FriendPicFilePath
        {
            get { return friendPicFilePath; }
        }

        public static string UserDataPath
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// 获得客户端调试服务可写路径
        /// </summary>
        public static string DebugLogDir
        {
            get
            {
                // The folder under the temp path is created on the first read if it does not
                // exist.
                string dir = Path.GetTempPath() + "CBSTemp\\Debug\\";
                if (!Directory.Exists(dir))
                {
                    dir = Directory.CreateDirectory(dir).FullName;
                }
                return dir;
            }
        }


        /// <summary>
        /// 获取系统bin根路径
        /// </summary>
        public static string GetBasePath
        {
            get
            {
                if (!string.IsNullOrEmpty(strbasepath))
                {
                    return strbasepath;
                }
                string basepath = System.AppDomain.CurrentDomain.BaseDirectory;
                int tIndexOf = basepath.LastIndexOf("\\");
                // Example: base C:\App\bin\ has its last separator at index 10, so Substring(0, 6)
                // gives C:\App. The fixed cut of four drops a three-letter last folder.
                return strbasepath = basepath.Substring(0, tIndexOf - 4);
            }
        }

        static SysConfig()
        {
            strbasepath = string.Empty;
            string tLocalLowUerDir = System.AppDomain.CurrentDomain.BaseDirectory;
            int tIndexOf = tLocalLowUerDir.LastIndexOf("\\");
            tLocalLowUerDir = tLocalLowUerDir.Substring(0, tIndexOf - 4) + "\\Data\\hdPic\\";
            if (!Directory.Exists(tLocalLowUerDir))
            {
                Directory.CreateDirectory(tLocalLowUerDir);
            }

            friendPicFilePath = tLocalLowUerDir;
        }

    }
}
