/*
 * Pairs a name with a body text through plain backing fields; both stay null until set, and
 * assignment does no checks.
 */
namespace SellaTro.Entity
{
    /// <summary>
    /// 公告和消息通用类
    /// </summary>
    public class Content
    {
        private string name;
        private string contentText;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string ContentText
        {
            get { return contentText; }
            set { contentText = value; }
        }
    }
}
