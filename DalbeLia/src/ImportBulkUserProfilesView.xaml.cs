/*
 * Lets the user pick an Excel or CSV spreadsheet and imports its rows as user profiles for the
 * current user's organisation, on a background worker. selectExcelFile shows the open dialog and
 * passes the chosen path to importSpreadsheet. importSpreadsheet sets isBusy, clears importStatus
 * and starts the worker with the file name and a snapshot of all profiles on disk. The worker
 * parses the sheet into a string DataTable, checks the required columns, validates each row, skips
 * emails already used in the organisation and saves the rest. It reports back only through
 * ReportProgress codes, which the UI-thread handler turns into status lines, a replaced error
 * message or an added profile; completion clears isBusy.
 */
#define ICollectionView_WithoutBackcasts
#define ICollectionView_LiveShaping
#define IEditableCollectionView_WithoutNewItemPlaceholderPosition
#define should_com_exportdosearchresults_work
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for ImportBulkUserProfilesView.xaml
    /// </summary>
    public partial class ImportBulkUserProfilesView : System.Windows.Controls.UserControl, IDoNotCache
    {
    #region dependency properties

        #region isBusy

        /// <summary>
        /// Bound flag that is true while an import runs; it disables the select-file command and is
        /// cleared only when the worker completes.
        /// </summary>
        public bool isBusy
        {
            get { return (bool)GetValue(isBusyProperty); }
            set { SetValue(isBusyProperty, value); }
        }

        public static readonly System.Windows.DependencyProperty isBusyProperty = System.Windows.DependencyProperty.Register("isBusy", typeof(bool), typeof(ImportBulkUserProfilesView), new System.Windows.FrameworkPropertyMetadata(false));

        #endregion // isBusy

        #region importStatus

        /// <summary>
        /// Multi-line log of the current import shown to the user; it is cleared at the start of
        /// each import and built up from progress reports.
        /// </summary>
        public string importStatus
        {
            get { return (string)GetValue(importStatusProperty); }
            set { SetValue(importStatusProperty, value); }
        }

        public static readonly System.Windows.DependencyProperty importStatusProperty = System.Windows.DependencyProperty.Register("importStatus", typeof(string), typeof(ImportBulkUserProfilesView), new System.Windows.FrameworkPropertyMetadata(string.Empty));

        #endregion // importStatus

    #endregion // dependency properties

        /// <summary>
        /// Shared data service taken from Model.DataService.ds; it supplies the profile list on
        /// disk and the current user's organisation.
        /// </summary>
        private readonly Model.IDataService dataService;

        public ImportBulkUserProfilesView()
        {
            InitializeComponent();

            this.dataService = Model.DataService.ds;

            ((System.Windows.FrameworkElement)this.Content).DataContext = this;
        }

    #region menu item click handlers

        private void canSelectExcelFile(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // Allows one import at a time: the command is disabled while isBusy is set.
            e.CanExecute = this.isBusy == false;
        }

        private void doSelectExcelFile(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            selectExcelFile();
        }

        private void selectExcelFile()
        {
            var dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.CheckPathExists = true;
            dlg.ValidateNames = false;
            dlg.DefaultExt = ".xlsx";
            dlg.AddExtension = true;
            dlg.Filter = "Excel Spreadsheet|*.xlsx;*.xls";
            dlg.FileName = string.Empty;
            dlg.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            // When running under the debugger, the dialog opens in a fixed development folder
            // instead of the user's documents folder.
            if (Utils.IsDebugging)
                dlg.InitialDirectory = @"C:\Vs.Net2012Projects\PhotoContestPro2015";
            dlg.FilterIndex = 1;

            var result = dlg.ShowDialog();
            // ShowDialog returns a nullable bool, so only an explicit true starts an import;
            // cancelling or closing the dialog does nothing.
            if (result == true) {
                // Open document
                string filename = dlg.FileName;

                importSpreadsheet(filename);
            }
        }

        private void importSpreadsheet(string fileName)
        {
            // Status is cleared and isBusy is set on the UI thread before the worker starts, so
            // the command stays disabled for the whole run.
            this.importStatus = string.Empty;
            this.isBusy = true;

            var worker = new System.ComponentModel.BackgroundWorker();
            worker.WorkerReportsProgress = true;

            worker.DoWork += (s, e) => {
                // 20-Jun-2017 I put all background thread code in this event handler rather than a function like
                // doDataLoad(dataTblName) because I don't like to leave bg threads half implemented. 

                // 0=Progress string
                // 1=Error string
                // 2=UserProfile

                worker.ReportProgress(0, "Started");

                // Arguments arrive as object[] { file name, profiles array }, in the order built
                // at RunWorkerAsync below.
                var importFileName = (string)((object[])e.Argument)[0];
                var currentProfilesFromDisk = (Model.UserProfile[])((object[])e.Argument)[1];

                // Duplicate detection considers only profiles of the current user's organisation,
                // read once before any row is processed.
                var profilesInOrg=
                    this.dataService.GetUserProfilesFromDisk().Where(p=> p.OrgName == this.dataService.CurrentUserProfile.OrgName).ToArray();

                bool isFirstReadOfData = true;
                var tbl = new System.Data.DataTable();

                try {
                    using (var stream = System.IO.File.OpenRead(importFileName)) {
                        // The reader type is chosen by extension through isFileCSV; anything other
                        // than .xls or .xlsx is parsed as CSV.
                        using (var reader = isFileCSV(importFileName) ? ExcelDataReader.ExcelReaderFactory.CreateCsvReader(stream) : ExcelDataReader.ExcelReaderFactory.CreateReader(stream)) {
                            do {
                                while (reader.Read()) {
                                    // The first row read becomes the column names, each typed as
                                    // string. The flag is never reset, so every row of a later
                                    // sheet reached through NextResult is added as data.
                                    if (isFirstReadOfData) {
                                        for (int i = 0; i < reader.FieldCount; i++) {
                                            tbl.Columns.Add(new System.Data.DataColumn((reader.GetValue(i) ?? string.Empty).ToString(), typeof(string)));
                                        }
                                        isFirstReadOfData = false;

                                    } else {
                                        var dtRow = tbl.NewRow();

                                        for (int j = 0; j < reader.FieldCount; j++)
                                            dtRow[j] = (reader.GetValue(j) ?? string.Empty).ToString().Trim();

                                        tbl.Rows.Add(dtRow);
                                    }
                                }
                            } while (reader.NextResult());
                        }
                    }
                    tbl.AcceptChanges();

                    worker.ReportProgress(0, "File parsed");

                } catch (Exception ex) {
                    // Code 1 replaces the whole status text with the error message; setting
                    // e.Result and returning ends the worker before any validation.
                    worker.ReportProgress(1, ex.Message);
                    e.Result = ex;
                    return;
                }

                // 30-Jun-2017 There will be a few hardcoded literal strings below. I looked into how other folks validate
                // the first row of a datatable (always uses column indexes). But I prefer column names so I got to write my
                // own routine. Then I had to name the column headers as literals, so such is life.

                var hasFirstName = false;
                var hasLastName = false;
                var hasEmail = false;
                var hasPhone = false;
                var hasCellPhone = false;

                // Header names are compared lower-cased, so "FIRSTNAME" and "firstName" both pass;
                // Phone and CellPhone are optional columns.
                foreach (System.Data.DataColumn col in tbl.Columns) {
                    switch (col.ColumnName.ToLower()) {
                        case "firstname": hasFirstName = true; break;
                        case "lastname": hasLastName = true; break;
                        case "email": hasEmail = true; break;
                        case "phone": hasPhone = true; break;
                        case "cellphone": hasCellPhone = true; break;
                    }
                }

                var bHasErrors = false;

                if (!hasFirstName) {
                    bHasErrors = true;
                    worker.ReportProgress(1, "Missing required column FirstName");
                }
                if (!hasLastName) {
                    bHasErrors = true;
                    worker.ReportProgress(1, "Missing required column LastName");
                }
                if (!hasEmail) {
                    bHasErrors = true;
                    worker.ReportProgress(1, "Missing required column Email");
                }
                // Any missing required column stops the import before a single row is saved.
                if (bHasErrors)
                    return;

                // Now that we know the 1st row of the spreadsheet is valid, read the subsequent rows data and create data objects.

                var iRow = 1; // Need to account for the 1st row column headers
                var cAdded = 0;
                var cSkipped = 0;

                var profilesCreated = new List<Model.UserProfile>();

                foreach (System.Data.DataRow row in tbl.Rows) {
                    iRow++;
                    bHasErrors = false;

                    // DataTable falls back to a case-insensitive column-name lookup when there is
                    // no exact match, so a header written "firstname" still resolves here.
                    var firstname = row["FirstName"].ToString();
                    var lastname = row["LastName"].ToString();
                    var email = row["Email"].ToString();

                    var phone = hasPhone ? row["Phone"].ToString() : string.Empty;
                    var cellphone = hasCellPhone ? row["CellPhone"].ToString() : string.Empty;

                    // Every check runs even after one fails, so all problems in a row are reported
                    // before the row is skipped.
                    if (firstname.Length == 0) {
                        bHasErrors = true;
                        worker.ReportProgress(0, string.Format("Line {0} missing value for FirstName", iRow.ToString().PadLeft(2, ' ')));
                    }

                    if (lastname.Length == 0) {
                        bHasErrors = true;
                        worker.ReportProgress(0, string.Format("Line {0} missing value for LastName", iRow.ToString().PadLeft(2, ' ')));
                    }

                    if (email.Length == 0) {
                        bHasErrors = true;
                        worker.ReportProgress(0, string.Format("Line {0} missing value for Email", iRow.ToString().PadLeft(2, ' ')));
                    } else if (!email.IsValidEmail()) {
                        bHasErrors = true;
                        worker.ReportProgress(0, string.Format("Line {0} invalid value for Email", iRow.ToString().PadLeft(2, ' ')));
                    }

                    // Phone fields are validated only when their column exists; otherwise they
                    // stay empty and are never assigned.
                    if (hasPhone && !phone.IsValidPhone()) {
                        bHasErrors = true;
                        worker.ReportProgress(0, string.Format("Line {0} invalid value for Phone", iRow.ToString().PadLeft(2, ' ')));
                    }

                    if (hasCellPhone && !cellphone.IsValidPhone()) {
                        bHasErrors = true;
                        worker.ReportProgress(0, string.Format("Line {0} invalid value for CellPhone", iRow.ToString().PadLeft(2, ' ')));
                    }

                    if (bHasErrors) { // Do not create a record with invalid data. This creates an incomplete (not strongly typed) record.
                        cSkipped++;
                        continue;
                    }

                    // New profiles always take the importing user's organisation, whatever the
                    // sheet contains.
                    var userProfile = new Model.UserProfile {
                        FirstName = firstname,
                        LastName = lastname,
                        Email = email,
                        OrgName = this.dataService.CurrentUserProfile.OrgName
                    };

                    // The validated raw text is stored in the form returned by ToInternalFormat.
                    if (hasPhone)
                        userProfile.Phone = phone.ToInternalFormat();

                    if (hasCellPhone)
                        userProfile.CellPhone = cellphone.ToInternalFormat();

                    // Handle Duplicates

                    var dupProfiles = profilesInOrg.Where(p => p.Email.ToLower() == email.ToLower()).ToArray();

                    // The email match ignores letter case, so an existing address that differs
                    // only in capitals makes this row a skipped duplicate. The comparison uses the
                    // snapshot taken before the loop.
                    if (dupProfiles.Length > 0) {
                        worker.ReportProgress(0, string.Format("Line {0} Duplicate user skipped {1}", 
                            iRow.ToString().PadLeft(2, ' '), userProfile.FullNamePlusEmail));
                        cSkipped++;
                        continue;
                    }

                    // password can be null

                    // 15-Jun-2018 Watch out for a user that has been created by the admin but has never logged in which means their PW never got assigned.
                    // Need to check for null and fix.

                    var providedPW = currentProfilesFromDisk.FirstOrDefault(p => p.Email.ToLower() == email.ToLower() && !string.IsNullOrEmpty(p.Password));

                    // A password is carried over from any profile on disk, in any organisation,
                    // that has the same email and a non-empty password; otherwise Password is left
                    // unset.
                    if (providedPW != null)
                        userProfile.Password = providedPW.Password;

                    // Then save just like adding any new profile

                    try {
                        // saveUserProfile signals failure with a non-empty string. Both that and
                        // an exception count the row as skipped, and the loop moves on to the next
                        // row.
                        var errStr = Model.UserProfile.saveUserProfile(userProfile);
                        if (errStr.Length > 0) {
                            worker.ReportProgress(0, string.Format("Line {0} {1}", iRow.ToString().PadLeft(2, ' '), errStr));
                            cSkipped++;
                            continue;
                        } else
                            worker.ReportProgress(2, userProfile);

                    } catch (Exception exc) {
                        worker.ReportProgress(0, string.Format("Line {0} {1}", iRow.ToString().PadLeft(2, ' '), exc.Message));
                        cSkipped++;
                        continue;
                    }

                    worker.ReportProgress(0, string.Format("Line {0} Added {1}", iRow.ToString().PadLeft(2, ' '), userProfile.FullNamePlusEmail));
                    cAdded++;
                }


                // The totals are the last two status lines; rows skipped for validation,
                // duplication or save failure all count in cSkipped.
                worker.ReportProgress(0, string.Format("{0} Skipped", cSkipped.ToString().PadLeft(2, ' ')));
                worker.ReportProgress(0, string.Format("{0} Added", cAdded.ToString().PadLeft(2, ' ')));
            };

            // ProgressChanged runs on the UI thread, so it is the only place that touches the
            // dependency properties and the shared profile collection.
            worker.ProgressChanged += (s, e) => {
                // Progress: 0=Progress string (UserState is a string), 1=Error string (UserState is a string), 2=UserProfile
                if (e.ProgressPercentage == 0 && e.UserState is string) {
                    // Code 0 appends a line, adding a newline only when text already exists.
                    this.importStatus = this.importStatus + (this.importStatus.Length > 0 ? "\n" : string.Empty) + (string)e.UserState;
                }
                if (e.ProgressPercentage == 1 && e.UserState is string) {
                    this.importStatus = (string)e.UserState;
                }
                if (e.ProgressPercentage == 2 && e.UserState is Model.UserProfile) {
                    // Code 2 adds the saved profile to the in-memory list returned by
                    // GetUserProfilesFromDisk, so the rest of the app sees it without reloading.
                    this.dataService.GetUserProfilesFromDisk().Add((Model.UserProfile)e.UserState);
                }
            };

            worker.RunWorkerCompleted += (s, e) => {
                // This runs on every exit path, including the early returns on parse or header
                // errors, so the select command is always re-enabled.
                this.isBusy = false;
            };

            // The profile list is copied with ToArray here on the UI thread, so the worker reads a
            // fixed array.
            worker.RunWorkerAsync(new object[] { fileName, this.dataService.GetUserProfilesFromDisk().ToArray() });
        }

        private bool isFileCSV(string fName)
        {
            bool bCSV = false;
            string ext = System.IO.Path.GetExtension(fName).ToLower();

            switch (ext) {
                case ".xls":
                case ".xlsx": bCSV = false; break;
                case ".csv": bCSV = true; break;
                // Unknown or missing extensions fall back to CSV; for example, "people.txt" or a
                // name with no extension is read as CSV.
                default: bCSV = true; break;
            }
            return bCSV;
        }
    #endregion
    }
}
