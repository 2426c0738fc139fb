/*
 * Parses one message record from text of key=value pairs separated by semicolons into seventeen
 * raw string fields, exposed through UN_-prefixed properties. Two getters, UN_STSCOD and
 * UN_MSGCAT, turn known codes into text from LanguageStr.getTranStr and return any other value
 * unchanged. The C_ fields hold their own values, stored as given. tt joins a fixed subset of the
 * raw fields into one dash-delimited string.
 */
using SellaTro.CBSDll;
using System;
using System.Linq;

namespace SellaTro.Entity
{
    public class UserNotices
    {
        private string MSGNBR;  //消息号
        private string MSGCOD;  //消息编码
        private string MSGCNT;  //消息内容
        private string CRTTIM;  //创建时间 
        private string MNTUSR;  //操作人
        private string ATHNBR;  //授权编码
        private string STSCOD;  //状态编码
        private string VIEWTP;  //显示类别
        private string MSGNAM;  //发件人
        private string MSGCAT;  //消息分类
        private string BUSCOD;  //业务类型
        private string CNTMNU;  //相关上联菜单
        private string MSGPRI;  //优先级
        private string NETMNU;  //相关下联菜单
        private string RCPFLG;  //收件人已读标志
        private string C_STSCOD;  //状态编码(未翻译)
        private string C_MSGCAT;  //消息类型(未翻译)


        #region get set

        public string UN_MSGNBR
        {
            get { return MSGNBR; }
            set { MSGNBR = value; }
        }
        public string UN_MSGCOD
        {
            get { return MSGCOD; }
            set { MSGCOD = value; }
        }
        public string UN_MSGCNT
        {
            get { return MSGCNT; }
            set { MSGCNT = value; }
        }
        public string UN_CRTTIM
        {
            get { return CRTTIM; }
            set { CRTTIM = value; }
        }
        public string UN_MNTUSR
        {
            get { return MNTUSR; }
            set { MNTUSR = value; }
        }
        public string UN_ATHNBR
        {
            get { return ATHNBR; }
            set { ATHNBR = value; }
        }
        public string UN_BUSCOD
        {
            get { return BUSCOD; }
            set { BUSCOD = value; }
        }
        public string UN_CNTMNU
        {
            get { return CNTMNU; }
            set { CNTMNU = value; }
        }
        public string UN_MSGPRI
        {
            get { return MSGPRI; }
            set { MSGPRI = value; }
        }
        public string UN_NETMNU
        {
            get { return NETMNU; }
            set { NETMNU = value; }
        }
        public string UN_RCPFLG
        {
            get { return RCPFLG; }
            set { RCPFLG = value; }
        }
        public string UN_C_STSCOD
        {
            get { return C_STSCOD; }
            set { C_STSCOD = value; }
        }
        public string UN_STSCOD
        {
            get {
                // Only an exact, case-sensitive G, N or Y is translated, each to its own key.
                // Anything else, including null or a lower-case letter, is returned as stored.
                if (STSCOD == "G")
                {
                    // The key strings are passed to getTranStr as they are; the text that comes
                    // back depends on that method.
                    return LanguageStr.getTranStr("WSMT025");
                }
                else if (STSCOD == "N")
                {
                    return LanguageStr.getTranStr("WSMT026");
                }
                else if (STSCOD == "Y")
                {
                    return LanguageStr.getTranStr("WSMT027");
                }
                return STSCOD;

            }
            set { STSCOD = value; }
        }
        public string UN_VIEWTP
        {
            get { return VIEWTP; }
            set { VIEWTP = value; }
        }
        public string UN_MSGNAM
        {
            get { return MSGNAM; }
            set { MSGNAM = value; }
        }
        public string UN_C_MSGCAT
        {
            get { return C_MSGCAT; }
            set { C_MSGCAT = value; }
        }
        public string UN_MSGCAT
        {
            get
            {
                // Codes 0 and A through G map to eight keys. The comparison is exact, so a padded
                // value such as "A " would fall through, though the constructor trims values
                // before storing them.
                if (MSGCAT == "0")
                {
                    return LanguageStr.getTranStr("WSMT028");
                }
                else if (MSGCAT == "A")
                {
                    return LanguageStr.getTranStr("WSMT029");
                }
                else if (MSGCAT == "B")
                {
                    return LanguageStr.getTranStr("WSMT030");
                }
                else if (MSGCAT == "C")
                {
                    return LanguageStr.getTranStr("WSMT015");
                }
                else if (MSGCAT == "D")
                {
                    return LanguageStr.getTranStr("WSMT016");
                }
                else if (MSGCAT == "E")
                {
                    return LanguageStr.getTranStr("WSMT017");
                }
                else if (MSGCAT == "F")
                {
                    return LanguageStr.getTranStr("WSMT018");
                }
                else if (MSGCAT == "G")
                {
                    return LanguageStr.getTranStr("WSMT019");
                }
                return MSGCAT;

            }
            set { MSGCAT = value; }
        }



