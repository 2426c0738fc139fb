using System;
using System.IO;
using Microsoft.Win32;
using TalteLix;
using Xunit;

namespace Program.Tests
{
    // 005: the installer's jobs that run without WPF, through SetupCbs: the texts and values of
    // Setup.xml, the registry entries the install writes and the existing-install check that reads
    // them back, the uninstall entry and the shortcuts. The cards and windows are WPF; the install
    // worker (InstallingOperation) needs WPF's Dispatcher.Invoke<T>, which Mono lacks; the system
    // language comes from kernel32. Those do not run here.
    [Collection("HKLM SOFTWARE\\BELBERIA")]
    public class TalteLixTests : IDisposable
    {
        const string AppKey = @"SOFTWARE\BELBERIA\SellaTro\Application";
        const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\SellaTro";
        const string ShellFolders = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";

        public TalteLixTests()
        {
            // SetupCbs loads BaseDirectory + '\' + "Setup.xml"; off Windows the backslash is part
            // of the file name, so the shipped file is put under that name too.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (!dir.EndsWith("\\"))
            {
                File.Copy(Path.Combine(dir, "Setup.xml"), dir + "\\Setup.xml", true);
            }
            ClearRegistry();
        }

        public void Dispose()
        {
            ClearRegistry();
            SetupCbs.InstallPath = null;
            SetupCbs.LicensePath = null;
        }

        static void ClearRegistry()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\BELBERIA\SellaTro", false);
            Registry.LocalMachine.DeleteSubKeyTree(UninstallKey, false);
        }

        [Fact]
        public void SetupXmlGivesTheTextsOfTheChosenLanguage()
        {
            Assert.Equal(string.Empty, SetupCbs.IsLoadXml);
            SetupCbs.ChangeLanguage("ENG");

            Assert.Equal("Next", SetupCbs.GetValue_RootlagnguageText("Btn_Next"));
            Assert.Equal("Back", SetupCbs.GetValue("Interface/ChosenInstallPath", "Btn_Pre"));
            Assert.Equal(AppKey, SetupCbs.GetValue("Setup/OldReg", string.Empty));
            // The language window names each option in its own language, whatever the current one.
            Assert.Equal("繁體中文", SetupCbs.GetValue_lagnguageText("CHSBIG5", "Text_Language"));
            Assert.Equal(3, SetupCbs.GetProtos().Length);
        }

        [Fact]
        public void EveryLanguageSectionAnswersEveryLookupOfTheInstaller()
        {
            string[][] attributes =
            {
                new[] { "Interface/WelcomeCheck", "Btn_Next" }, new[] { "Interface/WelcomeCheck", "Btn_Pre" },
                new[] { "Interface/WelcomeCheck", "Text_Agreed" }, new[] { "Interface/WelcomeCheck", "Text_Protocol" },
                new[] { "Interface/WelcomeCheck/Detail", "Btn_Continue" }, new[] { "Interface/CheckInstall", "Text_Checking" },
                new[] { "Interface/ChosenInstallPath", "Text_InstallPath" }, new[] { "Interface/ChosenInstallPath", "Btn_Pre" },
                new[] { "Interface/ChosenInstallPath", "Btn_Next" }, new[] { "Interface/InstallLicense", "Text_InstallLicense" },
                new[] { "Interface/InstallLicense", "Btn_Pre" }, new[] { "Interface/InstallLicense", "Btn_Next" },
                new[] { "Interface/InstallLicense", "Text_WarnLicense" }, new[] { "Interface/InstallLicense", "Btn_OK" },
                new[] { "Interface/Installing", "Text_Installing" }, new[] { "Interface/InstallComplete", "Text_InstallComplete" },
                new[] { "Interface/InstallComplete", "Text_DeskLnk" }, new[] { "Interface/InstallComplete", "Text_RunSoft" },
                new[] { "Interface/InstallComplete", "Btn_Complete" }, new[] { "Interface/Warn", "Text_Warn" },
                new[] { "Interface/Warn", "Btn_Quit" }, new[] { "Interface/Warn", "Btn_Reinstall" },
                new[] { "Uninstall", "Path" }, new[] { "Setup/OldReg", string.Empty }, new[] { "Setup/Default", string.Empty },
            };
            // The client reads "Simplified Chinese" as 936, "English" as 437 and any other name as 950.
            string[][] languages = { new[] { "CHS", "Simplified Chinese" }, new[] { "CHSBIG5", "Traditional Chinese" }, new[] { "ENG", "English" } };
            foreach (string[] pair in languages)
            {
                string language = pair[0];
                SetupCbs.ChangeLanguage(language);
                Assert.Equal(pair[1], SetupCbs.GetValue("Registry/Item1/Application/Language", string.Empty));
                Assert.NotEmpty(SetupCbs.GetValue_lagnguageText(language, "Text_Language"));
                Assert.NotEmpty(SetupCbs.GetValue_RootlagnguageText("Text_ChosenLanguage"));
                Assert.NotEmpty(SetupCbs.GetValue_RootlagnguageText("Btn_Next"));
                foreach (string[] lookup in attributes)
                {
                    Assert.NotEmpty(SetupCbs.GetValue(lookup[0], lookup[1]));
                }
                // The DLL lists may be empty, but the install reads each of them.
                SetupCbs.GetValue("Setup/System32", string.Empty);
                SetupCbs.GetValue("Setup/NoError", string.Empty);
                SetupCbs.GetValue("Setup/Reg", string.Empty);
                Assert.NotEmpty(SetupCbs.GetProtos());
            }
        }

