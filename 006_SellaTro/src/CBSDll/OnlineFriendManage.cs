/*
 * Keeps a list of online friends and their avatar brushes current for WPF views. Construction
 * queues two jobs on WorkThread. One fetches the list from FMBaseDllBLL and, on the UI dispatcher,
 * swaps it in and raises OnlineFriendDataChangedEvent; the other starts a timer whose ticks queue
 * the same fetch. A tick sets the isDoWork flag and the fetch clears it when it ends, which keeps
 * fetches from overlapping and makes upLoadFriendPic skip downloads while one runs. Avatars come
 * from a file cache named account_attachment, or are downloaded through FMBaseDll, decoded from
 * Base64, saved and shown from memory.
 */
using SellaTro.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 获取在线好友类
    /// 
    /// 只维护一个LIST列表用来替换好友
    /// </summary>
    public class OnlineFriendManage
    {
        /// <summary>
        /// 好友数据读取完成委托
        /// </summary>
        /// <param name="sender"></param>
        public delegate void OnlineFriendDataChanged(OnlineFriendManage sender);

        /// <summary>
        /// 好友数据读取完成事件
        /// </summary>
        public event OnlineFriendDataChanged OnlineFriendDataChangedEvent;

        /// <summary>
        /// Created only when the configured interval is positive; otherwise it stays null and
        /// SetFrindTimerState does nothing.
        /// </summary>
        DispatcherTimer oFrindTimer;
        //是否工作
        bool isDoWork = false;

        /// <summary>
        /// 返回默认的Brush头像
        /// </summary>
        public static ImageBrush FriendDefaultPic
        {
            get
            {
                // Builds a new brush from the packaged default image on each read, so no two
                // callers share one instance.
                return new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/user_photo.png", UriKind.Absolute)));
            }
        }

        //好友类型值相关
        static string friendTypeStr_group;
        public static string FriendTypeStr_group { get { return friendTypeStr_group; } }
        static string friendTypeStr_c;
        public static string FriendTypeStr_c { get { return friendTypeStr_c; } }
        static string friendTypeStr_net;
        public static string FriendTypeStr_net { get { return friendTypeStr_net; } }

        List<OnlineFriend> onlineFriendList;
        public List<OnlineFriend> OnlineFrinedList { get { return onlineFriendList; } }
        /// <summary>
        /// Count of the current list as text, or "0" before the first fetch has landed; assigned
        /// values are ignored.
        /// </summary>
        public string FriendCount
        {
            get
            {
                if (onlineFriendList != null)
                {
                    return onlineFriendList.Count.ToString();
                }
                else
                {
                    return "0";
                }
            }
            set { }
        }

        //定时器间隔时间
        int tReGetTime;

        long timerKey = Int64.MinValue;

        //构造函数
        public OnlineFriendManage()
        {
            // Both jobs run later on WorkThread, so the list stays null until the first fetch
            // reaches the UI thread. This first fetch is queued without setting isDoWork.
            WorkThread.SendWorkMessage(new InvokeWrok(backWork_getOnlineFriendInfo), null);
            WorkThread.SendWorkMessage(new InvokeWrok(backWork_initReGetFriendInfo), null);
        }
        /// <summary>
        /// fpCallBack is wrapped as an OnlineFriendDataChanged handler and receives this instance
        /// on each update.
        /// </summary>
        public OnlineFriendManage(Action<OnlineFriendManage> fpCallBack) : this() { this.OnlineFriendDataChangedEvent += new OnlineFriendDataChanged(fpCallBack); }

        //获取在线好友列表 线程
        void backWork_getOnlineFriendInfo(object fpObjArr)
        {
            //从底层获取在线好友列表
            List<OnlineFriend> tFriendInfoList;

            try
            {
                tFriendInfoList = getOnlineFriendInfo();
                // An empty or null result keeps the old list and clears isDoWork, so later
                // ticks can start another fetch. A thrown error clears it as well.
                if (tFriendInfoList != null && tFriendInfoList.Count > 0)
                {
                    //使用UI线程推送消息
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Assigned on the UI thread before the event is raised, so handlers see
                        // the new list. isDoWork is cleared only after the handlers return.
                        onlineFriendList = tFriendInfoList;

                        if (OnlineFriendDataChangedEvent != null)
                        {
                            OnlineFriendDataChangedEvent(this);
                        }

                        isDoWork = false;
                    }));
                }
                else
                {
                    isDoWork = false;
                }
            }
            catch (Exception ex)
            {
                isDoWork = false;
                LogHelper.WriteExceptionLog(ex, "OnlineFriendManageCs/backWork_getOnlineFriendInfo");
            }
        }

        /// <summary>
        /// 设置当前实例的好友数据
        /// </summary>
        /// <param name="tFriendInfoList"></param>
        public void SetOnlineFriendInfo(List<OnlineFriend> tFriendInfoList)
        {
            // Same replace-and-notify as a background fetch, but it runs on the caller's thread
            // and does not touch isDoWork. Null or empty input changes nothing.
            if (tFriendInfoList != null && tFriendInfoList.Count > 0)
            {
                onlineFriendList = tFriendInfoList;
                if (OnlineFriendDataChangedEvent != null)
                {
                    OnlineFriendDataChangedEvent(this);
                }
            }
        }

        //添加定时器更新好友，并获取好友
        void backWork_initReGetFriendInfo(object fpObjArr)
        {
            // Interval in milliseconds from FMBaseDllBLL; zero or a negative value leaves the list
            // without periodic refresh.
            tReGetTime = FMBaseDllBLL.GetOnlineUserTime();
            if (tReGetTime > 0)
            {
                // A DispatcherTimer built without a dispatcher argument belongs to the dispatcher
                // of the current thread, here the worker thread that runs this job.
                oFrindTimer = new DispatcherTimer();
                oFrindTimer.Interval = TimeSpan.FromMilliseconds(tReGetTime);
                oFrindTimer.Tick += oFrindTimer_Tick;
                oFrindTimer.Start();
            }
        }
        public void oFrindTimer_Tick(object sender, EventArgs e)
        {
            if (!isDoWork)
            {
                // Set before the fetch is queued, so later ticks and upLoadFriendPic see a fetch
                // in progress. backWork_getOnlineFriendInfo clears it on each of its paths and
                // ignores the timestamp passed here.
                isDoWork = true;
                WorkThread.SendWorkMessage(new InvokeWrok(backWork_getOnlineFriendInfo), new object[] { DateTime.Now.AddMilliseconds(tReGetTime) });
            }
        }

        //从底层获取在线好友列表数据
        private List<OnlineFriend> getOnlineFriendInfo()
        {
            return FMBaseDllBLL.GetUsreOnline();
        }

        private byte[] base64StrToByteArr(string fpBase64Str)
        {
            char[] inArrayChar = fpBase64Str.ToCharArray();
            // Throws FormatException for text that is not valid Base64; the catch in
            // downLoadAttachFile logs it.
            return Convert.FromBase64CharArray(inArrayChar, 0, inArrayChar.Length);
        }

        //文件缓存策略：用好友账号_附件号作为文件名进行缓存
        //FriendNum:好友账号
        //AttachFileNum:附件号
        //是否有指定文件，并删除过期文件
        //有返回文件名，否则返回空
        private string GetLocalPicFile(string fpFriendNum, string fpAttachFileNum)
        {
            string tFullPath = string.Empty;
                // Example: friend 1001 with attachment A7 looks for 1001_A7 with any extension and
                // returns the first match's full path. With no match, every top-level file whose
                // name starts with 1001 is deleted, which takes older files such as 1001_A5.png
                // and also those of accounts such as 10015, and "" is returned.
                if (!string.IsNullOrEmpty(fpFriendNum) && !string.IsNullOrEmpty(fpAttachFileNum))
                {
                    DirectoryInfo tDirInfo = new DirectoryInfo(SysConfig.FriendPicFilePath);
                    FileInfo[] files = tDirInfo.GetFiles(fpFriendNum + "_" + fpAttachFileNum + ".*");
                    if (files.Length > 0)
                    {
                        tFullPath = files[0].FullName;
                    }
                    else
                    {
                        //删除同账号过期文件
                        DirectoryInfo d = new DirectoryInfo(SysConfig.FriendPicFilePath);

                        FileInfo[] Files = d.GetFiles(fpFriendNum + "*", SearchOption.TopDirectoryOnly);

                        foreach (FileInfo file in Files)
                        {
                            file.Delete();
                        }
                    }
                }
                else
                {
                    return tFullPath;
                }

            return tFullPath;
        }

        //下载附件，保存到本地并返回文件内容
        private byte[] downLoadAttachFile(string fpSavePath, string fpFileName, string fpAttFileNum)
        {
            IntPtr tPicHave = System.IntPtr.Zero;
            byte[] tPicByteArr = null;
            try
            {
                // The native call hands back the Base64 file content and the file name as ANSI
                // string pointers.
                FMBaseDll.DownloadAttachFile(fpAttFileNum, out tPicHave, out IntPtr tFileName);

                if (tPicHave != System.IntPtr.Zero)
                {
                    try
                    {
                        string tPicHaveString = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(tPicHave);
                        if (string.IsNullOrEmpty(tPicHaveString))
                        {
                            return tPicByteArr;
                        }
                        // Content that contains SERVER returns null without anything being saved.
                        if (tPicHaveString.IndexOf("SERVER") >= 0)
                        {
                            return tPicByteArr;
                        }
                        string extenStr;
                        string tFileNameStr = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(tFileName);
                        tFileNameStr = tFileNameStr.Trim();
                        // A file name without a dot falls back to .png for the saved file.
                        extenStr = getExtenName(tFileNameStr);
                        tPicByteArr = base64StrToByteArr(tPicHaveString);
                        LogHelper.WriteTestLog("tPicByteArr legth" + tPicByteArr.Length.ToString());

                        // Example: folder ...\hdPic\, name 1001_A7 and extension .jpg give
                        // ...\hdPic\1001_A7.jpg, the name that GetLocalPicFile later finds.
                        string tSaveFullPath = fpSavePath + fpFileName + extenStr;
                        // The bytes are saved only when the full path stays inside fpSavePath, but
                        // they are returned either way.
                        if (isPathInFolder(fpSavePath, tSaveFullPath))
                        {
                            File.WriteAllBytes(tSaveFullPath, tPicByteArr);
                        }


                        LogHelper.WriteTestLog("tPicByteArr " + (tPicByteArr == null).ToString());

                        LogHelper.WriteDEBUGLog("downLoadAttachFile: 保存到本地");
                        // The native buffers are released here, after both strings have been
                        // copied out of them.
                        FMBaseDllBLL.FreeBuffer(tPicHave);
                        FMBaseDllBLL.FreeBuffer(tFileName);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteExceptionLog(ex, "downLoadAttachFile fail", "OnlineManage/downLoadAttachFile");
                    }
                }
                return tPicByteArr;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex, "downLoadAttachFile fail", "OnlineManage/downLoadAttachFile");
                return tPicByteArr;
            }
        }

        //判断文件路径是否位于指定目录内
        private static bool isPathInFolder(string fpFolder, string fpFullPath)
        {
            // An empty folder means the current directory. A trailing separator is added so that
            // C:\pics does not accept C:\pics2\a.png; the comparison ignores case.
            string tBase = Path.GetFullPath(string.IsNullOrEmpty(fpFolder) ? "." : fpFolder);
            if (!tBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                tBase += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(fpFullPath).StartsWith(tBase, StringComparison.OrdinalIgnoreCase);
        }

        //获取文件扩展名
        private string getExtenName(string fpFileName)
        {
            int tDotInd = -1;
            string tExtenName = ".png";     //添加返回默认的图片扩展名
            if (!string.IsNullOrEmpty(fpFileName))
            {
                tDotInd = fpFileName.LastIndexOf('.');
                if (tDotInd > -1)
                {
                    // Example: head.v2.jpg gives .jpg, while photo or an empty name gives .png.
                    tExtenName = fpFileName.Substring(tDotInd);
                }
            }
            return tExtenName;
        }

        //load user type图片
        private System.Windows.Media.Imaging.BitmapImage loadUserTypeImage(string fpUserType)
        {
            System.Windows.Media.Imaging.BitmapImage RstImagePic = null;

            if (!string.IsNullOrEmpty(fpUserType))
            {
                try
                {
                    // Maps the type letters C, G and N to packaged icons; any other value, or an
                    // empty one, gives null.
                    if (fpUserType == "C")
                    {
                        RstImagePic = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/sp_FriendType_c.png", UriKind.Absolute));
                    }
                    else if (fpUserType == "G")
                    {
                        RstImagePic = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/sp_FriendType_g.png", UriKind.Absolute));
                    }
                    else if (fpUserType == "N")
                    {
                        RstImagePic = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/sp_FriendType_n.png", UriKind.Absolute));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog(ex, "Friend UserType pic is not exist!", "loadUserTypeImage");
                }
            }

            return RstImagePic;
        }

        //加载好友头像
        public void upLoadFriendPic(OnlineFriend fpFriend)
        {
            byte[] tPicByteArry = new byte[0];
            if (fpFriend != null)
            {
                // A null friend is ignored. With no attachment number the default picture is used
                // and the cache is not touched.
                if (string.IsNullOrEmpty(fpFriend.AttachFileNum))
                {
                    fpFriend.FriendPic = FriendDefaultPic;
                    return;
                }

                string localPicFile = GetLocalPicFile(fpFriend.FriendNum, fpFriend.AttachFileNum);
                if (!string.IsNullOrEmpty(localPicFile))
                {
                    fpFriend.FriendPic = new ImageBrush(ImageOpreation.LoadImageFile(localPicFile));
                }
                else
                {
                    // While a list fetch runs, no download is queued and the friend's picture is
                    // left as it is.
                    if (isDoWork)
                        return;
                    // Low-priority job: download and save on the worker thread, then build the
                    // image on the UI thread.
                    WorkThread.SendLowWorkMessage(new InvokeWrok((objArry) =>
                    {
                        tPicByteArry = downLoadAttachFile(SysConfig.FriendPicFilePath, fpFriend.FriendNum + "_" + fpFriend.AttachFileNum, fpFriend.AttachFileNum);

                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (tPicByteArry == null || tPicByteArry.Length < 0)
                            {
                                // A failed download calls the tick handler directly, which queues
                                // a list refresh unless one is already running, and then shows the
                                // default picture.
                                oFrindTimer_Tick(null, null);
                                fpFriend.FriendPic = FriendDefaultPic;
                                return;
                            }

                            BitmapImage resultBitmapImage = new BitmapImage();
                            resultBitmapImage.BeginInit();
                            // The image is decoded from the downloaded bytes in memory, not from
                            // the saved file.
                            resultBitmapImage.StreamSource = new MemoryStream(tPicByteArry);
                            resultBitmapImage.EndInit();

                            fpFriend.FriendPic = new ImageBrush(resultBitmapImage);
                        }));

                    }), null);
                }
            }
        }

        /// <summary>
        /// 添加设置定时器状态变更方法
        /// </summary>
        /// <param name="state"></param>
        public void SetFrindTimerState(bool state)
        {
            // Does nothing when no timer exists, either because the interval was not positive or
            // because the init job has not run yet.
            if (oFrindTimer != null)
            {
                if (state)
                {
                    oFrindTimer.Start();
                }
                else
                {
                    oFrindTimer.Stop();
                }
            }
        }
    }
}
