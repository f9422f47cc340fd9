/*
 * Builds contest reports for the current contest. Loading collects each distinct score found among
 * the contest's pictures into a checklist, defaulting to checked when the score has an award name.
 * Each output command (print, preview, Excel, text) calls getTable, which turns the checked scores
 * into a DataTable of matching pictures, sorted and given columns by the preferences. The
 * checklist in scoresToReport, the prefs object and includeJudgesComments are the shared state, so
 * changes to any of them take effect at the next output. The checklist is rebuilt both when the
 * view raises LoadedCommand and when a CurrentContestChangedMessage arrives.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DalbeLia.Model;
using System.Printing;
using System.Windows.Documents;
using System.Data;

namespace DalbeLia.ViewModel
{
    /// <summary>
    /// Each bindable property below follows one pattern: the setter raises PropertyChanging, stores
    /// the value and raises PropertyChanged, and does nothing when the new value equals the old
    /// one.
    /// </summary>
    public class ContestReportViewModel : ViewModelBase
	{
        /// <summary>
        /// Set once in the constructor; CurrentContest is read again inside every command, so a
        /// command acts on whichever contest is current when it runs.
        /// </summary>
        readonly IDataService dataService;

        #region View Properties
        /// <summary>
        /// Empty whenever there is no current contest; refreshed by LoadedCommand and by the
        /// contest-changed message handler.
        /// </summary>
        public string contestName
        {
            get
            {
                return _contestName;
            }

            set
            {
                if (_contestName != value)
                {
                    RaisePropertyChanging(contestNamePropertyName);
                    _contestName = value;
                    RaisePropertyChanged(contestNamePropertyName);
                }
            }
        }
        public const string contestNamePropertyName = "contestName";

        /// <summary>
        /// Loaded once in the constructor; getTable reads ReportSortBy and every column flag from
        /// it on each call, so edits to this object affect the next report without a reload.
        /// </summary>
        public Prefs prefs
        {
            get
            {
                return _prefs;
            }

            set
            {
                if (_prefs != value)
                {
                    RaisePropertyChanging(prefsPropertyName);
                    _prefs = value;
                    RaisePropertyChanged(prefsPropertyName);
                }
            }
        }
        public const string prefsPropertyName = "prefs";

        /// <summary>
        /// Holds one entry per distinct score string in the current contest; the isSelected flag of
        /// each entry decides which pictures reach the report table.
        /// </summary>
        public ObservableCollection<scoreInfo> scoresToReport
        {
            get
            {
                return _scoresToReport;
            }

            set
            {
                if (_scoresToReport != value)
                {
                    RaisePropertyChanging(scoresToReportPropertyName);
                    _scoresToReport = value;
                    RaisePropertyChanged(scoresToReportPropertyName);
                }
            }
        }
        public const string scoresToReportPropertyName = "scoresToReport";

        /// <summary>
        /// These strings are the same ones the switch in getTable matches against
        /// prefs.ReportSortBy; a value with no matching case leaves pictures in the order they are
        /// read from disk.
        /// </summary>
        public ObservableCollection<string> sortBys
        {
            get
            {
                return _sortBys;
            }

            set
            {
                if (_sortBys != value)
                {
                    RaisePropertyChanging(sortBysPropertyName);
                    _sortBys = value;
                    RaisePropertyChanged(sortBysPropertyName);
                }
            }
        }
        public const string sortBysPropertyName = "sortBys";

        /// <summary>
        /// A judges column is added only when this flag and prefs.showJudgesCommentsInReport are
        /// both true.
        /// </summary>
        public bool includeJudgesComments
        {
            get
            {
                return _includeJudgesComments;
            }

            set
            {
                if (_includeJudgesComments != value)
                {
                    RaisePropertyChanging(includeJudgesCommentsPropertyName);
                    _includeJudgesComments = value;
                    RaisePropertyChanged(includeJudgesCommentsPropertyName);
                }
            }
        }
        public const string includeJudgesCommentsPropertyName = "includeJudgesComments";

        /// <summary>
        /// Set by loadScoresToReport: true as soon as one picture of the contest has a remote score
        /// file that deserializes to a non-null object.
        /// </summary>
        public bool haveJudgesComments
        {
            get
            {
                return _haveJudgesComments;
            }

            set
            {
                if (_haveJudgesComments != value)
                {
                    RaisePropertyChanging(haveJudgesCommentsPropertyName);
                    _haveJudgesComments = value;
                    RaisePropertyChanged(haveJudgesCommentsPropertyName);
                }
            }
        }
        public const string haveJudgesCommentsPropertyName = "haveJudgesComments";

        string _contestName = string.Empty;
        Prefs _prefs = null;
        ObservableCollection<scoreInfo> _scoresToReport = new ObservableCollection<scoreInfo>();
        /// <summary>
        /// The order here is the order the sort options are offered in.
        /// </summary>
        ObservableCollection<string> _sortBys = new ObservableCollection<string>
        {
            "Photographer", "Organization", "Contest Name", "Contest Date", "Title", "Score or Award", "Display Order"
        };
        bool _includeJudgesComments = false;
        bool _haveJudgesComments = false;
        #endregion

        #region Commands
        RelayCommand _LoadedCommand;
        public RelayCommand LoadedCommand
        {
            get
            {
                // Created lazily on first access and reused afterwards; the body repeats the
                // reload done by the contest-changed handler in the constructor.
                return _LoadedCommand ?? (_LoadedCommand = new RelayCommand(() =>
                {
                    contestName = dataService.CurrentContest != null ? dataService.CurrentContest.ContestName : string.Empty;
                    // Cleared before the null check so that with no current contest the checklist
                    // ends empty rather than showing the previous contest's scores.
                    scoresToReport.Clear();
                    if (dataService.CurrentContest != null)
                        loadScoresToReport();
                }));
            }
        }

        RelayCommand _CheckAwardsCommand;
        public RelayCommand CheckAwardsCommand
        {
            get
            {
                return _CheckAwardsCommand ?? (_CheckAwardsCommand = new RelayCommand(() =>
                {
                    // Checks exactly the scores whose award name is non-empty and not
                    // "Disqualified"; unlike the default set at load time, a Disqualified award is
                    // left unchecked here.
                    foreach(scoreInfo si in scoresToReport)
                        si.isSelected = si.score.Award.AwardName.Length > 0 && si.score.Award.AwardName != "Disqualified";
                }));
            }
        }

        RelayCommand _CheckAllCommand;
        public RelayCommand CheckAllCommand
        {
            get
            {
                return _CheckAllCommand ?? (_CheckAllCommand = new RelayCommand(() =>
                {
                    // Checks every score entry, so every picture goes into the next report.
                    foreach (scoreInfo si in scoresToReport)
                       si.isSelected = true;
                }));
            }
        }

        RelayCommand _ClearAllCommand;
        public RelayCommand ClearAllCommand
        {
            get
            {
                return _ClearAllCommand ?? (_ClearAllCommand = new RelayCommand(() =>
                {
                    // Unchecks every entry; a report built afterwards has column headers but no
                    // rows.
                    foreach (scoreInfo si in scoresToReport)
                        si.isSelected = false;
                }));
            }
        }

        RelayCommand _PrintCommand;
        public RelayCommand PrintCommand
        {
            get
            {
                return _PrintCommand ?? (_PrintCommand = new RelayCommand(() =>
                {
                    // Needs a current contest: its name and date are read before the print dialog
                    // opens.
                    string contestName = dataService.CurrentContest.ContestName;
                    string contestDate = Utils.DateNumberToDate(dataService.CurrentContest.ContestDateNumber).ToShortDateString();
                    PrintDialog printDialog = new PrintDialog();
                    // ShowDialog returns a nullable bool, so comparing with true treats both
                    // cancel and null as "do not print"; the table is built only after the user
                    // confirms.
                    if (printDialog.ShowDialog() == true)
                    {
                        PrintQueue printQueue = printDialog.PrintQueue;
                        PrintTicket printTicket = printQueue.DefaultPrintTicket;
                        // The capabilities are taken for the ticket chosen in the dialog, so the
                        // imageable area matches the selected printer and paper.
                        PrintCapabilities printCaps = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket);
                        Size pageSize = new Size(printCaps.PageImageableArea.ExtentWidth, printCaps.PageImageableArea.ExtentHeight);
                        // WPF measures in device-independent units of 1/96 inch, so 48 is half an
                        // inch on each side.
                        const double margin = 48.0;
                        // The same getTable output used by preview and export is paginated here
                        // with the contest name, date, page size and margin.
                        DocumentPaginator paginator = new ReportDocumentPaginator(getTable(), contestName, contestDate, pageSize, margin);
                        printDialog.PrintDocument(paginator, "PhotoContest Pro Print Job");
                    }
                }));
            }
        }

        RelayCommand _PreviewCommand;
        public RelayCommand PreviewCommand
        {
            get
            {
                return _PreviewCommand ?? (_PreviewCommand = new RelayCommand(() =>
                {
                    string contestName = dataService.CurrentContest.ContestName;
                    string contestDate = Utils.DateNumberToDate(dataService.CurrentContest.ContestDateNumber).ToShortDateString();
                    // Shown modally and owned by the main window, so the report screen waits until
                    // the preview is closed.
                    WinReportPreview wr = new WinReportPreview(getTable(), contestName, contestDate);
                    wr.Owner = System.Windows.Application.Current.MainWindow;
                    wr.ShowDialog();
                }));
            }
        }

        RelayCommand _SaveAsExcelCommand;
        public RelayCommand SaveAsExcelCommand
        {
            get
            {
                return _SaveAsExcelCommand ?? (_SaveAsExcelCommand = new RelayCommand(() =>
                {
                    string contestName = dataService.CurrentContest.ContestName;
                    string contestDate = Utils.DateNumberToDate(dataService.CurrentContest.ContestDateNumber).ToShortDateString();
                    // The contest object is passed in addition to its name and date.
                    ExcelReport.CreateReport(getTable(), dataService.CurrentContest, contestName, contestDate);
                }));
            }
        }

        RelayCommand _SaveAsTextCommand;
        public RelayCommand SaveAsTextCommand
        {
            get
            {
                return _SaveAsTextCommand ?? (_SaveAsTextCommand = new RelayCommand(() =>
                {
                    string contestName = dataService.CurrentContest.ContestName;
                    string contestDate = Utils.DateNumberToDate(dataService.CurrentContest.ContestDateNumber).ToShortDateString();
                    // Same inputs as the Excel export; only the output format differs.
                    TextReport.CreateReport(getTable(), dataService.CurrentContest, contestName, contestDate);
                }));
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the ContestReportViewModel class.
        /// </summary>
        public ContestReportViewModel()
		{
            // Uses the shared data service instance; prefs are read from it here and not reloaded
            // later.
            dataService = DalbeLia.Model.DataService.ds;
            prefs = dataService.GetPrefs();
            // Registered with this instance as recipient; on a contest change it clears and
            // rebuilds the checklist exactly as LoadedCommand does.
            Messenger.Default.Register<CurrentContestChangedMessage>(this, msg =>
            {
                contestName = dataService.CurrentContest != null ? dataService.CurrentContest.ContestName : string.Empty;
                scoresToReport.Clear();
                if (dataService.CurrentContest != null)
                    loadScoresToReport();
            });
        }

        /// <summary>
        /// Rebuilds the checklist and the haveJudgesComments flag from the current contest's
        /// pictures on disk, reading the picture list twice: once for scores and once for judges'
        /// files.
        /// </summary>
        private void loadScoresToReport()
        {
            scoresToReport.Clear();
            // Keyed by the score's string form, so pictures whose scores print the same share one
            // entry; the first Score object seen for each string is the one kept. Three pictures
            // with equal score strings give one checklist row.
            Dictionary<string, Score> scoreDict = new Dictionary<string, Score>();
            foreach (Picture p in Picture.GetPicturesFromDisk(dataService.CurrentContest.ContestID))
            {
                if (!scoreDict.ContainsKey(p.Score.ToString()))
                    scoreDict.Add(p.Score.ToString(), p.Score);
            }
            // Ordered by Score itself, so the checklist follows the Score type's own ordering; an
            // entry starts checked when its award name is non-empty.
            foreach (Score s in scoreDict.Values.OrderBy(ss => ss))
				scoresToReport.Add(new scoreInfo { scoreString = s.ToString(), score = s, isSelected = s.Award.AwardName.Length > 0 });
            // Reset before the scan so a contest without judges' files clears a flag left set by
            // the previous contest.
            haveJudgesComments = false;
            foreach (Picture p in Picture.GetPicturesFromDisk(dataService.CurrentContest.ContestID))
            {
                // The scan stops at the first picture whose remote score file deserializes to
                // non-null; pictures after it are not read.
                RemotePictureScoreCombined rsList = Utils.DeserializeFile<RemotePictureScoreCombined>(Utils.RemotePictureScorePathJson(dataService.CurrentContest.ContestID, p.PictureID));
                if (rsList != null)
                {
                    haveJudgesComments = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Builds the report table: filter pictures by checked score strings, sort them by
        /// prefs.ReportSortBy, add the columns enabled in prefs, then fill one row per picture.
        /// </summary>
        private DataTable getTable()
        {
            List<PicInfo> PicsToPrint = new List<PicInfo>();
            // Keys are scoreString values; as loaded these are unique per entry, so Add does not
            // meet a duplicate key.
            Dictionary<string, scoreInfo> scoreDict = new Dictionary<string, scoreInfo>();
            foreach (scoreInfo si in scoresToReport.Where(ss => ss.isSelected == true))
                scoreDict.Add(si.scoreString, si);
            DataTable reportTable = new DataTable();
            foreach (Picture pict in Picture.GetPicturesFromDisk(dataService.CurrentContest.ContestID))
            {
                // Matching is by score string, the same key used to build the checklist, so a
                // picture is included when its score prints the same as a checked entry.
                if (scoreDict.ContainsKey(pict.Score.ToString()))
                {
                    scoreInfo si = scoreDict[pict.Score.ToString()];
                    if (si.isSelected)
                    {
                        // The full profile list is read from disk for each included picture;
                        // ClubAssignedID falls back to empty when no profile matches the uploader.
                        UserProfile up = dataService.GetUserProfilesFromDisk().Where(a => a.UserProfileID == pict.UploadedByUserProfileID).FirstOrDefault();
                        PicInfo pi = new PicInfo
                        {
                            ContestID = dataService.CurrentContest.ContestID,
                            ContestDate = Utils.DateNumberToDate(dataService.CurrentContest.ContestDateNumber),
                            ContestName = dataService.CurrentContest.ContestName,
                            PictureID = pict.PictureID,
                            PictureSizeString = string.IsNullOrEmpty(pict.FileSizeString) ? string.Empty : pict.FileSizeString,
                            OrgName = pict.OrgName,
                            PhotographerFirstName = pict.PhotographerFirstName,
                            PhotographerLastName = pict.PhotographerLastName,
                            ClubAssignedID = (up != null) ? up.ClubAssignedID : string.Empty,
                            UploadedByUserProfileID = pict.UploadedByUserProfileID,
                            Score = pict.Score,
                            Title = pict.Title,
                            ClassesString = pict.ClassesString,
                            DisplayOrder = pict.DisplayOrder
                        };
                        PicsToPrint.Add(pi);
                    }
                }
            }
            // An identity Select turns the list into an IEnumerable so that any of the ordered
            // sequences below can be assigned to the same variable; nothing is sorted until the
            // list is rebuilt after the switch.
            var sortedPicInfos = PicsToPrint.Select(pi => pi);
            // Each case sets a primary key followed by tie-breakers. With "Photographer", two
            // pictures by the same last and first name are ordered by score, and equal scores then
            // by title. An unmatched value keeps the disk order.
            switch (prefs.ReportSortBy)
            {
                case "Photographer":
                    sortedPicInfos = sortedPicInfos
                        .OrderBy(pi => pi.PhotographerLastName)
                        .ThenBy(pi => pi.PhotographerFirstName)
                        .ThenBy(pi => pi.Score)
                        .ThenBy(pi => pi.Title);
                    break;
                case "Organization":
                    sortedPicInfos = sortedPicInfos
                        .OrderBy(pi => pi.OrgName)
                        .ThenBy(pi => pi.PhotographerLastName)
                        .ThenBy(pi => pi.PhotographerFirstName)
                        .ThenBy(pi => pi.Score)
                        .ThenBy(pi => pi.Title);
                    break;
                case "Contest Name":
                    sortedPicInfos = sortedPicInfos
                        .OrderBy(pi => pi.ContestName)
                        .ThenBy(pi => pi.Score)
                        .ThenBy(pi => pi.PhotographerLastName)
                        .ThenBy(pi => pi.PhotographerFirstName)
                        .ThenBy(pi => pi.Title);
                    break;
                case "Contest Date":
                    sortedPicInfos = sortedPicInfos
                        .OrderBy(pi => pi.ContestDate)
                        .ThenBy(pi => pi.ContestName)
                        .ThenBy(pi => pi.Score)
                        .ThenBy(pi => pi.PhotographerLastName)
                        .ThenBy(pi => pi.PhotographerFirstName)
                        .ThenBy(pi => pi.Title);
                    break;
                case "Title":
                    sortedPicInfos = sortedPicInfos
                        .OrderBy(pi => pi.Title)
                        .ThenBy(pi => pi.PhotographerLastName)
                        .ThenBy(pi => pi.PhotographerFirstName)
                        .ThenBy(pi => pi.ContestDate)
                        .ThenBy(pi => pi.ContestName)
                        .ThenBy(pi => pi.Score);
                    break;
                // Ordering on Score uses the Score type's own comparison, the same one used to
                // order the checklist.
                case "Score or Award":
                    sortedPicInfos = sortedPicInfos
                        .OrderBy(pi => pi.Score)
                        .ThenBy(pi => pi.PhotographerLastName)
                        .ThenBy(pi => pi.PhotographerFirstName)
                        .ThenBy(pi => pi.ContestDate)
                        .ThenBy(pi => pi.ContestName);
                    break;
				// DisplayOrder is compared as its own type here, while the table later stores it
				// as a string.
				case "Display Order":
					sortedPicInfos = sortedPicInfos
						.OrderBy(pi => pi.DisplayOrder)
						.ThenBy(pi => pi.PhotographerLastName)
						.ThenBy(pi => pi.PhotographerFirstName)
						.ThenBy(pi => pi.ContestDate)
						.ThenBy(pi => pi.ContestName);
					break;
			}
            // Enumerating here runs the chosen ordering once and fixes the row order.
            PicsToPrint = new List<PicInfo>(sortedPicInfos);
            // Columns are added in a fixed order and rows below are filled by position with a
            // running index, so every column added here must be matched by an assignment at the
            // same position, under the same flag, in the row loop.
            if (prefs.ContestReportColumnPhotographer)
                reportTable.Columns.Add(new DataColumn("Photographer", typeof(string)));
            if (prefs.ContestReportColumnPhotographerFirstName)
                reportTable.Columns.Add(new DataColumn("First Name", typeof(string)));
            if (prefs.ContestReportColumnPhotographerLastName)
                reportTable.Columns.Add(new DataColumn("Last Name", typeof(string)));
            if (prefs.ContestReportColumnClubAssignedID)
                reportTable.Columns.Add(new DataColumn("Club User ID", typeof(string)));
            if (prefs.ContestReportColumnSubmitterFullName)
                reportTable.Columns.Add(new DataColumn("Submitter", typeof(string)));
            if (prefs.ContestReportColumnSubmitterFirstName)
                reportTable.Columns.Add(new DataColumn("Submitter First Name", typeof(string)));
            if (prefs.ContestReportColumnSubmitterLastName)
                reportTable.Columns.Add(new DataColumn("Submitter Last Name", typeof(string)));
            if (prefs.ContestReportColumnSubmitterEmail)
                reportTable.Columns.Add(new DataColumn("Submitter Email", typeof(string)));
            if (prefs.ContestReportColumnOrganization)
                reportTable.Columns.Add(new DataColumn("Organization", typeof(string)));
            if (prefs.ContestReportColumnContestName)
                reportTable.Columns.Add(new DataColumn("Contest Name", typeof(string)));
            if (prefs.ContestReportColumnContestDate)
                reportTable.Columns.Add(new DataColumn("Date", typeof(string)));
            if (prefs.ContestReportColumnTitle)
                reportTable.Columns.Add(new DataColumn("Title", typeof(string)));
            if (prefs.ContestReportColumnAwardOrScore)
                reportTable.Columns.Add(new DataColumn("Award/Score", typeof(string)));
            if (prefs.ContestReportColumnScore)
                reportTable.Columns.Add(new DataColumn("Numeric Score", typeof(string)));
            if (prefs.ContestReportColumnAward)
                reportTable.Columns.Add(new DataColumn("Award", typeof(string)));
            if (prefs.ContestReportColumnContestID)
                reportTable.Columns.Add(new DataColumn("Contest ID", typeof(string)));
            if (prefs.ContestReportColumnPictureID)
                reportTable.Columns.Add(new DataColumn("Picture ID", typeof(string)));
            if (prefs.ContestReportColumnPictureSize)
                reportTable.Columns.Add(new DataColumn("Picture Size", typeof(string)));
			if (prefs.ContestReportColumnDisplayOrder)
				reportTable.Columns.Add(new DataColumn("Display Order", typeof(string)));
			// The judges column is always last because its cell is filled after all other cells.
			if (includeJudgesComments && prefs.showJudgesCommentsInReport)
                reportTable.Columns.Add(new DataColumn("Judges Scores", typeof(string)));
            foreach (PicInfo p in PicsToPrint)
            {
                // Counts the cells filled so far; it advances only for enabled columns, so each
                // value lands in the column added under the same flag.
                int i = 0;
                DataRow t = reportTable.NewRow();
                if (prefs.ContestReportColumnPhotographer)
                    t[i++] = p.PhotographerFullName;
                if (prefs.ContestReportColumnPhotographerFirstName)
                    t[i++] = p.PhotographerFirstName;
                if (prefs.ContestReportColumnPhotographerLastName)
                    t[i++] = p.PhotographerLastName;
                if (prefs.ContestReportColumnClubAssignedID)
                    t[i++] = p.ClubAssignedID;
                // Each submitter column looks up the uploader's profile on its own; a missing
                // profile gives an empty cell.
                if (prefs.ContestReportColumnSubmitterFullName)
                {
                    UserProfile up = UserProfile.getUserProfile(p.UploadedByUserProfileID);
                    t[i++] = up != null ? up.FullName : string.Empty;
                }
                if (prefs.ContestReportColumnSubmitterFirstName)
                {
                    UserProfile up = UserProfile.getUserProfile(p.UploadedByUserProfileID);
                    t[i++] = up != null ? up.FirstName : string.Empty;
                }
                if (prefs.ContestReportColumnSubmitterLastName)
                {
                    UserProfile up = UserProfile.getUserProfile(p.UploadedByUserProfileID);
                    t[i++] = up != null ? up.LastName : string.Empty;
                }
                if (prefs.ContestReportColumnSubmitterEmail)
                {
                    UserProfile up = UserProfile.getUserProfile(p.UploadedByUserProfileID);
                    t[i++] = up != null ? up.Email : string.Empty;
                }
                if (prefs.ContestReportColumnOrganization)
                    t[i++] = p.OrgName;
                if (prefs.ContestReportColumnContestName)
                    t[i++] = p.ContestName;
                // Short date format follows the current culture, as with the contest date shown in
                // print and preview headers.
                if (prefs.ContestReportColumnContestDate)
                    t[i++] = p.ContestDate.ToShortDateString();
                if (prefs.ContestReportColumnTitle)
                    t[i++] = p.Title;
                // Three score-related columns can appear together: the long score text, the
                // numeric score and the award name alone.
                if (prefs.ContestReportColumnAwardOrScore)
                    t[i++] = p.Score.ToLongString();
                if (prefs.ContestReportColumnScore)
                    t[i++] = p.Score.ToNumericString();
                if (prefs.ContestReportColumnAward)
                    t[i++] = p.Score.Award.AwardName;
                if (prefs.ContestReportColumnContestID)
                    t[i++] = p.ContestID;
                if (prefs.ContestReportColumnPictureID)
                    t[i++] = p.PictureID;
                if (prefs.ContestReportColumnPictureSize)
                    t[i++] = p.PictureSizeString;
				if (prefs.ContestReportColumnDisplayOrder)
					t[i++] = p.DisplayOrder.ToString();
				// The row is added before the judges cell is filled; t still refers to the same
				// row, so the later assignment still lands in the table.
				reportTable.Rows.Add(t);
                if (includeJudgesComments && prefs.showJudgesCommentsInReport)
                {
                    // The judges' file is read again for each row; a picture with no file gets an
                    // empty cell.
                    RemotePictureScoreCombined rsList = Utils.DeserializeFile<RemotePictureScoreCombined>(Utils.RemotePictureScorePathJson(dataService.CurrentContest.ContestID, p.PictureID));
                    if (rsList != null)
                                t[i++] = "\"" + rsList.longScoreAndCommentString + "\""; // quotation marks make this all one column when pasted into Excel, even if it contains commas
                    else
                        t[i++] = string.Empty;
                }
            }
            // Marks every row as unchanged so consumers see a table with no pending edits.
            reportTable.AcceptChanges();
            return reportTable;
        }
	}
}
