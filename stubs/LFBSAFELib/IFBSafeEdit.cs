// Stand-in for the safe-edit ActiveX control's interop interface (LFBSAFELib), which comes from the
// control's type library and is not part of this program. It declares only the three properties
// that AxLFBSAFELib.AxFBSafeEdit forwards to, with their dispatch ids.
namespace LFBSAFELib
{
    using System.Runtime.InteropServices;

    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFBSafeEdit
    {
        [DispId(1)]
        int MaxLength { get; set; }

        [DispId(2)]
        string Value { get; set; }

        [DispId(3)]
        int PasswdCtrl { get; set; }
    }
}
