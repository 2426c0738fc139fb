/*
 * Pairs a message type with its total, both as strings; summing totals across types needs each
 * TOLMSG parsed, e.g. "3" and "4" to 7.
 */
namespace SellaTro.Entity
{
    /// <summary>
    /// 统计用户下面的消息总数 出参专用实体类
    /// </summary>
    public class UserNoticesCountInfo
    {
        private string vIEWTP;
        /// <summary>
        /// 消息类型
        /// </summary>
        public string VIEWTP
        {
            get { return vIEWTP; }
            set { vIEWTP = value; }
        }
        private string tOLMSG;
        /// <summary>
        /// 消息总数
        /// </summary>
        public string TOLMSG
        {
            get { return tOLMSG; }
            set { tOLMSG = value; }
        }
    }
}
