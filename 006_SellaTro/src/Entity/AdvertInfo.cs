/*
 * Holds an advert record: a BNRNBR string plus a list of image entries, each with three string
 * fields.
 */
using System.Collections.Generic;

namespace SellaTro.Entity
{
   public class AdvertInfo
    {
        public string BNRNBR { get; set; }

        public List<AdvertImage> lstAdvertImage { get; set; }

    }

    public class AdvertImage
    {
        public string NORDER { get; set; }

        public string DTLNAM { get; set; }

        public string IMGEPG { get; set; }
    }
}
