/*
 * Builds a table summarizing the contests whose dates fall inside a chosen start and end date, and
 * exposes commands that print, preview, or save it as Excel or text. The constructor takes the
 * singleton data service and sets the range to span the earliest and latest cached contest. Every
 * command calls getTable when it runs, so the output reflects the dates and cached contests at
 * that moment. Each command also builds its title from the current range.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalbeLia.Model;
using System.Data;
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;

using System.Windows.Controls;
using System.Windows.Documents;

namespace DalbeLia.ViewModel
{
    public class AllContestsSummaryReportViewModel : ViewModelBase
    {
        private readonly IDataService dataService;

        public const string startDatePropertyName = "startDate";
        private DateTime _startDate = DateTime.Today;
        public DateTime startDate
        {
            get { return _startDate; }
            set
            {
                if (_startDate != value)
                {
                    // Listeners are told before the field changes and again after it, and
                    // assigning the value already held raises neither notification.
                    RaisePropertyChanging(startDatePropertyName);
                    _startDate = value; RaisePropertyChanged(startDatePropertyName);
                }
            }
        }

        public const string endDatePropertyName = "endDate";
        private DateTime _endDate = DateTime.Today;
        public DateTime endDate
        {
            get { return _endDate; }
            set
            {
                if (_endDate != value)
                {
                    RaisePropertyChanging(endDatePropertyName);
                    _endDate = value; RaisePropertyChanged(endDatePropertyName);
                }
            }
        }

        #region Commands

        private RelayCommand _PrintCommand;
        public RelayCommand PrintCommand
        {
            get
            {
                // The command is created on the first get and reused after that, and its second
                // lambda makes it always executable.
                return _PrintCommand ?? (_PrintCommand = new RelayCommand(() =>
                {
                    string sTitle = "Contest Report for " + startDate.ToShortDateString() + " to " + endDate.ToShortDateString();
                    System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog();
                    // ShowDialog returns a nullable bool, and GetValueOrDefault treats a null
                    // result as false, so printing happens only when the user confirms the dialog.
                    if (printDialog.ShowDialog().GetValueOrDefault())
                    {
                        PrintQueue pq = printDialog.PrintQueue;
                        PrintTicket ticket = pq.DefaultPrintTicket;

                        // The page size comes from the imageable area that the chosen printer
                        // reports for the chosen ticket, so the paginator lays the report out
                        // within the printable region rather than the full sheet.
                        PrintCapabilities capabilities = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket);
                        Size sz = new Size(capabilities.PageImageableArea.ExtentWidth, capabilities.PageImageableArea.ExtentHeight);

                        // The table is rebuilt here, and the subtitle is passed as an empty
                        // string.
                        DocumentPaginator reportDocumentPaginator = new ReportDocumentPaginator(getTable(), sTitle, string.Empty, sz, 48);

                        printDialog.PrintDocument(reportDocumentPaginator, "PhotoContest Pro Print Job");
                    }
                },
                () => true));
            }
        }

        private RelayCommand _PreviewCommand;
        public RelayCommand PreviewCommand
        {
            get
            {
                return _PreviewCommand ?? (_PreviewCommand = new RelayCommand(() =>
                {
                    string sTitle = "Contest Report for " + startDate.ToShortDateString() + " to " + endDate.ToShortDateString();
                    WinReportPreview dialog = new WinReportPreview(getTable(), sTitle, string.Empty);
                    // Owning the dialog with the main window ties the preview to it, and
                    // ShowDialog blocks this command until the preview closes.
                    dialog.Owner = Application.Current.MainWindow;
                    dialog.ShowDialog();
                },
                () => true));
            }
        }

        private RelayCommand _SaveAsExcelCommand;
        public RelayCommand SaveAsExcelCommand
        {
            get
            {
                return _SaveAsExcelCommand ?? (_SaveAsExcelCommand = new RelayCommand(() =>
                {
                    string sTitle = "Contest Report for " + startDate.ToShortDateString() + " to " + endDate.ToShortDateString();
                    ExcelReport.CreateReport(getTable(), null, sTitle, string.Empty);
                },
                () => true));
            }
        }

        private RelayCommand _SaveAsTextCommand;
        public RelayCommand SaveAsTextCommand
        {
            get
            {
                return _SaveAsTextCommand ?? (_SaveAsTextCommand = new RelayCommand(() =>
                {
                    string sTitle = "Contest Report for " + startDate.ToShortDateString() + " to " + endDate.ToShortDateString();
                    TextReport.CreateReport(getTable(), null, sTitle, string.Empty);
                },
                () => true));
            }
        }

        #endregion

        // Initializes the ViewModel.  Uses the singleton DataService to access the underlying data.
        public AllContestsSummaryReportViewModel()
        {
            dataService = DataService.ds;
            // The dates are set through the properties, so change notifications fire during
            // construction.
            loadDates();
        }

        private void loadDates()
        {
            try
            {
                // With no cached contests, Min throws, and the empty catch then leaves both dates
                // at today.
                startDate = Utils.DateNumberToDate(dataService.GetContestsFromCache().Select(cc => { return cc.ContestDateNumber; }).Min());
                endDate = Utils.DateNumberToDate(dataService.GetContestsFromCache().Select(cc => { return cc.ContestDateNumber; }).Max());
            }
            catch { }
        }

        /// <summary>
        /// Builds a new table on each call, and its columns depend on whether any photographer
        /// classes are stored on disk.
        /// </summary>
        private DataTable getTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("Contest Name", typeof(string)));
            dt.Columns.Add(new DataColumn("Date", typeof(string)));
            ObservableCollection<PhotographerClass> classes = dataService.GetPhotographerClassesFromDisk();
            // The Class column is added only when classes exist, and the row loop checks the same
            // condition so it never writes to a column that is absent.
            if (classes.Count() != 0)
                dt.Columns.Add(new DataColumn("Class", typeof(string)));
            dt.Columns.Add(new DataColumn("Images", typeof(string)));
            // The column with a blank name holds each contest's scored status.
            dt.Columns.Add(new DataColumn(" ", typeof(string)));

            int nStart = Utils.DateToDateNumber(startDate);
            int nEnd = Utils.DateToDateNumber(endDate);
            // The filter includes both ends, so a contest dated exactly on startDate or endDate is
            // kept. If startDate is later than endDate, no contest matches and the table has
            // headers only.
            IOrderedEnumerable<Contest> orderedContests = dataService.GetContestsFromCache().Where(ctst => ctst.ContestDateNumber >= nStart &&
                            ctst.ContestDateNumber <= nEnd).OrderBy(ctst => ctst.ContestDateNumber);

            foreach (Contest cctst in orderedContests)
            {
                DataRow nr = dt.NewRow();
                nr["Contest Name"] = cctst.ContestName;
                nr["Date"] = Utils.DateNumberToDate(cctst.ContestDateNumber).ToShortDateString();
                if (classes.Count() != 0)
                    nr["Class"] = Utils.ClassesStringToFriendlyString(cctst.ClassesString);
                // The image count is the number of items StringToCollection yields from
                // PictureIDs, stored as text, for example "12".
                nr["Images"] = Utils.StringToCollection(cctst.PictureIDs).Count().ToString();
                // A contest shows "Scored" when IsScored is true and "Not Scored" otherwise.
                nr[" "] = cctst.IsScored ? "Scored" : "Not Scored";
                dt.Rows.Add(nr);
            }

            return dt;
        }

    }
}
