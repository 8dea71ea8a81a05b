/*
 * Runs Export over a stale Orders.xls while a process named EXCEL is alive, then reopens the file
 * with NPOI to check the sheet names, the bold red header and the typed cell values.
 */
using System.Data;
using System.Diagnostics;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using Xunit;

namespace mivibex
{
    public class ExportToExcelTests
    {
        [Fact]
        public void ExportWritesEachTableAsASheetOverAStaleFile()
        {
            Directory.CreateDirectory("exports");
            File.WriteAllText("exports/Orders.xls", "stale");
            DataSet DS = new DataSet();
            DataTable items = DS.Tables.Add();
            items.Columns.Add("Item");
            items.Columns.Add("Price", typeof(double));
            items.Rows.Add("Pen", 1.5);
            DS.Tables.Add().Columns.Add("City");

            // A copy of sleep given 9 seconds is a live process named EXCEL, which must still be
            // running 500 ms after Export returns.
            File.Copy("/bin/sleep", "EXCEL", true);
            Process excel = Process.Start("./EXCEL", "9");
            ExportToExcel.Export("Orders", new[] { "Items", "Cities" }, DS);

            Assert.False(excel.WaitForExit(500));
            excel.Kill();
            // Opening succeeds only if the text "stale" was replaced by a real workbook.
            HSSFWorkbook book = new HSSFWorkbook(File.OpenRead("exports/Orders.xls"));
            ISheet sheet = book.GetSheetAt(0);
            Assert.Equal("Items", sheet.SheetName);
            Assert.Equal("Cities", book.GetSheetName(1));
            ICell header = sheet.GetRow(0).GetCell(0);
            Assert.Equal("Item", header.StringCellValue);
            Assert.True(header.CellStyle.GetFont(book).IsBold);
            // The stub stores ColorIndex plus 7, so red's file index 10 comes from palette index
            // 3.
            Assert.Equal(HSSFColor.Red.Index, header.CellStyle.FillForegroundColor);
            Assert.Equal("Pen", sheet.GetRow(1).GetCell(0).StringCellValue);
            Assert.Equal(1.5, sheet.GetRow(1).GetCell(1).NumericCellValue);
        }
    }
}
