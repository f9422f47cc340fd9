/*
 * Lets the user choose contests, filtered by a case-insensitive name search, and choose which
 * scores or awards to include, then builds a table of the matching pictures to print, preview or
 * save as text or Excel. When the control loads, loadContests fills contestInfos, and
 * loadScoresToReport collects the distinct scores found in the selected contests' pictures into
 * scoresToReport. getTable reads the pictures from disk again, keeps those whose score is checked,
 * sorts them by the sort choice in prefs and writes one row per picture with only the columns that
 * prefs turns on. The control is the data context of its own content, so the XAML binds straight
 * to these properties.
 */
using DalbeLia.Model;
using DalbeLia.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using static DalbeLia.Utils;
using System.Printing;
using System.Windows.Documents;

namespace DalbeLia
    {
    /// <summary>
    /// Interaction logic for SelectedContestsReport.xaml
    /// </summary>
    public partial class SelectedContestsReport : UserControl, INotifyPropertyChanged
        {
        /// <summary>
        /// Pairs a contest with a checked flag and raises change notifications for both, so a bound
        /// checkbox and the code see the same state.
        /// </summary>
        public class ContestInfo : INotifyPropertyChanged
            {
            private Model.Contest _Contest = null;
            public Model.Contest Contest
                {
                get { return _Contest; }
                set
                    {
                    if (value != _Contest)
                        {
                        _Contest = value;
                        OnPropertyChanged("Contest");
                        }
                    }
                }

            /// <summary>
            /// Starts as true, and the one-argument constructor also passes true, so every contest
            /// added by a fresh load begins checked.
            /// </summary>
            private bool _isSelected = true;
            public bool isSelected
                {
                get { return _isSelected; }
                set
                    {
                    if (value != _isSelected)
                        {
                        _isSelected = value;
                        OnPropertyChanged("isSelected");
                        }
                    }
                }

            public ContestInfo(Contest ctst, bool isSelected)
                {
                Contest = ctst;
                this.isSelected = isSelected;
                }
            /// <summary>
            /// Used by loadContests, which is why reloading the list resets every contest to
            /// checked.
            /// </summary>
            public ContestInfo(Contest ctst)
                {
                Contest = ctst;
                this.isSelected = true;
                }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Raises the event only when a handler is attached; the setters call it only when the
            /// value really changes.
            /// </summary>
            protected void OnPropertyChanged(string PropertyName)
                {
                if (PropertyChanged != null)
                    {
                    PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
                    }
                }

            }

        #region ================ properties ================

        #region properties

        /// <summary>
        /// Assigned once in the constructor from DataService.ds and used for prefs, the cached
        /// contest list and user profiles.
        /// </summary>
        private readonly IDataService dataService;

        #endregion properties

        #region prefs

        /// <summary>
        /// Holds the sort choice and the column switches that getTable reads each time it runs.
        /// </summary>
        private Prefs _prefs = null;
        public Prefs prefs
            {
            get { return _prefs; }
            set
                {
                if (value != _prefs)
                    {
                    _prefs = value;
                    OnPropertyChanged("prefs");
                    }
                }
            }

        #endregion prefs

        #region contestInfos

        /// <summary>
        /// loadContests clears and refills this same collection rather than assigning a new one, so
        /// the setter's notification is not needed for a reload.
        /// </summary>
        private ObservableCollection<ContestInfo> _contestInfos = new ObservableCollection<ContestInfo>();
        public ObservableCollection<ContestInfo> contestInfos
            {
            get { return _contestInfos; }
            set
                {
                if (value != _contestInfos)
                    {
                    _contestInfos = value;
                    OnPropertyChanged("contestInfos");
                    }
                }
            }

        #endregion contestInfos

        #region srch

        /// <summary>
        /// Each change reloads the contests, which also rebuilds the score list and resets all
        /// contest and score checks. Text that is empty or only spaces matches every contest.
        /// </summary>
        private string _srch = string.Empty;
        public string srch
            {
            get { return _srch; }
            set
                {
                if (value != _srch)
                    {
                    _srch = value;
                    OnPropertyChanged("srch");
                    loadContests();
                    }
                }
            }

        #endregion srch

        #region scores

        /// <summary>
        /// Holds one entry per distinct score text among the pictures of the checked contests;
        /// getTable reports only pictures whose score text matches a checked entry here.
        /// </summary>
        private ObservableCollection<scoreInfo> _scoresToReport = new ObservableCollection<scoreInfo>();
        public ObservableCollection<scoreInfo> scoresToReport
            {
            get { return _scoresToReport; }
            set
                {
                if (value != _scoresToReport)
                    {
                    _scoresToReport = value;
                    OnPropertyChanged("scoresToReport");
                    }
                }
            }

        #endregion scores

        #region sortBys

        /// <summary>
        /// getTable's switch matches these exact strings; any other value in
        /// prefs.ReportSelectedContestsSortBy leaves the pictures in the order they were gathered.
        /// </summary>
        private ObservableCollection<string> _sortBys = new ObservableCollection<string>()
            {"Photographer", "Organization", "Contest Name", "Contest Date", "Title", "Score or Award", "Display Order"};
        public ObservableCollection<string> sortBys { get { return _sortBys; } }

        #endregion sortBys

        #endregion ================ properties ================

        #region ================ INotifyPropertyChanged ================

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string PropertyName)
            {
            if (PropertyChanged != null)
                {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
                }
            }

        #endregion ================ INotifyPropertyChanged ================

        #region ================ public ================

        public SelectedContestsReport()
            {
            // The data context goes on the root element of the content, not on the control itself.
            InitializeComponent();
            ((FrameworkElement)this.Content).DataContext = this;

            dataService = DataService.ds;
            prefs = dataService.GetPrefs();

            // Loading waits for the Loaded event; each time it fires, the list is rebuilt and
            // every selection is reset.
            this.Loaded += (s, e) =>
                {
                loadContests();
                };
            }

        #endregion ================ public ================

        #region ================ load from disk ================

        /// <summary>
        /// Keeps contests whose name contains the search text, ignoring case, and orders them
        /// newest first by ContestDateNumber, then by name. For example, "spring" matches "Spring
        /// Nature". The score list is then rebuilt for the new set.
        /// </summary>
        private void loadContests()
            {
            List<Model.Contest> cs = dataService.GetContestsFromCache().Where(c => srch.Trim().Length == 0 || c.ContestName.ToLower().Contains(srch.ToLower()))
                .OrderByDescending(c => c.ContestDateNumber).ThenBy(c => c.ContestName).ToList();

            contestInfos.Clear();
            foreach (Contest c in cs)
                contestInfos.Add(new ContestInfo(c));

            loadScoresToReport();
            }

        /// <summary>
        /// Reads each checked contest's pictures from disk and keeps one Score per distinct
        /// ToString() text, the first one met. The scores are sorted by Score's own ordering. Each
        /// starts checked only when its award name is not empty, so plain numeric scores begin
        /// unchecked. Any checks the user made earlier are lost.
        /// </summary>
        private void loadScoresToReport()
            {
            scoresToReport.Clear();
            Dictionary<string, Score> scoresUniq = new Dictionary<string, Score>();
            foreach (ContestInfo ci in contestInfos.Where(cc => cc.isSelected))
                {
                List<Picture> pics = Picture.GetPicturesFromDisk(ci.Contest.ContestID);
                foreach (Picture p in pics)
                    if (!scoresUniq.ContainsKey(p.Score.ToString()))
                        scoresUniq.Add(p.Score.ToString(), p.Score);
                }
            // OrderBy with the identity key sorts by Score's default comparer, so the list shows
            // in that order.
            foreach (Score score in scoresUniq.Values.OrderBy(ss => ss))
                {
                scoresToReport.Add(new scoreInfo()
                    {
                    scoreString = score.ToString(),
                    score = score,
                    isSelected = score.Award.AwardName.Length != 0,
                    
                    });
                }
            }

        #endregion ================ load from disk ================

        #region ================ button click routed event handlers ================
        
        /// <summary>
        /// Checks every contest, then rebuilds the score list once for the full set.
        /// </summary>
        private void doCheckAll(object sender, ExecutedRoutedEventArgs e)
            {
            foreach (ContestInfo ci in contestInfos)
                ci.isSelected = true;
            loadScoresToReport();
            }
        /// <summary>
        /// With no contest checked, the rebuilt score list ends up empty.
        /// </summary>
        private void doClearAll(object sender, ExecutedRoutedEventArgs e)
            {
            foreach (ContestInfo ci in contestInfos)
                ci.isSelected = false;
            loadScoresToReport();
            }
        /// <summary>
        /// Matches the starting choice made in loadScoresToReport but also leaves "Disqualified"
        /// unchecked.
        /// </summary>
        private void doCheckAwards(object sender, ExecutedRoutedEventArgs e)
            {
            foreach (scoreInfo si in scoresToReport)
                si.isSelected = si.score.Award.AwardName.Length != 0 && si.score.Award.AwardName != "Disqualified";
            }
        /// <summary>
        /// Changes only the score checks; the contest set is unchanged, so no reload is needed.
        /// </summary>
        private void doClearAllAwards(object sender, ExecutedRoutedEventArgs e)
            {
            foreach (scoreInfo si in scoresToReport)
                si.isSelected = false;
            }
        private void doCheckAllAwards(object sender, ExecutedRoutedEventArgs e)
            {
            foreach (scoreInfo si in scoresToReport)
                si.isSelected = true;
            }
        #endregion ================ button click routed event handlers ================

        /// <summary>
        /// Reloads only when the sending checkbox has focus, which is the case when the user clicks
        /// it. Boxes that change without focus, as during the bulk updates in doCheckAll and
        /// doClearAll, are skipped here, and those handlers reload once on their own.
        /// </summary>
        private void doSelectedContestsChanged(object sender, RoutedEventArgs e)
            {
            if (sender is CheckBox && ((CheckBox)sender).IsFocused)
                loadScoresToReport();
            }

        #region ================ print preview save ================

        /// <summary>
        /// Sizes the pages to the printable area that the printer reports for the ticket chosen in
        /// the dialog. The table is built only after the user confirms, so cancelling does no disk
        /// reads.
        /// </summary>
        private void doPrint(object sender, ExecutedRoutedEventArgs e)
            {
            string ctl = "Selected Contests Report";

            PrintDialog pd = new PrintDialog();
            if (pd.ShowDialog() == true)
                {
                PrintQueue pq = pd.PrintQueue;
                PrintTicket pt = pq.DefaultPrintTicket;
                PrintCapabilities ca = pd.PrintQueue.GetPrintCapabilities(pd.PrintTicket);
                Size s = new Size(ca.PageImageableArea.ExtentWidth, ca.PageImageableArea.ExtentHeight);
                DocumentPaginator paginator = new ReportDocumentPaginator(getTable(), ctl, string.Empty, s, 48d);

                pd.PrintDocument(paginator, "PhotoContest Pro Print Job");
                }
            }
        private void doPreview(object sender, ExecutedRoutedEventArgs e)
            {
            string ctl = "Selected Contests Report";

            // Owned by the main window and shown modally, so this handler waits until the preview
            // closes.
            WinReportPreview win = new WinReportPreview(getTable(), ctl, string.Empty);
            win.Owner = Application.Current.MainWindow;

            win.ShowDialog();
            }
        private void doSaveAsText(object sender, ExecutedRoutedEventArgs e)
            {
            string ctl = "Selected Contests Report";
            // Builds the same table that is used for printing and preview, so all outputs share
            // one filter, sort and column set.
            TextReport.CreateReport(getTable(), null, ctl, string.Empty);
            }
        private void doSaveAsExcel(object sender, ExecutedRoutedEventArgs e)
            {
            string ctl = "Selected Contests Report";

            ExcelReport.CreateReport(getTable(), null, ctl, string.Empty);
            }

        /// <summary>
        /// Keys the checked scores by their text, the same key loadScoresToReport deduplicates on,
        /// so Add meets no duplicates. Then, for each checked contest, it reads the pictures again
        /// and keeps those whose score text is a key. A score that is checked but no longer found
        /// in any picture adds nothing.
        /// </summary>
        private DataTable getTable()
            {
            List<PicInfo> pis = new List<PicInfo>();
            Dictionary<string, scoreInfo> sis = new Dictionary<string, scoreInfo>();
            foreach (scoreInfo si in scoresToReport.Where(ss => ss.isSelected))
                sis.Add(si.scoreString, si);
            DataTable tb = new DataTable();
            foreach (ContestInfo ci in contestInfos.Where(c => c.isSelected))
                {
                List<Picture> allpics = Picture.GetPicturesFromDisk(ci.Contest.ContestID);
                foreach (Picture pict in allpics)
                    {
                    if (sis.ContainsKey(pict.Score.ToString()))
                        {
                        scoreInfo scrinf = sis[pict.Score.ToString()];
                        if (scrinf.isSelected)
                            {
                            // Loads the user profiles from disk again for every matching picture;
                            // when no profile matches, the club ID becomes an empty string.
                            UserProfile up = dataService.GetUserProfilesFromDisk().Where(a => a.UserProfileID == pict.UploadedByUserProfileID).FirstOrDefault();
                            PicInfo pi = new PicInfo()
                                {
                                ContestID = ci.Contest.ContestID,
                                ContestDate = Utils.DateNumberToDate(ci.Contest.ContestDateNumber),
                                ContestName = ci.Contest.ContestName,
                                PictureID = pict.PictureID,
                                PictureSizeString = string.IsNullOrEmpty(pict.FileSizeString) ? string.Empty : pict.FileSizeString,
                                OrgName = pict.OrgName,
                                PhotographerFirstName = pict.PhotographerFirstName,
                                PhotographerLastName = pict.PhotographerLastName,
                                ClubAssignedID = up != null ? up.ClubAssignedID : string.Empty,
                                UploadedByUserProfileID = pict.UploadedByUserProfileID,
                                Score = pict.Score,
                                Title = pict.Title,
                                ClassesString = pict.ClassesString,
                                DisplayOrder = pict.DisplayOrder,
                                };
                            pis.Add(pi);
                            }
                        }
                    }
                }
            
            // LINQ ordering is stable, so ties beyond the last key keep the gathering order:
            // contest order, then each contest's picture order.
            IEnumerable<PicInfo> picsToReport = pis.Select(pi => pi);
            switch (prefs.ReportSelectedContestsSortBy)
                {
                // For example, Smith, Ann comes before Smith, Bob; two pictures by the same person
                // are ordered by score, then by title.
                case "Photographer": picsToReport = picsToReport.OrderBy(pi => pi.PhotographerLastName).ThenBy(pi => pi.PhotographerFirstName).ThenBy(pi => pi.Score).ThenBy(pi => pi.Title); break;
                case "Organization": picsToReport = picsToReport.OrderBy(pi => pi.OrgName).ThenBy(pi => pi.PhotographerLastName).ThenBy(pi => pi.PhotographerFirstName).ThenBy(pi => pi.Score).ThenBy(pi => pi.Title); break;
                case "Contest Name": picsToReport = picsToReport.OrderBy(pi => pi.ContestName).ThenBy(pi => pi.Score).ThenBy(pi => pi.PhotographerLastName).ThenBy(pi => pi.PhotographerFirstName).ThenBy(pi => pi.Title); break;
                case "Contest Date": picsToReport = picsToReport.OrderBy(pi => pi.ContestDate).ThenBy(pi => pi.ContestName).ThenBy(pi => pi.Score).ThenBy(pi => pi.PhotographerLastName).ThenBy(pi => pi.PhotographerFirstName).ThenBy(pi => pi.Title); break;
                case "Title": picsToReport = picsToReport.OrderBy(pi => pi.Title).ThenBy(pi => pi.PhotographerLastName).ThenBy(pi => pi.PhotographerFirstName).ThenBy(pi=> pi.ContestDate).ThenBy(pi => pi.ContestName).ThenBy(pi => pi.Score); break;
                case "Score or Award": picsToReport = picsToReport.OrderBy(pi => pi.Score).ThenBy(pi => pi.PhotographerLastName).ThenBy(pi => pi.PhotographerFirstName).ThenBy(pi=> pi.ContestDate).ThenBy(pi => pi.ContestName); break;
                case "Display Order": picsToReport = picsToReport.OrderBy(pi => pi.DisplayOrder).ThenBy(pi => pi.PhotographerLastName).ThenBy(pi => pi.PhotographerFirstName).ThenBy(pi => pi.ContestDate).ThenBy(pi => pi.ContestName); break;

                }
            // Runs the deferred sort once so that the row loop below sees the final order.
            pis = new List<PicInfo>(picsToReport);

            // Every column is text, and columns are added in this fixed order. Each one is
            // conditional, so the set of columns depends on the prefs.
            if (prefs.ContestReportColumnPhotographer)
                tb.Columns.Add(new DataColumn("Photographer", typeof(string)));
            if (prefs.ContestReportColumnPhotographerFirstName)
                tb.Columns.Add(new DataColumn("First Name", typeof(string)));
            if (prefs.ContestReportColumnPhotographerLastName)
                tb.Columns.Add(new DataColumn("Last Name", typeof(string)));
            if (prefs.ContestReportColumnClubAssignedID)
                tb.Columns.Add(new DataColumn("Club User ID", typeof(string)));

            if (prefs.ContestReportColumnSubmitterFullName)
                tb.Columns.Add(new DataColumn("Submitter", typeof(string)));
            if (prefs.ContestReportColumnSubmitterFirstName)
                tb.Columns.Add(new DataColumn("Submitter First Name", typeof(string)));
            if (prefs.ContestReportColumnSubmitterLastName)
                tb.Columns.Add(new DataColumn("Submitter Last Name", typeof(string)));
            if (prefs.ContestReportColumnSubmitterEmail)
                tb.Columns.Add(new DataColumn("Submitter Email", typeof(string)));
            if (prefs.ContestReportColumnOrganization)
                tb.Columns.Add(new DataColumn("Organization", typeof(string)));
            if (prefs.ContestReportColumnContestName)
                tb.Columns.Add(new DataColumn("Contest Name", typeof(string)));
            if (prefs.ContestReportColumnContestDate)
                tb.Columns.Add(new DataColumn("Date", typeof(string)));
            if (prefs.ContestReportColumnTitle)
                tb.Columns.Add(new DataColumn("Title", typeof(string)));
            if (prefs.ContestReportColumnAwardOrScore)
                tb.Columns.Add(new DataColumn("Award/Score", typeof(string)));
            if (prefs.ContestReportColumnScore)
                tb.Columns.Add(new DataColumn("Numeric Score", typeof(string)));
            if (prefs.ContestReportColumnAward)
                tb.Columns.Add(new DataColumn("Award", typeof(string)));
            if (prefs.ContestReportColumnContestID)
                tb.Columns.Add(new DataColumn("Contest ID", typeof(string)));
            if (prefs.ContestReportColumnPictureID)
                tb.Columns.Add(new DataColumn("Picture ID", typeof(string)));
            if (prefs.ContestReportColumnPictureSize)
                tb.Columns.Add(new DataColumn("Picture Size", typeof(string)));
            if (prefs.ContestReportColumnDisplayOrder)
                tb.Columns.Add(new DataColumn("Display Order", typeof(string)));

            // Values are written by position, so this block must test the same prefs in the same
            // order as the column block above. If only Photographer and Title are on, Title is
            // column 1 and is written to row[1]; adding or moving a column means changing both
            // blocks together.
            foreach (PicInfo pi in pis)
                {
                int i = 0;
                DataRow row = tb.NewRow();
                if (prefs.ContestReportColumnPhotographer)
                    row[i++] = pi.PhotographerFullName;
                if (prefs.ContestReportColumnPhotographerFirstName)
                    row[i++] = pi.PhotographerFirstName;
                if (prefs.ContestReportColumnPhotographerLastName)
                    row[i++] = pi.PhotographerLastName;
                if (prefs.ContestReportColumnClubAssignedID)
                    row[i++] = pi.ClubAssignedID;
                if (prefs.ContestReportColumnSubmitterFullName)
                    {
                    // Each submitter column looks up the profile separately by
                    // UploadedByUserProfileID and writes an empty string when none is found.
                    UserProfile up = UserProfile.getUserProfile(pi.UploadedByUserProfileID);
                    row[i++] = up != null ? up.FullName : string.Empty;
                    }
                if (prefs.ContestReportColumnSubmitterFirstName)
                    {
                    UserProfile up = UserProfile.getUserProfile(pi.UploadedByUserProfileID);
                    row[i++] = up != null ? up.FirstName : string.Empty;
                    }
                if (prefs.ContestReportColumnSubmitterLastName)
                    {
                    UserProfile up = UserProfile.getUserProfile(pi.UploadedByUserProfileID);
                    row[i++] = up != null ? up.LastName : string.Empty;
                    }
                if (prefs.ContestReportColumnSubmitterEmail)
                    {
                    UserProfile up = UserProfile.getUserProfile(pi.UploadedByUserProfileID);
                    row[i++] = up != null ? up.Email : string.Empty;
                    }
                if (prefs.ContestReportColumnOrganization)
                    row[i++] = pi.OrgName;
                if (prefs.ContestReportColumnContestName)
                    row[i++] = pi.ContestName;
                // ToShortDateString uses the current culture's short date format, so the text
                // differs between machine locales.
                if (prefs.ContestReportColumnContestDate)
                    row[i++] = pi.ContestDate.ToShortDateString();
                if (prefs.ContestReportColumnTitle)
                    row[i++] = pi.Title;
                if (prefs.ContestReportColumnAwardOrScore)
                    row[i++] = pi.Score.ToLongString();
                if (prefs.ContestReportColumnScore)
                    row[i++] = pi.Score.ToNumericString();
                if (prefs.ContestReportColumnAward)
                    row[i++] = pi.Score.Award.AwardName;
                if (prefs.ContestReportColumnContestID)
                    row[i++] = pi.ContestID;
                if (prefs.ContestReportColumnPictureID)
                    row[i++] = pi.PictureID;
                if (prefs.ContestReportColumnPictureSize)
                    row[i++] = pi.PictureSizeString;
                if (prefs.ContestReportColumnDisplayOrder)
                    row[i++] = pi.DisplayOrder.ToString();
                tb.Rows.Add(row);
                }
            // Marks all added rows as unchanged before the table is handed to the report code.
            tb.AcceptChanges();
            return tb;
            }

        #endregion ================ print preview save ================
        }
    }
