/*
 * Holds four menu strings (an id, a page URL, a title and a type) as a data contract. Each
 * property is a DataMember, so a DataContractSerializer writes it under its lower-case property
 * name, while the private backing fields stay out of the payload.
 */
using System;
using System.Runtime.Serialization;

namespace SellaTro.Entity
{
    [DataContract]
    public class C9FourthMenuInfo
    {
        private String _menuId;
        private String _pageUrl;
        private String _title;
        private String _type;
        [DataMember]
        public String menuId
        {
            get { return _menuId; }
            set { _menuId = value; }
        }
        [DataMember]
        public String pageUrl
        {
            get { return _pageUrl; }
            set { _pageUrl = value; }
        }
        [DataMember]
        public String title
        {
            get { return _title; }
            set { _title = value; }
        }
        [DataMember]
        public String type
        {
            get { return _type; }
            set { _type = value; }
        }
    }
}
