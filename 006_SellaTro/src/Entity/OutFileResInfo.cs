/*
 * Reports an output-file result for serialization under the contract name OutFileRes: a result
 * text, file name, path and error text.
 */
using System.Runtime.Serialization;

namespace SellaTro.Entity
{
    [DataContract(Name = "OutFileRes")]
    public class OutFileResInfo
    {
        private string result;

        [DataMember]
        public string Result
        {
            get { return result; }
            set { result = value; }
        }
        private string filename;

        [DataMember]
        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }
        private string filepath;

        [DataMember]
        public string Filepath
        {
            get { return filepath; }
            set { filepath = value; }
        }

        /// <summary>
        /// A plain string that only shares its name with the ErrorMsg class; nothing parses it.
        /// </summary>
        private string errorMsg;

        [DataMember]
        public string ErrorMsg
        {
            get { return errorMsg; }
            set { errorMsg = value; }
        }
    }
}
