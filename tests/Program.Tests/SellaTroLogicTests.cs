using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SellaTro.CBSDll;
using SellaTro.Entity;
using Xunit;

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
                + "<CHS><ArrayOfContent><Content><Name>WSLG001</Name><ContentText>Denglu</ContentText></Content></ArrayOfContent></CHS>"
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
                Assert.Equal("Denglu", probe.Text("WSLG001"));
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
}
