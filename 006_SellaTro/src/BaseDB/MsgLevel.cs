namespace BaseDB
{
    /// <summary>
    /// The box model passed as the first argument of MsgBox.Show for a kind of message: an
    /// explanation is acknowledged with the "know" button (1), an error with the OK button (2).
    /// </summary>
    public static class MsgLevel
    {
        public const int Explanation = 1;

        public const int Error = 2;
    }
}
