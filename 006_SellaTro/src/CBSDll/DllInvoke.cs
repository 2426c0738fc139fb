using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// Loads a plug-in DLL from the Plugin folder and calls the entry points it exports under the
    /// names of the methods below. The main window's handle goes to the plug-in, which sends its
    /// forms back to that window (WM_USER+306) to be shown in a tab or as a dialog.
    /// The library stays loaded: its forms live on in the main window after a call returns, and
    /// HDllPtr is handed on to FMBaseDll.
    /// </summary>
    public class DllInvoke
    {
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private delegate IntPtr GetCfgMenuProc();

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private delegate void ShowFormProc(IntPtr hAppHandle, string szCommand);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private delegate void ShowFormWithOutCallProc(IntPtr hAppHandle);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private delegate void GetERPInterfaceProc(IntPtr hAppHandle, bool bExit, bool bRelogin);

        private IntPtr hAppHandle;

        /// <summary>
        /// The plug-in's module handle.
        /// </summary>
        public IntPtr HDllPtr { get; private set; }

        /// <summary>
        /// Loads the plug-in at dllPath. hAppHandle is the main window that receives the
        /// plug-in's forms.
        /// </summary>
        public DllInvoke(string dllPath, IntPtr hAppHandle)
        {
            this.hAppHandle = hAppHandle;
            HDllPtr = Win32API.LoadLibrary(dllPath);
            if (HDllPtr == IntPtr.Zero)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error(), "LoadLibrary " + dllPath);
            }
        }

        /// <summary>
        /// The plug-in's menu configuration, one menu per line.
        /// </summary>
        public string GetCfgMenu()
        {
            return Marshal.PtrToStringAnsi(GetEntry<GetCfgMenuProc>("GetCfgMenu")());
        }

        /// <summary>
        /// Shows the plug-in page for a COMMAND menu id.
        /// </summary>
        public void ShowForm(string szCommand)
        {
            GetEntry<ShowFormProc>("ShowForm")(hAppHandle, szCommand);
        }

        /// <summary>
        /// Shows the plug-in without running a command.
        /// </summary>
        public void ShowFormWithOutCall()
        {
            GetEntry<ShowFormWithOutCallProc>("ShowFormWithOutCall")(hAppHandle);
        }

        /// <summary>
        /// Hands the main window to the ERP plug-in: bExit is false after login and true on exit.
        /// </summary>
        public void GetERPInterface(IntPtr hHandle, bool bExit, bool bRelogin)
        {
            GetEntry<GetERPInterfaceProc>("GetERPInterface")(hHandle, bExit, bRelogin);
        }

        private T GetEntry<T>(string funcName)
        {
            IntPtr proc = Win32API.GetProcAddress(HDllPtr, funcName);
            if (proc == IntPtr.Zero)
            {
                throw new EntryPointNotFoundException(funcName);
            }
            return Marshal.GetDelegateForFunctionPointer<T>(proc);
        }
    }
}
