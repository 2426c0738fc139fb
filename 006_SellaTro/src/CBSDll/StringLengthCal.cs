/*
 * Measures a string in width units where each non-ASCII character counts as two, and reports the
 * index at which a limit is first exceeded.
 */
using System;
using System.Text;

using System.Security.Cryptography;

namespace SellaTro.CBSDll
{
    class StringLengthCal
    {
        public static int getStringLength(string str, int LimitLength, out int endlength)
        {
            endlength = 0;
            if (str.Equals(string.Empty))
            {
                return 0;
            }
            int WordCount = 0;
            ASCIIEncoding n = new ASCIIEncoding();
            byte[] bytes = n.GetBytes(str);
            for (int i = 0; i <= bytes.Length - 1; i++)
            {
                // ASCIIEncoding turns each non-ASCII character into '?' (63), and every '?' counts
                // two; for "ab中" with limit 3, the totals run 1, 2, 4, so the method returns 4
                // with endlength 2.
                if (bytes[i] == 63)
                {
                    WordCount++;
                }
                WordCount++;
                if (WordCount > LimitLength && endlength == 0)
                {
                    endlength = i;
                }
            }
            return WordCount;
        }
    }
}
