/*
 * Holds one mobile binding entry: number, status, image id, machine code, key colour, login time
 * and session id as strings, plus a decoded WPF image for display.
 */
using System.Windows.Media.Imaging;

namespace SellaTro.Entity
{
    public class MobileInfo
    {
        private string mblnbr;
        /// <summary>
        /// 手机号
        /// </summary>
        public string MBLNBR
        {
            get { return mblnbr; }
            set { mblnbr = value; }
        }
        private string stsmob;
        /// <summary>
        /// 手机绑定状态
        /// </summary>
        public string STSMOB
        {
            get { return stsmob; }
            set { stsmob = value; }
        }

        /// <summary>
        /// IMGDTA is only an identifier string; the displayable picture sits separately in
        /// ImgBrush, and setting one does not update the other.
        /// </summary>
        private string imgdta;
        /// <summary>
        /// 头像ID
        /// </summary>
        public string IMGDTA
        {
            get { return imgdta; }
            set { imgdta = value; }
        }

        private string mchnbr;
        /// <summary>
        /// 机器码
        /// </summary>
        public string MCHNBR
        {
            get { return mchnbr; }
            set { mchnbr = value; }
        }

        private string canclr;
        /// <summary>
        /// 快捷键颜色
        /// </summary>
        public string CANCLR
        {
            get { return canclr; }
            set { canclr = value; }
        }

        private string logintime;
        /// <summary>
        /// 登录时间
        /// </summary>
        public string LoginTime
        {
            get { return logintime; }
            set { logintime = value; }
        }

        /// <summary>
        /// Typed BitmapImage despite its name; as a WPF object it is bound to the thread that
        /// created it unless frozen, so set it from that thread or freeze it first.
        /// </summary>
        private BitmapImage imgbrush;

        public BitmapImage ImgBrush
        {
            get { return imgbrush; }
            set { imgbrush = value; }
        }

        private string pagesessionid;
        /// <summary>
        /// 用户会话ID
        /// </summary>
        public string PageSessionId
        {
            get { return pagesessionid; }
            set { pagesessionid = value; }
        }
    }
}
