/*
 * Gives two network checks: one that only tests whether a host string is given, and GetNetNew,
 * which pings a host once and turns the reply into a rough speed value, with 0 meaning no reply or
 * an error.
 */
using System;
using System.Net.NetworkInformation;
using System.Linq;

namespace SellaTro.CBSDll
{
    class CheckNetState
    {
        #region System.Net.NetworkInformation
        /**
         * return value
         * true 网络通
         * false 网络不通
         */
        public static bool IsNetContected(string host)
        {
            if (string.IsNullOrEmpty(host))
            {
                return false;
            }
            return true;
        }
        #endregion
        /*
         * return value
         * value = 0 网络异常
         * value = other 网络正常
         */
        public static int GetNetNew(string hostAddress)
        {
            int netStatue;
            try
            {
                // One ping with DontFragment set and a 1024-byte payload filled with 0x08.
                Ping ping = new Ping();
                PingOptions options = new PingOptions();
                options.DontFragment = true;
                byte[] data = Enumerable.Repeat((byte)0x08, 1024).ToArray();
                // The Ping.Send timeout is in milliseconds, so this is 3 s.
                int timeout = 3 * 1000;
                PingReply reply = ping.Send(hostAddress, timeout, data, options);
                int dataSize = reply.Buffer.Length;
                long speedTime = reply.RoundtripTime;
                if (reply.Status == IPStatus.Success)
                {
                    // A round trip of 1 ms or less returns a random value from 1000 to 1899, since
                    // Random.Next excludes its upper bound. This also avoids dividing by zero.
                    if (speedTime <= 1)
                    {
                        netStatue = new Random().Next(1000, 1900);
                        return netStatue;
                    }
                    else
                    {
                        // Bytes per millisecond times 1000 / 1024 gives roughly KB per second:
                        // 1024 bytes in 8 ms gives 125. Results below 1 are raised to 1, so a
                        // successful ping never reads 0.
                        int value = Convert.ToInt32(Math.Round((float)dataSize / (float)speedTime * 1000 / 1024));
                        netStatue = value <= 1 ? 1 : value;
                        return netStatue;
                    }
                }
                else 
                {
                    netStatue = 0; 
                    return netStatue;
                }
            }
            catch (Exception ex)
            {
                // Errors such as a host that cannot be resolved are logged and reported as 0, the
                // same as a failed ping.
                LogHelper.WriteExceptionLog(ex.Message +"\r\n"+ex.StackTrace);
                netStatue = 0;
                return netStatue;
            }
        }
    }
}
