namespace SellaTro.Entity
{
    /// <summary>
    /// 币种状态
    /// </summary>
   public class BankState
    {
        /// <summary>
        /// 银行类别
        /// </summary>
        public string BEITYP { get; set; }

        /// <summary>
        /// 汇总状态
        /// </summary>
        public string BNKSTS { get; set; }

        /// <summary>
        /// 币种编号
        /// </summary>
        public string C_BEITYP { get; set; }

        /// <summary>
        /// 日终同业清算结算组数
        /// </summary>
        public string TRDNUM { get; set; }

        /// <summary>
        /// 队列状态
        /// </summary>
        public string DCBSTS { get; set; }

        /// <summary>
        /// 银行代码
        /// </summary>
        public string BNKCOT { get; set; }
    }
}