        #endregion

        /// <summary>
        /// Uses the raw fields rather than the translating getters, and null fields become empty
        /// text in the concatenation. Example: with MSGCAT A, C_MSGCAT 1, MSGNAM x and the rest
        /// null, the result is start-A-1-x-----end.
        /// </summary>
        public string tt()
        {
            return "start-" + MSGCAT + "-"+ C_MSGCAT +"-" + MSGNAM + "-" + MSGCNT + "-" + CRTTIM + "-" + STSCOD + "-" + C_STSCOD + "-end";
        }

        /// <summary>
        /// A null argument throws at Split. Tokens with no listed key are skipped, missing keys
        /// stay null, and a repeated key keeps its last value.
        /// </summary>
        public UserNotices(string strNotice)
        {
            // This splits on a plain ";" without the space used by the other entities, so each
            // token is trimmed of the leading space, for example " C_MSGCAT=1".
            string[] temptokens = strNotice.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < temptokens.Length; i++)
            {
                temptokens[i] = temptokens[i].Trim();
                // After trimming, each token must start with its key, since most branches cut the
                // value at the key's length. The branches run in order and the first match wins.
                if (temptokens[i].Contains("ATHNBR="))
                {
                    UN_ATHNBR = temptokens[i].Substring("ATHNBR=".Length).Trim();
                }
                else if (temptokens[i].Contains("BUSCOD="))
                {
                    UN_BUSCOD = temptokens[i].Substring("BUSCOD=".Length).Trim();
                }
                else if (temptokens[i].Contains("CNTMNU="))
                {
                    UN_CNTMNU = temptokens[i].Substring("CNTMNU=".Length).Trim();
                }
                else if (temptokens[i].Contains("CRTTIM="))
                {
                    UN_CRTTIM = temptokens[i].Substring("CRTTIM=".Length).Trim();
                }
                else if (temptokens[i].Contains("MNTUSR="))
                {
                    UN_MNTUSR = temptokens[i].Substring("MNTUSR=".Length).Trim();
                }
                else if (temptokens[i].Contains("MSGCAT=") && !temptokens[i].Contains("C_MSGCAT="))
                {
                    // The value goes through the UN_MSGCAT setter, which stores the raw code;
                    // translation happens only when the getter is read.
                    UN_MSGCAT = temptokens[i].Substring("MSGCAT=".Length).Trim();
                }
                else if (temptokens[i].Contains("C_MSGCAT="))
                {
                    // The offset comes from IndexOf, so the value is taken right after the key.
                    // For C_MSGCAT=1 that is 0 + 9, giving 1.
                    UN_C_MSGCAT = temptokens[i].Substring(temptokens[i].IndexOf("C_MSGCAT=") + "C_MSGCAT=".Length).Trim();
                }
                else if (temptokens[i].Contains("MSGCNT="))
                {
                    UN_MSGCNT = temptokens[i].Substring("MSGCNT=".Length).Trim();
                }
                else if (temptokens[i].Contains("MSGCOD="))
                {
                    UN_MSGCOD = temptokens[i].Substring("MSGCOD=".Length).Trim();
                }
                else if (temptokens[i].Contains("MSGNAM="))
                {
                    UN_MSGNAM = temptokens[i].Substring("MSGNAM=".Length).Trim();
                }
                else if (temptokens[i].Contains("MSGNBR="))
                {
                    UN_MSGNBR = temptokens[i].Substring("MSGNBR=".Length).Trim();
                }
                else if (temptokens[i].Contains("MSGPRI="))
                { 
                    UN_MSGPRI = temptokens[i].Substring("MSGPRI=".Length).Trim();
                }
                else if (temptokens[i].Contains("NETMNU="))
                { 
                    UN_NETMNU = temptokens[i].Substring("NETMNU=".Length).Trim();
                }
                else if (temptokens[i].Contains("RCPFLG="))
                { 
                    UN_RCPFLG = temptokens[i].Substring("RCPFLG=".Length).Trim();
                }
                else if (temptokens[i].Contains("STSCOD=") && !temptokens[i].Contains("C_STSCOD="))
                { 
                    // Stored raw through the setter; reading UN_STSCOD later translates G, N or Y.
                    UN_STSCOD = temptokens[i].Substring("STSCOD=".Length).Trim();
                }
                else if (temptokens[i].Contains("C_STSCOD="))
                { 
                    UN_C_STSCOD = temptokens[i].Substring(temptokens[i].IndexOf("C_STSCOD=") + "C_STSCOD=".Length).Trim();
                }
                else if (temptokens[i].Contains("VIEWTP="))
                { 
                    UN_VIEWTP = temptokens[i].Substring("VIEWTP=".Length).Trim();
                }
            }

        }

    }  
}
