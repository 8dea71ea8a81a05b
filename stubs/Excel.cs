// Stand-in for Microsoft Excel and its interop assembly: the calls ExportToExcel makes, written to .xls by NPOI.
using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat
    {
        xlExcel7 = 39
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();
        public bool Visible { get; set; }
        public Range ActiveCell => new Range(Workbooks.Active.Worksheets.Active.Sheet, 1);
    }

    public class Workbooks
    {
        internal Workbook Active;

        public Workbook Add(object Template) => Active = new Workbook();
    }

    public class Workbook
    {
        public Sheets Worksheets { get; } = new Sheets();
    }

    public class Sheets
    {
        readonly HSSFWorkbook Book = new HSSFWorkbook();
        internal Worksheet Active;

        /// <summary>
        /// Ignores all four arguments and appends the sheet; Excel by default inserts a new sheet
        /// before the active one.
        /// </summary>
        public object Add(object Before, object After, object Count, object Type) => Active = new Worksheet { Sheet = Book.CreateSheet() };
    }

    public class Worksheet
    {
        internal ISheet Sheet;

        public string Name
        {
            set { Sheet.Workbook.SetSheetName(Sheet.Workbook.GetSheetIndex(Sheet), value); }
        }

        public Range Cells => new Range(Sheet, 0);

        public void SaveAs(string Filename, XlFileFormat FileFormat, params object[] Options)
        {
            // CreateNew throws if the file exists, and FileFormat is ignored; Excel asks before
            // replacing a file and writes the given format.
            using (FileStream file = new FileStream(Filename, FileMode.CreateNew))
            {
                Sheet.Workbook.Write(file);
            }
        }
    }

    public class Range
    {
        readonly ISheet Sheet;
        readonly int Row;

        internal Range(ISheet sheet, int row)
        {
            Sheet = sheet;
            Row = row;
        }

        public Worksheet Worksheet => new Worksheet { Sheet = Sheet };
        public Range EntireRow => this;
        public Font Font => new Font { Style = RowStyle(), Book = Sheet.Workbook };
        public Interior Interior => new Interior { Style = RowStyle() };

        public object this[int row, int column]
        {
            // Gives the whole row and ignores column, unlike Excel, which gives that one cell.
            get { return new Range(Sheet, row); }
            set
            {
                ICell cell = SheetRow(row).CreateCell(column - 1);
                TypeCode code = Convert.GetTypeCode(value);
                if (code >= TypeCode.SByte && code <= TypeCode.Decimal) cell.SetCellValue(Convert.ToDouble(value));
                else cell.SetCellValue(Convert.ToString(value));
            }
        }

        IRow SheetRow(int row) => Sheet.GetRow(row - 1) ?? Sheet.CreateRow(row - 1);

        ICellStyle RowStyle()
        {
            IRow row = SheetRow(Row);
            if (row.RowStyle == null) row.RowStyle = Sheet.Workbook.CreateCellStyle();
            foreach (ICell cell in row) cell.CellStyle = row.RowStyle;
            return row.RowStyle;
        }
    }

    public class Font
    {
        internal ICellStyle Style;
        internal IWorkbook Book;

        public bool Bold
        {
            set
            {
                IFont font = Book.CreateFont();
                font.IsBold = value;
                Style.SetFont(font);
            }
        }
    }

    public class Interior
    {
        internal ICellStyle Style;

        //Excel's palette index n is the file's colour n + 7
        public int ColorIndex
        {
            set
            {
                Style.FillForegroundColor = (short)(value + 7);
                Style.FillPattern = FillPattern.SolidForeground;
            }
        }
    }
}
