/*
 * Builds a notice record from one line of key=value pairs separated by a space and a semicolon. It
 * keeps the seven keys NTCNUM, BEGDAT, BEGTIM, ENDDAT, ENDTIM, NTCINF and RECSTU as trimmed raw
 * strings.
 */
using System;
using System.Linq;

namespace SellaTro.Entity
{
    public class SysNotice
    {
        #region get set

        private string ntcnum;
        private string begdat;
        private string begtim;
        private string enddat;
        private string endtim;
        private string ntcinf;
        private string recstu;
        public string Ntcnum
        {
            get { return ntcnum; }
            set { ntcnum = value; }
        }
        public string Begdat
        {
            get { return begdat; }
            set { begdat = value; }
        }
        public string Begtim
        {
            get { return begtim; }
            set { begtim = value; }
        }
        public string Enddat
        {
            get { return enddat; }
            set { enddat = value; }
        }
        public string Endtim
        {
            get { return endtim; }
            set { endtim = value; }
        }
        public string Ntcinf
        {
            get { return ntcinf; }
            set { ntcinf = value; }
        }
        public string Recstu
        {
            get { return recstu; }
            set { recstu = value; }
        }


        #endregion

        /// <summary>
        /// Values go straight into the backing fields, bypassing the public setters. Missing keys
        /// stay null, and a repeated key overwrites the earlier value.
        /// </summary>
        public SysNotice(string notice)
        {

            // Example: "NTCNUM=12 ;NTCINF=hello " gives Ntcnum "12" and Ntcinf "hello". Empty
            // pieces between adjacent separators are dropped.
            string[] temptokens = notice.Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < temptokens.Length; i++)
            {
                // Each token must begin with its key, because the value starts at the key's
                // length. The first matching branch wins, and tokens with no listed key are
                // ignored.
                if (temptokens[i].Contains("NTCNUM="))
                {
                    ntcnum = temptokens[i].Substring("NTCNUM=".Length).Trim();
                }
                else if (temptokens[i].Contains("BEGDAT="))
                {
                    begdat = temptokens[i].Substring("BEGDAT=".Length).Trim();
                }
                else if (temptokens[i].Contains("BEGTIM="))
                {
                    begtim = temptokens[i].Substring("BEGTIM=".Length).Trim();
                }
                else if (temptokens[i].Contains("ENDDAT="))
                {
                    enddat = temptokens[i].Substring("ENDDAT=".Length).Trim();
                }
                else if (temptokens[i].Contains("ENDTIM="))
                {
                    endtim = temptokens[i].Substring("ENDTIM=".Length).Trim();
                }
                else if (temptokens[i].Contains("NTCINF="))
                {
                    ntcinf = temptokens[i].Substring("NTCINF=".Length).Trim();
                }
                else if (temptokens[i].Contains("RECSTU="))
                {
                    recstu = temptokens[i].Substring("RECSTU=".Length).Trim();
                }

            }
        }
    }
}
