namespace SellaTro.Entity
{
    /// <summary>
    /// Window size, lock settings and language saved for the main window between runs.
    /// </summary>
    public class MainFromSize
    {
        /// <summary>
        /// 宽度
        /// </summary>
        public double width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        public double height { get; set; }

        /// <summary>
        /// 解锁页面大小
        /// </summary>
        public double[] tLockArea { get; set; }

        /// <summary>
        /// 是否自动锁定
        /// </summary>
        public bool fpIsAutoLock { get; set; }

        /// <summary>
        /// Whether the window was minimized.
        /// </summary>
        public bool fpIsMinSize { get; set; }

        /// <summary>
        /// Vertical position of the lock window.
        /// </summary>
        public double lockWinTop { get; set; }

        public int LanguageCode { get; set; }
    }
}
