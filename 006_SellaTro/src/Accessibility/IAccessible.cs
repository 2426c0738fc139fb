using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Accessibility
{
    /// <summary>
    /// Accessibility interface (IAccessible). Since not all functions are
    /// available using automation, this interface is very useful.
    /// Only three members are declared, so calls go through IDispatch by DISPID, not by vtable slot.
    /// </summary>
    [ComImport, Guid("618736E0-3C3D-11CF-810C-00AA00389B71"), TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAccessible
    {
        /// <summary>
        /// Gets the count of the number of children belonging to this dialog.
        /// </summary>
        [DispId(-5001)]
        int accChildCount { [DispId(-5001)] get; }

        /// <summary>
        /// Get the description of the specified AccessibleObject child.
        /// </summary>
        /// <param name="varChild">AccessibleObject child - if zero, specifies the object itself.</param>
        /// <returns>Description of the AccessibleObject</returns>
        [IndexerName("accDescription")]
        [DispId(-5005)]
        string this[[In, Optional, MarshalAs(UnmanagedType.Struct)] object varChild]
        {
            // The getter repeats DISPID -5005 because IDispatch resolves the call by that ID, not
            // by the indexer name. The result is marshalled from a BSTR, so a null BSTR arrives as
            // a null string.
            [DispId(-5005)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Activate the specified child (AccessibleObject).
        /// </summary>
        /// <param name="varChild">AccessibleObject child - if zero, specifies the object itself.</param>
        [DispId(-5018)]
        void accDoDefaultAction([In, Optional, MarshalAs(UnmanagedType.Struct)] object varChild);
    }
}
