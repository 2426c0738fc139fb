using System.Text;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 汉字拼音首字母(菜单检索用): 按GB2312一级汉字的区位码范围取首字母
    /// </summary>
    public static class PinYinConverter
    {
        /// <summary>
        /// 各首字母在GB2312中的起始码(高字节*256+低字节), 到下一项之前都属该字母
        /// </summary>
        private static readonly int[] m_areaStart = new int[] {
            45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371,
            50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        private static readonly string m_letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        /// <summary>
        /// 是否含有汉字
        /// </summary>
        public static bool IsChinese(string fp_str)
        {
            return !string.IsNullOrEmpty(fp_str) && Regex.IsMatch(fp_str, @"[\u4e00-\u9fa5]");
        }

        /// <summary>
        /// 简繁转换: "1" 转繁体, "2" 转简体, 其余原样
        /// </summary>
        public static string StringConvert(string fp_str, string fp_type)
        {
            if (string.IsNullOrEmpty(fp_str))
            {
                return fp_str;
            }
            if (fp_type == "1")
            {
                return Strings.StrConv(fp_str, VbStrConv.TraditionalChinese, 0x0804);
            }
            if (fp_type == "2")
            {
                return Strings.StrConv(fp_str, VbStrConv.SimplifiedChinese, 0x0804);
            }
            return fp_str;
        }

        /// <summary>
        /// 取每个汉字的拼音首字母, 其他字符原样保留
        /// </summary>
        public static string GetFirst(string fp_str)
        {
            if (string.IsNullOrEmpty(fp_str))
            {
                return string.Empty;
            }
            Encoding gb = Encoding.GetEncoding("GB2312");
            StringBuilder sb = new StringBuilder();
            foreach (char c in fp_str)
            {
                byte[] bytes = gb.GetBytes(c.ToString());
                if (bytes.Length == 2)
                {
                    int code = bytes[0] * 256 + bytes[1];
                    char letter = c;
                    for (int i = 0; i < m_letters.Length; i++)
                    {
                        if (code >= m_areaStart[i] && code < m_areaStart[i + 1])
                        {
                            letter = m_letters[i];
                            break;
                        }
                    }
                    sb.Append(letter);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
