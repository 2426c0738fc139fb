using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// Builds the file of a table the web page exports in pieces (ComBasic.ReciveExcelStr): each
    /// piece is a run of rows, and each row holds its cells separated by CellSeparator. For an
    /// Excel file (FilterIndex 1: .xls, 2: .xlsx) the rows are kept in a workbook until WirteExcel
    /// writes it; for a text file (FilterIndex 3) each piece is written at once, cells separated
    /// by tabs.
    /// </summary>
    public class ExcelBll
    {
        /// <summary>
        /// Separates the cells of a row, as "&lt;R&gt;" ends a row.
        /// </summary>
        public const string CellSeparator = "<C>";

        private const int FILTER_XLS = 1;
        private const int FILTER_TXT = 3;

        /// <summary>
        /// An amount: digits with an optional sign, thousands separators and decimals, e.g.
        /// "-1,234.50". Account numbers and codes carry neither ',' nor '.' and stay text.
        /// </summary>
        private static readonly Regex AmountPattern = new Regex(@"^[-+]?(\d{1,3}(,\d{3})+|\d+)(\.\d+)?$");

        private IWorkbook workbook;
        private ISheet sheet;
        private ICellStyle moneyStyle;

        /// <summary>
        /// Columns of the current export that hold amounts; ComBasic clears it after each money
        /// export.
        /// </summary>
        public List<int> moneyCols { get; } = new List<int>();

        /// <summary>
        /// Adds rows starting at row rowIndex (0 starts a new file); every cell is text.
        /// </summary>
        public void RenewSaveAs(string[] rows, int rowIndex, int filterIndex, string fileName, bool createTxt)
        {
            SaveRows(rows, rowIndex, filterIndex, fileName, createTxt, false);
        }

        /// <summary>
        /// As RenewSaveAs, but amounts are written as numbers in the currency format, and so is any
        /// number in a column that already held an amount.
        /// </summary>
        public void RenewSaveAsForMoney(string[] rows, int rowIndex, int filterIndex, string fileName, bool createTxt)
        {
            SaveRows(rows, rowIndex, filterIndex, fileName, createTxt, true);
        }

        /// <summary>
        /// Writes the workbook built so far to fileName and starts afresh.
        /// </summary>
        public void WirteExcel(string fileName)
        {
            if (workbook == null)
            {
                return;
            }
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fs);
            }
            workbook = null;
            sheet = null;
            moneyStyle = null;
        }

        private void SaveRows(string[] rows, int rowIndex, int filterIndex, string fileName, bool createTxt, bool forMoney)
        {
            if (filterIndex == FILTER_TXT)
            {
                WriteText(rows, fileName, createTxt);
                return;
            }
            if (workbook == null || rowIndex == 0)
            {
                workbook = filterIndex == FILTER_XLS ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
                sheet = workbook.CreateSheet("Sheet1");
                moneyStyle = workbook.CreateCellStyle();
                moneyStyle.DataFormat = workbook.CreateDataFormat().GetFormat("#,##0.00");
            }
            for (int r = 0; r < rows.Length; r++)
            {
                IRow row = sheet.CreateRow(rowIndex + r);
                string[] cells = SplitCells(rows[r]);
                for (int c = 0; c < cells.Length; c++)
                {
                    ICell cell = row.CreateCell(c);
                    string text = cells[c].Trim();
                    if (forMoney && IsAmount(text, moneyCols.Contains(c)))
                    {
                        cell.SetCellValue((double)decimal.Parse(text, NumberStyles.Number, CultureInfo.InvariantCulture));
                        cell.CellStyle = moneyStyle;
                        if (!moneyCols.Contains(c))
                        {
                            moneyCols.Add(c);
                        }
                    }
                    else
                    {
                        cell.SetCellValue(cells[c]);
                    }
                }
            }
        }

        private static void WriteText(string[] rows, string fileName, bool createTxt)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string row in rows)
            {
                sb.Append(string.Join("\t", SplitCells(row))).Append("\r\n");
            }
            if (createTxt)
            {
                File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
            }
            else
            {
                File.AppendAllText(fileName, sb.ToString(), Encoding.UTF8);
            }
        }

        private static string[] SplitCells(string row)
        {
            return row.Split(new string[] { CellSeparator }, StringSplitOptions.None);
        }

        /// <summary>
        /// A plain integer counts as an amount only in a column already known to hold amounts.
        /// </summary>
        private static bool IsAmount(string text, bool inMoneyColumn)
        {
            return AmountPattern.IsMatch(text) && (inMoneyColumn || text.IndexOf(',') >= 0 || text.IndexOf('.') >= 0);
        }
    }
}
