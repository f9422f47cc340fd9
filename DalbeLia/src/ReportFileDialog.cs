using System.IO;
using DalbeLia.Model;

namespace DalbeLia
{
    /// <summary>
    /// The save dialog shared by TextReport and ExcelReport.
    /// </summary>
    internal static class ReportFileDialog
    {
        /// <summary>
        /// Asks where to save the report and returns the chosen path, or null when the user
        /// cancels. The suggested name is "dateNumber contestName" like a contest package, or the
        /// title and subtitle when there is no contest.
        /// </summary>
        internal static string AskForPath(Contest contest, string title, string subtitle, string defaultExt, string filter)
        {
            string name = contest != null
                ? contest.ContestDateNumber.ToString() + " " + contest.ContestName
                : (title + " " + subtitle).Trim();
            // Titles hold dates such as 3/15/2024, and '/' is not allowed in a file name.
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '-');

            var dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.DefaultExt = defaultExt;
            dlg.AddExtension = true;
            dlg.Filter = filter;
            dlg.FileName = name + defaultExt;
            return dlg.ShowDialog() == true ? dlg.FileName : null;
        }
    }
}
