namespace TalteLix.BuClass
{
    /// <summary>
    /// Install progress in percent, 0 to 100, called from the install worker thread.
    /// </summary>
    public delegate void InstallingCallBack(int fp_progress);

    /// <summary>
    /// Copy progress in percent, called from the copy worker thread.
    /// </summary>
    public delegate void CopyingCallBack(int fp_progress);

    /// <summary>
    /// A copy failed; the argument is the message to show.
    /// </summary>
    public delegate void CopyException(string fp_message);
}
