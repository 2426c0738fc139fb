/*
 * Stores one menu-style entry with root, first-level, second-level and third-level codes, a name,
 * a path and a load marker, all as strings.
 */
namespace SellaTro.Entity
{
    /// <summary>
    /// There is no constructor and no check, so each value starts null and any combination can be
    /// set; callers decide which levels must be present.
    /// </summary>
    public class  PamInfo
    {
        private string pamrot;
        /// <summary>
        /// 父级编码
        /// </summary>
        public string PamRot
        {
            get { return pamrot; }
            set { pamrot = value; }
        }

        private string pamfat;
        /// <summary>
        /// 一级菜单
        /// </summary>
        public string PamFat
        {
            get { return pamfat; }
            set { pamfat = value; }
        }

        private string pamsub;
        /// <summary>
        /// 二级菜单
        /// </summary>
        public string PamSub
        {
            get { return pamsub; }
            set { pamsub = value; }
        }

        private string pamnam;
        /// <summary>
        /// 名称
        /// </summary>
        public string PamNam
        {
            get { return pamnam; }
            set { pamnam = value; }
        }

        private string pamtag;
        /// <summary>
        /// 3级菜单
        /// </summary>
        public string PamTag
        {
            get { return pamtag; }
            set { pamtag = value; }
        }

        private string pamext;
        /// <summary>
        /// 网址路径
        /// </summary>
        public string PamExt
        {
            get { return pamext; }
            set { pamext = value; }
        }

        /// <summary>
        /// The load marker is text rather than a bool, so checks against it are string comparisons
        /// where case and spacing matter.
        /// </summary>
        private string pamrmk;
        /// <summary>
        /// 是否需要加载
        /// </summary>
        public string PamRmk
        {
            get { return pamrmk; }
            set { pamrmk = value; }
        }

    }
}
