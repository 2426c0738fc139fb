/*
 * Gathers what a login start-up step needs into one object: user identity, language, menus, server
 * address, and lists of bank states, background pictures, contacts, notices and counts. Every
 * member is a plain get/set over a private field. Lists and nested objects therefore stay null
 * until a caller assigns them, and nothing here copies, validates or links them.
 */
using System.Collections.Generic;

namespace SellaTro.Entity
{
    public class LoginInitObj
    {
        private string strUsrNumber;

        public string StrUsrNumber
        {
            get { return strUsrNumber; }
            set { strUsrNumber = value; }
        }

        /// <summary>
        /// An int, while the other flags here such as RdmCodFlg and IsShowOAMCFlg are strings, so
        /// compare each with the matching type.
        /// </summary>
        private int isSafeLogin;

        public int IsSafeLogin
        {
            get { return isSafeLogin; }
            set { isSafeLogin = value; }
        }

        /// <summary>
        /// CurLanguage and LanguageCode are set independently; nothing keeps the text and the
        /// numeric code in step.
        /// </summary>
        private string curLanguage;

        public string CurLanguage
        {
            get { return curLanguage; }
            set { curLanguage = value; }
        }

        private int languageCode;

        public int LanguageCode
        {
            get { return languageCode; }
            set { languageCode = value; }
        }

        /// <summary>
        /// UserSet, UserMenu, HelpMenu, SysMenu and NotDisplayMenu are raw strings; this class does
        /// no parsing of whatever structure they carry.
        /// </summary>
        private string userSet;

        public string UserSet
        {
            get { return userSet; }
            set { userSet = value; }
        }

        private List<PanElsPam> panElsPamList;

        public List<PanElsPam> PanElsPamList
        {
            get { return panElsPamList; }
            set { panElsPamList = value; }
        }

        private string userMenu;

        public string UserMenu
        {
            get { return userMenu; }
            set { userMenu = value; }
        }

        private string helpMenu;

        public string HelpMenu
        {
            get { return helpMenu; }
            set { helpMenu = value; }
        }

        private string sysMenu;

        public string SysMenu
        {
            get { return sysMenu; }
            set { sysMenu = value; }
        }

        private string clinetId;

        public string ClinetId
        {
            get { return clinetId; }
            set { clinetId = value; }
        }

        private string sUVURL;

        public string SUVURL
        {
            get { return sUVURL; }
            set { sUVURL = value; }
        }

        /// <summary>
        /// Element types such as BankState and BgroudPic are plain entity classes; each list starts
        /// as null here, not empty.
        /// </summary>
        private List<BankState> bankStateList;

        public List<BankState> BankStateList
        {
            get { return bankStateList; }
            set { bankStateList = value; }
        }

        private List<BgroudPic> bgroudPicList;

        public List<BgroudPic> BgroudPicList
        {
            get { return bgroudPicList; }
            set { bgroudPicList = value; }
        }

        /// <summary>
        /// Entries for this list need the eight-argument OnlineFriend constructor, since that class
        /// declares no parameterless one.
        /// </summary>
        private List<OnlineFriend> onlineFriendList;

        public List<OnlineFriend> OnlineFriendList
        {
            get { return onlineFriendList; }
            set { onlineFriendList = value; }
        }

        private List<SysNotice> sysNoticeList;

        public List<SysNotice> SysNoticeList
        {
            get { return sysNoticeList; }
            set { sysNoticeList = value; }
        }

        private UserContInfo userCountInfo;

        public UserContInfo UserCountInfo
        {
            get { return userCountInfo; }
            set { userCountInfo = value; }
        }
        private UserPower userPower;
         
        public UserPower UserPower
        {
            get { return userPower; }
            set { userPower = value; }
        }

        private WebPageInfo webPageInfo;

        public WebPageInfo WebPageInfo
        {
            get { return webPageInfo; }
            set { webPageInfo = value; }
        }

        private List<UserNoticesCountInfo> userNoticesCountList;

        public List<UserNoticesCountInfo> UserNoticesCountList
        {
            get { return userNoticesCountList; }
            set { userNoticesCountList = value; }
        }

        /// <summary>
        /// A separate object from the flat members around it, so replacing LoginUser does not touch
        /// UserType, the menus or the flags.
        /// </summary>
        private LoginUser loginUser;

        public LoginUser LoginUser
        {
            get { return loginUser; }
            set { loginUser = value; }
        }

        private string userType;

        public string UserType
        {
            get { return userType; }
            set { userType = value; }
        }

        private string rdmCodFlg;

        public string RdmCodFlg
        {
            get { return rdmCodFlg; }
            set { rdmCodFlg = value; }
        }

        private string erpDoc;

        public string ErpDoc
        {
            get { return erpDoc; }
            set { erpDoc = value; }
        }

        private string isShowOAMCFlg;

        public string IsShowOAMCFlg
        {
            get { return isShowOAMCFlg; }
            set { isShowOAMCFlg = value; }
        }

        private string notDisplayMenu;

        public string NotDisplayMenu {
            get { return notDisplayMenu; }
            set { notDisplayMenu = value; }
        }
    }
}
