/*
 * Defines the data contract for a release-notes payload: a year list whose entries each carry a
 * time, a version and lists of added and fixed messages.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SellaTro.Entity
{
    /// <summary>
    /// Explicit names pin the lowercase element names, so the C# identifiers can change without
    /// altering the format.
    /// </summary>
    [DataContract(Name = "updateinfo")]
    public class UpdateInfo
    {
        private List<YearInfo> _yearlist;
        [DataMember(Name = "yearlist")]
        public List<YearInfo> yearlist { set { _yearlist = value; } get { return _yearlist; } }
    }

    [DataContract(Name = "yearinfo")]
    public class YearInfo
    {
        private string _time;
        [DataMember(Name = "time")]
        public string time { set { _time = value; } get { return _time; } }

        private string _version;
        [DataMember(Name = "version")]
        public string version { set { _version = value; } get { return _version; } }

        private List<inofoMsg> _addTxt;
        [DataMember(Name = "addTxt")]
        public List<inofoMsg> addTxt { set { _addTxt = value; } get { return _addTxt; } }

        private List<inofoMsg> _fixed;
        /// <summary>
        /// The @ prefix allows the keyword fixed as an identifier, and the DataMember name keeps
        /// the serialized name plain.
        /// </summary>
        [DataMember(Name = "fixed")]
        public List<inofoMsg> @fixed { set { _fixed = value; } get { return _fixed; } }
    }

    [DataContract(Name = "infomsg")]
    public class inofoMsg
    {
        private string _content;
        [DataMember(Name = "content")]
        public string content { set { _content = value; } get { return _content; } }
    }
}
