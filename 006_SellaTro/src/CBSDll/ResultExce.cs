namespace SellaTro.CBSDll
{
    /// <summary>
    /// 选择窗口的关闭方式
    /// </summary>
    public static class ResultExce
    {
        /// <summary>
        /// 未选择(点关闭图标关闭)
        /// </summary>
        public const int No = 0;
    }
}
