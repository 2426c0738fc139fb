/*
 * Declares P/Invoke signatures for kernel32 and Ole32 functions: system language ID, dynamic
 * library loading and symbol lookup, the system directory, last error, OLE initialisation and the
 * OS version. The declarations hold no logic; LoadLibrary pairs with FreeLibrary and OleInitialize
 * with OleUninitialize.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace TalteLix.BuClass
{
    public class Win32API
    {
        [DllImport("kernel32.dll")]
        public static extern UInt16 GetSystemDefaultLangID();

        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string path);
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        public static extern IntPtr GetProcAddress(IntPtr lib, String funcName);
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        public static extern bool FreeLibrary(IntPtr lib);

        /// <summary>
        /// size is the buffer capacity in characters, so the StringBuilder needs at least that
        /// capacity.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        public static extern bool GetSystemDirectory(System.Text.StringBuilder path, UInt32 size);

        /// <summary>
        /// The runtime can overwrite the last error between calls; for imports with SetLastError =
        /// true, Marshal.GetLastWin32Error reads the saved code.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int GetLastError();

        [DllImport("Ole32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int OleInitialize(IntPtr intp);
        [DllImport("Ole32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern void OleUninitialize();

        /// <summary>
        /// dwPlatformId value for NT-based Windows.
        /// </summary>
        public const UInt32 VER_PLATFORM_WIN32_NT = 2;

        /// <summary>
        /// Sequential layout with 128 single bytes for szCSDVersion gives 20 + 128 = 148 bytes;
        /// dwOSVersionInfoSize must hold that size, for example from Marshal.SizeOf, before
        /// GetVersionEx is called.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct OSVERSIONINFO
        {
            public UInt32 dwOSVersionInfoSize;
            public UInt32 dwMajorVersion;
            public UInt32 dwMinorVersion;
            public UInt32 dwBuildNumber;
            public UInt32 dwPlatformId;
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=128)]
            public byte[] szCSDVersion;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool GetVersionEx(ref OSVERSIONINFO oSVERSIONINFO);
    }
}
