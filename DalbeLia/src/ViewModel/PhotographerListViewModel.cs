/*
 * Builds a photographer report for one organization and sends it to the printer, a preview window,
 * an Excel file or a text file. Every output command calls getTable with the current ShowWhat
 * choice and uses filterOrgName as the report's organization. getTable reads user profiles and
 * photographer classes from disk through the data service, keeps those of filterOrgName, filters
 * them by submit permission and adds optional columns only when the data needs them. Until the
 * Loaded command runs, filterOrgName is null; Loaded records whether the user is a global admin
 * and fills filterOrgNames, selecting the current organization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalbeLia.Model;
using GalaSoft.MvvmLight.Messaging;
using System.Data;
using System.IO.Compression;
using System.Windows;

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
    public class PhotographerListViewModel : ViewModelBase
    {
        readonly IDataService dataService;
        
        public const string filterOrgNamesPropertyName = "filterOrgNames";
        /// <summary>
        /// Null until loadFilterOrgs runs from the Loaded command.
        /// </summary>
        ObservableCollection<string> _filterOrgNames = null;
        /// <summary>
        /// Gets and sets the property filter orgs value.
        /// </summary>
        public ObservableCollection<string> filterOrgNames
        {
            get
            {
                return _filterOrgNames;
            }

            set
            {
                if (_filterOrgNames == value)
                {
                    return;
                }

                RaisePropertyChanging(filterOrgNamesPropertyName);
                _filterOrgNames = value;
                RaisePropertyChanged(filterOrgNamesPropertyName);
            }
        }

        public const string filterOrgNamePropertyName = "filterOrgName";
        /// <summary>
        /// Selects the organization that every report covers; profiles and classes are matched
        /// against it by exact string equality.
        /// </summary>
        string _filterOrgName = null;
        /// <summary>
        /// Gets and sets the property filter org value.
        /// </summary>
        public string filterOrgName
        {
            get
            {
                return _filterOrgName;
            }

            set
            {
                if (_filterOrgName == value)
                {
                    return;
                }

                RaisePropertyChanging(filterOrgNamePropertyName);
                _filterOrgName = value;
                RaisePropertyChanged(filterOrgNamePropertyName);
            }
        }

        public const string isGlobalAdminPropertyName = "isGlobalAdmin";
        /// <summary>
        /// Starts true only when running under the designer; at runtime it stays false until Loaded
        /// reads the current user profile.
        /// </summary>
        bool _isGlobalAdmin = ViewModelBase.IsInDesignModeStatic;
        /// <summary>
        /// Gets and sets the is global admin value.
        /// </summary>
        public bool isGlobalAdmin
        {
            get
            {
                return _isGlobalAdmin;
            }

            set
            {
                if (_isGlobalAdmin == value)
                {
                    return;
                }

                RaisePropertyChanging(isGlobalAdminPropertyName);
                _isGlobalAdmin = value;
                RaisePropertyChanged(isGlobalAdminPropertyName);
            }
        }

        public const string ShowWhatPropertyName = "ShowWhat";
        /// <summary>
        /// The default must match a ShowWhats entry and a getTable switch case character for
        /// character, or no submit filter is applied.
        /// </summary>
        string _ShowWhat = "Active Only (Can Submit)";
        public string ShowWhat
        {
            get
            {
                return _ShowWhat;
            }
            set
            {
                if (_ShowWhat != value)
                {
                    RaisePropertyChanging(ShowWhatPropertyName);
                    _ShowWhat = value;
                    RaisePropertyChanged(ShowWhatPropertyName);
                }
            }
        }

        public const string ShowWhatsPropertyName = "ShowWhats";
        /// <summary>
        /// These three strings are the only values getTable recognizes; a ShowWhat outside them
        /// leaves the list unfiltered, the same as "All".
        /// </summary>
        ObservableCollection<string> _ShowWhats = new ObservableCollection<string>()
        {
            "All",
            "Active Only (Can Submit)",
            "Inactive Only (Cannot Submit)"
        };

        public ObservableCollection<string> ShowWhats
        {
            get
            {
                return _ShowWhats;
            }

            set
            {
                if (_ShowWhats == value)
                {
                    return;
                }

                RaisePropertyChanging(ShowWhatsPropertyName);
                _ShowWhats = value;
                RaisePropertyChanged(ShowWhatsPropertyName);
            }
        }

        RelayCommand _Loaded;

        /// <summary>
        /// Gets the Loaded.
        /// </summary>
        public RelayCommand Loaded
        {
            get
            {
                return _Loaded
                    ?? (_Loaded = new RelayCommand(
                    () =>
                    {
                        // If reading the profile or loading the organizations throws, the catch
                        // sets isGlobalAdmin to false even when the profile had already set it
                        // true, and the organization list may be left unset.
                        try
                        {
                            isGlobalAdmin = dataService.CurrentUserProfile.GlobalAdmin;
                            loadFilterOrgs();
                        }
                        catch
                        {
                            isGlobalAdmin = false;
                        }
                    }));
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
                        // The organization name is read before the dialog opens and becomes the
                        // report heading, while getTable reads filterOrgName again when it
                        // filters.
                        string orgName = filterOrgName;
                        string typeName = "Photographer List";

                        System.Windows.Controls.PrintDialog pd = new System.Windows.Controls.PrintDialog();
                        // ShowDialog returns a nullable bool; a cancelled dialog gives false, so
                        // no table is built and nothing is printed.
                        if ((bool)pd.ShowDialog())
                        {
                            System.Printing.PrintQueue pq = pd.PrintQueue;
                            System.Printing.PrintTicket pt = pq.DefaultPrintTicket;
                            System.Printing.PrintCapabilities pc = pd.PrintQueue.GetPrintCapabilities(pd.PrintTicket);
                            // The paginator gets the printer's imageable area for the chosen
                            // ticket, not the full paper size.
                            Size pageSize = new Size(
                                pc.PageImageableArea.ExtentWidth, pc.PageImageableArea.ExtentHeight);

                            // The table is built only after the user confirms the dialog, so it
                            // reflects the organization and ShowWhat choice at that moment.
                            System.Windows.Documents.DocumentPaginator report =
                                new ReportDocumentPaginator(getTable(ShowWhat), orgName, typeName, pageSize, 48d);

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
                        string orgName = filterOrgName;
                        string typeName = "Photographer List";

                        // The preview gets the same table, organization and title as the print
                        // path and opens modally over the main window.
                        WinReportPreview prev = new WinReportPreview(getTable(ShowWhat), orgName, typeName);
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
                        string orgName = filterOrgName;
                        string typeName = "Photographer List";

                        // Uses the same table and titles as the print and preview paths, written
                        // out through ExcelReport.
                        ExcelReport.CreateReport(getTable(ShowWhat), null, orgName, typeName);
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
                        string orgName = filterOrgName;
                        string typeName = "Photographer List";

                        TextReport.CreateReport(getTable(ShowWhat), null, orgName, typeName);
                    }));
            }
        }

        /// <summary>
        /// Initializes a new instance of the PhotographerListViewModel class.
        /// </summary>
        public PhotographerListViewModel()
        {
            // Only the data service is captured here; nothing is loaded until the Loaded command
            // runs.
            dataService = DataService.ds;
        }

        /// <summary>
        /// Get a list of photographers with restriction on how to show
        /// </summary>
        /// <param name="activeState">Restriction type</param>
        /// <returns>A list of photographers</returns>
        private DataTable getTable(string activeState)
        {
            // Profiles are kept only for filterOrgName and sorted by last name and then first
            // name, so the report is alphabetical before the submit filter narrows it.
            List<UserProfile> profs = dataService.GetUserProfilesFromDisk()
                .Where(uu => uu.OrgName == filterOrgName)
                .OrderBy(uu => uu.LastName)
                .ThenBy(uu => uu.FirstName)
                .ToList();

            // "Active Only (Can Submit)" keeps profiles with CanUpload, "Inactive Only (Cannot
            // Submit)" keeps those without it, and "All" keeps every profile.
            switch (activeState)
            {
                case "All":
                    profs = profs.Select(uu => uu).ToList();
                    break;
                case "Active Only (Can Submit)":
                    profs = profs.Where(uu => uu.CanUpload).ToList();
                    break;
                case "Inactive Only (Cannot Submit)":
                    profs = profs.Where(uu => !uu.CanUpload).ToList();
                    break;
            }
            // Computed after the submit filter, so the Club User ID column appears only when at
            // least one profile being shown has a non-empty ClubAssignedID.
            bool isClubOrg = profs.Where(uu => !string.IsNullOrEmpty(uu.ClubAssignedID)).Count() > 0;

            List<PhotographerClass> classes = dataService.GetPhotographerClassesFromDisk()
                .Where(cl => cl.OrgName == filterOrgName)
                .ToList();
            DataTable proftable = new DataTable();
            proftable.Columns.Add(new DataColumn("Photographer", typeof(string)));
            proftable.Columns.Add(new DataColumn("Email", typeof(string)));
            // The Class column exists only when the organization has at least one photographer
            // class on disk.
            if (classes.Count != 0) proftable.Columns.Add(new DataColumn("Class", typeof(string)));
            proftable.Columns.Add(new DataColumn("Can Submit", typeof(string)));
            proftable.Columns.Add(new DataColumn("Can Sync", typeof(string)));
            proftable.Columns.Add(new DataColumn("Org Admin", typeof(string)));
            if (isClubOrg) proftable.Columns.Add(new DataColumn("Club User ID", typeof(string)));
            proftable.Columns.Add(new DataColumn("Last Login", typeof(string)));

            foreach(UserProfile prof in profs)
            {
                DataRow row = proftable.NewRow();
                // i tracks the next column, so skipping the optional Class and Club User ID cells
                // keeps later values aligned; the assignments below must stay in the same order as
                // the column additions above. With no classes and no club IDs, i runs from 0 to 5
                // across six columns and ends at Last Login.
                int i = 0;
                row[i++] = prof.FullName;
                row[i++] = prof.Email;
                // The stored ClassesString is turned into readable text by the utility rather than
                // shown as stored.
                if (classes.Count != 0) row[i++] = Utils.ClassesStringToFriendlyString(prof.ClassesString);
                row[i++] = prof.CanUpload ? "Yes" : "No";
                row[i++] = prof.CanSync ? "Yes" : "No";
                row[i++] = prof.OrgAdmin ? "Yes" : "No";
                if (isClubOrg) row[i++] = prof.ClubAssignedID;
                // Takes the date part of the UTC login time without converting it to local time
                // and formats it MM/dd/yyyy; a profile with no login gets a single space.
                row[i++] = prof.LastLoginUTC.HasValue ? prof.LastLoginUTC.Value.Date.ToString("MM/dd/yyyy") : " ";
                proftable.Rows.Add(row);
            }
            return proftable;
        }

        /// <summary>
        /// Load all organization names for global admin to filter.
        /// Selects the current org afterwards.
        /// </summary>
        private void loadFilterOrgs()
        {
            string orgName = filterOrgName;
            // Names come from the organizations on disk, sorted alphabetically, and are
            // deep-cloned before being wrapped in a new collection; the list is replaced before
            // filterOrgName is set below.
            filterOrgNames = new ObservableCollection<string>(
                DataUtils.DeepClone(new ObservableCollection<string>(
                    dataService.GetOrgsFromDisk()
                    .OrderBy(cc => cc.OrgName)
                    .Select(cc => cc.OrgName))));
            // The selection defaults to the current organization, so the first report covers it
            // unless the user picks another.
            filterOrgName = dataService.CurrentOrg.OrgName;
        }
    }
}
