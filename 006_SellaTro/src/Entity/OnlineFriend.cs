/*
 * Represents one contact entry for binding in a WPF view. The constructor stores the eight text
 * fields and derives a display label from the one-letter use type. After that, only the two image
 * properties raise PropertyChanged, so a bound view refreshes on picture changes but not when text
 * fields are reassigned.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SellaTro.CBSDll;

namespace SellaTro.Entity
{
    public class OnlineFriend : INotifyPropertyChanged
    {
        /// <summary>
        /// Derived label for useType, filled by the constructor; reassigning UseType later does not
        /// recompute it.
        /// </summary>
        private string userTypeStr;

        private string emailAddress;
        private string phone;
        private string telCall;
        private string name;
        private string friendNum;
        private string realFileNum;
        private string attachFileNum;
        private string useType;
        private ImageBrush friendPic;

        /// <summary>
        /// 附件数量
        /// </summary>
        public string RealFileNum
        {
            get { return realFileNum; }
            set { realFileNum = value; }
        }
        /// <summary>
        /// Set freely with no change notification, like the text properties.
        /// </summary>
        private bool openDetail;

        public bool OpenDetail
        {
            get { return openDetail; }
            set { openDetail = value; }
        }
        /// <summary>
        /// 邮箱地址
        /// </summary>
        public string EmailAddress
        {
            get { return emailAddress; }
            set { emailAddress = value; }
        }


        public string PhoneNum
        {
            get { return phone; }
            set { phone = value; }
        }

        public string TelCallNum
        {
            get { return telCall; }
            set { telCall = value; }
        }

        public string FriendName
        {
            get { return name; }
            set { name = value; }
        }

        public string AttachFileNum
        {
            get { return attachFileNum; }
            set { attachFileNum = value; }
        }

        public string UseType
        {
            get { return useType; }
            set { useType = value; }
        }

        public string FriendNum
        {
            get { return friendNum; }
            set { friendNum = value; }
        }

        public byte[] ImageBits
        {
            set
            {
            }
        }

        /// <summary>
        /// Backs FriendTypePic; unlike the text fields it has no constructor argument, so it stays
        /// null until assigned.
        /// </summary>
        private BitmapImage typeImage;

        /// <summary>
        /// 绑定头像
        /// </summary>
        public ImageBrush FriendPic
        {
            get { return friendPic; }
            set
            {
                friendPic = value;
                notify("FriendPic");
            }
        }

        public BitmapImage FriendTypePic
        {
            get { return typeImage; }
            set
            {
                typeImage = value;
                notify("FriendTypePic");
            }
        }

        public string FriendTypeStr
        {
            get { return userTypeStr; }
            set { userTypeStr = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Checks for subscribers before raising, since invoking a null event delegate would throw;
        /// the name passed must match the property name for bindings to pick it up.
        /// </summary>
        private void notify(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /// <summary>
        /// 读写Pam文件的时候用的构造
        /// </summary>
        /// <param name="fpEmailAddress"></param>
        /// <param name="fpPhone"></param>
        /// <param name="fpTelCall"></param>
        /// <param name="fpName"></param>
        /// <param name="fpFriendNum"></param>
        /// <param name="fpAttachFileNum"></param>
        /// <param name="fpRealFileNum"></param>
        /// <param name="fpUseType"></param>
        public OnlineFriend(string fpEmailAddress, string fpPhone, string fpTelCall, string fpName, string fpFriendNum, string fpAttachFileNum, string fpRealFileNum, string fpUseType)
        {
            // Fields are assigned directly, bypassing the setters, so no PropertyChanged events
            // fire during construction.
            emailAddress = fpEmailAddress;
            phone = fpPhone;
            telCall = fpTelCall;
            name = fpName;
            friendNum = fpFriendNum;
            attachFileNum = fpAttachFileNum;
            realFileNum = fpRealFileNum;
            useType = fpUseType;

            // Codes are compared exactly and case-sensitively. "C", "G" and "N" each take their
            // own lookup key through LanguageStr.getTranStr. Anything else, such as "c" or "X",
            // falls through to the error text, e.g. "Error! Undefine User Type:X". A null code
            // gives that prefix with nothing after it.
            if (useType == "C")
            {
                userTypeStr = LanguageStr.getTranStr("WSFM002");
            }
            else if (useType == "G")
            {
                userTypeStr = LanguageStr.getTranStr("WSFM001");
            }
            else if (useType == "N")
            {
                userTypeStr = LanguageStr.getTranStr("WSFM003");
            }
            else
            {
                userTypeStr = "Error! Undefine User Type:" + useType;
            }
        }

    }
}
