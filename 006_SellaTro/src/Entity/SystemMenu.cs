/*
 * Holds one menu entry as plain strings and two int counters. It has a parameterless constructor,
 * a constructor for nine core fields and a Clone that copies the whole entry. Neither constructor
 * sets ClickCount, IsFixed, FixedTim, PAGURL, MNUURL, WebParam, MnuParentName or MenuSimple, so
 * these start at null or zero until assigned.
 */
using SellaTro.CBSDll;
using System;

namespace SellaTro.Entity
{
    /// <summary>
    /// Clone returns object, so callers cast the result back to SystemMenu.
    /// </summary>
    public class SystemMenu:ICloneable
    {
        #region 字段

        private string menuSimple;
        private string m_MnuDspLvl;
        private string m_MnuMnuDll;
        private string m_MnuMnuDsp;
        private string m_MnuMnuRot;
        private string m_MnuMnuFat;
        private string m_MnuMnuSub;
        private string m_COMMAND;
        private string m_MnuWebFlg;
        private string m_MnuImgInd;
        private int clickCount;
        private int isFixed;
        private string fixedTim;
        private string pAGURL;
        private string m_MnuUrl;
        private string mnuParentName;//该菜单的上级菜单名称

        private string m_webParam;//web参数


        #endregion

        #region 属性

        public string MnuParentName
        {
            get { return mnuParentName; }
            set { mnuParentName = value; }
        }
        public string MenuSimple
        {
            get { return menuSimple; }
            set { menuSimple = value; }
        }
        public string FixedTim
        {
            get { return fixedTim; }
            set { fixedTim = value; }
        }
        /// <summary>
        /// IsFixed is an int rather than a bool, so any value can be stored; nothing here gives
        /// meaning to particular values.
        /// </summary>
        public int IsFixed
        {
            get { return isFixed; }
            set { isFixed = value; }
        }
        public int ClickCount
        {
            get { return clickCount; }
            set { clickCount = value; }
        }
        public string MnuDspLvl
        {
            get { return m_MnuDspLvl; }
            set { m_MnuDspLvl = value; }
        }
        public string MnuMnuDll
        {
            get { return m_MnuMnuDll; }
            set { m_MnuMnuDll = value; }
        }
        public string MnuMnuDsp
        {
            get { return m_MnuMnuDsp; }
            set { m_MnuMnuDsp = value; }
        }
        public string MnuMnuRot
        {
            get { return m_MnuMnuRot; }
            set { m_MnuMnuRot = value; }
        }
        public string MnuMnuFat
        {
            get { return m_MnuMnuFat; }
            set { m_MnuMnuFat = value; }
        }
        public string MnuMnuSub
        {
            get { return m_MnuMnuSub; }
            set { m_MnuMnuSub = value; }
        }
        public string COMMAND
        {
            get { return m_COMMAND; }
            set { m_COMMAND = value; }
        }
        public string MnuWebFlg
        {
            get { return m_MnuWebFlg; }
            set { m_MnuWebFlg = value; }
        }
        public string MnuImgInd
        {
            get { return m_MnuImgInd; }
            set { m_MnuImgInd = value; }
        }
        public string PAGURL
        {
            get { return pAGURL; }
            set { pAGURL = value; }
        }
        public string MNUURL
        {
            get { return m_MnuUrl; }
            set { m_MnuUrl = value; }
        }
        public string WebParam
        {
            get { return m_webParam; }
            set { m_webParam = value; }
        }

        #endregion

        //构造方法
        public SystemMenu()
        {
            // Eight text fields start empty instead of null. COMMAND is not among them and stays
            // null, unlike with the other constructor.
            m_MnuDspLvl = string.Empty;
            m_MnuImgInd = string.Empty;
            m_MnuMnuDll = string.Empty;
            m_MnuMnuDsp = string.Empty;
            m_MnuMnuFat = string.Empty;
            m_MnuMnuRot = string.Empty;
            m_MnuMnuSub = string.Empty;
            m_MnuWebFlg = string.Empty;
        }
        /// <summary>
        /// Arguments are positional: MnuMnuRot comes before MnuMnuFat in the parameter list even
        /// though the body assigns Fat first, so callers must follow the parameter order.
        /// </summary>
        public SystemMenu(string strMnuDspLvl, string strMnuImgInd, string strMnuMnuDll, string strMnuMnuDsp, string strMnuMnuRot, string strMnuMnuFat, string strMnuMnuSub, string strCOMMAND, string strMnuWebFlg)
        {
            m_MnuDspLvl = strMnuDspLvl;
            m_MnuImgInd = strMnuImgInd;
            m_MnuMnuDll = strMnuMnuDll;
            m_MnuMnuDsp = strMnuMnuDsp;
            m_MnuMnuFat = strMnuMnuFat;
            m_MnuMnuRot = strMnuMnuRot;
            m_MnuMnuSub = strMnuMnuSub;
            m_COMMAND = strCOMMAND;
            m_MnuWebFlg = strMnuWebFlg;
        }
        /// <summary>
        /// MemberwiseClone makes a shallow copy. Since every field is a string or an int, setting a
        /// property on the copy never changes the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
