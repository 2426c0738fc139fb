/*
 * Builds a parameter record from one line of key=value pairs separated by a space and a semicolon,
 * storing eight string values. Each key is accepted in two spellings, a short upper-case form such
 * as PAMEXT and the property name such as PamPamExt, and both fill the same property. Missing keys
 * leave their property null, unknown tokens are skipped, and a key that appears twice keeps the
 * later value.
 */
using System;
using System.Linq;

namespace SellaTro.Entity
{
    public class PanElsPam
    {
        #region get set

        private string pamPamExt;
        private string pamPamFat;
        private string pamPamNam;
        private string pamPamPre;
        private string pamPamRmk;
        private string pamPamRot;
        private string pamPamSub;
        private string pamPamTag;
        /// <summary>
        /// Each property is a plain field wrapper with no checks, and the constructor assigns
        /// through these setters.
        /// </summary>
        public string PamPamExt
        {
            get { return pamPamExt; }
            set { pamPamExt = value; }
        }
        public string PamPamFat
        {
            get { return pamPamFat; }
            set { pamPamFat = value; }
        }
        public string PamPamNam
        {
            get { return pamPamNam; }
            set { pamPamNam = value; }
        }
        public string PamPamPre
        {
            get { return pamPamPre; }
            set { pamPamPre = value; }
        }
        public string PamPamRmk
        {
            get { return pamPamRmk; }
            set { pamPamRmk = value; }
        }
        public string PamPamRot
        {
            get { return pamPamRot; }
            set { pamPamRot = value; }
        }
        public string PamPamSub
        {
            get { return pamPamSub; }
            set { pamPamSub = value; }
        }
        public string PamPamTag
        {
            get { return pamPamTag; }
            set { pamPamTag = value; }
        }


        #endregion

        /// <summary>
        /// A null input throws at Split. An empty input yields no tokens and leaves every property
        /// null.
        /// </summary>
        public PanElsPam(string strPanElsPam)
        {
            // Example: "PAMNAM=Root ;PAMSUB=A1 " splits into "PAMNAM=Root" and "PAMSUB=A1 ",
            // giving PamPamNam "Root" and PamPamSub "A1". A semicolon with no space before it does
            // not split.
            string[] temptokens = strPanElsPam.Split(new string[] { " ;" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < temptokens.Length; i++)
            {
                // Contains finds the key anywhere, but the value is cut at the key's length from
                // the start. So each token must begin with its key, and the first branch that
                // matches wins.
                if (temptokens[i].Contains("PAMEXT="))
                {
                    // Trim drops spaces around the value, such as those left at the end of the
                    // last token.
                    PamPamExt = temptokens[i].Substring("PAMEXT=".Length).Trim();
                }
                else if (temptokens[i].Contains("PAMFAT="))
                {
                    PamPamFat = temptokens[i].Substring("PAMFAT=".Length).Trim();
                }
                else if (temptokens[i].Contains("PAMNAM="))
                {
                    PamPamNam = temptokens[i].Substring("PAMNAM=".Length).Trim();
                }
                else if (temptokens[i].Contains("PAMPRE="))
                {
                    PamPamPre = temptokens[i].Substring("PAMPRE=".Length).Trim();
                }
                else if (temptokens[i].Contains("PAMRMK="))
                {
                    PamPamRmk = temptokens[i].Substring("PAMRMK=".Length).Trim();
                }
                else if (temptokens[i].Contains("PAMROT="))
                {
                    PamPamRot = temptokens[i].Substring("PAMROT=".Length).Trim();
                }
                else if (temptokens[i].Contains("PAMSUB="))
                {
                    PamPamSub = temptokens[i].Substring("PAMSUB=".Length).Trim();
                }
                else if (temptokens[i].Contains("PAMTAG="))
                {
                    PamPamTag = temptokens[i].Substring("PAMTAG=".Length).Trim();
                }
                else if (temptokens[i].Contains("PamPamExt="))
                {
                    PamPamExt = temptokens[i].Substring("PamPamExt=".Length).Trim();
                }
                else if (temptokens[i].Contains("PamPamFat="))
                {
                    PamPamFat = temptokens[i].Substring("PamPamFat=".Length).Trim();
                }
                else if (temptokens[i].Contains("PamPamNam="))
                {
                    PamPamNam = temptokens[i].Substring("PamPamNam=".Length).Trim();
                }
                else if (temptokens[i].Contains("PamPamPre="))
                {
                    PamPamPre = temptokens[i].Substring("PamPamPre=".Length).Trim();
                }
                else if (temptokens[i].Contains("PamPamRmk="))
                {
                    PamPamRmk = temptokens[i].Substring("PamPamRmk=".Length).Trim();
                }
                else if (temptokens[i].Contains("PamPamRot="))
                {
                    PamPamRot = temptokens[i].Substring("PamPamRot=".Length).Trim();
                }
                else if (temptokens[i].Contains("PamPamSub="))
                {
                    PamPamSub = temptokens[i].Substring("PamPamSub=".Length).Trim();
                }
                else if (temptokens[i].Contains("PamPamTag="))
                {
                    PamPamTag = temptokens[i].Substring("PamPamTag=".Length).Trim();
                }
            }
        }


    }
}
