using System.Data;
using System.Linq;
using ClosedXML.Excel;
using DalbeLia.Model;

namespace DalbeLia
{
    public static class ExcelReport
    {
        /// <summary>
        /// Asks for a file name and saves the table as an .xlsx workbook with one sheet: the
        /// title and subtitle in bold (blank ones left out), an empty row, the column names in
        /// bold, then one row a table row. The contest, when given, only names the file.
        /// </summary>
        public static void CreateReport(DataTable table, Contest contest, string title, string subtitle)
        {
            string path = ReportFileDialog.AskForPath(contest, title, subtitle, ".xlsx", "Excel workbook|*.xlsx");
            if (path == null) return;
            WriteReport(path, table, title, subtitle);
        }

        private static void WriteReport(string path, DataTable table, string title, string subtitle)
        {
            using (var workbook = new XLWorkbook())
            {
                var sheet = workbook.Worksheets.Add("Report");
                int r = 1;
                foreach (var line in new[] { title, subtitle }.Where(s => !string.IsNullOrEmpty(s)))
                {
                    sheet.Cell(r, 1).Value = line;
                    sheet.Cell(r, 1).Style.Font.Bold = true;
                    r++;
                }
                r++;

                int headerRow = r;
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    sheet.Cell(r, c + 1).Value = table.Columns[c].ColumnName;
                    sheet.Cell(r, c + 1).Style.Font.Bold = true;
                }
                foreach (DataRow row in table.Rows)
                {
                    r++;
                    for (int c = 0; c < table.Columns.Count; c++)
                        sheet.Cell(r, c + 1).Value = XLCellValue.FromObject(row.IsNull(c) ? null : row[c]);
                }

                // Widths from the header row down, so a long title does not widen the first column.
                sheet.Columns(1, table.Columns.Count).AdjustToContents(headerRow);
                workbook.SaveAs(path);
            }
        }
    }
}
