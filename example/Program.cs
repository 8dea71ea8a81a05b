/*
 * Builds a DataSet of two tables, a priced product row and an empty City table, exports them as
 * sheets named Products and Cities, and prints the expected workbook path.
 */
using System;
using System.Data;
using System.IO;

namespace mivibex
{
    class Program
    {
        static void Main()
        {
            DataSet DS = new DataSet();
            DataTable products = DS.Tables.Add();
            products.Columns.Add("Product");
            products.Columns.Add("Price", typeof(decimal));
            products.Rows.Add("Pen", 1.25m);
            DS.Tables.Add().Columns.Add("City");

            ExportToExcel.Export("Example", new[] { "Products", "Cities" }, DS);
            Console.WriteLine("Workbook written to " + Path.GetFullPath("Example.xls"));
        }
    }
}
