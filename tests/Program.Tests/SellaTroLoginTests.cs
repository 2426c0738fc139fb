using System;
using System.IO;
using Microsoft.Win32;
using SellaTro.CBSDll;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The start and sign-in of the client (LoginCBS6) through the classes the login window calls.
    /// FMBaseDll.dll, the bank's native client core, is not here: these tests follow the client's
    /// own path when it is missing.
    /// </summary>
    [Collection("FMBaseDllBLL.LoginExceptionMsg")]
    public class SellaTroLoginTests
    {
        // ---- start: LoginCBS6.initDll -> FMBaseDllBLL.InitDll ----

        [Fact]
        public void StartWithoutTheNativeLibraryFailsAndKeepsItsNameForTheLoginErrorText()
        {
            FMBaseDllBLL.LoginExceptionMsg.Clear();

            Assert.Throws<DllNotFoundException>(() => FMBaseDllBLL.InitDll(true, IntPtr.Zero));

            // getMenus picks the library's own error text when a collected message names it
            Assert.Contains(FMBaseDllBLL.LoginExceptionMsg, m => m.Contains("FMBaseDll.dll"));
        }

        // ---- password, certificate and phone-code login: LoginCBS6.LoginMainFrm ----

        [Fact]
        public void LoginWithoutTheNativeLibraryIsRefusedAndTheMessageKept()
        {
            FMBaseDllBLL.LoginExceptionMsg.Clear();

            // false sends LoginMainFrm down its failure path, which restores the login form
            Assert.False(FMBaseDllBLL.LoginbyPsmAndGetUrl("user", "pwd", "", "cid", "1920*1080", "1", "", ""));
            Assert.NotEmpty(FMBaseDllBLL.LoginExceptionMsg);
        }

        // ---- phone-code login: LoginContainer.uVerCod_GetVerCodeClickEvent ----

        [Fact]
        public void CodeRequestWithoutTheNativeLibraryFails()
        {
            string err;
            Assert.NotEqual(1, FMBaseDllBLL.GetVerCod("13800000000", "127.0.0.1", out err));
        }

        // ---- QR-code login: LoginCBS6.GetQRCodeAndInit ----

        [Fact]
        public void QRCodeWithoutTheNativeLibraryGivesNoCodeSoTheErrorPageShows()
        {
            string nbr, code, err;
            Assert.NotEqual(1, FMBaseDllBLL.GetQRCode(out nbr, out code, out err));
            Assert.Equal("", nbr);
            Assert.Equal("", code);
        }

        // ---- update check: UpdateContainer.btnDown_MouseDown -> downInstall -> FileDownLoad ----

        [Fact]
        public void InstallerIsDownloadedWhereTheInstallButtonLooksForIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sellatro-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string source = Path.Combine(dir, "SellaTroSetup 6.1.exe");
                File.WriteAllText(source, "installer");
                string target = Path.Combine(dir, "temp");
                string url = new Uri(source).AbsoluteUri;

                Assert.Equal(0, FileDownLoad.IsFileComplete(url, target));
                Assert.True(FileDownLoad.DownLoadFile(url, target));

                // 1 lets the button start the installer from this path
                Assert.Equal(1, FileDownLoad.IsFileComplete(url, target));
                string local = FileDownLoad.getLoaclPath(url, target);
                Assert.EndsWith(".exe", local);
                Assert.Equal("installer", File.ReadAllText(local));

                // a download that fails is not taken for one still running
                string missing = new Uri(Path.Combine(dir, "gone.exe")).AbsoluteUri;
                Assert.False(FileDownLoad.DownLoadFile(missing, target));
                Assert.Equal(0, FileDownLoad.IsFileComplete(missing, target));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }

    /// <summary>
    /// The update card's install button hands over to Setup through the registry.
    /// </summary>
    [Collection("HKLM SOFTWARE\\BELBERIA")]
    public class SellaTroLoginInstallTests : IDisposable
    {
        const string AppKey = @"SOFTWARE\BELBERIA\SellaTro\Application";

        public SellaTroLoginInstallTests()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\BELBERIA\SellaTro", false);
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\BELBERIA\SellaTro", false);
        }

        [Fact]
        public void C7InstallAsksSetupForTheUnattendedInstallAndC9InstallDoesNot()
        {
            // UpdateContainer / InstallWarn, install type 0: Setup starts DefaultInstallProcess on "Y"
            SysCom.setDefaultInstall();
            Assert.Equal("Y", Registry.LocalMachine.OpenSubKey(AppKey).GetValue("DefaultInstall"));

            // InstallWarn, install type 1 (C9): the flag is taken away
            SysCom.uninstallAuto();
            Assert.Null(Registry.LocalMachine.OpenSubKey(AppKey).GetValue("DefaultInstall"));
        }
    }
}
