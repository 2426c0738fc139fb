/*
 * Exposes to COM callers a single getter for the client's name and version, taken from SysCom.
 */
using System.Runtime.InteropServices;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 调用方提供的com控件类(属性，方法等
    /// </summary>
    [ComVisible(true)]
    public class ComBasicEx
    {
        public string getClientNameAndVersion()
        {
            return SysCom.getClientNameAndVersion();
        }
     }
}
