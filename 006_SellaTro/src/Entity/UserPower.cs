/*
 * Holds one permission code and its flag as strings with no checks; matching codes is plain text
 * comparison by whoever reads them.
 */
namespace SellaTro.Entity
{
    /// <summary>
    /// /查询业务权限  出参专用实体类
    /// </summary>
    public class UserPower
    {
        private string aUTCOD;
        /// <summary>
        /// 权限码
        /// </summary>

        public string AUTCOD
        {
            get { return aUTCOD; }
            set { aUTCOD = value; }
        }

        private string aUTFLG;
        /// <summary>
        /// 权限标志
        /// </summary>
        public string AUTFLG
        {
            get { return aUTFLG; }
            set { aUTFLG = value; }
        }
    }
}
