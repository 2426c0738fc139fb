/*
 * Implements the _DSealCapNtWebEvents interface for one AxSealCapNtWeb control, which the
 * constructor stores.
 */
namespace AxSEALCAPNTWEBLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM clients see only the implemented interfaces, not a generated class interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxSealCapNtWebEventMulticaster : SEALCAPNTWEBLib._DSealCapNtWebEvents
    {
        private AxSealCapNtWeb parent;

        public AxSealCapNtWebEventMulticaster(AxSealCapNtWeb parent)
        {
            this.parent = parent;
        }
    }
}
