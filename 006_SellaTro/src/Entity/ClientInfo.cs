/*
 * Carries five client strings as a data contract: Version, Theam, SimpleName, Language and
 * ClientTime. Each is a DataMember, so serialisation uses the public property names while the
 * private fields only store the values. ClientTime is a plain string, so its format is left to
 * whoever sets it.
 */
using System.Runtime.Serialization;

namespace SellaTro.Entity
{
    [DataContract]
    public class ClientInfo
    {
        string version;
        string theam;
        string simpleName;
        string language;
        string clientTime;
        [DataMember]
        public string Version{
            get { return version; }
            set { version = value; }
        }
        [DataMember]
        public string Theam{
            get { return theam; }
            set { theam = value; }
        }
        [DataMember]
        public string SimpleName{
            get { return simpleName; }
            set { simpleName = value; }
        }
        [DataMember]
        public string Language{
            get { return language; }
            set { language = value; }
        }
        [DataMember]
        public string ClientTime
        {
            get { return clientTime; }
            set { clientTime = value; }
        }
    }
}
