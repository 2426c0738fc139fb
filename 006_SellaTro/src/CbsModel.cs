namespace SellaTro
{
    /// <summary>
    /// Return codes shared by the calls into the base DLL.
    /// </summary>
    public static class CbsModel
    {
        /// <summary>
        /// The base DLL returns 1 when a call succeeds (see FMBaseDllBLL, which tests iResult == 1).
        /// </summary>
        public const int SUCCEED = 1;
    }
}
