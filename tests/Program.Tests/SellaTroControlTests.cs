using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using SellaTro.CBSControl;
using SellaTro.CBSDll;
using Xunit;

namespace Program.Tests
{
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
}
