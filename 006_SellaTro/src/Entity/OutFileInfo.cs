/*
 * Describes per-currency output totals for serialization under the contract name File; most
 * figures are strings, with only ALLNUM typed as an int.
 */
using System.Runtime.Serialization;

namespace SellaTro.Entity
{
    /// <summary>
    /// The Name setting fixes the serialized element as File, so renaming the class leaves the data
    /// format alone; members without their own Name use property names.
    /// </summary>
    [DataContract(Name = "File")]
    public class OutFileInfo
    {
        private string cCYNAM;
        /// <summary>
        /// 币种
        /// </summary>
        [DataMember]
        public string CCYNAM
        {
            get { return cCYNAM; }
            set { cCYNAM = value; }
        }

        private string cCYNBR;
        /// <summary>
        /// 币种编号
        /// </summary>
        [DataMember]
        public string CCYNBR
        {
            get { return cCYNBR; }
            set { cCYNBR = value; }
        }

        private string tOLNUM;
        /// <summary>
        /// 总笔数
        /// </summary>
        [DataMember]
        public string TOLNUM
        {
            get { return tOLNUM; }
            set { tOLNUM = value; }
        }

        /// <summary>
        /// Amounts are strings, so no rounding or parsing happens here; summing TOLAMT values needs
        /// an explicit decimal parse.
        /// </summary>
        private string tOLAMT;
        /// <summary>
        /// 总金额
        /// </summary>
        [DataMember]
        public string TOLAMT
        {
            get { return tOLAMT; }
            set { tOLAMT = value; }
        }


        private string dIRNUM;
        /// <summary>
        /// 直连笔数
        /// </summary>
        [DataMember]
        public string DIRNUM
        {
            get { return dIRNUM; }
            set { dIRNUM = value; }
        }

        private string dIRAMT;
        /// <summary>
        /// 直连金额
        /// </summary>
        [DataMember]
        public string DIRAMT
        {
            get { return dIRAMT; }
            set { dIRAMT = value; }
        }

        /// <summary>
        /// As an int it serializes as a number and defaults to 0 when absent from input, whereas
        /// the string members default to null.
        /// </summary>
        private int aLLNUM;
        /// <summary>
        /// 全部数量
        /// </summary>
        [DataMember]
        public int ALLNUM
        {
            get { return aLLNUM; }
            set { aLLNUM = value; }
        }

    }
}
