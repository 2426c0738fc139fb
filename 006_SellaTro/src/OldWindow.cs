using System;

namespace SellaTro
{
    /// <summary>
    /// Wraps a WPF window handle so that a Windows Forms dialog can take it as its owner.
    /// </summary>
    public class OldWindow : System.Windows.Forms.IWin32Window
    {
        private readonly IntPtr _handle;

        public OldWindow(IntPtr handle)
        {
            _handle = handle;
        }

        public IntPtr Handle
        {
            get { return _handle; }
        }
    }
}
