/*
 * Builds a report that lists each photographer of the current user's organization under every
 * class they belong to, then lists photographers with no class under "None". The report goes to
 * the printer, a preview window, an Excel file or a text file. Each output command calls getTable
 * with isActive, and getTable reads classes and profiles from disk for that organization. While
 * scanning, getTable also makes sure each profile's ClassesString starts and ends with "|", saving
 * a changed profile to disk and sending it to the server in a background task. The organization
 * always comes from dataService.CurrentUserProfile; the user cannot pick one.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows;
using DalbeLia.Model;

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
    public class PhotographersByClassViewModel : ViewModelBase
    {
        readonly IDataService dataService;

        public const string isActivePropertyName = "isActive";
        /// <summary>
        /// True by default, so reports include only photographers who can submit (CanUpload) until
        /// this is turned off.
        /// </summary>
        bool _isActive = true;
        /// <summary>
        /// Gets and sets the property value.
        /// </summary>
        public bool isActive
        {
            get
            {
                return _isActive;
            }

            set
            {
                if (_isActive == value)
                {
                    return;
                }

                RaisePropertyChanging(isActivePropertyName);
                _isActive = value;
                RaisePropertyChanged(isActivePropertyName);
            }
        }

        RelayCommand _PrintCommand;

        /// <summary>
        /// Gets the PrintCommand.
        /// </summary>
        public RelayCommand PrintCommand
        {
            get
            {
                return _PrintCommand
                    ?? (_PrintCommand = new RelayCommand(
                    () =>
                    {
                        // The report heading uses the current user's organization, the same one
                        // that getTable filters by.
                        string orgName = dataService.CurrentUserProfile.OrgName;
                        string typeName = "Photographers by Class";

                        System.Windows.Controls.PrintDialog pd = new System.Windows.Controls.PrintDialog();
                        // A cancelled dialog gives false, so no table is built and nothing is
                        // printed.
                        if ((bool)pd.ShowDialog())
                        {
                            System.Printing.PrintQueue pq = pd.PrintQueue;
                            System.Printing.PrintTicket pt = pq.DefaultPrintTicket;
                            System.Printing.PrintCapabilities pc = pd.PrintQueue.GetPrintCapabilities(pd.PrintTicket);
                            Size pageSize = new Size(
                                pc.PageImageableArea.ExtentWidth, pc.PageImageableArea.ExtentHeight);

                            System.Windows.Documents.DocumentPaginator report =
                                new ReportDocumentPaginator(getTable(isActive), orgName, typeName, pageSize, 48d);

                            pd.PrintDocument(report, "PhotoContest Pro Print Job");
                        }
                    }));
            }
        }

        RelayCommand _PreviewCommand;

        /// <summary>
        /// Gets the PreviewCommand.
        /// </summary>
        public RelayCommand PreviewCommand
        {
            get
            {
                return _PreviewCommand
                    ?? (_PreviewCommand = new RelayCommand(
                    () =>
                    {
                        string orgName = dataService.CurrentUserProfile.OrgName;
                        string typeName = "Photographers by Class";

                        WinReportPreview prev = new WinReportPreview(getTable(isActive), orgName, typeName);
                        prev.Owner = System.Windows.Application.Current.MainWindow;
                        prev.ShowDialog();
                    }));
            }
        }

        RelayCommand _SaveAsExcelCommand;

        /// <summary>
        /// Gets the SaveAsExcelCommand.
        /// </summary>
        public RelayCommand SaveAsExcelCommand
        {
            get
            {
                return _SaveAsExcelCommand
                    ?? (_SaveAsExcelCommand = new RelayCommand(
                    () =>
                    {
                        string orgName = dataService.CurrentUserProfile.OrgName;
                        string typeName = "Photographers by Class";

                        ExcelReport.CreateReport(getTable(isActive), null, orgName, typeName);
                    }));
            }
        }

        RelayCommand _SaveAsTextCommand;

        /// <summary>
        /// Gets the SaveAsTextCommand.
        /// </summary>
        public RelayCommand SaveAsTextCommand
        {
            get
            {
                return _SaveAsTextCommand
                    ?? (_SaveAsTextCommand = new RelayCommand(
                    () =>
                    {
                        string orgName = dataService.CurrentUserProfile.OrgName;
                        string typeName = "Photographers by Class";

                        TextReport.CreateReport(getTable(isActive), null, orgName, typeName);
                    }));
            }
        }

        /// <summary>
        /// Initializes a new instance of the PhotographersByClassViewModel class.
        /// </summary>
        public PhotographersByClassViewModel()
        {
            // Only the data service is captured here; each report reads fresh data from disk when
            // its command runs.
            dataService = DataService.ds;
        }

        /// <summary>
        /// Get a list of photographers by classes
        /// </summary>
        /// <param name="activeOnly">Filter option on only active photographer</param>
        /// <returns>Datatable of photographers for classes</returns>
        private DataTable getTable(bool activeOnly)
        {
            DataTable table = new DataTable();
            table.Columns.Add(new DataColumn("Class", typeof(string)));
            table.Columns.Add(new DataColumn("Photographer", typeof(string)));
            table.Columns.Add(new DataColumn("Email", typeof(string)));
            table.Columns.Add(new DataColumn("Last Login", typeof(string)));

            // Classes keep their order from disk, which sets the order of the groups in the
            // report; within a group, photographers follow the last-name then first-name sort
            // below.
            List<string> classes = dataService.GetPhotographerClassesFromDisk()
                .Where(cc => cc.OrgName == dataService.CurrentUserProfile.OrgName)
                .Select(cc => cc.ClassName)
                .ToList();
            List<UserProfile> photographers = dataService.GetUserProfilesFromDisk()
                .Where(uu => uu.OrgName == dataService.CurrentUserProfile.OrgName)
                .OrderBy(uu => uu.LastName)
                .ThenBy(uu => uu.FirstName)
                .ToList();
            // With activeOnly set, only profiles with CanUpload stay, and this applies to both the
            // class rows and the "None" rows.
            if (activeOnly)
                photographers = photographers.Where(uu => uu.CanUpload).ToList();

            // The outer loop runs over classes and the inner one over photographers, so a
            // photographer in two classes appears in two rows, once under each class. If the
            // organization has no classes, neither the pipe check nor any class row runs.
            foreach (string cn in classes)
            {
                foreach (UserProfile prof in photographers)
                {
                    // fix client bug in earlier releases
                    if (prof.ClassesString.Length > 0)
                    {
                        // The pipe check turns a string such as "Open|Advanced" into
                        // "|Open|Advanced|". After the first class pass the string already has
                        // both pipes, so later passes change nothing and save nothing.
                        bool updated = false;
                        if (!prof.ClassesString.StartsWith("|"))
                        {
                            prof.ClassesString = "|" + prof.ClassesString;
                            updated = true;
                        }
                        if (!prof.ClassesString.EndsWith("|"))
                        {
                            prof.ClassesString = prof.ClassesString + "|";
                            updated = true;
                        }
                        if (updated)
                        {
                            // The local save runs first and synchronously; the server save runs on
                            // a thread-pool task that getTable does not wait for, and an exception
                            // there is caught inside the task.
                            UserProfile.saveUserProfile(prof);
                            System.Threading.Tasks.Task.Run(() => {
                                // save changes to server
                                try
                                {
                                    dataService.SaveUserProfileToServer(prof);
                                }
                                catch (Exception ex)
                                {
                                    string msg = ex.Message;
                                }
                            });
                        }
                    }

                    // Wrapping the class name in pipes requires a whole entry to match: "|Open|"
                    // is found in "|Open|Advanced|" but not in "|Open Advanced|".
                    if (prof.ClassesString.Contains("|" + cn + "|"))
                    {
                        DataRow row = table.NewRow();
                        row[0] = cn;
                        row[1] = prof.FullName;
                        row[2] = prof.Email;
                        // Uses the same date handling as the photographer list: the date part of
                        // the UTC login formatted MM/dd/yyyy, or a single space when there is no
                        // login.
                        row[3] = prof.LastLoginUTC.HasValue ? prof.LastLoginUTC.Value.Date.ToString("MM/dd/yyyy") : " ";
                        table.Rows.Add(row);
                    }

                }
            }

            // get the unclassified classifications
            IEnumerable<UserProfile> unfound = photographers
                .Where(prof => prof.ClassesString.Length == 0);
            // Profiles with an empty ClassesString get one "None" row each, after all class
            // groups; a profile that lists only classes missing from this organization's list gets
            // no row.
            foreach (UserProfile prof in unfound)
            {
                DataRow row = table.NewRow();
                row[0] = "None";
                row[1] = prof.FullName;
                row[2] = prof.Email;
                table.Rows.Add(row);
            }

            return table;
        }
    }
}
