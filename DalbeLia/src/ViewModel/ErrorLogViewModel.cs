/*
 * Shows the server's error reports in a filterable list and lets the user reload them, delete one,
 * or delete all. Each server call runs on a BackgroundWorker whose work step stores either its
 * result or the caught exception in e.Result. Its completion step then clears the busy state,
 * broadcasts NotBusy, and either reports "Can't connect to server" or updates Logs. Filtering acts
 * on the default collection view of Logs, not on the list itself: applyFilter installs IsViewable,
 * which combines the name and message filters with suppression expressions read from a local file
 * in loadData.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DalbeLia.Model;
using DalbeLia.WcfJson;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;


namespace DalbeLia.ViewModel {
    public class ErrorLogViewModel : ViewModelBase {
        /// <summary>
        /// Taken from the shared DataService.ds instance; it also holds the user profile that
        /// stores the suppression switch.
        /// </summary>
        readonly IDataService dataService;

        public const string isGlobalAdminPropertyName = "isGlobalAdmin";
        private bool _isGlobalAdmin = false;

        public bool isGlobalAdmin {
            get {
                return _isGlobalAdmin;
            }

            set {
                if(_isGlobalAdmin == value) {
                    return;
                }
                RaisePropertyChanging(isGlobalAdminPropertyName);
                _isGlobalAdmin = value;
                RaisePropertyChanged(isGlobalAdminPropertyName);
            }
        }

        public const string LogsPropertyName = "Logs";
        /// <summary>
        /// Replaced by each successful load; the filters never remove items from it, they only hide
        /// them in the view.
        /// </summary>
        private ObservableCollection<ErrorLog> _Logs = null;

        public ObservableCollection<ErrorLog> Logs {
            get {
                return _Logs;
            }

            set {
                if(_Logs == value) {
                    return;
                }
                RaisePropertyChanging(LogsPropertyName);
                _Logs = value;
                RaisePropertyChanged(LogsPropertyName);
            }
        }

        public const string isBusyPropertyName = "isBusy";
        private bool _isBusy = false;

        public bool isBusy {
            get {
                return _isBusy;
            }

            set {
                if(_isBusy == value) {
                    return;
                }
                RaisePropertyChanging(isBusyPropertyName);
                _isBusy = value;
                RaisePropertyChanged(isBusyPropertyName);
            }
        }

        public const string nameFilterPropertyName = "nameFilter";
        private string _nameFilter = string.Empty;

        public string nameFilter {
            get {
                return _nameFilter;
            }

            set {
                if(_nameFilter != value) {
                    RaisePropertyChanging(nameFilterPropertyName);
                    _nameFilter = value;
                    RaisePropertyChanged(nameFilterPropertyName);
                    // Each change to the text re-filters at once, so the list updates as the user
                    // types.
                    applyFilter();
                }
            }
        }

        public const string messageFilterPropertyName = "messageFilter";
        private string _messageFilter = string.Empty;

        public string messageFilter {
            get {
                return _messageFilter;
            }

            set {
                if(_messageFilter != value) {
                    RaisePropertyChanging(messageFilterPropertyName);
                    _messageFilter = value;
                    RaisePropertyChanged(messageFilterPropertyName);
                    applyFilter();
                }
            }
        }

        /// <summary>
        /// Substrings read from the suppression file on every loadData; an error whose message
        /// contains any of them is hidden while suppressExpressions is on.
        /// </summary>
        private ObservableCollection<string> expressions = null;

        public const string suppressExpressionsPropertyName = "suppressExpressions";
        /// <summary>
        /// Defaults to on; the constructor replaces it with the profile's stored value.
        /// </summary>
        private bool _suppressExpressions = true;

        public bool suppressExpressions {
            get {
                return _suppressExpressions;
            }

            set {
                if(_suppressExpressions == value) {
                    return;
                }
                RaisePropertyChanging(suppressExpressionsPropertyName);

                _suppressExpressions = value;
                RaisePropertyChanged(suppressExpressionsPropertyName);
                // The new value is written to the current user profile so later instances start
                // with it, then the expression file and the server list are reloaded.
                dataService.CurrentUserProfile.suppressExpressions = _suppressExpressions;
                loadData();
            }
        }


        public ErrorLogViewModel() {
            dataService = Model.DataService.ds;
            isGlobalAdmin = dataService.CurrentUserProfile.GlobalAdmin;
            // Because the field starts true, a stored false goes through the full setter, which
            // writes it back to the profile and starts a load before the loadData call below; a
            // stored true returns early in the setter.
            suppressExpressions = dataService.CurrentUserProfile.suppressExpressions;
            loadData();
        }
        private RelayCommand _ClearNameFilterCommand;

        ///<summary>
        /// Gets the ClearNameFilterCommand.
        ///</summary>
        public RelayCommand ClearNameFilterCommand {
            get {
                // Enabled only while the trimmed filter is non-empty, matching IsViewable, which
                // also ignores a filter of only spaces; applyFilter's InvalidateRequerySuggested
                // makes the button state refresh.
                return _ClearNameFilterCommand
                    ?? (_ClearNameFilterCommand = new RelayCommand(
                                          () => {
                                              nameFilter = string.Empty;
                                              applyFilter();
                                          },
                                          () => nameFilter.Trim().Length != 0));
            }
        }

        private RelayCommand _ClearMessageFilterCommand;

        ///<summary>
        /// Gets the ClearMessageFilterCommand.
        ///</summary>
        public RelayCommand ClearMessageFilterCommand {
            get {
                return _ClearMessageFilterCommand
                    ?? (_ClearMessageFilterCommand = new RelayCommand(
                                          () => {
                                              // Clearing through the property runs applyFilter via
                                              // the setter.
                                              messageFilter = string.Empty;
                                          },
                                          () => messageFilter.Trim().Length != 0));
            }
        }

        void loadData() {
            // The expression file is reread on every load; when deserialization yields null, an
            // empty list is used and IsViewable suppresses nothing.
            var occ = Utils.DeserializeFile<ErrorSupressExpressions>(Utils.ErrorLogExceptionsPath);
            expressions = occ?.expressions ?? new ObservableCollection<string>();

            // Busy is set and announced before the worker starts, which disables Reload and Delete
            // All until completion.
            isBusy = true;
            Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));
            BackgroundWorker bw1 = new BackgroundWorker();
            bw1.DoWork += (s, e) => {
                try {
                    using(WcfJsonClient client = ServiceClient.client) {
                        // The request carries a key from XferKey.GenKey, and the JSON reply is
                        // deserialized into the whole list.
                        e.Result = Utils.ser.Deserialize<ObservableCollection<ErrorLog>>(client.GetErrorReportsJson(XferKey.GenKey()));
                    }
                } catch(Exception ex) {
                    // Storing the exception as the result lets the completion handler read
                    // e.Result and test its type; an exception escaping DoWork would make reading
                    // e.Result throw.
                    e.Result = ex;
                }
            };
            // BackgroundWorker runs this on the thread that started it when that thread has a
            // synchronization context, as a WPF UI thread does, so Logs and its view can be
            // touched here.
            bw1.RunWorkerCompleted += (s, e) => {
                isBusy = false;
                Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));
                if(e.Result is Exception) {
                    // On failure Logs keeps what it held before, so an earlier list stays visible.
                    Messenger.Default.Send<StatusMessage>(new StatusMessage("Can't connect to server"));
                    return;
                }
                Logs = (ObservableCollection<ErrorLog>)e.Result;
                // A new collection gets its own default view, so the filter must be installed on
                // it again.
                applyFilter();
            };
            bw1.RunWorkerAsync();
        }

        private RelayCommand _DeleteAllCommand;

        ///<summary>
        /// Gets the DeleteAllCommand.
        ///</summary>
        public RelayCommand DeleteAllCommand {
            get {
                return _DeleteAllCommand
                    ?? (_DeleteAllCommand = new RelayCommand(
                                          () => {
                                              deleteAll();
                                          },
                                          () => !isBusy));
            }
        }
        void deleteAll() {
            BackgroundWorker bw1 = new BackgroundWorker();
            bw1.DoWork += (s, e) => {
                isBusy = true;
                Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));
                try {
                    using(WcfJsonClient client = ServiceClient.client) {
                        // Deletes every report on the server in one call; nothing is returned, so
                        // success is just the absence of an exception.
                        client.DeleteAllErrorReports(XferKey.GenKey());
                    }
                } catch(Exception ex) {
                    e.Result = ex;
                }
            };
            bw1.RunWorkerCompleted += (s, e) => {
                isBusy = false;
                Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));
                if(e.Result is Exception) {
                    Messenger.Default.Send<StatusMessage>(new StatusMessage("Can't connect to server"));
                    return;
                }
                // After a successful server delete, the local list is cleared rather than
                // reloaded. Logs is still null here if no load has succeeded yet.
                Logs?.Clear();
                applyFilter();
            };
            bw1.RunWorkerAsync();
        }

        private RelayCommand _ViewSupressErrorExpressions;

        ///<summary>
        /// Gets the ViewSupressErrorExpressions.
        ///</summary>
        public RelayCommand ViewSupressErrorExpressions {
            get {
                return _ViewSupressErrorExpressions
                    ?? (_ViewSupressErrorExpressions = new RelayCommand(
                                          () => {
                                              // Opens the expression editor as a modal dialog
                                              // owned by the main window; this view model rereads
                                              // the expression file only in loadData, so edits
                                              // apply here after the next load.
                                              WinSuppressErrorExpressions w = new WinSuppressErrorExpressions();
                                              w.Owner = Application.Current.MainWindow;
                                              w.ShowDialog();
                                          }));
            }
        }

        ///<summary>
        /// The <see cref="DeleteErrorLogCommand" /> RelayCommand.
        ///</summary>
        private RelayCommand<string> _DeleteErrorLogCommand;

        ///<summary>
        /// Gets the DeleteErrorLogCommand.
        ///</summary>
        public RelayCommand<string> DeleteErrorLogCommand {
            get {
                return _DeleteErrorLogCommand
                    ?? (_DeleteErrorLogCommand = new RelayCommand<string>(
                                          (string p) => {
                                              BackgroundWorker bw1 = new BackgroundWorker();
                                              bw1.DoWork += (s, e) => {
                                                  isBusy = true;
                                                  Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));
                                                  try {
                                                      using(WcfJsonClient client = ServiceClient.client) {
                                                          client.DeleteErrorReport(XferKey.GenKey(), p);
                                                          e.Result = p;
                                                      }
                                                  } catch(Exception ex) {
                                                      e.Result = ex;
                                                  }
                                              };
                                              bw1.RunWorkerCompleted += (s, e) => {
                                                  isBusy = false;
                                                  Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));

                                                  if(e.Result is Exception) {
                                                      Messenger.Default.Send<StatusMessage>(new StatusMessage("Can't connect to server"));
                                                      return;
                                                  }
                                                  // Only the local copy is updated: the first log with
                                                  // that ID is removed, nothing changes if none
                                                  // matches, and no reload from the server follows.
                                                  ErrorLog r = (from ll in Logs where ll.ErrorReportID == p select ll).FirstOrDefault();
                                                  if(r != null) Logs.Remove(r);
                                                  applyFilter();
                                              };
                                              bw1.RunWorkerAsync(p);
                                          }));
            }
        }


        private RelayCommand _ReloadCommand;

        /// <summary>
        /// Gets the ReloadCommand.
        /// </summary>
        public RelayCommand ReloadCommand {
            get {
                return _ReloadCommand
                    ?? (_ReloadCommand = new RelayCommand(
                    () => {
                        // Runs the same loadData as the constructor, rereading both the expression
                        // file and the server list.
                        loadData();
                    },
                    () => !isBusy));
            }
        }

        void applyFilter() {
            CollectionView cv;
            // CollectionViewSource.GetDefaultView gives null for a null source, so nothing happens
            // before the first successful load.
            cv = (CollectionView)CollectionViewSource.GetDefaultView(Logs);
            if(cv == null) return;
            // Refresh re-runs IsViewable over every item, so new filter text takes effect even
            // though the Filter delegate is the same.
            cv.Filter = IsViewable;
            cv.Refresh();
            // Asks WPF to re-evaluate the commands' can-execute checks, so the clear buttons
            // enable or disable to match the filter text.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// An item shows only if it passes every active check: the name filter against FullName,
        /// the message filter against Msg, then, when enabled, no suppression expression occurring
        /// in Msg.
        /// </summary>
        bool IsViewable(Object oErrorLog) {
            if(oErrorLog == null) return false;
            ErrorLog log = oErrorLog as ErrorLog;
            // Name and message filters are trimmed and compared in lower case, ignoring
            // surrounding spaces and letter case; a message filter of " Timeout " matches a Msg of
            // "Read TIMEOUT".
            if(nameFilter.Trim().Length != 0 && !log.FullName.ToLower().Contains(nameFilter.Trim().ToLower())) return false;
            if(messageFilter.Trim().Length != 0 && !log.Msg.ToLower().Contains(messageFilter.Trim().ToLower())) return false;

            if(suppressExpressions && expressions != null && expressions.Count > 0) {
                foreach(string s in expressions) {
                    // Suppression matching is case-sensitive and untrimmed, unlike the filters; an
                    // expression "timeout" does not hide "Read TIMEOUT".
                    if(log.Msg.Contains(s)) return false;
                }
            }
            return true;
        }
    }
}
