/*
 * Parses a status string into an error code and message when constructed; both properties can be
 * overwritten directly afterwards.
 */
using System;
using System.Linq;

namespace SellaTro.Entity
{
   public class ErrorMsg
    {
        private string eRRCOD;
        public ErrorMsg(string strMsg)
        {
            // Pieces are split on space-semicolon, and each must begin with its key, since the
            // substring skips only the key's length. For example, "ERRCOD=E01 ;ERRMSG=Bad" gives
            // E01 and Bad. A missing key leaves null, and a repeated key keeps the last value.
            foreach (string mv in strMsg.Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (mv.Contains("ERRCOD="))
                {
                    eRRCOD = mv.Substring("ERRCOD=".Length).Trim();
                }
                else if (mv.Contains("ERRMSG="))
                {
                    eRRMSG = mv.Substring("ERRMSG=".Length).Trim();
                }
            }
        }
        public string ERRCOD
        {
            get { return eRRCOD; }
            set { eRRCOD = value; }
        }
        private string eRRMSG;

        public string ERRMSG
        {
            get { return eRRMSG; }
            set { eRRMSG = value; }
        }
    }
}
