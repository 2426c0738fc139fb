using System;
using System.IO;
using System.Xml;
using SellaTro.CBSDll;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The main window's user jobs (user menu, lock, logout and exit) through the non-WPF classes they call.
    /// </summary>
    public class SellaTroMainUserTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "sellatro-user-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            try { Directory.Delete(root, true); } catch (IOException) { }
        }

        /// <summary>
        /// Runs CommandMenuManager in a domain whose base directory is an install folder "...\X\Bin\",
        /// from which it derives X\SysData\&lt;user&gt;\MenuLayout.xml.
        /// </summary>
        public class LayoutProbe : MarshalByRefObject
        {
            public void Save(string user, bool isMini, double zoomVal) { CommandMenuManager.SaveMenuLayout(user, isMini, zoomVal); }
        }

        [Fact]
        public void LogoutSavesTheLayoutTheNextLoginReads()
        {
            string bin = Path.Combine(root, "X\\Bin\\");
            Directory.CreateDirectory(bin);
            foreach (string name in new[] { "Program.Tests.dll", "SellaTro.exe" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), Path.Combine(bin, name));
            }
            // the user's data folder exists once the user has logged in; the paths keep the client's backslashes
            string userDir = Path.Combine(root, "X\\SysData\\U1");
            Directory.CreateDirectory(userDir);
            AppDomain domain = AppDomain.CreateDomain("install", null, new AppDomainSetup { ApplicationBase = bin });
            try
            {
                var probe = (LayoutProbe)domain.CreateInstanceAndUnwrap(typeof(LayoutProbe).Assembly.FullName, typeof(LayoutProbe).FullName);
                probe.Save("U1", true, 125);
            }
            finally
            {
                AppDomain.Unload(domain);
            }

            // read as MainFrm.LoadZoomVal and MenuContainer.ReadMenuLayout read it: MENU nodes under the root
            var doc = new XmlDocument();
            using (Stream file = File.OpenRead(userDir + "\\MenuLayout.xml"))
            {
                doc.Load(file);
            }
            XmlNodeList menus = doc.ChildNodes[0].ChildNodes;
            Assert.Equal("FirstMenu", menus[0].Attributes["MenuId"].Value);
            Assert.Equal("0", menus[0].Attributes["IsMin"].Value); // the mini menu is stored as "0"
            Assert.Equal("MainWeb", menus[1].Attributes["MenuId"].Value);
            double zoom;
            Assert.True(double.TryParse(menus[1].Attributes["ZoomVal"].Value, out zoom));
            Assert.Equal(125, zoom);
        }

        // ---- user info: UpdateUserInfo.btnSure_MouseDown -> UploadPhoto -> FMBaseDllBLL.UpIMGAndSetUIF ----

        [Fact]
        public void UserInfoSaveWithoutTheNativeLibraryFailsAndGivesNoFileNumbers()
        {
            string fileNo;
            // false keeps the login's user fields as they were and lets the form be sent again
            Assert.False(FMBaseDllBLL.UpIMGAndSetUIF("", "010-12345678", "a@b.example", "Name", "User", "13800000000", out fileNo));
            Assert.Equal("", fileNo);
        }

        // ---- unlock (PwdLockWin), settings (SetConfigWindow), exit and re-login (MainFrm.CloseMainFrm, LoginOut) ----

        [Fact]
        public void UnlockSettingsAndLogoutDoNotPassWithoutTheNativeLibrary()
        {
            string err;
            // the unlock's worker never raises LockCloseEvent, so the window stays locked
            Assert.Throws<DllNotFoundException>(() => FMBaseDllBLL.checkPassword("password1", out err));
            // SetConfigWindow.SaveSetInformation shows no success and keeps the window open
            Assert.Throws<DllNotFoundException>(() => FMBaseDllBLL.SaveCommCfg("host", "PROXYAUTO", "", ""));
            // LoginOut and CloseMainFrm tear nothing down before the bank's logout succeeds
            Assert.Throws<DllNotFoundException>(() => FMBaseDllBLL.Logout(false));
        }
    }
}
