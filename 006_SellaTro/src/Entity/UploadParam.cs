/*
 * Carries upload limits under the contract name params: an attachment flag plus maximum and
 * current file counts.
 */
using System.Runtime.Serialization;

namespace SellaTro.Entity
{
    /// <summary>
    /// 跟后台交互的参数类
    /// </summary>
    [DataContract(Name = "params")]
    public class UploadParam
    {
        private string _athFileFlag;
        [DataMember(Name = "athFileFlag")]
        public string athFileFlag { set { _athFileFlag = value; } get { return _athFileFlag; } }

        private int _maxFileCnt;
        [DataMember(Name = "maxFileCnt")]
        public int maxFileCnt { set { _maxFileCnt = value; } get { return _maxFileCnt; } }

        /// <summary>
        /// Nothing here checks that currFileCnt stays within maxFileCnt; both default to 0.
        /// </summary>
        private int _currFileCnt;
        [DataMember(Name = "currFileCnt")]
        public int currFileCnt { set { _currFileCnt = value; } get { return _currFileCnt; } }
    }
}
