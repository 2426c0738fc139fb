/*
 * C9UpdateInfoResponse wraps a code, an untyped message and one C9UpdateInfo payload. That payload
 * holds a description, a nullable isEnforce value, version strings, and file keys with MD5 values
 * for Windows and Linux.
 */
using System;

namespace SellaTro.Entity
{
    public class C9UpdateInfoResponse
    {
        public String code { get; set; }
        public Object msg { get; set; }

        public C9UpdateInfo data { get; set; }

    }

    public class C9UpdateInfo
    {
        public String description { get; set; }
        public int? isEnforce { get; set; }

        public String linuxFileKey { get; set; }
        public String linuxMd5 { get; set; }
        public String minimumVersion { get; set; }
        public String versonName { get; set; }
        public String winFileKey { get; set; }
        public String winMd5 { get; set; }
    }
}
