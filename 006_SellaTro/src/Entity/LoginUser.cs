/*
 * Carries one logged-in user's profile: identifiers, contact details, image references, device
 * binding and recent login time. Each property wraps a private field with no checks. Every value,
 * dates included, is a string, so any parsing or formatting is left to callers.
 */
using SellaTro.CBSDll;

namespace SellaTro.Entity
{
    /// <summary>
    /// /登录用户实体类
    /// </summary>
    public class LoginUser
    {

        private string uSRNBR;
        /// <summary>
        /// 用户编号
        /// </summary>

        public string USRNBR
        {
            get { return uSRNBR; }
            set { uSRNBR = value; }
        }



        private string eMLADR;
        /// <summary>
        /// 邮箱地址
        /// </summary>

        public string EMLADR
        {
            get { return eMLADR; }
            set { eMLADR = value; }
        }

        private string iMGDTA;
        /// <summary>
        /// 头像
        /// </summary>
        public string IMGDTA
        {
            get { return iMGDTA; }
            set { iMGDTA = value; }
        }



        /// <summary>
        /// Its summary marks it expired, yet it is an ordinary settable property like the rest.
        /// </summary>
        private string iMGLOG;
        /// <summary>
        /// 主题背景图片(过期)
        /// </summary>

        public string IMGLOG
        {
            get { return iMGLOG; }
            set { iMGLOG = value; }
        }

        private string iMGORG;
        /// <summary>
        /// 手机端背景图
        /// </summary>

        public string IMGORG
        {
            get { return iMGORG; }
            set { iMGORG = value; }
        }

        private string lGNNAM;
        /// <summary>
        /// 登录名称
        /// </summary>
        public string LGNNAM
        {
            get { return lGNNAM; }
            set { lGNNAM = value; }
        }

        /// <summary>
        /// MBLNBR, STSMOB, IMGDTA and MCHNBR also appear on MobileInfo; the two classes are
        /// independent, and nothing here copies values between them.
        /// </summary>
        private string mBLNBR;
        /// <summary>
        /// 手机号码
        /// </summary>

        public string MBLNBR
        {
            get { return mBLNBR; }
            set { mBLNBR = value; }
        }

        private string mCHNBR;
        /// <summary>
        /// 机器编码
        /// </summary>

        public string MCHNBR
        {
            get { return mCHNBR; }
            set { mCHNBR = value; }
        }
        /// <summary>
        /// MCHTIM and DATTIM hold time text as received; comparing them as strings orders correctly
        /// only if every value uses the same fixed-width format.
        /// </summary>
        private string mCHTIM;
        /// <summary>
        /// 更换机器绑定时间
        /// </summary>
        public string MCHTIM
        {
            get { return mCHTIM; }
            set { mCHTIM = value; }
        }
        private string dATTIM;
        /// <summary>
        /// 最近登录时间
        /// </summary>
        public string DATTIM
        {
            get { return dATTIM; }
            set { dATTIM = value; }
        }

        /// <summary>
        /// STSMOB and STSWEB are separate status strings, one per channel; the class does not tie
        /// either to MCHNBR or MBLNBR.
        /// </summary>
        private string sTSMOB;
        /// <summary>
        /// 手机绑定状态
        /// </summary>
        public string STSMOB
        {
            get { return sTSMOB; }
            set { sTSMOB = value; }
        }

        private string sTSWEB;
        /// <summary>
        /// WEB绑定状态
        /// </summary>
        public string STSWEB
        {
            get { return sTSWEB; }
            set { sTSWEB = value; }
        }

        private string tELNBR;
        /// <summary>
        /// 电话号码
        /// </summary>
        public string TELNBR
        {
            get { return tELNBR; }
            set { tELNBR = value; }
        }



        private string uSRNAM;
        /// <summary>
        /// 用户姓名
        /// </summary>
        public string USRNAM
        {
            get { return uSRNAM; }
            set { uSRNAM = value; }
        }

        
    }
}