        [Fact]
        public void InstallWritesTheValuesTheClientReadsAndIsThenFoundInstalled()
        {
            SetupCbs.ChangeLanguage("ENG");
            SetupCbs.InstallPath = @"C:\Program Files\BELBERIA\SellaTro\";
            Assert.False(SetupCbs.IsInstalled());

            SetupCbs.WriteReg();

            Assert.True(SetupCbs.IsInstalled());
            Assert.True(SetupCbs.Installed);
            using (RegistryKey app = Registry.LocalMachine.OpenSubKey(AppKey))
            {
                // The client maps "English" to code page 437, and checks the version's form.
                Assert.Equal("English", app.GetValue("Language"));
                Assert.Equal("CBS7", app.GetValue("SimpleName"));
                Assert.Equal("Default", app.GetValue("Theam"));
                Assert.Matches(@"^\d{1}\.\d{1,3}\.\d{1,3}\.1\d{2}$", (string)app.GetValue("Version"));
                Assert.NotEmpty((string)app.GetValue("InstallDate"));
            }
            // The path card reads the earlier install's folder back this way.
            Assert.Equal(@"C:\Program Files\BELBERIA\SellaTro\",
                SetupCbs.GetRegistryValue(SetupCbs.OpenRegSubKey(SetupCbs.GetValue("Setup/OldReg", string.Empty)), "InstallPath"));
        }

