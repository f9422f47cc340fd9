/*
 * Fetches activity log entries for a chosen date range from a server on background workers, then
 * narrows them in the bound collection view by organization, user, checked command names and text
 * found in contest and note fields. The constructor fills the organization list from the current
 * user's profile, selects the current organization, sets isStarted and calls refresh. When a fetch
 * completes, loadCombos rebuilds the name and command lists from the loaded logs, and applyFilter
 * installs IsViewable as the view's filter. Most filter and date setters clear showCommands, and
 * deletions go to the server before the local list or a full reload follows.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DalbeLia.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace DalbeLia.ViewModel
{
    public class ActivityLogViewModel : ViewModelBase
    {
        /// <summary>
        /// One selectable entry per distinct command name in the loaded logs, plus an "All" entry
        /// that loadCombos always puts at index 0 and that CmdNameCheckedCommand keeps in step with
        /// the others.
        /// </summary>
        public class CmdName : ObservableObject
        {
            public const string TextPropertyName = "Text";
            private string _Text = string.Empty;
            public string Text
            {
                get { return _Text; }
                set
                {
                    // Change notifications are raised only when the text really changes; setting
                    // the same value does nothing.
                    if (_Text != value)
                    {
                        RaisePropertyChanging(TextPropertyName);
                        _Text = value;
                        RaisePropertyChanged(TextPropertyName);
                    }
                }
            }
            public const string IsSelectedPropertyName = "IsSelected";
            private bool _IsSelected = false;
            public bool IsSelected
            {
                get { return _IsSelected; }
                set
                {
                    if (_IsSelected == value)
                    {
                        return;
                    }
                    RaisePropertyChanging(IsSelectedPropertyName);
                    _IsSelected = value;
                    RaisePropertyChanged(IsSelectedPropertyName);
                }
            }

            /// <summary>
            /// Returning Text lets a control that shows the object without a template display the
            /// command name.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }
        }
        /// <summary>
        /// Shared data service taken from DataService.ds in the constructor and used for every
        /// server and disk call here.
        /// </summary>
        private readonly IDataService dataService;
        /// <summary>
        /// Stays false until the constructor's last step, so refresh returns without fetching while
        /// the constructor is still assigning properties.
        /// </summary>
        private bool isStarted = false;

        public const string startDatePropertyName = "startDate";
        /// <summary>
        /// Defaults to one month before today, e.g. a run on 15 May starts the range at 15 April;
        /// changing it does not refetch until refresh runs.
        /// </summary>
        private DateTime _startDate = DateTime.Today.AddMonths(-1);
        public DateTime startDate
        {
            get { return _startDate; }
            set
            {
                if (_startDate != value)
                {
                    RaisePropertyChanging(startDatePropertyName);
                    _startDate = value;
                    RaisePropertyChanged(startDatePropertyName);
                    showCommands = false;
                }
            }
        }

        public const string endDatePropertyName = "endDate";
        /// <summary>
        /// Upper bound of the fetched range, defaulting to today; like startDate, a change only
        /// clears showCommands and waits for refresh.
        /// </summary>
        private DateTime _endDate = DateTime.Today;
        public DateTime endDate
        {
            get { return _endDate; }
            set
            {
                if (_endDate != value)
                {
                    RaisePropertyChanging(endDatePropertyName);
                    _endDate = value;
                    RaisePropertyChanged(endDatePropertyName);
                    showCommands = false;
                }
            }
        }

        public const string oldestEntryDatePropertyName = "oldestEntryDate";
        /// <summary>
        /// Filled by the second worker in refresh with the oldest entry date the server reports; it
        /// does not touch showCommands.
        /// </summary>
        private DateTime _oldestEntryDate = DateTime.Today;
        public DateTime oldestEntryDate
        {
            get { return _oldestEntryDate; }
            set
            {
                if (_oldestEntryDate != value)
                {
                    RaisePropertyChanging(oldestEntryDatePropertyName);
                    _oldestEntryDate = value;
                    RaisePropertyChanged(oldestEntryDatePropertyName);
                }
            }
        }

        public const string deleteBeforeDatePropertyName = "deleteBeforeDate";
        /// <summary>
        /// Defaults to six months before today and serves both the count of older entries in
        /// refresh and the cut-off used by deleteBefore.
        /// </summary>
        private DateTime _deleteBeforeDate = DateTime.Today.AddMonths(-6);
        public DateTime deleteBeforeDate
        {
            get { return _deleteBeforeDate; }
            set
            {
                if (_deleteBeforeDate != value)
                {
                    RaisePropertyChanging(deleteBeforeDatePropertyName);
                    _deleteBeforeDate = value;
                    RaisePropertyChanged(deleteBeforeDatePropertyName);
                    showCommands = false;
                }
            }
        }

        public const string orgNamesPropertyName = "orgNames";
        /// <summary>
        /// Null until the constructor fills it; for global admins its first item is "All".
        /// </summary>
        private ObservableCollection<string> _orgNames = null;
        public ObservableCollection<string> orgNames
        {
            get { return _orgNames; }
            set
            {
                if (_orgNames == value)
                {
                    return;
                }
                RaisePropertyChanging(orgNamesPropertyName);
                _orgNames = value;
                RaisePropertyChanged(orgNamesPropertyName);
            }
        }

        public const string selectedOrgNamePropertyName = "selectedOrgName";
        private string _selectedOrgName = string.Empty;
        public string selectedOrgName
        {
            get { return _selectedOrgName; }
            set
            {
                if (_selectedOrgName != value)
                {
                    RaisePropertyChanging(selectedOrgNamePropertyName);
                    _selectedOrgName = value;
                    RaisePropertyChanged(selectedOrgNamePropertyName);
                    // Rebuilds the name and command lists for the new organization from the logs
                    // already loaded, with no server call; while logs is null loadCombos does
                    // nothing.
                    loadCombos();
                    showCommands = false;
                }
            }
        }

        public const string cmdNamesPropertyName = "cmdNames";
        /// <summary>
        /// Rebuilt with a new collection by loadCombos on every load, so each command comes back
        /// checked after a refresh or organization change.
        /// </summary>
        private ObservableCollection<CmdName> _cmdNames = new ObservableCollection<CmdName>();
        public ObservableCollection<CmdName> cmdNames
        {
            get { return _cmdNames; }
            set
            {
                if (_cmdNames == value)
                {
                    return;
                }
                RaisePropertyChanging(cmdNamesPropertyName);
                _cmdNames = value;
                RaisePropertyChanged(cmdNamesPropertyName);
            }
        }

        public const string namesPropertyName = "names";
        /// <summary>
        /// Distinct user names for the selected organization with "All" first; stays null until
        /// logs have loaded once.
        /// </summary>
        private ObservableCollection<string> _names = null;
        public ObservableCollection<string> names
        {
            get { return _names; }
            set
            {
                if (_names == value)
                {
                    return;
                }
                RaisePropertyChanging(namesPropertyName);
                _names = value;
                RaisePropertyChanged(namesPropertyName);
            }
        }

        public const string selectedNamePropertyName = "selectedName";
        private string _selectedName = string.Empty;
        public string selectedName
        {
            get { return _selectedName; }
            set
            {
                if (_selectedName != value)
                {
                    RaisePropertyChanging(selectedNamePropertyName);
                    _selectedName = value;
                    RaisePropertyChanged(selectedNamePropertyName);
                    showCommands = false;
                    // Reapplies the filter at once to the logs already loaded, without contacting
                    // the server.
                    applyFilter();
                }
            }
        }

        public const string contestsPropertyName = "contests";
        private string _contests = string.Empty;
        public string contests
        {
            get { return _contests; }
            set
            {
                if (_contests != value)
                {
                    RaisePropertyChanging(contestsPropertyName);
                    _contests = value;
                    RaisePropertyChanged(contestsPropertyName);
                    showCommands = false;
                    // Matched by IsViewable as a case-insensitive substring of each log's contest
                    // name; every change re-filters immediately.
                    applyFilter();
                }
            }
        }

        public const string notesPropertyName = "notes";
        private string _notes = string.Empty;
        public string notes
        {
            get { return _notes; }
            set
            {
                if (_notes != value)
                {
                    RaisePropertyChanging(notesPropertyName);
                    _notes = value;
                    RaisePropertyChanged(notesPropertyName);
                    showCommands = false;
                    // Matched like contests, but against each log's note text.
                    applyFilter();
                }
            }
        }

        public const string logsPropertyName = "logs";
        /// <summary>
        /// In design mode five days of sample logs are fetched at field initialization; at run time
        /// the value is null until the first refresh completes.
        /// </summary>
        private ObservableCollection<ActivityLog> _logs = IsInDesignModeStatic ? DataService.ds.GetActivityLogFromServer(DateTime.Today.AddDays(-5), DateTime.Today) : null;
        public ObservableCollection<ActivityLog> logs
        {
            get { return _logs; }
            set
            {
                if (_logs == value)
                {
                    return;
                }
                RaisePropertyChanging(logsPropertyName);
                _logs = value;
                RaisePropertyChanged(logsPropertyName);
            }
        }

        public const string oldLogsCountPropertyName = "oldLogsCount";
        /// <summary>
        /// Number of entries the server reports as older than deleteBeforeDate, set after each
        /// successful refresh.
        /// </summary>
        private int _oldLogsCount = 0;
        public int oldLogsCount
        {
            get { return _oldLogsCount; }
            set
            {
                if (_oldLogsCount == value)
                {
                    return;
                }
                RaisePropertyChanging(oldLogsCountPropertyName);
                _oldLogsCount = value;
                RaisePropertyChanged(oldLogsCountPropertyName);
            }
        }

        public const string isGlobalAdminPropertyName = "isGlobalAdmin";
        private bool _isGlobalAdmin = false;
        public bool isGlobalAdmin
        {
            get { return _isGlobalAdmin; }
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

        public const string showCommandsPropertyName = "showCommands";
        private bool _showCommands = false;
        public bool showCommands
        {
            get { return _showCommands; }
            set
            {
                if (_showCommands == value)
                {
                    return;
                }
                RaisePropertyChanging(showCommandsPropertyName);
                _showCommands = value;
                RaisePropertyChanged(showCommandsPropertyName);
            }
        }

        private RelayCommand _clearContestsCommand;
        public RelayCommand clearContestsCommand
        {
            get
            {
                // Created on first access; it is enabled only while contests has non-whitespace
                // text, and clearing contests re-filters through the setter before refresh
                // refetches from the server.
                return _clearContestsCommand ?? (_clearContestsCommand = new RelayCommand(
                    () =>
                    {
                        showCommands = false;
                        contests = string.Empty;
                        refresh();
                    },
                    () => !string.IsNullOrWhiteSpace(contests)));
            }
        }

        private RelayCommand _clearNotesCommand;
        public RelayCommand clearNotesCommand
        {
            get
            {
                // Same pattern as clearContestsCommand, applied to the notes filter.
                return _clearNotesCommand ?? (_clearNotesCommand = new RelayCommand(
                    () =>
                    {
                        showCommands = false;
                        notes = string.Empty;
                        refresh();
                    },
                    () => !string.IsNullOrWhiteSpace(notes)));
            }
        }

        private RelayCommand _RefreshCommand;
        public RelayCommand RefreshCommand
        {
            get
            {
                // Refetches logs, the old-entry count and the oldest entry date for the current
                // dates.
                return _RefreshCommand ?? (_RefreshCommand = new RelayCommand(() =>
                {
                    refresh();
                }));
            }
        }

        private RelayCommand<ActivityLog> _DeleteCommand;
        public RelayCommand<ActivityLog> DeleteCommand
        {
            get
            {
                // Receives the row's log; the server delete runs on the calling thread before the
                // entry leaves the local list.
                return _DeleteCommand ?? (_DeleteCommand = new RelayCommand<ActivityLog>(p =>
                {
                    showCommands = false;
                    deleteActivityLog(p.ActivityLogID);
                }));
            }
        }

        private RelayCommand _deleteBeforeDateCommand;
        public RelayCommand deleteBeforeDateCommand
        {
            get
            {
                // Deletes everything older than deleteBeforeDate on the server, then reloads
                // through refresh.
                return _deleteBeforeDateCommand ?? (_deleteBeforeDateCommand = new RelayCommand(() =>
                {
                    deleteBefore();
                }));
            }
        }

        private RelayCommand<CmdName> _CmdNameCheckedCommand;
        public RelayCommand<CmdName> CmdNameCheckedCommand
        {
            get
            {
                return _CmdNameCheckedCommand ?? (_CmdNameCheckedCommand = new RelayCommand<CmdName>(p =>
                {
                    // Checking or unchecking "All" copies its state to every other command, e.g.
                    // unchecking it unchecks all three of three commands.
                    if (p.Text == "All")
                    {
                        foreach (var uu in cmdNames.Where(c => c.Text != "All"))
                        {
                            uu.IsSelected = p.IsSelected;
                        }
                    }
                    else
                    {
                        // For any other entry, "All" ends up checked only when every other command
                        // is checked; unchecking one of three clears it, and rechecking that one
                        // sets it again.
                        bool isAll = true;
                        foreach (var uu in cmdNames.Where(c => c.Text != "All"))
                        {
                            if (!uu.IsSelected)
                            {
                                isAll = false;
                                break;
                            }
                        }
                        // Relies on loadCombos having inserted "All" at index 0.
                        cmdNames[0].IsSelected = isAll;
                    }
                    // Reruns the filter so rows for newly unchecked commands disappear and
                    // rechecked ones return.
                    applyFilter();
                }));
            }
        }

        public ActivityLogViewModel()
        {
            dataService = DataService.ds;
            isGlobalAdmin = dataService.CurrentUserProfile.GlobalAdmin;
            // Global admins get every organization stored on disk, sorted by name, with "All"
            // first; other users see only their current organization.
            if (dataService.CurrentUserProfile.GlobalAdmin)
            {
                orgNames = new ObservableCollection<string>(dataService.GetOrgsFromDisk().OrderBy(oo => oo.OrgName).Select(oo => oo.OrgName));
                orgNames.Insert(0, "All");
            }
            else
            {
                orgNames = new ObservableCollection<string>(new string[] { dataService.CurrentOrg.OrgName });
            }
            // Runs loadCombos through the setter, which has no effect yet because logs is still
            // null outside design mode.
            selectedOrgName = dataService.CurrentOrg.OrgName;

            // Only now may refresh fetch, so the first server load happens once all properties are
            // set.
            isStarted = true;
            refresh();
        }

        private void refresh()
        {
            // Returns early while the constructor has not finished.
            if (!isStarted)
                return;
            showCommands = false;
            // Busy and status messages go through the default messenger before any work starts;
            // the completion handler clears both.
            Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
            Messenger.Default.Send(new StatusMessage("Fetching Log from Server"));
            // Two independent workers run here, one for the logs and count and one for the oldest
            // date, and their completion order is not fixed.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, e) =>
            {
                try
                {
                    // Local dates are converted to UTC and marked as Utc kind before the server
                    // queries.
                    logs = dataService.GetActivityLogFromServer(DateTime.SpecifyKind(startDate.ToUniversalTime(),DateTimeKind.Utc), DateTime.SpecifyKind(endDate.ToUniversalTime(), DateTimeKind.Utc));
                    int count = dataService.GetActivityLogCountBeforeDate(DateTime.SpecifyKind(deleteBeforeDate.ToUniversalTime(), DateTimeKind.Utc));
                    // Logs and count travel together in an object array that the completion
                    // handler unpacks by position: index 0 holds the logs, index 1 the count.
                    e.Result = new object[] { logs , count};
                }
                catch (Exception ex)
                {
                    // Failures are stored as the result so the completion handler can report them
                    // on the UI thread.
                    e.Result = ex;
                }
            };
            worker.RunWorkerCompleted += (s, e) =>
            {
                // Busy state and status text are cleared whether the fetch succeeded or failed.
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                Messenger.Default.Send(new StatusMessage(string.Empty));
                if (e.Result is Exception)
                {
                    // On failure the exception is sent through the messenger and the previously
                    // loaded logs are kept unchanged.
                    Messenger.Default.Send((Exception)e.Result);
                    Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                }
                else if(e.Result is object[])
                {
                    // On success the lists are rebuilt from the new logs, and loadCombos then
                    // reapplies the filter.
                    logs = (ObservableCollection<ActivityLog>)((object[])e.Result)[0];
                    oldLogsCount = (int)((object[])e.Result)[1];
                    loadCombos();
                }
                // Re-evaluates every command's can-execute check, so the clear buttons reflect the
                // current text.
                System.Windows.Input.CommandManager.InvalidateRequerySuggested(); // this forces all the buttons to reset their commands canexecute functions
            };
            worker.RunWorkerAsync();

            // A failure here leaves an exception as the result, which is not a DateTime, so
            // oldestEntryDate silently keeps its last value.
            worker = new BackgroundWorker();
            worker.DoWork += (s, e) =>
            {
                try
                {
                    DateTime oldestEntry = dataService.GetOldestActivityLog();
                    e.Result = oldestEntry;
                }
                catch (Exception ex)
                {
                    e.Result = ex;
                }
            };
            worker.RunWorkerCompleted += (s, e) =>
            {
                if (e.Result is DateTime)
                {
                    oldestEntryDate = (DateTime)e.Result;
                }
            };
            worker.RunWorkerAsync();
        }

        private void loadCombos()
        {
            // The previous user selection is remembered so it survives the rebuild when that name
            // is still present.
            var selected = selectedName;
            List<ActivityLog> loadFrom = null;
            if (logs != null)
            {
                var filtered = from ll in logs
                               select ll;
                // Unless "All" is selected, only the selected organization's entries feed the
                // lists.
                if (selectedOrgName != "All")
                    filtered = from ll in filtered
                               where ll.OrgName == selectedOrgName
                               select ll;

                loadFrom = new List<ActivityLog>(filtered);
                // Only non-empty names are listed, ordered by last name with duplicates removed,
                // and "All" is inserted at the front.
                names = new ObservableCollection<string>((from ll in loadFrom
                                                          where ll.FullNameAndEmail.Length > 0
                                                          orderby ll.LastName
                                                          select ll.FullNameAndEmail).Distinct());
                names.Insert(0, "All");

                cmdNames = new ObservableCollection<CmdName>();
                foreach (var item in (from ll in loadFrom orderby ll.CommandName select ll.CommandName).Distinct())
                {
                    cmdNames.Add(new CmdName { Text = item, IsSelected = true });
                }
                // Every command and the "All" entry start checked, so no command is hidden right
                // after a load.
                cmdNames.Insert(0, new CmdName { Text = "All", IsSelected = true });

                // Falls back to "All" when the earlier name is absent, e.g. after switching to an
                // organization that user has no entries in.
                selectedName = names.Contains(selected) ? selected : "All";
                if (string.IsNullOrEmpty(selectedName))
                    selectedName = "All";
                // Called even when the selectedName assignment did not change the value, because
                // the setter filters only on a change.
                applyFilter();
            }
        }
        /// <summary>
        /// Filter predicate for the logs view; an entry is shown only if it passes every test
        /// below.
        /// </summary>
        private bool IsViewable(object oActivityLog)
        {
            if (oActivityLog == null)
                return false;
            ActivityLog log = oActivityLog as ActivityLog;

            if (selectedOrgName != "All")
                if (selectedOrgName != log.OrgName)
                    return false;

            // An entry whose command has no CmdName entry is not excluded by this test.
            CmdName cmdName = cmdNames.Where(c => c.Text == log.CommandName).FirstOrDefault();
            if (cmdName != null)
                if (!cmdName.IsSelected)
                    return false;

            if (selectedName != "All")
                if (selectedName != log.FullNameAndEmail)
                    return false;

            // Case-insensitive substring test, e.g. contests "open" keeps an entry whose contest
            // name is "Spring Open".
            if (contests.Length > 0)
                if (!log.ContestName.ToLower().Contains(contests.ToLower()))
                    return false;

            if (notes.Length > 0)
                if (!log.Note.ToLower().Contains(notes.ToLower()))
                    return false;

            return true;
        }
        private void applyFilter()
        {
            // Nothing to filter before the first load.
            if (logs == null)
                return;
            // The default view of the logs collection is filtered, so any control bound to logs
            // sees the same filter.
            ListCollectionView collectionView = (ListCollectionView)CollectionViewSource.GetDefaultView(logs);
            collectionView.Filter = IsViewable;
            // Refresh re-evaluates IsViewable for every entry after a filter input changes.
            collectionView.Refresh();
        }

        private void deleteActivityLog(string activityLogID)
        {
            // The server delete comes first; the local entry with the matching ID is then removed
            // if present, without refetching, so oldLogsCount is not recalculated.
            dataService.DeleteActivityLogOnServer(activityLogID);
            var ddd = (from ll in logs
                       where ll.ActivityLogID == activityLogID
                       select ll).FirstOrDefault();
            if (ddd != null)
                logs.Remove(ddd);
        }

        private void deleteBefore()
        {
            // After the server delete, refresh reloads the logs, the older-entry count and the
            // oldest date.
            dataService.DeleteActivityLogBeforeDateOnServer(deleteBeforeDate);
            refresh();
        }
    }
}
