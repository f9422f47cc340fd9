/*
 * Builds a report of contest pictures filtered by date range and organization, and turns the rows
 * the user picks into a DataTable for printing, previewing or saving as Excel or text. Changing
 * startDate, endDate or selectedOrgName rebuilds the checklist of distinct scores found in the
 * matching contests, and the user ticks which scores to include. getTable walks the same contests
 * again and keeps pictures whose score string matches a ticked entry. It then sorts them by
 * prefs.ReportSortBy and adds columns according to the prefs column flags. LoadedCommand sets the
 * dates and the organization list, and the output commands all share getTable and the same title
 * and date-range subtitle.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Printing;
using System.Windows.Documents;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using System.Windows.Controls;

using DalbeLia;
using DalbeLia.Model;


namespace DalbeLia.ViewModel
{
    /// <summary>
    /// Holds the filter state and the score checklist. Each reload reads contests from the data
    /// service cache and pictures from disk, so every filter change scans all the pictures of every
    /// matching contest.
    /// </summary>
    public class PicturesByPhotographerReportViewModel : ViewModelBase
    {
        /// <summary>
        /// A name paired with a selection flag, raising change notifications before and after each
        /// real change so a bound checklist can track it.
        /// </summary>
        public class SelectableColumn : ObservableObject
        {
            private String _name = string.Empty;
            public String name { get { return _name; } set { if (_name != value) { RaisePropertyChanging(namePropertyName); _name = value; RaisePropertyChanged(namePropertyName); } } }
            public const string namePropertyName = "name";

            private Boolean _isSelected = false;
            public bool isSelected { get { return _isSelected; } set { if (_isSelected != value) { RaisePropertyChanging(isSelectedPropertyName); _isSelected = value; RaisePropertyChanged(isSelectedPropertyName); } } }
            public const string isSelectedPropertyName = "isSelected";
        }


        /// <summary>
        /// Taken from DataService.ds in the constructor and used by every load and by getTable.
        /// </summary>
        private readonly IDataService dataService = null;
        
        
        /// <summary>
        /// Loaded once in the constructor. getTable reads the sort key and every column flag from
        /// it at each call, so changes made to this object show up in the next output.
        /// </summary>
        private Prefs _prefs = null;
        public Prefs prefs { get { return _prefs; } set { if (_prefs != value) { RaisePropertyChanging(prefsPropertyName); _prefs = value; RaisePropertyChanged(prefsPropertyName); } } }
        public const string prefsPropertyName = "prefs";

        /// <summary>
        /// Both dates default to today, so until LoadedCommand runs the range covers a single day.
        /// </summary>
        private DateTime _startDate = DateTime.Today;
        /// <summary>
        /// Assigning a different date reloads the score checklist at once. Assigning the same date
        /// skips both the notification and the reload.
        /// </summary>
        public DateTime startDate { get { return _startDate; } set { if (_startDate != value) { RaisePropertyChanging(startDatePropertyName); _startDate = value; RaisePropertyChanged(startDatePropertyName); loadAll(); } } }
        public const string startDatePropertyName = "startDate";

        private DateTime _endDate = DateTime.Today;
        public DateTime endDate { get { return _endDate; } set { if (_endDate != value) { RaisePropertyChanging(endDatePropertyName); _endDate = value; RaisePropertyChanged(endDatePropertyName); loadAll(); } } }
        public const string endDatePropertyName = "endDate";

        private ObservableCollection<String> _orgNames = new ObservableCollection<String>();
        public ObservableCollection<String> orgNames { get { return _orgNames; } set { if (_orgNames != value) { RaisePropertyChanging(orgNamesPropertyName); _orgNames = value; RaisePropertyChanged(orgNamesPropertyName); } } }
        public const string orgNamesPropertyName = "orgNames";

        private String _selectedOrgName = string.Empty;
        /// <summary>
        /// "All" disables the organization filter. Any other value must equal a contest's OrgName
        /// exactly for that contest to be included.
        /// </summary>
        public String selectedOrgName { get { return _selectedOrgName; } set { if (_selectedOrgName != value) { RaisePropertyChanging(selectedOrgNamePropertyName); _selectedOrgName = value; RaisePropertyChanged(selectedOrgNamePropertyName); loadAll();  } } }
        public const string selectedOrgNamePropertyName = "selectedOrgName";

        /// <summary>
        /// Cleared and refilled in place by loadScoresToReport rather than replaced, so views bound
        /// to this instance see each change.
        /// </summary>
        private ObservableCollection<scoreInfo> _scoresToReport = new ObservableCollection<scoreInfo>();
        public ObservableCollection<scoreInfo> scoresToReport { get { return _scoresToReport; } set { if (_scoresToReport != value) { RaisePropertyChanging(scoresToReportPropertyName); _scoresToReport = value; RaisePropertyChanged(scoresToReportPropertyName); } } }
        public const string scoresToReportPropertyName = "scoresToReport";

        /// <summary>
        /// These strings must match the case labels in getTable's sort switch; a ReportSortBy value
        /// outside this set leaves rows in the order they were collected.
        /// </summary>
        private ObservableCollection<String> _sortBys = new ObservableCollection<String>() { "Photographer", "Organization", "Contest Name", "Contest Date", "Title", "Score or Award" };
        public ObservableCollection<String> sortBys { get { return _sortBys; } set { if (_sortBys != value) { RaisePropertyChanging(sortBysPropertyName); _sortBys = value; RaisePropertyChanged(sortBysPropertyName); } } }
        public const string sortBysPropertyName = "sortBys";
        
        private RelayCommand _LoadedCommand;
        public RelayCommand LoadedCommand
        {
            get
            {
                // loadDates runs before loadOrgNames. Each date assignment and the later
                // selectedOrgName assignment can each trigger a full reload through the setters,
                // so one load may rebuild the checklist up to three times.
                return _LoadedCommand ?? (_LoadedCommand = new RelayCommand(() =>
                {
                    loadDates();
                    loadOrgNames();
                }));
            }
        }

        private RelayCommand _CheckAwardsCommand;
        public RelayCommand CheckAwardsCommand
        {
            get
            {
                return _CheckAwardsCommand ?? (_CheckAwardsCommand = new RelayCommand(() =>
                {
                    // Ticks only scores with a non-empty award name other than "Disqualified". For
                    // example, an award named "Disqualified" becomes unticked, a plain numeric
                    // score with an empty award name becomes unticked, and any other named award
                    // becomes ticked.
                    foreach (scoreInfo sInfo in scoresToReport) 
                        sInfo.isSelected = (sInfo.score.Award.AwardName.Length > 0 && sInfo.score.Award.AwardName != "Disqualified");
                }));
            }
        }

        private RelayCommand _CheckAllCommand;
        public RelayCommand CheckAllCommand
        {
            get
            {
                return _CheckAllCommand ?? (_CheckAllCommand = new RelayCommand(() =>
                {
                    // Overwrites every tick, including ones set by hand or by CheckAwardsCommand.
                    foreach (scoreInfo sInfo in scoresToReport) sInfo.isSelected = true;
                }));
            }
        }

        private RelayCommand _ClearAllCommand;
        public RelayCommand ClearAllCommand
        {
            get
            {
                return _ClearAllCommand ?? (_ClearAllCommand = new RelayCommand(() =>
                {
                    // With nothing ticked, getTable still returns a table with its columns but no
                    // rows.
                    foreach (scoreInfo sInfo in scoresToReport) sInfo.isSelected = false;
                }));
            }
        }

        private RelayCommand _PrintCommand;
        public RelayCommand PrintCommand
        {
            get
            {
                return _PrintCommand ?? (_PrintCommand = new RelayCommand(() =>
                {
                    // Printing does not depend on a current contest. The page header uses the
                    // report's title and date range.
                    if (dataService != null)
                    {
                        string reportName = "Pictures by Photographer Report";
                        // The subtitle is the two dates in short date format joined by " - ", and
                        // it is rebuilt from the current properties on each run.
                        string reportSubtitle = startDate.ToShortDateString() + " - " + endDate.ToShortDateString();

                        PrintDialog printDlg = new System.Windows.Controls.PrintDialog();
                        Nullable<Boolean> result = printDlg.ShowDialog();
                        // ShowDialog returns a nullable bool, so only an explicit true continues.
                        // Cancelling or closing the dialog never builds the table.
                        if (result == true)
                        {
                            PrintQueue pq = printDlg.PrintQueue;
                            PrintTicket pt = pq.DefaultPrintTicket;

                            // The capabilities are queried for the ticket chosen in the dialog,
                            // and the page size passed on is the imageable area's width and height
                            // rather than the full paper size.
                            PrintCapabilities caps = printDlg.PrintQueue.GetPrintCapabilities(printDlg.PrintTicket);
                            Size pageSize = new Size(caps.PageImageableArea.ExtentWidth, caps.PageImageableArea.ExtentHeight);

                            // The table is built only now, after the printer is chosen, so it
                            // reflects the ticks and prefs at this moment.
                            DocumentPaginator dp = new ReportDocumentPaginator(getTable(), reportName, reportSubtitle, pageSize, 48d);

                            printDlg.PrintDocument(dp, "PhotoContest Pro Print Job");
                        }
                    }
                }));
            }
        }

        private RelayCommand _PreviewCommand;
        public RelayCommand PreviewCommand
        {
            get
            {
                return _PreviewCommand ?? (_PreviewCommand = new RelayCommand(() =>
                {
                    string reportName = "Pictures by Photographer Report";
                    string dateRange = startDate.ToShortDateString() + " - " + endDate.ToShortDateString();

                    // Shown modally with the main window as owner, so the report screen waits
                    // until the preview closes.
                    WinReportPreview win = new WinReportPreview(getTable(), reportName, dateRange);
                    win.Owner = Application.Current.MainWindow;
                    win.ShowDialog();
                }));
            }
        }

        private RelayCommand _SaveAsExcelCommand;
        public RelayCommand SaveAsExcelCommand
        {
            get
            {
                return _SaveAsExcelCommand ?? (_SaveAsExcelCommand = new RelayCommand(() =>
                {
                    string reportName = "Pictures by Photographer Report";
                    string dateRange = startDate.ToShortDateString() + " - " + endDate.ToShortDateString();

                    // Each export calls getTable again, so the file reflects the current ticks,
                    // sort key and column flags.
                    ExcelReport.CreateReport(getTable(), null, reportName, dateRange);
                }));
            }
        }

        private RelayCommand _SaveAsTextCommand;
        public RelayCommand SaveAsTextCommand
        {
            get
            {
                return _SaveAsTextCommand ?? (_SaveAsTextCommand = new RelayCommand(() =>
                {
                    string reportName = "Pictures by Photographer Report";
                    string dateRange = startDate.ToShortDateString() + " - " + endDate.ToShortDateString();

                    // Uses the same title and date-range text as the Excel export, so both outputs
                    // carry identical headings.
                    TextReport.CreateReport(getTable(), null, reportName, dateRange);
                }));
            }
        }

        
        /// <summary>
        /// Setting prefs here goes through its setter and raises the usual notifications. No
        /// contest data is loaded until LoadedCommand runs.
        /// </summary>
        public PicturesByPhotographerReportViewModel()
        {
            dataService = DataService.ds;
            prefs = dataService.GetPrefs();
        }

        /// <summary>
        /// Called from the startDate, endDate and selectedOrgName setters whenever one of them
        /// actually changes.
        /// </summary>
        private void loadAll()
        {
            loadScoresToReport();
            loadColumnsToReport();
        }

        private void loadOrgNames()
        {
            // Lists the distinct organization names of scored contests only, sorted by name, with
            // "All" added as the first entry.
            orgNames = new ObservableCollection<string>(dataService.GetContestsFromCache().Where(ctst => ctst.IsScored).OrderBy(ctst => ctst.OrgName).Select(ctst => ctst.OrgName).Distinct());
            orgNames.Insert(0, "All");
            // Selects the current organization, which reloads the checklist if the name differs
            // from the previous selection. If it is unchanged, no reload happens here.
            selectedOrgName = dataService.CurrentOrg.OrgName;
        }
        
        private void loadScoresToReport()
        {
            // The checklist is emptied first, so ticks set earlier are lost and each score's tick
            // is recomputed below.
            scoresToReport.Clear();

            // Scores are deduplicated by their string form, so two pictures whose scores print the
            // same text share one checklist entry. Only the first Score object seen for that text
            // is kept.
            Dictionary<string, Score> dictReportScores = new Dictionary<string, Score>();
            // Both date bounds are inclusive, compared as date numbers. If startDate is later than
            // endDate, no contest matches and the checklist stays empty.
            foreach (Contest cont in dataService.GetContestsFromCache().Where(cc => cc.ContestDateNumber >= Utils.DateToDateNumber(startDate) && cc.ContestDateNumber <= Utils.DateToDateNumber(endDate) && (selectedOrgName == "All" || cc.OrgName == selectedOrgName)))
            {
                List<Picture> pics = Picture.GetPicturesFromDisk(cont.ContestID);
                foreach (Picture pic in pics)
                {
                    if (!dictReportScores.ContainsKey(pic.Score.ToString())) dictReportScores.Add(pic.Score.ToString(), pic.Score);
                }
            }

            // Ordered by Score's default comparison, which is resolved when the sequence is
            // enumerated in the next line.
            IEnumerable<Score> reportScores = dictReportScores.Values.OrderBy(ss => ss);
            // The initial tick is any non-empty award name. Unlike CheckAwardsCommand, this rule
            // does not exclude "Disqualified".
            foreach (Score rs in reportScores) scoresToReport.Add(new scoreInfo() { scoreString = rs.ToString(), score = rs, isSelected = (rs.Award.AwardName.Length > 0) });
        }
        
        /// <summary>
        /// Builds only a local array of column names. The columns in the output come from the prefs
        /// flags in getTable instead.
        /// </summary>
        private void loadColumnsToReport()
        {
            ObservableCollection<SelectableColumn> scs = new ObservableCollection<SelectableColumn>();
            String[] allColumns = { "Photographer", "Photographer First Name", "Photographer Last Name", "Organization", "Class", "Contest Name", "Contest Date", "Title", "Award/Score", "Numeric Score", "Class", "ContestID", "PictureID" };
        }

        private void loadDates()
        {
            try
            {
                // Min and Max are taken over all cached contests, ignoring the organization
                // filter. Each assignment goes through its setter and reloads the checklist.
                startDate = Utils.DateNumberToDate(dataService.GetContestsFromCache().Select(cc => cc.ContestDateNumber).Min());
                endDate = Utils.DateNumberToDate(dataService.GetContestsFromCache().Select(cc => cc.ContestDateNumber).Max());
            }
            catch (Exception ex) { string message = ex.Message; }
        }
        

        /// <summary>
        /// Builds the report rows from the ticked checklist entries, sorted and laid out according
        /// to prefs. The result is a new table on each call, with all values stored as strings.
        /// </summary>
        private DataTable getTable()
        {
            List<picInfo> pInfos = new List<picInfo>();

            Dictionary<string, scoreInfo> dictReportScores = new Dictionary<string, scoreInfo>();
            // The keys here are distinct because loadScoresToReport already deduplicated entries
            // by this same string.
            foreach (scoreInfo sInfo in scoresToReport.Where(ss => ss.isSelected)) dictReportScores.Add(sInfo.scoreString, sInfo);

            DataTable dt = new DataTable();
            // Uses the same date and organization filter as loadScoresToReport. Pictures are
            // reread from disk, so they are matched against the checklist by score string rather
            // than by object.
            foreach (Contest cont in dataService.GetContestsFromCache().Where(cc => cc.ContestDateNumber >= Utils.DateToDateNumber(startDate) && cc.ContestDateNumber <= Utils.DateToDateNumber(endDate) && (selectedOrgName == "All" || cc.OrgName == selectedOrgName)))
            {
                List<Picture> pics = Picture.GetPicturesFromDisk(cont.ContestID);
                foreach (Picture pict in pics)
                {
                    // A picture is kept when its score's string form equals a ticked entry's
                    // string. For example, a ticked entry whose string is "12" matches every
                    // picture in range whose score prints as "12".
                    if (dictReportScores.ContainsKey(pict.Score.ToString()))
                    {
                        scoreInfo sInfo = dictReportScores[pict.Score.ToString()];

                        if (sInfo.isSelected)
                        {
                            UserProfile profile = dataService.GetUserProfilesFromDisk().Where(a => a.UserProfileID == pict.UploadedByUserProfileID).FirstOrDefault();
                            picInfo pInfo = new picInfo()
                            {
                                contestID = cont.ContestID,
                                contestDate = Utils.DateNumberToDate(cont.ContestDateNumber),
                                contestName = cont.ContestName,

                                pictureID = pict.PictureID,
                                orgName = pict.OrgName,
                                photographerFirstName = pict.PhotographerFirstName,
                                photographerLastName = pict.PhotographerLastName,
                                uploadedByUserProfileID = pict.UploadedByUserProfileID,
                                score = pict.Score,
                                title = pict.Title,
                                classesString = pict.ClassesString
                            };
                            pInfos.Add(pInfo);
                        }
                    }
                }
            }

            IEnumerable<picInfo> picInfosOrdered = pInfos.Select(pi => pi);
            // Each case sets a primary key and tie-breakers. A value with no matching case leaves
            // the order contest by contest, and within each contest, picture by picture.
            switch (prefs.ReportSortBy)
            {
                case "Photographer":
                    {
                        // Photographer order is last name, then first name, then score, then
                        // title. So for one photographer, their pictures group together and are
                        // ordered by score.
                        picInfosOrdered = picInfosOrdered.OrderBy(pi => pi.photographerLastName).ThenBy(pi => pi.photographerFirstName).ThenBy(pi => pi.score).ThenBy(pi => pi.title);
                        break;
                    }
                case "Organization":
                    {
                        picInfosOrdered = picInfosOrdered.OrderBy(pi => pi.orgName).ThenBy(pi => pi.photographerLastName).ThenBy(pi => pi.photographerFirstName).ThenBy(pi => pi.score).ThenBy(pi => pi.title);
                        break;
                    }
                case "Contest Name":
                    {
                        picInfosOrdered = picInfosOrdered.OrderBy(pi => pi.contestName).ThenBy(pi => pi.score).ThenBy(pi => pi.photographerLastName).ThenBy(pi => pi.photographerFirstName).ThenBy(pi => pi.title);
                        break;
                    }
                case "Contest Date":
                    {
                        picInfosOrdered = picInfosOrdered.OrderBy(pi => pi.contestDate).ThenBy(pi => pi.contestName).ThenBy(pi => pi.score).ThenBy(pi => pi.photographerLastName).ThenBy(pi => pi.photographerFirstName).ThenBy(pi => pi.title);
                        break;
                    }
                case "Title":
                    {
                        picInfosOrdered = picInfosOrdered.OrderBy(pi => pi.title).ThenBy(pi => pi.photographerLastName).ThenBy(pi => pi.photographerFirstName).ThenBy(pi => pi.contestDate).ThenBy(pi => pi.contestName).ThenBy(pi => pi.score);
                        break;
                    }
                case "Score or Award":
                    {
                        picInfosOrdered = picInfosOrdered.OrderBy(pi => pi.score).ThenBy(pi => pi.photographerLastName).ThenBy(pi => pi.photographerFirstName).ThenBy(pi => pi.contestDate).ThenBy(pi => pi.contestName);
                        break;
                    }
            }
            // Materializes the sort once, so the deferred ordering is not run again for each row.
            pInfos = new List<picInfo>(picInfosOrdered);
            
            // Columns are added in a fixed order, and the row loop below must test the same flags
            // in the same order. Otherwise values would land under the wrong headings.
            if (prefs.ContestReportColumnPhotographer) dt.Columns.Add(new DataColumn("Photographer", Type.GetType("System.String")));
            if (prefs.ContestReportColumnPhotographerFirstName) dt.Columns.Add(new DataColumn("First Name", Type.GetType("System.String")));
            if (prefs.ContestReportColumnPhotographerLastName) dt.Columns.Add(new DataColumn("Last Name", Type.GetType("System.String")));
            if (prefs.ContestReportColumnSubmitterFullName) dt.Columns.Add(new DataColumn("Submitter", Type.GetType("System.String")));
            if (prefs.ContestReportColumnSubmitterFirstName) dt.Columns.Add(new DataColumn("Submitter First Name", Type.GetType("System.String")));
            if (prefs.ContestReportColumnSubmitterLastName) dt.Columns.Add(new DataColumn("Submitter Last Name", Type.GetType("System.String")));
            if (prefs.ContestReportColumnSubmitterEmail) dt.Columns.Add(new DataColumn("Submitter Email", Type.GetType("System.String")));
            if (prefs.ContestReportColumnOrganization) dt.Columns.Add(new DataColumn("Organization", Type.GetType("System.String")));
            if (prefs.ContestReportColumnClassesString) dt.Columns.Add(new DataColumn("Class", Type.GetType("System.String")));
            if (prefs.ContestReportColumnContestName) dt.Columns.Add(new DataColumn("Contest Name", Type.GetType("System.String")));
            if (prefs.ContestReportColumnContestDate) dt.Columns.Add(new DataColumn("Date", Type.GetType("System.String")));
            if (prefs.ContestReportColumnTitle) dt.Columns.Add(new DataColumn("Title", Type.GetType("System.String")));
            if (prefs.ContestReportColumnAwardOrScore) dt.Columns.Add(new DataColumn("Award/Score", Type.GetType("System.String")));
            if (prefs.ContestReportColumnScore) dt.Columns.Add(new DataColumn("Numeric Score", Type.GetType("System.String")));
            if (prefs.ContestReportColumnAward) dt.Columns.Add(new DataColumn("Award", Type.GetType("System.String")));
            if (prefs.ContestReportColumnContestID) dt.Columns.Add(new DataColumn("Contest ID", Type.GetType("System.String")));
            if (prefs.ContestReportColumnPictureID) dt.Columns.Add(new DataColumn("Picture ID", Type.GetType("System.String")));

            foreach (picInfo pInfo in pInfos)
            {
                // colIndex advances only for enabled columns. For example, with only Photographer
                // and Title enabled, the full name goes to index 0 and the title to index 1.
                int colIndex = 0;
                DataRow newRow = dt.NewRow();
                if (prefs.ContestReportColumnPhotographer) newRow[colIndex++] = pInfo.photographerFullName;
                if (prefs.ContestReportColumnPhotographerFirstName) newRow[colIndex++] = pInfo.photographerFirstName;
                if (prefs.ContestReportColumnPhotographerLastName) newRow[colIndex++] = pInfo.photographerLastName;
                if (prefs.ContestReportColumnSubmitterFullName)
                {
                    // The submitter profile is looked up separately for each submitter column, and
                    // a missing profile yields an empty string.
                    UserProfile up = UserProfile.getUserProfile(pInfo.uploadedByUserProfileID);
                    newRow[colIndex++] = up != null ? up.FullName : string.Empty;
                }
                if (prefs.ContestReportColumnSubmitterFirstName)
                {
                    UserProfile up = UserProfile.getUserProfile(pInfo.uploadedByUserProfileID);
                    newRow[colIndex++] = up != null ? up.FirstName : string.Empty;
                }
                if (prefs.ContestReportColumnSubmitterLastName)
                {
                    UserProfile up = UserProfile.getUserProfile(pInfo.uploadedByUserProfileID);
                    newRow[colIndex++] = up != null ? up.LastName : string.Empty;
                }
                if (prefs.ContestReportColumnSubmitterEmail)
                {
                    UserProfile up = UserProfile.getUserProfile(pInfo.uploadedByUserProfileID);
                    newRow[colIndex++] = up != null ? up.Email : string.Empty;
                }
                if (prefs.ContestReportColumnOrganization) newRow[colIndex++] = pInfo.orgName;
                // The raw class string is turned into display text by
                // Utils.ClassesStringToFriendlyString before being stored.
                if (prefs.ContestReportColumnClassesString) newRow[colIndex++] = Utils.ClassesStringToFriendlyString(pInfo.classesString);
                if (prefs.ContestReportColumnContestName) newRow[colIndex++] = pInfo.contestName;
                if (prefs.ContestReportColumnContestDate) newRow[colIndex++] = pInfo.contestDate.ToShortDateString();
                if (prefs.ContestReportColumnTitle) newRow[colIndex++] = pInfo.title;
                // Score fills up to three columns: its long string form, its numeric string form
                // and its award name, each controlled by its own flag.
                if (prefs.ContestReportColumnAwardOrScore) newRow[colIndex++] = pInfo.score.ToLongString();
                if (prefs.ContestReportColumnScore) newRow[colIndex++] = pInfo.score.ToNumericString();
                if (prefs.ContestReportColumnAward) newRow[colIndex++] = pInfo.score.Award.AwardName;
                if (prefs.ContestReportColumnContestID) newRow[colIndex++] = pInfo.contestID;
                if (prefs.ContestReportColumnPictureID) newRow[colIndex++] = pInfo.pictureID;

                dt.Rows.Add(newRow);
            }

            // Marks every added row as unchanged, so consumers see a table with no pending edits.
            dt.AcceptChanges();
            return dt;
        }
    }
}