        [Fact]
        public void WriteRegStoresTrimmedValues()
        {
            SetupCbs.ChangeLanguage("ENG");
            SetupCbs.InstallPath = " C:\\A\\ \n";

            SetupCbs.WriteReg();

            using (RegistryKey app = Registry.LocalMachine.OpenSubKey(AppKey))
            {
                Assert.Equal(@"C:\A\", app.GetValue("InstallPath"));
            }
        }

        [Fact]
        public void UninstallEntryPointsIntoTheInstallFolder()
        {
            SetupCbs.ChangeLanguage("ENG");
            // Without a closing backslash one is added, so the placeholders join to one separator.
            SetupCbs.InstallPath = @"C:\Apps\BELBERIA\SellaTro";

            Assert.True(SetupCbs.WriteUninstallReg());

            using (RegistryKey entry = Registry.LocalMachine.OpenSubKey(UninstallKey))
            {
                Assert.Equal(@"C:\Apps\BELBERIA\SellaTro\Uninstall.exe", entry.GetValue("UninstallString"));
                Assert.Equal(@"C:\Apps\BELBERIA\SellaTro\", entry.GetValue("InstallPath"));
                // A later reinstall removes the old links by these names.
                Assert.Equal("CBS7 Client", entry.GetValue("DeskLink"));
                Assert.Equal("Example Finance CBS7 Client", entry.GetValue("ProgFolder"));
            }
            // Chinese names come through on a system whose code page is not GBK (here UTF-8).
            SetupCbs.ChangeLanguage("CHSBIG5");
            Assert.True(SetupCbs.WriteUninstallReg());
            using (RegistryKey entry = Registry.LocalMachine.OpenSubKey(UninstallKey))
            {
                Assert.Equal("示例金融CBS7用戶端", entry.GetValue("DisplayName"));
            }
        }

        [Fact]
        public void CreateShortcutWritesTheDesktopAndStartMenuLinks()
        {
            string root = Path.Combine(Path.GetTempPath(), "taltelix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            // Off Windows NT, SetupCbs takes the current user's shell folders.
            using (RegistryKey folders = Registry.CurrentUser.CreateSubKey(ShellFolders))
            {
                folders.SetValue("Desktop", root + "/desk");
                folders.SetValue("Programs", root + "/progs");
            }
            try
            {
                SetupCbs.ChangeLanguage("ENG");
                SetupCbs.InstallPath = @"C:\Apps\SellaTro\";

                SetupCbs.CreateShortcut(true);

                // SetupCbs joins folder and name with '\', which here is part of the file name.
                string[] desk = File.ReadAllLines(root + "/desk\\CBS7 Client.lnk");
                Assert.Contains(@"TargetPath=C:\Apps\SellaTro\Bin\SellaTro.exe", desk);
                Assert.Contains(@"IconLocation=C:\Apps\SellaTro\Images\DeskLnk7.ico", desk);
                Assert.Contains("Description=Example Finance CBS7 Client", desk);
                string programs = root + "/progs\\Example Finance CBS7 Client\\";
                Assert.Contains(@"TargetPath=C:\Apps\SellaTro\Bin\SellaTro.exe", File.ReadAllLines(programs + "CBS7 Client.lnk"));
                Assert.Contains(@"TargetPath=C:\Apps\SellaTro\Uninstall.exe", File.ReadAllLines(programs + "Uninstall CBS7 Client.lnk"));

                // An install path chosen without a closing backslash still gives one separator.
                SetupCbs.InstallPath = @"C:\Apps\SellaTro";
                SetupCbs.CreateShortcut(true);
                Assert.Contains(@"TargetPath=C:\Apps\SellaTro\Bin\SellaTro.exe", File.ReadAllLines(root + "/desk\\CBS7 Client.lnk"));
                Assert.Contains(@"TargetPath=C:\Apps\SellaTro\Uninstall.exe", File.ReadAllLines(programs + "Uninstall CBS7 Client.lnk"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKey(ShellFolders, false);
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void ChangeLanguageTakesOnlyTheThreeSectionsElseEnglish()
        {
            SetupCbs.ChangeLanguage("CHSBIG5");
            Assert.Equal("CHSBIG5", SetupCbs.CurrentLanguage);
            SetupCbs.ChangeLanguage("FRA");
            Assert.Equal("ENG", SetupCbs.CurrentLanguage);
            SetupCbs.ChangeLanguage(null);
            Assert.Equal("ENG", SetupCbs.CurrentLanguage);
        }

        [Fact]
        public void MissingConfigurationAndRegistryValuesAreReportedAsWrappedErrors()
        {
            SetupCbs.ChangeLanguage("ENG");
            Assert.Equal(string.Empty, SetupCbs.GetValue("Interface/CheckInstall", null));
            var missingNode = Assert.Throws<Exception>(() => SetupCbs.GetValue("Interface/NoSuchCard", "Text"));
            Assert.Equal("配置文件异常", missingNode.Message);
            Assert.NotNull(missingNode.InnerException);
            Assert.Throws<Exception>(() => SetupCbs.GetValue("Interface/CheckInstall", "NoSuchText"));

            // No earlier install: the key is absent and reads as empty.
            Assert.Null(SetupCbs.OpenRegSubKey(AppKey));
            Assert.Equal(string.Empty, SetupCbs.GetRegistryValue(SetupCbs.OpenRegSubKey(AppKey), "InstallPath"));
            SetupCbs.InstallPath = @"C:\A\";
            SetupCbs.WriteReg();
            var missingValue = Assert.Throws<Exception>(() => SetupCbs.GetRegistryValue(SetupCbs.OpenRegSubKey(AppKey), "NoSuchValue"));
            Assert.Equal("读取注册表失败", missingValue.Message);
        }

        [Fact]
        public void CopyLicenseRefusesWhenNoLicenceFileExists()
        {
            SetupCbs.InstallPath = Path.GetTempPath();
            SetupCbs.LicensePath = null;
            Assert.False(SetupCbs.CopyLicense());
            SetupCbs.LicensePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dat");
            Assert.False(SetupCbs.CopyLicense());
        }
    }
}
