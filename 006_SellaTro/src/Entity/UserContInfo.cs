/*
 * Holds role and business figures, each as an owned and an occupied value, in string form.
 */
namespace SellaTro.Entity
{
    /// <summary>
    /// /用户角色/业务权限 出参专用实体类
    /// </summary>
    public class UserContInfo
    {
        /// <summary>
        /// Values are strings, so a difference such as "10" minus "3" equal to 7 needs both parsed
        /// as numbers first.
        /// </summary>
        private string cBSUSR;
        /// <summary>
        /// 角色拥有
        /// </summary>

        public string CBSUSR
        {
            get { return cBSUSR; }
            set { cBSUSR = value; }
        }

        private string cBSUSO;
        /// <summary>
        /// 角色占用
        /// </summary>

        public string CBSUSO
        {
            get { return cBSUSO; }
            set { cBSUSO = value; }
        }



        private string pRJUSR;
        /// <summary>
        /// 业务拥有
        /// </summary>

        public string PRJUSR
        {
            get { return pRJUSR; }
            set { pRJUSR = value; }
        }


        private string pRJUSO;
        /// <summary>
        /// 业务占用
        /// </summary>

        public string PRJUSO
        {
            get { return pRJUSO; }
            set { pRJUSO = value; }
        }
    }
}
