using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using DalbeLia.Model;

namespace DalbeLia
{
    public static class TextReport
    {
        /// <summary>
        /// Asks for a file name and saves the table as tab-separated text: the title and
        /// subtitle (blank ones left out), an empty line, the column names, then one line a row.
        /// The contest, when given, only names the file.
        /// </summary>
        public static void CreateReport(DataTable table, Contest contest, string title, string subtitle)
        {
            string path = ReportFileDialog.AskForPath(contest, title, subtitle, ".txt", "Text file|*.txt");
            if (path == null) return;
            WriteReport(path, table, title, subtitle);
        }

        private static void WriteReport(string path, DataTable table, string title, string subtitle)
        {
            var lines = new List<string>();
            lines.AddRange(new[] { title, subtitle }.Where(s => !string.IsNullOrEmpty(s)));
            lines.Add(string.Empty);
            lines.Add(string.Join("\t", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
            foreach (DataRow row in table.Rows)
                lines.Add(string.Join("\t", row.ItemArray.Select(v => v.ToString())));
            // With a BOM, so Notepad and Excel read accented names correctly.
            File.WriteAllLines(path, lines, Encoding.UTF8);
        }
    }
}
