/*
 * Carries a single token string as a data contract, serialised under the member name token.
 */
using System.Runtime.Serialization;

namespace SellaTro.Entity
{
    [DataContract]
    public class C9LoginInfo
    {
        string _token;
        [DataMember]
        public string token{
            get { return _token; }
            set { _token = value; }
        }

    }
}
