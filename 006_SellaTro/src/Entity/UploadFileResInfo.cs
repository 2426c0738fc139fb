/*
 * Maps one upload result returned under the contract name res, with index, status, name, number
 * and size members.
 */
using System.Runtime.Serialization;

namespace SellaTro.Entity
{   [DataContract(Name = "res")]
    public class UploadFileResInfo
    {
        private int _FILIDX;
        [DataMember(Name = "FILIDX")]
        public int FILIDX { set { _FILIDX = value; } get { return _FILIDX; } }

        private string _STATUS;
        [DataMember(Name = "STATUS")]
        public string STATUS { set { _STATUS = value; } get { return _STATUS; } }

        private string _FILNAM;
        [DataMember(Name = "FILNAM")]
        public string FILNAM { set { _FILNAM = value; } get { return _FILNAM; } }

        private string _FILNUM;
        [DataMember(Name = "FILNUM")]
        public string FILNUM { set { _FILNUM = value; } get { return _FILNUM; } }

        /// <summary>
        /// A long holds sizes past the int limit of 2,147,483,647; when absent from input, it and
        /// FILIDX default to 0.
        /// </summary>
        private long _FILSIZ;
        [DataMember(Name = "FILSIZ")]
        public long FILSIZ { set { _FILSIZ = value; } get { return _FILSIZ; } }
    }
}
