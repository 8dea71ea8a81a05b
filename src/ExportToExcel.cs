/*
 * Writes each DataTable of a DataSet into its own worksheet of a new Excel workbook through COM
 * interop, then saves the workbook as an .xls file in a folder taken from app settings. Column
 * names form a bold, colored first row, with row values below it. Excel processes running before
 * the export are recorded first, and after saving, any Excel process not in that record is killed.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Data;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Globalization;

namespace mivibex{
    public class ExportToExcel
    {
        public ExportToExcel()
        {
        }  
        
        /// <summary>
        /// Export Many DataTable As Sheet To Excel Workbook
        /// </summary>
        public static void Export(string ExcelName, string[] sheets, DataSet DS)
        {
            //write in US language
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
            
            #region "Open Excel Application"

            // This snapshot must be taken before the new Application starts, so that deleteProcess
            // can tell the instance created here from Excel processes that were already running.
            Process[] running = Process.GetProcessesByName("EXCEL");
            Microsoft.Office.Interop.Excel.Application ExcelApp = new Microsoft.Office.Interop.Excel.Application();
            Microsoft.Office.Interop.Excel.Workbook newBook  = ExcelApp.Workbooks.Add(Type.Missing);

            #endregion

            #region "Create Sheets and Write DB To Excel"

            // The sheets array is read by table index, so it needs at least as many names as DS
            // has tables.
            for (int SheetNumber = 0; SheetNumber < DS.Tables.Count; SheetNumber++)
            {
                #region "Create a New Sheet"
                
                Microsoft.Office.Interop.Excel.Worksheet NewSheet = (Microsoft.Office.Interop.Excel.Worksheet)newBook.Worksheets.Add(System.Reflection.Missing.Value
                                                                                                                                   , System.Reflection.Missing.Value
                                                                                                                                   , System.Reflection.Missing.Value
                                                                                                                                   , System.Reflection.Missing.Value);
                //Sheet Name
                NewSheet.Name = sheets[SheetNumber];               
                
                #endregion

                #region "Add Header To The Sheet"

                for (int col = 0; col < DS.Tables[SheetNumber].Columns.Count; col++)
                {
                    NewSheet.Cells[1, col + 1] = DS.Tables[SheetNumber].Columns[col].ColumnName;
                }
                // Excel cells are 1-based, so the header sits in row 1. This range is only the
                // last header cell, but EntireRow applies the bold font and fill to the whole
                // first row.
                Microsoft.Office.Interop.Excel.Range HeaderRange = (Microsoft.Office.Interop.Excel.Range)NewSheet.Cells[1, DS.Tables[SheetNumber].Columns.Count];
                HeaderRange.EntireRow.Font.Bold = true;
                HeaderRange.EntireRow.Interior.ColorIndex = 3;
            
                #endregion

                #region "Add Row Values To The Sheet"
                for (int Row = 0; Row < DS.Tables[SheetNumber].Rows.Count; Row++)
                {
                    for (int Col = 0; Col < DS.Tables[SheetNumber].Columns.Count; Col++)
                    {
                        // Table row r lands on sheet row r+2, below the header. For example, Row 0
                        // is written to sheet row 2.
                        NewSheet.Cells[Row + 2, Col + 1] = DS.Tables[SheetNumber].Rows[Row].ItemArray[Col];
                    }
                }
                #endregion
            }
            #endregion

            #region "Save the Workbook and Quit Excel"

            // The setting is joined directly to the name, so it must end with a directory
            // separator. For example, "out\" plus "Report" gives "out\Report.xls".
            string path = ConfigurationSettings.AppSettings["pathExcel"];
            ExcelName = path + ExcelName + ".xls";

            //delete file if exists
            if (File.Exists(ExcelName)) File.Delete(ExcelName);
            //Save Excel document, XLS
            ExcelApp.ActiveCell.Worksheet.SaveAs(ExcelName, Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel7, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            //hide Excel 
            ExcelApp.Visible = false;

            //delete process from task manager
            deleteProcess(running);

            #endregion
        }
        /// <summary>
        /// kill excel.exe task from task manager
        /// </summary>
        private static void deleteProcess(Process[] running)
        {
                // The workbook is never closed and Excel is never quit, so the instance started by
                // Export is ended here. Its Id is not in the earlier snapshot, so it is killed.
                foreach (Process process in Process.GetProcessesByName("EXCEL"))
                    if (!Array.Exists(running, p => p.Id == process.Id)) process.Kill();
        }        
    }
}  
