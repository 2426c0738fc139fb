/*
 * Carries the output of a project-information refresh as flat string properties: names, flags,
 * codes, a date and several lists. Each property has a private backing field and no logic, so any
 * value, null included, is stored as given. Meanings such as flag values or list separators are
 * left to the code that reads them.
 */
namespace SellaTro.Entity
{
    /// <summary>
    /// /刷新项目信息接口 出参专用实体类
    /// </summary>
    public class ProjectInfo
    {
        /// <summary>
        /// Putting the setter before the getter is only layout; each property behaves as a plain
        /// get/set pair.
        /// </summary>
        private string _BNKNAM;
        /// <summary>
        /// 目标系统显示名称
        /// </summary>
        public string BNKNAM { set { _BNKNAM = value; } get { return _BNKNAM; } }

        private string _CLTBEI;
        /// <summary>
        /// 代收付标志
        /// </summary>
        public string CLTBEI { set { _CLTBEI = value; } get { return _CLTBEI; } }

        private string _CMBCLT;
        /// <summary>
        /// 联机代收付标志
        /// </summary>
        public string CMBCLT { set { _CMBCLT = value; } get { return _CMBCLT; } }

        private string _C_INDCD1;
        /// <summary>
        /// 总行行别
        /// </summary>
        public string C_INDCD1 { set { _C_INDCD1 = value; } get { return _C_INDCD1; } }

        /// <summary>
        /// If compared as text, only exactly "0" matches; " 0" and "00" do not.
        /// </summary>
        private string _INDCD1;
        /// <summary>
        /// 行别(启用:0,才可以生成:配置信息，P公司过行别)
        /// </summary>
        public string INDCD1 { set { _INDCD1 = value; } get { return _INDCD1; } }

        /// <summary>
        /// The list arrives as one string; "A,B,C" stays whole until a reader splits it on commas.
        /// </summary>
        private string _INFRM1;
        /// <summary>
        /// 普通业务 自定义信息1(配银行的可以传输信息类型，多个中间用,隔开)
        /// </summary>
        public string INFRM1 { set { _INFRM1 = value; } get { return _INFRM1; } }

        /// <summary>
        /// The flag is text, so "true" and "True" differ under ordinal comparison, while bool.Parse
        /// accepts either case.
        /// </summary>
        private string _INFRM2;
        /// <summary>
        /// 二级清算户(添加刷卡记账权限： true或者false)
        /// </summary>
        public string INFRM2 { set { _INFRM2 = value; } get { return _INFRM2; } }

        private string _INFRM3;
        /// <summary>
        /// 强制控制信息录入
        /// </summary>
        public string INFRM3 { set { _INFRM3 = value; } get { return _INFRM3; } }

        private string _INFRM4;
        /// <summary>
        /// 向总行收款模型
        /// </summary>
        public string INFRM4 { set { _INFRM4 = value; } get { return _INFRM4; } }

        private string _INFRMK;
        /// <summary>
        /// 系统配置信息
        /// </summary>
        public string INFRMK { set { _INFRMK = value; } get { return _INFRMK; } }

        private string _LAUCOD;
        /// <summary>
        /// 登录启动类型
        /// </summary>
        public string LAUCOD { set { _LAUCOD = value; } get { return _LAUCOD; } }

        private string _LNKINF;
        /// <summary>
        /// 关联项目(启用后存名称)
        /// </summary>
        public string LNKINF { set { _LNKINF = value; } get { return _LNKINF; } }

        private string _LOGFLG;
        /// <summary>
        /// 必须验证项目登录
        /// </summary>
        public string LOGFLG { set { _LOGFLG = value; } get { return _LOGFLG; } }

        private string _NETNUM;
        /// <summary>
        /// 网点(启用后存名称)
        /// </summary>
        public string NETNUM { set { _NETNUM = value; } get { return _NETNUM; } }

        /// <summary>
        /// Dates are raw strings with no fixed format enforced, so ordering or arithmetic needs
        /// parsing first.
        /// </summary>
        private string _OPNDAT;
        /// <summary>
        /// 登录日期
        /// </summary>
        public string OPNDAT { set { _OPNDAT = value; } get { return _OPNDAT; } }

        private string _ORGCOD;
        /// <summary>
        /// 机构(启用后存名称)
        /// </summary>
        public string ORGCOD { set { _ORGCOD = value; } get { return _ORGCOD; } }

        private string _PRJCOD;
        /// <summary>
        /// 项目编号
        /// </summary>
        public string PRJCOD { set { _PRJCOD = value; } get { return _PRJCOD; } }

        private string _PRJNAM;
        /// <summary>
        /// 项目名称
        /// </summary>
        public string PRJNAM { set { _PRJNAM = value; } get { return _PRJNAM; } }

        private string _STSCOD;
        /// <summary>
        /// 项目状态
        /// </summary>
        public string STSCOD { set { _STSCOD = value; } get { return _STSCOD; } }

        /// <summary>
        /// STSMOB and STSWEB share names with LoginUser properties but carry different meanings
        /// according to their summaries; the classes are unrelated.
        /// </summary>
        private string _STSMOB;
        /// <summary>
        /// 免验密选项
        /// </summary>
        public string STSMOB { set { _STSMOB = value; } get { return _STSMOB; } }

        private string _STSWEB;
        /// <summary>
        /// 客户端标志
        /// </summary>
        public string STSWEB { set { _STSWEB = value; } get { return _STSWEB; } }

        /// <summary>
        /// SWFMDL and SWFSWT hold lists in single strings; this class sets no separator for them.
        /// </summary>
        private string _SWFMDL;
        /// <summary>
        /// 系统模块列表
        /// </summary>
        public string SWFMDL { set { _SWFMDL = value; } get { return _SWFMDL; } }

        private string _SWFSWT;
        /// <summary>
        /// EFPS权限列表
        /// </summary>
        public string SWFSWT { set { _SWFSWT = value; } get { return _SWFSWT; } }

        private string _VBNKNAM;
        /// <summary>
        /// 操作银行名称
        /// </summary>
        public string VBNKNAM { set { _VBNKNAM = value; } get { return _VBNKNAM; } }

        /// <summary>
        /// Like every member here it is a string, so a switch flag arrives as text and its reader
        /// must interpret it.
        /// </summary>
        private string _VSTSCOD;
        /// <summary>
        /// 是否环境切换
        /// </summary>
        public string VSTSCOD { set { _VSTSCOD = value; } get { return _VSTSCOD; } }
    }

}
