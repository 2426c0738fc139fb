namespace SellaTro
{
    /// <summary>
    /// Message box modes for the first argument of MsgBox.Show (see the button sets chosen in
    /// MsgBoxNewWin).
    /// </summary>
    public static class MsgBoxType
    {
        /// <summary>
        /// An error: one "know" button closes the box.
        /// </summary>
        public const int Error = 1;

        /// <summary>
        /// A warning: one "I know" button closes the box.
        /// </summary>
        public const int ShowWarning = 6;
    }
}
