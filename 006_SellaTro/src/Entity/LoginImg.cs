/*
 * Describes one login-screen image entry with its display order, button settings, active time
 * window, version and flags; it is a plain holder with no validation.
 */
using System;

namespace SellaTro.Entity
{
    public class LoginImg
    {
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private int ordernum;

        public int OrderNum
        {
            get { return ordernum; }
            set { ordernum = value; }
        }
        /// <summary>
        /// Kept as a string rather than a bool, so any value callers compare against is free text.
        /// </summary>
        private string isshowBtn;

        public string IsShowBtn
        {
            get { return isshowBtn; }
            set { isshowBtn = value; }
        }
        private string btncolor;

        public string BtnColor
        {
            get { return btncolor; }
            set { btncolor = value; }
        }
        /// <summary>
        /// Both times default to DateTime.MinValue when unset, and nothing checks that StartTime
        /// precedes EndTime.
        /// </summary>
        private DateTime starttime;

        public DateTime StartTime
        {
            get { return starttime; }
            set { starttime = value; }
        }
        private DateTime endtime;

        public DateTime EndTime
        {
            get { return endtime; }
            set { endtime = value; }
        }
        private bool isadd;

        public bool IsAdd
        {
            get { return isadd; }
            set { isadd = value; }
        }

        private string version;

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        private bool isholiday;

        public bool IsHoliday
        {
            get { return isholiday; }
            set { isholiday = value; }
        }
    }
}
