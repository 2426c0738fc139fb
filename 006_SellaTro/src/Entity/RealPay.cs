/*
 * Describes one payment entry for serialization: status code and name, waiting time, amount and
 * counterparty, all held as strings.
 */
using SellaTro.CBSDll;
using System.Runtime.Serialization;

namespace SellaTro.Entity
{
    /// <summary>
    /// Without a Name setting the contract takes the class name, so renaming RealPay changes the
    /// serialized element name.
    /// </summary>
    [DataContract]
    public class RealPay
    {
        private string payStateCode;
        /// <summary>
        /// 交易状态编码
        /// </summary>
        [DataMember]
        public string PayStateCode
        {
            get { return payStateCode; }
            set { payStateCode = value; }
        }

        private string payStateName;
        /// <summary>
        /// 交易状态名称
        /// </summary>
        [DataMember]
        public string PayStateName
        {
            get { return payStateName; }
            set { payStateName = value; }
        }

        private string payWaiteTime;
        /// <summary>
        /// 交易等待时间
        /// </summary>
        [DataMember]
        public string PayWaiteTime
        {
            get { return payWaiteTime; }
            set { payWaiteTime = value; }
        }

        /// <summary>
        /// The amount stays text, so values such as "1,000.50" pass through unchanged, and any
        /// arithmetic needs a culture-aware decimal parse.
        /// </summary>
        private string payAmount;
        /// <summary>
        /// 交易金额
        /// </summary>
        [DataMember]
        public string PayAmount
        {
            get { return payAmount; }
            set { payAmount = value; }
        }

        private string payCompany;
        /// <summary>
        /// 交易对手
        /// </summary>
        [DataMember]
        public string PayCompany
        {
            get { return payCompany; }
            set { payCompany = value; }
        }
    }
}
