using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using SellaTro.CBSDll;
using SellaTro.Entity;
using Xunit;

namespace Program.Tests
{
    // 006: the main window's web-page and status bar jobs whose own logic runs without WPF.
    public class SellaTroMainWebTests
    {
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
    }
}
