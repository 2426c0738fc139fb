/*
 * Holds four upper-case string properties with automatic backing fields, no defaults and no logic.
 */
using System;

namespace SellaTro.Entity
{
    public class UserVersionInfo
    {
        public String CLTVSN { get; set; }

        public String BRWSER { get; set; }

        public String DVCEOS { get; set; }

        public String DVCOSV { get; set; }
    }
}
