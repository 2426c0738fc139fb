/*
 * Defines the empty base EventTracking and two subclasses of it. BuriedInfo keeps fourteen private
 * fields, each exposed one-to-one by an upper-case property. WebBuriedInfo keeps a single string.
 * Every string field starts as an empty string rather than null, and the two DateTime fields hold
 * the DateTime default until set. No property checks its value, so anything assigned, null
 * included, is stored as given.
 */
using System;

namespace SellaTro.Entity
{
    /// <summary>
    /// Declares no members; it only gives BuriedInfo and WebBuriedInfo a shared base, so either can
    /// be passed where an EventTracking is expected.
    /// </summary>
    public class EventTracking 
    {
    
    }

    public class BuriedInfo : EventTracking 
    {
        /// <summary>
        /// Kept as a string, unlike the two DateTime fields, and starts empty.
        /// </summary>
        private String esptim = "";
        /// <summary>
        /// Not initialised, so ENDTIM reads as DateTime.MinValue until it is set; the same holds
        /// for statim below.
        /// </summary>
        private DateTime endtim;
        private String evtcod = "";
        private String keyva1 = "";
        private String keyva2 = "";
        private String objcod = "";
        private String objtyp = "";
        private String othinf = "";
        private String preobj = "";
        private DateTime statim;

        /// <summary>
        /// These four fields are grouped apart from the ones above but follow the same rule: each
        /// starts as an empty string.
        /// </summary>
        private String chncod = "";
        private String prjcod = "";
        private String usrnbr = "";
        private String usrses = "";

        public DateTime ENDTIM
        {
            get { return endtim; }
            set { endtim = value; }
        }

        public String ESPTIM
        {
            get { return esptim; }
            set { esptim = value; }
        }

        public String EVTCOD
        {
            get { return evtcod; }
            set { evtcod = value; }
        }

        public String KEYVA1
        {
            get { return keyva1; }
            set { keyva1 = value; }
        }

        public String KEYVA2
        {
            get { return keyva2; }
            set { keyva2 = value; }
        }

        public String OBJCOD
        {
            get { return objcod; }
            set { objcod = value; }
        }

        public String OBJTYP
        {
            get { return objtyp; }
            set { objtyp = value; }
        }

        public String OTHINF
        {
            get { return othinf; }
            set { othinf = value; }
        }

        public String PREOBJ
        {
            get { return preobj; }
            set { preobj = value; }
        }

        public DateTime STATIM
        {
            get { return statim; }
            set { statim = value; }
        }

        public String CHNCOD
        {
            get { return chncod; }
            set { chncod = value; }
        }

        public String PRJCOD
        {
            get { return prjcod; }
            set { prjcod = value; }
        }

        public String USRNBR
        {
            get { return usrnbr; }
            set { usrnbr = value; }
        }

        public String USRSES
        {
            get { return usrses; }
            set { usrses = value; }
        }
    }

    public class WebBuriedInfo : EventTracking 
    {
        /// <summary>
        /// Starts empty rather than null, so reading WebStr before any assignment gives an empty
        /// string.
        /// </summary>
        private String _WebStr = "";
        public String WebStr
        {
            get { return _WebStr; }
            set { _WebStr = value; }
        }

    }
}
