/*
 * Bundles a token, server address, language and string array for a web page; values are stored as
 * given.
 */
namespace SellaTro.Entity
{
    /// <summary>
    /// H5页面套用实体类
    /// </summary>
   public  class WebPageInfo
    {
        private string token;

        public string Token
        {
            get { return token; }
            set { token = value; }
        }

        private string svrURL;

        public string SvrURL
        {
            get { return svrURL; }
            set { svrURL = value; }
        }
        private string language;

        public string Language
        {
            get { return language; }
            set { language = value; }
        }
        /// <summary>
        /// The getter hands back the stored array itself, so a caller changing an element changes
        /// it here too.
        /// </summary>
        private string[] signSite;

        public string[] SignSite
        {
            get { return signSite; }
            set { signSite = value; }
        }
    }
}
