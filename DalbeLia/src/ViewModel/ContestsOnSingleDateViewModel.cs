/*
 * Lets the user pick a contest date, lists the distinct scores and awards of the pictures entered
 * in contests on that date, and turns the checked ones into a report table for printing, preview,
 * Excel or text output. The flow starts with LoadedCommand, which calls loadDateInfos to build the
 * date list and select its placeholder entry. Assigning SelectedContestDateInfo then calls
 * selectContestDateInfo, which calls loadScoresToReport to fill scoresToReport and
 * contestsToReport. Every report command calls getTable. It reads those two lists again, so a date
 * has to be selected before a report contains anything. It then sorts the rows and adds columns
 * according to the flags in prefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Data;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DalbeLia.Model;

using System.Printing;
using System.Windows.Documents;

namespace DalbeLia.ViewModel
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    /// 
    public class ContestsOnSingleDateViewModel : ViewModelBase
    {
        /// <summary>
        /// Assigned once in the constructor from DataService.ds. It supplies the preferences, the
        /// contest cache and the user profiles that getTable uses.
        /// </summary>
        private readonly IDataService dataService;

        /// <summary>
        /// The <see cref="ContestDateNumbers" /> property's name.
        /// </summary>
        public const string ContestDateNumbersPropertyName = "ContestDateNumbers";

        private ObservableCollection<int> _ContestDateNumbers = null;

        /// <summary>
        /// Sets and gets the ContestDateNumbers property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public ObservableCollection<int> ContestDateNumbers
        {
            get
            {
                return _ContestDateNumbers;
            }

            set
            {
                // ObservableCollection has no == overload, so this compares references. Assigning
                // the same instance raises no events, while assigning any new instance, even an
                // empty one, always raises them.
                if (_ContestDateNumbers == value)
                {
                    return;
                }

                RaisePropertyChanging(ContestDateNumbersPropertyName);
                _ContestDateNumbers = value;
                RaisePropertyChanged(ContestDateNumbersPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="prefs" /> property's name.
        /// </summary>
        public const string prefsPropertyName = "prefs";

        /// <summary>
        /// Loaded in the constructor. getTable reads its sort key (ReportSingleDateSortBy) and its
        /// column flags each time a report is built, so preference changes made to this object
        /// apply to the next report.
        /// </summary>
        private Prefs _prefs = null;

        /// <summary>
        /// Sets and gets the prefs property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public Prefs prefs
        {
            get
            {
                return _prefs;
            }

            set
            {
                if (_prefs == value)
                {
                    return;
                }

                RaisePropertyChanging(prefsPropertyName);
                _prefs = value;
                RaisePropertyChanged(prefsPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="ContestDateInfos" /> property's name.
        /// </summary>
        public const string ContestDateInfosPropertyName = "ContestDateInfos";

        /// <summary>
        /// Index 0 always holds the "Select Date" placeholder with ContestDateNumber 0. The entries
        /// after it are the distinct contest date numbers, newest first.
        /// </summary>
        private ObservableCollection<ContestDateInfo> _ContestDateInfos = null;

        /// <summary>
        /// Sets and gets the ContestDateInfos property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public ObservableCollection<ContestDateInfo> ContestDateInfos
        {
            get
            {
                return _ContestDateInfos;
            }

            set
            {
                if (_ContestDateInfos == value)
                {
                    return;
                }

                RaisePropertyChanging(ContestDateInfosPropertyName);
                _ContestDateInfos = value;
                RaisePropertyChanged(ContestDateInfosPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="SelectedContestDateInfo" /> property's name.
        /// </summary>
        public const string SelectedContestDateInfoPropertyName = "SelectedContestDateInfo";

        private ContestDateInfo _SelectedContestDateInfo = null;

        /// <summary>
        /// Sets and gets the SelectedContestDateInfo property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public ContestDateInfo SelectedContestDateInfo
        {
            get
            {
                return _SelectedContestDateInfo;
            }

            set
            {
                // Reassigning the item that is already selected returns here, so
                // selectContestDateInfo does not run and the score list keeps its current checkbox
                // states.
                if (_SelectedContestDateInfo == value)
                {
                    return;
                }

                RaisePropertyChanging(SelectedContestDateInfoPropertyName);
                _SelectedContestDateInfo = value;
                RaisePropertyChanged(SelectedContestDateInfoPropertyName);
                // Runs after the change notifications, so any new selection (placeholder included)
                // clears the score list and reloads it for the new date.
                selectContestDateInfo();
            }
        }

        /// <summary>
        /// The <see cref="scoresToReport" /> property's name.
        /// </summary>
        public const string scoresToReportPropertyName = "scoresToReport";

        /// <summary>
        /// Holds one entry per distinct score string for the selected date. Its isSelected flags
        /// decide which pictures getTable includes. It is created non-null so that the Clear calls
        /// work before any date has been loaded.
        /// </summary>
        private ObservableCollection<scoreInfo> _scoresToReport = new ObservableCollection<scoreInfo>();

        /// <summary>
        /// Sets and gets the scoresToReport property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public ObservableCollection<scoreInfo> scoresToReport
        {
            get
            {
                return _scoresToReport;
            }

            set
            {
                if (_scoresToReport == value)
                {
                    return;
                }

                RaisePropertyChanging(scoresToReportPropertyName);
                _scoresToReport = value;
                RaisePropertyChanged(scoresToReportPropertyName);
            }
        }

        /// <summary>
        /// Holds the contests on the selected date and raises no change notification.
        /// loadScoresToReport fills it and getTable walks it. Selecting the placeholder does not
        /// clear it, but scoresToReport is then empty, so getTable matches no pictures and returns
        /// a table with no rows.
        /// </summary>
        private List<Contest> _contestsToReport = new List<Contest>();
        public List<Contest> contestsToReport
        {
            get
            {
                return _contestsToReport;
            }

            set
            {
                _contestsToReport = value;
            }
        }

        /// <summary>
        /// The <see cref="sortBys" /> property's name.
        /// </summary>
        public const string sortBysPropertyName = "sortBys";

        /// <summary>
        /// getTable's switch matches these strings and also "Display Order". Any other value of
        /// prefs.ReportSingleDateSortBy leaves the rows in the order they were read.
        /// </summary>
        private ObservableCollection<string> _sortBys = new ObservableCollection<string>() { "Photographer", "Organization", "Contest Name", "Title", "Score or Award" };

        /// <summary>
        /// Sets and gets the sortBys property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public ObservableCollection<string> sortBys
        {
            get
            {
                return _sortBys;
            }

            set
            {
                if (_sortBys == value)
                {
                    return;
                }

                RaisePropertyChanging(sortBysPropertyName);
                _sortBys = value;
                RaisePropertyChanged(sortBysPropertyName);
            }
        }


        /// <summary>
        /// Initializes a new instance of the ContestsOnSingleDateViewModel class.
        /// </summary>
        public ContestsOnSingleDateViewModel()
        {
            // The data service has to be set before GetPrefs is called on it, so these two lines
            // stay in this order.
            dataService = DataService.ds;
            prefs = dataService.GetPrefs();
        }

        private RelayCommand _LoadedCommand;
        public RelayCommand LoadedCommand
        {
            get
            {
                // The command is created on first access and then reused, so every binding shares
                // one instance. Each property below follows the same pattern.
                return _LoadedCommand
                    ?? (_LoadedCommand = new RelayCommand(
                    () =>
                    {
                        loadDateInfos();
                    }));
            }
        }
        
        private void loadDateInfos()
        {
            // Clears the old scores before the date list is replaced. Replacing the whole
            // collection (rather than clearing it) raises PropertyChanged so the bound list
            // refreshes.
            scoresToReport.Clear();

            ContestDateInfos = new ObservableCollection<ContestDateInfo>();

            // Object initializers assign in written order. Setting ContestDate first fills
            // ContestDateString with a short date, and the later ContestDateString assignment
            // overwrites that with "Select Date". Swapping the two would leave the date text
            // showing instead.
            ContestDateInfos.Add(new ContestDateInfo() { ContestDate = DateTime.Today, ContestDateNumber = 0, ContestDateString = "Select Date" });

            // Sorting comes before Distinct, and LINQ-to-Objects Distinct keeps the first
            // occurrence in sequence order, so the result stays newest first. For example, date
            // numbers 5, 3, 5, 7 sort to 7, 5, 5, 3 and become 7, 5, 3.
            foreach (int contestDateNumber in dataService.GetContestsFromCache().OrderByDescending(ctst => ctst.ContestDateNumber).Select(ctst => ctst.ContestDateNumber).Distinct())
            {
                // ContestDateString is not set here. The ContestDate setter derives it from the
                // converted date.
                ContestDateInfos.Add(new ContestDateInfo() { ContestDateNumber = contestDateNumber, ContestDate = Utils.DateNumberToDate(contestDateNumber) });
            }

            // The new placeholder is a different object from any earlier selection, so the setter
            // always runs here. It clears the scores and loads nothing, because the placeholder's
            // number is 0.
            SelectedContestDateInfo = ContestDateInfos[0];
        }
        
        private RelayCommand _CheckAwardsCommand;
        public RelayCommand CheckAwardsCommand
        {
            get
            {
                return _CheckAwardsCommand
                    ?? (_CheckAwardsCommand = new RelayCommand(
                    () =>
                    {
                        foreach (scoreInfo si in scoresToReport)
                        {
                            // Checks entries that carry an award name other than "Disqualified"
                            // and unchecks all others, including purely numeric scores whose award
                            // name is empty. loadScoresToReport, by contrast, pre-checks
                            // "Disqualified" because it only tests for a non-empty name.
                            si.isSelected = ((si.score.Award.AwardName.Length != 0) && (si.score.Award.AwardName != "Disqualified"));
                        }
                    }));
            }
        }
        private RelayCommand _CheckAllCommand;
        public RelayCommand CheckAllCommand
        {
            get
            {
                return _CheckAllCommand
                    ?? (_CheckAllCommand = new RelayCommand(
                    () =>
                    {
                        // CheckAll and ClearAll only change the isSelected flags. Nothing is
                        // rebuilt until a report command calls getTable.
                        foreach (scoreInfo si in scoresToReport)
                        {
                            si.isSelected = true;
                        }
                    }));
            }
        }
        private RelayCommand _ClearAllCommand;
        public RelayCommand ClearAllCommand
        {
            get
            {
                return _ClearAllCommand
                    ?? (_ClearAllCommand = new RelayCommand(
                    () =>
                    {
                        foreach (scoreInfo si in scoresToReport)
                        {
                            si.isSelected = false;
                        }
                    }));
            }
        }
        private RelayCommand _PrintCommand;
        public RelayCommand PrintCommand
        {
            get
            {
                return _PrintCommand
                    ?? (_PrintCommand = new RelayCommand(
                    () =>
                    {
                        // Configure the printer.
                        string header = "Contests on " + SelectedContestDateInfo.ContestDateString;
                        // The footer is empty for this report. The print, preview, Excel and text
                        // commands all build the same header and footer.
                        string footer = String.Empty;

                        System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog();
                        // ShowDialog returns a nullable bool, and comparing with true treats both
                        // false and null as a cancelled dialog, so nothing is printed in those
                        // cases.
                        if (printDialog.ShowDialog() == true)
                        {
                            PrintQueue pq = printDialog.PrintQueue;
                            PrintTicket printTicket = pq.DefaultPrintTicket;

                            // The capabilities are read for the ticket chosen in the dialog, so
                            // the imageable area reflects the paper and orientation the user
                            // picked. The area's extents are in WPF device-independent units.
                            PrintCapabilities capabilities = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket);

                            Size visibleAreaSize =
                                new Size(capabilities.PageImageableArea.ExtentWidth, capabilities.PageImageableArea.ExtentHeight);

                            // The padding is passed to the paginator together with the imageable
                            // size.
                            double padding = 48;

                            // The table is built only after the dialog is confirmed, so it
                            // reflects the checkbox states at that moment.
                            DocumentPaginator paginator = new ReportDocumentPaginator(getTable(), header, footer, visibleAreaSize, padding);

                            printDialog.PrintDocument(paginator, "PhotoContest Pro Print Job");
                        }
                    }));
            }
        }

        private RelayCommand _PreviewCommand;
        public RelayCommand PreviewCommand
        {
            get
            {
                return _PreviewCommand
                    ?? (_PreviewCommand = new RelayCommand(
                    () =>
                    {
                        // ContestDateString is either the short date or "Select Date". For the
                        // placeholder the header therefore reads "Contests on Select Date" above
                        // an empty table.
                        string header = "Contests on " + SelectedContestDateInfo.ContestDateString;
                        string footer = String.Empty;

                        WinReportPreview wpf = new WinReportPreview(getTable(), header, footer);
                        // Setting the owner keeps the preview window above the main window.
                        // ShowDialog blocks until the preview is closed.
                        wpf.Owner = App.Current.MainWindow;

                        wpf.ShowDialog();
                    }));
            }
        }

        private RelayCommand _SaveAsExcelCommand;
        public RelayCommand SaveAsExcelCommand
        {
            get
            {
                return _SaveAsExcelCommand
                    ?? (_SaveAsExcelCommand = new RelayCommand(
                    () =>
                    {
                        string header = "Contests on " + SelectedContestDateInfo.ContestDateString;
                        string footer = String.Empty;

                        // Builds a fresh table from the current selection, just as the print and
                        // preview commands do.
                        ExcelReport.CreateReport(getTable(), null, header, footer);
                    }));
            }
        }

        private RelayCommand _SaveAsTextCommand;
        public RelayCommand SaveAsTextCommand
        {
            get
            {
                return _SaveAsTextCommand
                    ?? (_SaveAsTextCommand = new RelayCommand(
                    () =>
                    {
                        string header = "Contests on " + SelectedContestDateInfo.ContestDateString;
                        string footer = String.Empty;

                        TextReport.CreateReport(getTable(), null, header, footer);
                    }));
            }
        }
        
        /// <summary>
        /// Clears both lists first, so choosing another date never mixes in the previous date's
        /// data. contestsToReport is filled here, and getTable depends on that.
        /// </summary>
        private void loadScoresToReport(int ContestDateNumber)
        {
            scoresToReport.Clear();
            contestsToReport.Clear();

            // Keyed by the score's text, so scores that print the same collapse into one entry and
            // the first Score object seen is kept. For example, two pictures scored "12" in
            // different contests yield a single "12" entry.
            Dictionary<string, Score> scoresDict = new Dictionary<string, Score>();

            foreach (Contest ctst in dataService.GetContestsFromCache().Where(c => c.ContestDateNumber == ContestDateNumber))
            {
                contestsToReport.Add(ctst);
                foreach (Picture pict in Picture.GetPicturesFromDisk(ctst.ContestID))
                    if (!scoresDict.ContainsKey(pict.Score.ToString()))
                        scoresDict.Add(pict.Score.ToString(), pict.Score);
            }

            // OrderBy sorts with the default comparer of Score, so the list follows Score's own
            // ordering. Entries with a non-empty award name start checked and numeric-only scores
            // start unchecked.
            foreach (Score sc in scoresDict.Values.OrderBy(ss => ss))
                scoresToReport.Add(new scoreInfo() { scoreString = sc.ToString(), score = sc, isSelected = (sc.Award.AwardName.Length != 0) });
        }

        private void selectContestDateInfo()
        {
            scoresToReport.Clear();
            // ContestDateNumber 0 marks the placeholder, which loads no scores and so leaves the
            // list empty.
            if (SelectedContestDateInfo.ContestDateNumber != 0)
                loadScoresToReport(SelectedContestDateInfo.ContestDateNumber);
        }

        private DataTable getTable()
        {
            List<PicInfo> pis = new List<PicInfo>();

            Dictionary<string, scoreInfo> scores = new Dictionary<string, scoreInfo>();

            // Dictionary.Add would throw on a duplicate key. The scoreString values are unique
            // because loadScoresToReport builds them from the keys of a dictionary.
            foreach (scoreInfo si in scoresToReport.Where(ss => ss.isSelected))
                scores.Add(si.scoreString, si);

            DataTable dt = new DataTable();

            foreach (Contest cst in contestsToReport)
            {
                // for each contest find pics with selected awards.
                foreach (Picture pict in Picture.GetPicturesFromDisk(cst.ContestID))
                {
                    // Pictures are matched by the text of their score, the same key used to build
                    // scoresToReport, so a picture is included whenever its score text matches a
                    // checked entry.
                    if (scores.ContainsKey(pict.Score.ToString()) && (scores[pict.Score.ToString()].isSelected))
                    {
                        // The user profiles are read again for each matching picture.
                        // ClubAssignedID falls back to an empty string when no profile has the
                        // uploader's ID.
                        UserProfile up = dataService.GetUserProfilesFromDisk().Where(a => a.UserProfileID == pict.UploadedByUserProfileID).FirstOrDefault();

                        PicInfo pi = new PicInfo()
                        {   
                            ContestID = cst.ContestID,
                            ContestDate = Utils.DateNumberToDate(cst.ContestDateNumber),
                            ContestName = cst.ContestName,
                            PictureID = pict.PictureID,
                            PictureSizeString = string.IsNullOrEmpty(pict.FileSizeString)? String.Empty : pict.FileSizeString,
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

                        pis.Add(pi);
                    }
                }
            }

            // Starts as a plain projection so each case can replace it with an ordered sequence.
            // With no matching case, the rows keep their read order: by contest, then by the order
            // the pictures came from disk.
            IEnumerable<PicInfo> pics = pis.Select(pi => pi);
            switch (prefs.ReportSingleDateSortBy)
            {
                case "Photographer":
                    {
                        // Each ThenBy breaks ties left by the keys before it. For example, two
                        // pictures by the same photographer are ordered by Score, then contest
                        // name, then title.
                        pics = pics.OrderBy(pi => pi.PhotographerLastName).ThenBy(pi => pi.PhotographerFirstName).ThenBy(pi => pi.Score).ThenBy(pi => pi.ContestName).ThenBy(pi => pi.Title);
                        break;
                    }
                case "Organization":
                    {
                        pics = pics.OrderBy(pi => pi.OrgName).ThenBy(pi => pi.PhotographerLastName).ThenBy(pi => pi.PhotographerFirstName).ThenBy(pi => pi.Score).ThenBy(pi => pi.ContestName).ThenBy(pi => pi.Title);
                        break;
                    }
                case "Contest Name":
                    {
                        pics = pics.OrderBy(pi => pi.ContestName).ThenBy(pi => pi.Score).ThenBy(pi => pi.PhotographerLastName).ThenBy(pi => pi.PhotographerFirstName).ThenBy(pi => pi.Title);
                        break;
                    }
                case "Title":
                    {
                        pics = pics.OrderBy(pi => pi.Title).ThenBy(pi => pi.PhotographerLastName).ThenBy(pi => pi.PhotographerFirstName).ThenBy(pi => pi.ContestDate).ThenBy(pi => pi.ContestName).ThenBy(pi => pi.Score);
                        break;
                    }
                case "Score or Award":
                    {
                        pics = pics.OrderBy(pi => pi.Score).ThenBy(pi => pi.PhotographerLastName).ThenBy(pi => pi.PhotographerFirstName).ThenBy(pi => pi.ContestDate).ThenBy(pi => pi.ContestName);
                        break;
                    }
                case "Display Order":
                    {
                        pics = pics.OrderBy(pi => pi.DisplayOrder).ThenBy(pi => pi.ContestName).ThenBy(pi => pi.PhotographerLastName).ThenBy(pi => pi.PhotographerFirstName).ThenBy(pi => pi.ContestDate);
                        break;
                    }
            }
            // Materializes the ordered query once, so the row loop below walks a fixed list
            // instead of re-running the sort.
            pis = new List<PicInfo>(pics);

            // Columns are added in this fixed order, and the row loop writes values by position.
            // Both blocks must therefore test the same flags in the same order. For example, with
            // Photographer off and First Name on, "First Name" becomes column 0.
            if (prefs.ContestReportColumnPhotographer)
                dt.Columns.Add(new DataColumn("Photographer", typeof(string)));
            if (prefs.ContestReportColumnPhotographerFirstName)
                dt.Columns.Add(new DataColumn("First Name", typeof(string)));
            if (prefs.ContestReportColumnPhotographerLastName)
                dt.Columns.Add(new DataColumn("Last Name", typeof(string)));
            if (prefs.ContestReportColumnClubAssignedID)
                dt.Columns.Add(new DataColumn("Club User ID", typeof(string)));
            if (prefs.ContestReportColumnSubmitterFullName)
                dt.Columns.Add(new DataColumn("Submitter", typeof(string)));
            if (prefs.ContestReportColumnSubmitterFirstName)
                dt.Columns.Add(new DataColumn("Submitter First Name", typeof(string)));
            if (prefs.ContestReportColumnSubmitterLastName)
                dt.Columns.Add(new DataColumn("Submitter Last Name", typeof(string)));
            if (prefs.ContestReportColumnSubmitterEmail)
                dt.Columns.Add(new DataColumn("Submitter Email", typeof(string)));
            if (prefs.ContestReportColumnOrganization)
                dt.Columns.Add(new DataColumn("Organization", typeof(string)));
            if (prefs.ContestReportColumnContestName)
                dt.Columns.Add(new DataColumn("Contest Name", typeof(string)));
            if (prefs.ContestReportColumnContestDate)
                dt.Columns.Add(new DataColumn("Date", typeof(string)));
            if (prefs.ContestReportColumnTitle)
                dt.Columns.Add(new DataColumn("Title", typeof(string)));
            if (prefs.ContestReportColumnAwardOrScore)
                dt.Columns.Add(new DataColumn("Award/Score", typeof(string)));
            if (prefs.ContestReportColumnScore)
                dt.Columns.Add(new DataColumn("Numeric Score", typeof(string)));
            if (prefs.ContestReportColumnAward)
                dt.Columns.Add(new DataColumn("Award", typeof(string)));
            if (prefs.ContestReportColumnContestID)
                dt.Columns.Add(new DataColumn("Contest ID", typeof(string)));
            if (prefs.ContestReportColumnPictureID)
                dt.Columns.Add(new DataColumn("Picture ID", typeof(string)));
            if (prefs.ContestReportColumnPictureSize)
                dt.Columns.Add(new DataColumn("Picture Size", typeof(string)));
            if (prefs.ContestReportColumnDisplayOrder)
                dt.Columns.Add(new DataColumn("Display Order", typeof(string)));

            foreach (PicInfo pi in pis)
            {
                // iCol advances only for enabled columns, which keeps each value at the index of
                // its column. Adding a column means adding it at the same point in both sequences.
                int iCol = 0;
                DataRow dr = dt.NewRow();

                if (prefs.ContestReportColumnPhotographer)
                    dr[iCol++] = pi.PhotographerFullName;
                if (prefs.ContestReportColumnPhotographerFirstName)
                    dr[iCol++] = pi.PhotographerFirstName;
                if (prefs.ContestReportColumnPhotographerLastName)
                    dr[iCol++] = pi.PhotographerLastName;
                if (prefs.ContestReportColumnClubAssignedID)
                    dr[iCol++] = pi.ClubAssignedID;
                if (prefs.ContestReportColumnSubmitterFullName)
                {
                    // Each submitter column looks up the uploader's profile on its own and writes
                    // an empty string when no profile is found.
                    UserProfile up = UserProfile.getUserProfile(pi.UploadedByUserProfileID);
                    dr[iCol++] = (up != null) ? up.FullName : string.Empty;
                }
                if (prefs.ContestReportColumnSubmitterFirstName)
                {
                    UserProfile up = UserProfile.getUserProfile(pi.UploadedByUserProfileID);
                    dr[iCol++] = (up != null) ? up.FirstName : string.Empty;
                }
                if (prefs.ContestReportColumnSubmitterLastName)
                {
                    UserProfile up = UserProfile.getUserProfile(pi.UploadedByUserProfileID);
                    dr[iCol++] = (up != null) ? up.LastName : string.Empty;
                }
                if (prefs.ContestReportColumnSubmitterEmail)
                {
                    UserProfile up = UserProfile.getUserProfile(pi.UploadedByUserProfileID);
                    dr[iCol++] = (up != null) ? up.Email : string.Empty;
                }
                if (prefs.ContestReportColumnOrganization)
                    dr[iCol++] = pi.OrgName;
                if (prefs.ContestReportColumnContestName)
                    dr[iCol++] = pi.ContestName;
                if (prefs.ContestReportColumnContestDate)
                    dr[iCol++] = pi.ContestDate.ToShortDateString();
                if (prefs.ContestReportColumnTitle)
                    dr[iCol++] = pi.Title;
                // The same Score fills three possible columns: its long text, its numeric text and
                // its award name.
                if (prefs.ContestReportColumnAwardOrScore)
                    dr[iCol++] = pi.Score.ToLongString();
                if (prefs.ContestReportColumnScore)
                    dr[iCol++] = pi.Score.ToNumericString();
                if (prefs.ContestReportColumnAward)
                    dr[iCol++] = pi.Score.Award.AwardName;
                if (prefs.ContestReportColumnContestID)
                    dr[iCol++] = pi.ContestID;
                if (prefs.ContestReportColumnPictureID)
                    dr[iCol++] = pi.PictureID;
                if (prefs.ContestReportColumnPictureSize)
                    dr[iCol++] = pi.PictureSizeString;
                if (prefs.ContestReportColumnDisplayOrder)
                    dr[iCol++] = pi.DisplayOrder.ToString();

                dt.Rows.Add(dr);
            }

            // Marks every added row as Unchanged, so the table is handed to the report writers
            // with no pending row states.
            dt.AcceptChanges();

            return dt;
        }

        /// <summary>
        /// An entry in the date list. Assigning ContestDate also sets ContestDateString to the
        /// short date. A later assignment to ContestDateString replaces that text, which is how the
        /// placeholder gets its label.
        /// </summary>
        public class ContestDateInfo
        {
            private int _ContestDateNumber = 0;

            /// <summary>
            /// Sets and gets the ContestDateNumber property.
            /// </summary>
            public int ContestDateNumber
            {
                get
                {
                    return _ContestDateNumber;
                }

                set
                {
                    _ContestDateNumber = value;
                }
            }

            /// <summary>
            /// Defaults to today, but _ContestDateString stays empty until ContestDate is actually
            /// assigned. An entry created without assigning ContestDate therefore shows empty text.
            /// </summary>
            private DateTime _ContestDate = DateTime.Today;

            /// <summary>
            /// Sets and gets the ContestDate property.
            /// </summary>
            public DateTime ContestDate
            {
                get
                {
                    return _ContestDate;
                }

                set
                {
                    _ContestDate = value;
                    // Reads the property rather than the argument. The two are equal here, because
                    // the field has just been set.
                    _ContestDateString = ContestDate.ToShortDateString();
                }
            }

            private string _ContestDateString = String.Empty;

            /// <summary>
            /// Sets and gets the ContestDateString property.
            /// </summary>
            public string ContestDateString
            {
                get
                {
                    return _ContestDateString;
                }

                set
                {
                    _ContestDateString = value;
                }
            }
        }
    }


}
