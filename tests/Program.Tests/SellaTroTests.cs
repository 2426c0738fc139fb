using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using SellaTro.CBSControl;
using SellaTro.CBSDll;
using SellaTro.Entity;
using Xunit;

// 006_SellaTro: the client's own classes, grouped by the jobs they serve.
namespace Program.Tests
{
    /// <summary>
    /// The client's logic layer (SellaTro.CBSDll) as its windows call it.
    /// </summary>
    public class SellaTroLogicTests : IDisposable
    {
        private readonly List<string> tempDirs = new List<string>();

        string NewTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sellatro-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            tempDirs.Add(dir);
            return dir;
        }

        public void Dispose()
        {
            foreach (string dir in tempDirs)
            {
                try { Directory.Delete(dir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
            }
        }

        // ---- JSON from the server ----

        [Fact]
        public void JsonFromTheServerRoundTripsThroughTheEntities()
        {
            string json = "{\"code\":\"0\",\"msg\":null,\"data\":{\"description\":\"fixes\",\"isEnforce\":1,"
                + "\"minimumVersion\":\"7.1\",\"versonName\":\"7.2\",\"winFileKey\":\"k1\",\"winMd5\":\"abc\"}}";

            C9UpdateInfoResponse response = JSONHelper.JSONToObject<C9UpdateInfoResponse>(json);
            Assert.Equal("0", response.code);
            Assert.Equal(1, response.data.isEnforce);
            Assert.Equal("7.2", response.data.versonName);

            C9UpdateInfoResponse again = JSONHelper.JSONToObject<C9UpdateInfoResponse>(JSONHelper.ObjectToJSON(response));
            Assert.Equal("k1", again.data.winFileKey);
            Assert.Equal("abc", again.data.winMd5);
            Assert.Null(again.data.linuxFileKey);

            // DataContract entities keep their member names, as the web page sends them
            var menu = JSONHelper.JSONToObject<C9FourthMenuInfo>("{\"menuId\":\"M01\",\"pageUrl\":\"/p\",\"title\":\"T\",\"type\":\"1\"}");
            Assert.Contains("\"menuId\":\"M01\"", JSONHelper.ObjectToJSON(menu));
        }

        [Theory]
        [InlineData("not json")]
        [InlineData("{\"menuId\":")]
        [InlineData("")]
        [InlineData(null)]
        public void InvalidJsonGivesNullForTheCallerToReport(string json)
        {
            Assert.Null(JSONHelper.JSONToObject<C9FourthMenuInfo>(json));
            Assert.Null(JSONHelper.JSONToObject<List<RealPay>>(json));
        }

        // ---- replies of the core library, and tracking data sent to the server ----

        [Fact]
        public void LoginReplySectionsAndNoticesSplitIntoTheirOwnValues()
        {
            // getBizInf cuts each section out of one reply; an empty section stays empty.
            MethodInfo section = typeof(FMBaseDllBLL).GetMethod("BizInfoSubStr", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(string), typeof(string) }, null);
            Assert.Equal("", section.Invoke(null, new object[] { "[USHASAUTY]", "[USHASAUTY][USRESATTY]A=1" }));
            Assert.Equal("A=1", section.Invoke(null, new object[] { "[USRESATTY]", "[USHASAUTY][USRESATTY]A=1" }));

            // GetNotices builds one UserNotices per line; fields are split on ";" with or without a space.
            UserNotices notice = new UserNotices("MSGNBR=1; MSGNAM=Notice;C_MSGCAT=Bank");
            Assert.Equal("Notice", notice.UN_MSGNAM);
            Assert.Equal("Bank", notice.UN_C_MSGCAT);
        }

        [Fact]
        public void TrackedEventWithQuotesAndLineBreaksIsSentAsValidJson()
        {
            // OTHINF carries exception texts; the batch must stay valid JSON for the server.
            string text = "failed: \"C:\\x\"\r\nat y";
            MethodInfo toJson = typeof(SendEventTracking).GetMethod("eventTrackingToAPIString", BindingFlags.NonPublic | BindingFlags.Static);
            string json = (string)toJson.Invoke(null, new object[] { new EventTracking[] { new BuriedInfo { OTHINF = text } } });

            XmlDocument doc = new XmlDocument();
            doc.Load(System.Runtime.Serialization.Json.JsonReaderWriterFactory.CreateJsonReader(System.Text.Encoding.UTF8.GetBytes(json), XmlDictionaryReaderQuotas.Max));
            Assert.Equal(text, doc.SelectSingleNode("//OTHINF").InnerText);
        }

        // ---- ZipHelper ----

        [Fact]
        public void FolderZippedWithAPasswordUnzipsOnlyWithIt()
        {
            string root = NewTempDir();
            string source = Path.Combine(root, "data");
            Directory.CreateDirectory(Path.Combine(source, "logs"));
            File.WriteAllText(Path.Combine(source, "x.txt"), "first");
            File.WriteAllText(Path.Combine(source, "logs", "y.txt"), "second");
            string zip = Path.Combine(root, "data.zip");

            Assert.True(ZipHelper.ZipDirectory(source, zip, "pw"));

            // UnZip builds Windows paths (entries joined with '\'), so it is run against the
            // current folder, where ".\data\x.txt" names the same file on Windows and here.
            string cwd = Environment.CurrentDirectory;
            string outDir = NewTempDir();
            string badDir = NewTempDir();
            try
            {
                Environment.CurrentDirectory = outDir;
                Assert.True(ZipHelper.UnZip(zip, ".", "pw"));
                Assert.Equal("first", File.ReadAllText(".\\data\\x.txt"));
                Assert.Equal("second", File.ReadAllText(".\\data\\logs\\y.txt"));

                Environment.CurrentDirectory = badDir;
                Assert.False(ZipHelper.UnZip(zip, ".", "wrong"));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        [Fact]
        public void ZipAndUnzipOfMissingPathsFail()
        {
            string root = NewTempDir();
            Assert.False(ZipHelper.ZipDirectory(Path.Combine(root, "none"), Path.Combine(root, "a.zip"), "pw"));
            Assert.False(File.Exists(Path.Combine(root, "a.zip")));
            Assert.False(ZipHelper.Zip(Path.Combine(root, "none"), Path.Combine(root, "b.zip"), "pw"));
            Assert.False(ZipHelper.UnZip(Path.Combine(root, "none.zip"), root, "pw"));
            Assert.False(ZipHelper.UnZip(Path.Combine(root, "none.zip"), root));
        }

        // ---- login texts (LanguageStr) and skins (SkinBll) ----

        static SkinBll SkinBllReading(string settingPath)
        {
            // The constructor derives the paths from an install folder ("...\Bin\"); here the
            // files are given directly.
            var bll = new SkinBll();
            typeof(SkinBll).GetField("settingPath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bll, settingPath);
            return bll;
        }

        /// <summary>
        /// Runs LanguageStr in a domain of its own whose base directory is an install folder
        /// "...\X\Bin\", as LanguageStr derives SysData\LoginContent.xml from it.
        /// </summary>
        public class LanguageStrProbe : MarshalByRefObject
        {
            public void Load(int languageCode) { LanguageStr.GetContentsByLanguageCode(languageCode); }
            public string Text(string key) { return LanguageStr.getLocalTrans(key); }
            public int LanguageCode() { return SysCom.m_languageCode; }
        }

        LanguageStrProbe ProbeInstall(string loginContentXml, out AppDomain domain)
        {
            string root = NewTempDir();
            string bin = Path.Combine(root, "X\\Bin\\");
            Directory.CreateDirectory(bin);
            foreach (string name in new[] { "Program.Tests.dll", "SellaTro.exe" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), Path.Combine(bin, name));
            }
            if (loginContentXml != null)
            {
                // XmlDocument.Load reads the path as a file URI, so "X\SysData\..." names these folders
                Directory.CreateDirectory(Path.Combine(root, "X", "SysData"));
                File.WriteAllText(Path.Combine(root, "X", "SysData", "LoginContent.xml"), loginContentXml);
            }
            domain = AppDomain.CreateDomain("install", null, new AppDomainSetup { ApplicationBase = bin });
            return (LanguageStrProbe)domain.CreateInstanceAndUnwrap(typeof(LanguageStrProbe).Assembly.FullName, typeof(LanguageStrProbe).FullName);
        }

        [Fact]
        public void LanguageStrLoadsLoginTextsAndFallsBackToTheKey()
        {
            AppDomain domain;
            LanguageStrProbe probe = ProbeInstall(
                "<Root>"
                + "<CHS><ArrayOfContent><Content><Name>WSLG001</Name><ContentText>登录</ContentText></Content></ArrayOfContent></CHS>"
                + "<ENG><ArrayOfContent><Content><Name>WSLG001</Name><ContentText>Log in</ContentText></Content>"
                + "<Content><Name>WSLG002</Name><ContentText>User</ContentText></Content></ArrayOfContent></ENG>"
                + "</Root>", out domain);
            try
            {
                probe.Load(437);
                Assert.Equal("Log in", probe.Text("WSLG001"));
                Assert.Equal("WSLG999", probe.Text("WSLG999"));
                Assert.Equal(SysCom.LANG_CODE_EN, probe.LanguageCode());

                // switching language replaces the texts it has and keeps the others
                probe.Load(936);
                Assert.Equal("登录", probe.Text("WSLG001"));
                Assert.Equal("User", probe.Text("WSLG002"));
                Assert.NotEqual(SysCom.LANG_CODE_EN, probe.LanguageCode());
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void WithoutLoginContentEveryTextIsItsKey()
        {
            AppDomain domain;
            LanguageStrProbe probe = ProbeInstall(null, out domain);
            try
            {
                probe.Load(437);
                Assert.Equal("WSLG001", probe.Text("WSLG001"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void SkinListIsReadFromTheShippedSettings()
        {
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Skins", "SkinSettings.xml");
            SkinBll bll = SkinBllReading(shipped);

            List<Theam> english = bll.GetSkins(437);
            Theam theam = Assert.Single(english);
            Assert.Equal("Default", theam.Name);
            Assert.Equal("Default.xaml", theam.Path);
            Assert.Equal("Default", theam.Desc);
            Assert.Equal("默認", bll.GetSkins(950)[0].Desc);
            Assert.Equal("默认", bll.GetSkins(12345)[0].Desc);
            Assert.Equal("Default=Default ;", bll.GetSkinsStr(english));
        }

        [Fact]
        public void UnreadableSkinSettingsGiveAnEmptyList()
        {
            string broken = Path.Combine(NewTempDir(), "SkinSettings.xml");
            File.WriteAllText(broken, "<Root><ENG>");
            Assert.Empty(SkinBllReading(broken).GetSkins(437));
            Assert.Empty(SkinBllReading(Path.Combine(NewTempDir(), "none.xml")).GetSkins(437));
        }

        // ---- menu search by pinyin initials ----

        [Fact]
        public void MenuNamesGiveTheirPinyinInitials()
        {
            Assert.True(PinYinConverter.IsChinese("A股查询"));
            Assert.False(PinYinConverter.IsChinese("Query 1"));
            Assert.Equal("AGCXZH", PinYinConverter.GetFirst("A股查询账户"));
            Assert.Equal("ZZZF-2", PinYinConverter.GetFirst("转账支付-2"));
            Assert.Equal(string.Empty, PinYinConverter.GetFirst(null));
        }

        // ---- URL and query rules used when pages open ----

        [Fact]
        public void OpenTabQueryIsParsedAsTheNewWindowHandlerReadsIt()
        {
            string url = "http://localhost/app/x.html?a=1&OpenTab?eloadtype=/M01/&tabtitle=Title&flag";
            url = url.Substring(url.IndexOf("OpenTab"));
            var query = SysCom.GetQueryString(url);
            Assert.Equal("/M01/", query["eloadtype"]);
            Assert.Equal("Title", query["TABTITLE"]);
            Assert.Equal(string.Empty, query["flag"]);
            Assert.Null(query["MnuSub"]);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("OpenTab")]
        [InlineData("http://localhost/page.html")]
        public void UrlWithoutQueryGivesNoParameters(string url)
        {
            Assert.Empty(SysCom.GetQueryString(url));
        }

        [Fact]
        public void UrlRulesDecideWhichPagesGetTheClientBridge()
        {
            string[] rules = { "https://localhost:8443", " ", "intranet.local" };
            Assert.True(SysCom.CheckUrlVailed(rules, "https://localhost:8443/cbs/index.html"));
            Assert.True(SysCom.CheckUrlVailed(rules, "http://INTRANET.local/a"));
            // scheme and port must match a rule that names them
            Assert.False(SysCom.CheckUrlVailed(rules, "http://localhost:8443/cbs/index.html"));
            Assert.False(SysCom.CheckUrlVailed(rules, "https://localhost/cbs/index.html"));
            // the rule's host in a query or as a prefix of another host does not count
            Assert.False(SysCom.CheckUrlVailed(rules, "http://other.example/?intranet.local"));
            Assert.False(SysCom.CheckUrlVailed(rules, "http://intranet.local.other.example/"));
            Assert.False(SysCom.CheckUrlVailed(rules, "not a url"));
            Assert.False(SysCom.CheckUrlVailed(null, "http://intranet.local/"));
        }

        [Fact]
        public void PopupsOutsideTheServerHostAreTold()
        {
            Assert.True(SysCom.checkDomain("http://LOCALHOST:9000/x", "https://localhost/cbs/common!topage.do"));
            Assert.False(SysCom.checkDomain("http://elsewhere.example/x", "https://localhost/cbs/"));
            Assert.False(SysCom.checkDomain("about:blank", ""));
            Assert.Equal("a b/c", SysCom.DecodeUrl("a%20b%2Fc"));
            Assert.Equal(string.Empty, SysCom.DecodeUrl(null));
        }
    }

    // 006: the client's controls and helpers whose logic runs without WPF.
    public class SellaTroControlTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "SellaTroControlTests_" + Guid.NewGuid().ToString("N"));

        public SellaTroControlTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void NewWindowRaisesBeforeNewWindowWithTheTargetAddressAndTakesBackTheCancel()
        {
            using (var browser = new ExtendedWebBrowser())
            {
                string seen = null;
                browser.BeforeNewWindow += (sender, e) =>
                {
                    var args = (WebBrowserExtendedNavigatingEventArgs)e;
                    seen = args.Url;
                    args.Cancel = args.Url.IndexOf("client.close") > -1;
                };
                var sink = new ExtendedWebBrowserEvents(browser);
                object window = null;

                bool cancel = false;
                sink.NewWindow3(ref window, ref cancel, 0, "http://localhost/survey", "http://localhost/client.close");
                Assert.Equal("http://localhost/client.close", seen);
                Assert.True(cancel);

                cancel = false;
                sink.NewWindow3(ref window, ref cancel, 0, "http://localhost/survey", "http://localhost/detail");
                Assert.Equal("http://localhost/detail", seen);
                Assert.False(cancel);
            }
        }

        [Fact]
        public void MoneyExportWritesAmountsAsNumbersAndKeepsCodesAsText()
        {
            string file = Path.Combine(dir, "export.xls");
            var excel = new ExcelBll();
            excel.RenewSaveAsForMoney(new[] { "Account<C>Amount", "6225880012345678<C>1,234.50" }, 0, 1, file, true);
            excel.RenewSaveAsForMoney(new[] { "6225880087654321<C>100" }, 2, 1, file, false);
            excel.WirteExcel(file);

            using (var stream = File.OpenRead(file))
            {
                ISheet sheet = new HSSFWorkbook(stream).GetSheetAt(0);
                Assert.Equal("Amount", sheet.GetRow(0).GetCell(1).StringCellValue);
                Assert.Equal(CellType.String, sheet.GetRow(1).GetCell(0).CellType);
                Assert.Equal("6225880012345678", sheet.GetRow(1).GetCell(0).StringCellValue);
                ICell amount = sheet.GetRow(1).GetCell(1);
                Assert.Equal(CellType.Numeric, amount.CellType);
                Assert.Equal(1234.5, amount.NumericCellValue);
                Assert.Equal("#,##0.00", amount.CellStyle.GetDataFormatString());
                // A whole number counts as an amount once its column has held one.
                Assert.Equal(100, sheet.GetRow(2).GetCell(1).NumericCellValue);
                Assert.Equal("6225880087654321", sheet.GetRow(2).GetCell(0).StringCellValue);
            }
            Assert.Equal(new[] { 1 }, excel.moneyCols);
        }

        [Fact]
        public void PlainExportToXlsxKeepsEveryCellAsText()
        {
            string file = Path.Combine(dir, "export.xlsx");
            var excel = new ExcelBll();
            excel.RenewSaveAs(new[] { "Name<C>Amount", "Lee<C>1,234.50" }, 0, 2, file, true);
            excel.WirteExcel(file);

            using (var stream = File.OpenRead(file))
            {
                ISheet sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                Assert.Equal("1,234.50", sheet.GetRow(1).GetCell(1).StringCellValue);
                Assert.Equal(2, sheet.PhysicalNumberOfRows);
            }
        }

        [Fact]
        public void TextExportStartsTheFileWithTheFirstPieceAndAppendsTheRest()
        {
            string file = Path.Combine(dir, "export.txt");
            File.WriteAllText(file, "left from an earlier export\r\n");
            var excel = new ExcelBll();
            excel.RenewSaveAs(new[] { "Name<C>Amount" }, 0, 3, file, true);
            excel.RenewSaveAs(new[] { "Lee<C>12.00", "Wu<C>3.50" }, 1, 3, file, false);

            Assert.Equal(new[] { "Name\tAmount", "Lee\t12.00", "Wu\t3.50" }, File.ReadAllLines(file));
        }
    }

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

    // 006: the main window's web-page and status bar jobs whose own logic runs without WPF.
    public class SellaTroMainWebTests
    {
        // A menu click (CFormOperation) goes to the work thread with a key; the DoEvents pass the
        // thread queues every 100 ms must not swallow it while the thread is busy.
        [Fact]
        public void AMenuMessageQueuedWhileTheWorkThreadIsBusyStillRuns()
        {
            using (System.Threading.ManualResetEvent release = new System.Threading.ManualResetEvent(false))
            using (System.Threading.ManualResetEvent ran = new System.Threading.ManualResetEvent(false))
            {
                WorkThread.SendWorkMessage(new InvokeWrok(o => release.WaitOne(5000)), null);
                System.Threading.Thread.Sleep(300);
                WorkThread.SendWorkMessage(new InvokeWrok(o => ran.Set()), null, "MENU01");
                release.Set();
                Assert.True(ran.WaitOne(5000));
            }
        }

        static void ReLogin(object[] parameters) { }

        // A task that throws, a message whose first parameter is null and a ReLogin waiting in the
        // queue must neither stop the work thread nor drop the messages after them.
        [Fact]
        public void FailingTasksAndAWaitingReLoginLoseNoLaterMessage()
        {
            using (System.Threading.ManualResetEvent release = new System.Threading.ManualResetEvent(false))
            using (System.Threading.CountdownEvent ran = new System.Threading.CountdownEvent(3))
            {
                WorkThread.SendWorkMessage(new InvokeWrok(o => { throw new InvalidOperationException(); }), null);
                WorkThread.SendLowWorkMessage(new InvokeWrok(o => { throw new InvalidOperationException(); }), null);
                WorkThread.SendWorkMessage(new InvokeWrok(o => ran.Signal()), new object[] { null });
                WorkThread.SendWorkMessage(new InvokeWrok(o => release.WaitOne(5000)), null);
                System.Threading.Thread.Sleep(300);
                WorkThread.SendWorkMessage(new InvokeWrok(ReLogin), null);
                WorkThread.SendWorkMessage(new InvokeWrok(o => ran.Signal()), null);
                WorkThread.SendLowWorkMessage(new InvokeWrok(o => ran.Signal()), null);
                release.Set();
                Assert.True(ran.Wait(5000));
            }
        }

        // The C9 path of the bank status refresh: the direct-status answer is parsed and turned
        // into the list the status bar shows. Both steps are private; the refresh itself needs
        // the native library and the bank's server.
        private static List<BankState> BankStatesFrom(string json)
        {
            object mange = FormatterServices.GetUninitializedObject(typeof(BankStatuesMange));
            MethodInfo parse = typeof(BankStatuesMange).GetMethod("parseBankStateJson", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo trans = typeof(BankStatuesMange).GetMethod("transBankState", BindingFlags.NonPublic | BindingFlags.Instance);
            return (List<BankState>)trans.Invoke(mange, new[] { parse.Invoke(mange, new object[] { json }) });
        }

        [Fact]
        public void DirectStatusAnswerListsTheBankItselfFirstThenFaultyThenHealthyBanks()
        {
            string json = "{\"returnCode\":\"SUC0000\",\"body\":["
                + "{\"directNo\":\"B1\",\"directName\":\"Bank 1\",\"frontStatus\":\"0\",\"directStatus\":\"0\"},"
                + "{\"directNo\":\"B2\",\"directName\":\"Bank 2\",\"frontStatus\":\"0\",\"directStatus\":\"1\"},"
                + "{\"directNo\":\"BELBERIA\",\"directName\":\"Belberia\",\"frontStatus\":\"1\",\"directStatus\":\"0\"},"
                + "{\"directNo\":\"B3\",\"directName\":\"Bank 3\",\"frontStatus\":\"1\",\"directStatus\":\"0\"}]}";

            List<BankState> banks = BankStatesFrom(json);

            Assert.Equal(new[] { "BELBERIA", "B2", "B3", "B1" }, banks.Select(b => b.BEITYP));
            Assert.Equal(new[] { "C", "A", "C", "A" }, banks.Select(b => b.BNKSTS));
            Assert.Equal(new[] { "A", "C", "A", "A" }, banks.Select(b => b.DCBSTS));
            Assert.Equal("Bank 2", banks[1].C_BEITYP);
        }

        [Theory]
        [InlineData("{\"returnCode\":\"ERR0001\",\"body\":[{\"directNo\":\"B1\",\"frontStatus\":\"0\",\"directStatus\":\"0\"}]}")]
        [InlineData("")]
        public void FailedOrEmptyDirectStatusAnswerShowsNoBanks(string json)
        {
            Assert.Empty(BankStatesFrom(json));
        }

        [Fact]
        public void WithoutAHomePageTheFirstLoginTipsGetNoAnswerSoTheHomeTimerKeepsAsking()
        {
            // HomeWebLoadedTimer_Tick stops asking only when the answer is not "-1".
            Assert.Equal("-1", ClientToWeb.advertisingIsShow(null, null));
        }

        [Fact]
        public void UploadWithoutTheNativeLibraryFailsSoTheFileCountsAsNotUploaded()
        {
            string fileNo, fileSize;
            Assert.Equal(-1, FMBaseDllBLL.UploadFile(typeof(SellaTroMainWebTests).Assembly.Location, out fileNo, out fileSize));
            Assert.Equal("", fileNo);
        }

        [Fact]
        public void NetworkCheckOfAHostThatDoesNotResolveReportsTheNetworkAsDown()
        {
            Assert.Equal(0, CheckNetState.GetNetNew("nohost.invalid"));
        }

        [Fact]
        public void HomePageBrowserIsSharedUntilDisposedAndOpensItsAddress()
        {
            var home = WebBrowserFactory.CreateChromiumWebBrowser_Home("http://localhost/home");
            Assert.Same(home, WebBrowserFactory.CreateChromiumWebBrowser_Home("http://localhost/other"));
            Assert.IsType<SellaTro.Chrome.ChromeRequestHandler>(home.RequestHandler);
            Assert.False(WebBrowserFactory.IsNull_Home());

            home.Dispose();
            Assert.True(WebBrowserFactory.IsNull_Home());
            var again = WebBrowserFactory.CreateChromiumWebBrowser_Home("http://localhost/other");
            Assert.NotSame(home, again);
            again.CreateControl();
            Assert.Equal("http://localhost/other", again.Address);
            again.Dispose();
        }

        class CertificateDecision : CefSharp.IRequestCallback
        {
            public readonly System.Threading.ManualResetEventSlim Made = new System.Threading.ManualResetEventSlim();
            public bool Allowed;
            public bool IsDisposed { get; private set; }
            public void Continue(bool allow) { Allowed = allow; Made.Set(); }
            public void Dispose() { IsDisposed = true; }
        }

        // The getcid page's name in the address of another host does not pass a bad certificate.
        [Fact]
        public void ABadCertificateOfAnotherHostIsRefusedForTheGetcidPage()
        {
            var decision = new CertificateDecision();
            MethodInfo onError = typeof(SellaTro.Chrome.ChromeRequestHandler).GetMethod("OnCertificateError", BindingFlags.NonPublic | BindingFlags.Instance);
            onError.Invoke(new SellaTro.Chrome.ChromeRequestHandler(), new object[] { null, null, default(CefSharp.CefErrorCode), "https://other.example/x?common!getcid.do", null, decision });
            Assert.True(decision.Made.Wait(5000));
            Assert.False(decision.Allowed);
        }
    }
}
