/*
 * Shows the server's online renewal log for a date range, narrowed on screen by an
 * organization-name search, and lets the user delete one entry or all entries before a date.
 * Changing startDate or endDate calls getRenewalLog, which fetches the log on a BackgroundWorker
 * and then, in RunWorkerCompleted, replaces renewalsList and reapplies the filter through
 * setFilter. Typing in txtSearch only reapplies the filter to the loaded list. Both delete
 * commands run their server call on a worker and, on success, call getRenewalLog again. Every
 * server operation sends BusyMessage Busy before it starts and NotBusy when it ends.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using DalbeLia.Model;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Data;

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
    public class OnlineRenewalsLogViewModel : ViewModelBase
    {
        readonly IDataService dataService;

        public const string startDatePropertyName = "startDate";
        /// <summary>
        /// The default range starts one year before today at local midnight and ends today at local
        /// midnight, and the constructor fetches it immediately.
        /// </summary>
        DateTime _startDate = DateTime.Today.AddYears(-1);
        /// <summary>
        /// Gets and sets the property start date's value.
        /// </summary>
        public DateTime startDate
        {
            get
            {
                return _startDate;
            }

            set
            {
                if (_startDate != value)
                {
                    RaisePropertyChanging(startDatePropertyName);
                    _startDate = value;
                    RaisePropertyChanged(startDatePropertyName);

                    // Each change starts its own fetch with the current range; when two fetches
                    // overlap, whichever completes last sets renewalsList.
                    getRenewalLog();
                }
            }
        }

        public const string endDatePropertyName = "endDate";
        DateTime _endDate = DateTime.Today;
        /// <summary>
        /// Gets and sets the property end date's value.
        /// </summary>
        public DateTime endDate
        {
            get
            {
                return _endDate;
            }

            set
            {
                if (_endDate != value)
                {
                    RaisePropertyChanging(endDatePropertyName);
                    _endDate = value;
                    RaisePropertyChanged(endDatePropertyName);

                    // Reloads the same way as startDate; setting both dates in turn issues two
                    // fetches, the first one using the new start with the old end.
                    getRenewalLog();
                }
            }
        }

        public const string renewalsListPropertyName = "renewalsList";
        /// <summary>
        /// Null until the first fetch succeeds, and a failed fetch leaves the previous list in
        /// place; each successful fetch assigns a new collection rather than refilling this one.
        /// </summary>
        ObservableCollection<RenewalLog> _renewalsList = null;
        /// <summary>
        /// Gets and sets the property renewals log value.
        /// </summary>
        public ObservableCollection<RenewalLog> renewalsList
        {
            get
            {
                return _renewalsList;
            }

            set
            {
                // Compared by reference, so assigning a different collection with the same entries
                // still raises change notifications.
                if (_renewalsList == value)
                {
                    return;
                }

                RaisePropertyChanging(renewalsListPropertyName);
                _renewalsList = value;
                RaisePropertyChanged(renewalsListPropertyName);
            }
        }

        public const string deleteBeforeDatePropertyName = "deleteBeforeDate";
        /// <summary>
        /// The default bulk-deletion cutoff is five years before today; unlike the range dates,
        /// changing it does not reload the list.
        /// </summary>
        DateTime _deleteBeforeDate = DateTime.Today.AddYears(-5);
        /// <summary>
        /// Gets and sets the property delete before date's value.
        /// </summary>
        public DateTime deleteBeforeDate
        {
            get
            {
                return _deleteBeforeDate;
            }

            set
            {
                if (_deleteBeforeDate != value)
                {
                    RaisePropertyChanging(deleteBeforeDatePropertyName);
                    _deleteBeforeDate = value;
                    RaisePropertyChanged(deleteBeforeDatePropertyName);
                }
            }
        }

        public const string txtSearchPropertyName = "txtSearch";
        string _txtSearch = string.Empty;
        /// <summary>
        /// Gets and sets the property txtSearch value.
        /// </summary>
        public string txtSearch
        {
            get
            {
                return _txtSearch;
            }

            set
            {
                if (_txtSearch != value)
                {
                    RaisePropertyChanging(txtSearchPropertyName);
                    _txtSearch = value;
                    RaisePropertyChanged(txtSearchPropertyName);

                    // Only the view filter is reapplied; the loaded entries are not fetched again.
                    setFilter();
                }
            }
        }

        RelayCommand<RenewalLog> _DeleteRenewalLogCommand;

        /// <summary>
        /// Gets the DeleteRenewalLogCommand.
        /// </summary>
        public RelayCommand<RenewalLog> DeleteRenewalLogCommand
        {
            get
            {
                // Created on first access and cached in the field, so every binding gets the same
                // command instance; the command parameter is the RenewalLog to delete.
                return _DeleteRenewalLogCommand
                    ?? (_DeleteRenewalLogCommand = new RelayCommand<RenewalLog>(
                    p =>
                    {
                        deleteRenewalLog(p);
                    }));
            }
        }

        RelayCommand<DateTime> _deleteBeforeDateCommand;

        /// <summary>
        /// Gets the deleteBeforeDateCommand.
        /// </summary>
        public RelayCommand<DateTime> deleteBeforeDateCommand
        {
            get
            {
                // Created lazily like DeleteRenewalLogCommand and cached; the command parameter is
                // handed to deleteLogBeforeDate.
                return _deleteBeforeDateCommand
                    ?? (_deleteBeforeDateCommand = new RelayCommand<DateTime>(
                    p =>
                    {
                        deleteLogBeforeDate(p);
                    }));
            }
        }
        /// <summary>
        /// Initializes a new instance of the OnlineRenewalsLogViewModel class.
        /// </summary>
        public OnlineRenewalsLogViewModel()
        {
            dataService = DataService.ds;
            // Loads the default one-year range right away, so the view has data without waiting
            // for a date change.
            getRenewalLog();
        }

        /// <summary>
        /// Get renewals log based on start and end date.
        /// </summary>
        private void getRenewalLog()
        {
            // NotBusy is sent at the start of RunWorkerCompleted on both success and failure, so
            // this Busy state is cleared once the call ends.
            Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));

            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                // The argument is the two-element array built below: index 0 is the start and
                // index 1 the end, both already converted to UTC.
                DateTime date1 = (DateTime)((object[])e.Argument)[0];
                DateTime date2 = (DateTime)((object[])e.Argument)[1];
                try
                {
                    using (WcfJson.WcfJsonClient client = ServiceClient.client)
                    {
                        // On success Result holds the deserialized collection; the catch below
                        // stores the exception in Result instead, so a failure reaches
                        // RunWorkerCompleted rather than escaping the worker thread.
                        e.Result = Utils.ser.Deserialize<ObservableCollection<RenewalLog>>(client.GetRenewalLogsJson(XferKey.GenKey(), date1, date2));
                    }
                }
                catch (Exception ex)
                {
                    e.Result = ex;
                }
            };
            bw.RunWorkerCompleted += (s, e) =>
            {
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                // Result holds either an exception or the collection, so this type test is what
                // separates failure from success.
                if (e.Result is Exception)
                {
                    // On failure the user sees a generic status message, the exception is logged
                    // under this view model's name, and the displayed list stays as it was.
                    Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                    Log.LogException("OnlineRenewalsLogViewModel", (Exception)e.Result);
                }
                else
                {
                    // A new collection gets its own default view, so the filter has to be attached
                    // again; without setFilter the search text would be ignored for the reloaded
                    // list.
                    renewalsList = (ObservableCollection<RenewalLog>)e.Result;
                    setFilter();
                }
            };

            // Conversion runs on the calling thread before the worker starts, using the current
            // property values; for example, local midnight in a UTC-5 zone becomes 05:00 UTC.
            DateTime utcStartDate = startDate.ToUniversalTime();
            DateTime.SpecifyKind(utcStartDate, DateTimeKind.Utc);
            DateTime utcEndDate = endDate.ToUniversalTime();
            DateTime.SpecifyKind(utcEndDate, DateTimeKind.Utc);

            bw.RunWorkerAsync(new object[] { utcStartDate, utcEndDate });
        }

        /// <summary>
        /// Apply view filter.
        /// </summary>
        private void setFilter()
        {
            if (renewalsList != null)
            {
                // GetDefaultView returns the shared view that bound controls display; the cast
                // relies on WPF creating a ListCollectionView for IList sources such as
                // ObservableCollection.
                ListCollectionView lcv = (ListCollectionView)CollectionViewSource.GetDefaultView(renewalsList);
                // Assigning Filter makes the view re-evaluate every entry, so this also refreshes
                // the display when only the search text changed.
                lcv.Filter = filter;
            }
        }

        /// <summary>
        /// Filter handler for viewing renewal log by organization name.
        /// </summary>
        /// <param name="oRenewalLog">Object of RenewalLog</param>
        /// <returns>Filter result</returns>
        private bool filter(object oRenewalLog)
        {
            RenewalLog log = (RenewalLog)oRenewalLog;

            // organization search
            string txt = txtSearch.Trim().ToLower();
            // The search text is trimmed and lowercased, and an empty result lets every entry
            // through; otherwise OrgName must contain it case-insensitively, so "  club " becomes
            // "club" and matches "Camera Club".
            bool searchPass = txt.Length == 0
                || log.OrgName.ToLower().Contains(txt);

            return searchPass;
        }

        /// <summary>
        /// Delete a renewal log entry on the server and reload the log
        /// </summary>
        /// <param name="log">The RenewalLog</param> 
        private void deleteRenewalLog(RenewalLog log)
        {
            Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));

            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                RenewalLog log2 = (RenewalLog)e.Argument;
                try
                {
                    using (WcfJson.WcfJsonClient client = ServiceClient.client)
                    {
                        // Only the entry's RenewalLogID is sent; Result stays null on success,
                        // which RunWorkerCompleted treats as success.
                        client.DeleteRenewalLog(XferKey.GenKey(), log2.RenewalLogID);
                    }
                }
                catch (Exception ex)
                {
                    e.Result = ex;
                }
            };
            bw.RunWorkerCompleted += (s, e) =>
            {
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                if (e.Result is Exception)
                {
                    Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                    Log.LogException("OnlineRenewalsLogViewModel", (Exception)e.Result);
                }
                else
                {
                    // Refetches with the current date range instead of removing the entry locally,
                    // so the list matches what the server now holds.
                    getRenewalLog();
                }
            };
            bw.RunWorkerAsync(log);
        }

        /// <summary>
        /// Delete renewal log entries before the selected date on the server and reload the log
        /// </summary>
        /// <param name="dt">The date</param> 
        private void deleteLogBeforeDate(DateTime dt)
        {
            Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));

            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                DateTime date1 = (DateTime)e.Argument;
                try
                {
                    using (WcfJson.WcfJsonClient client = ServiceClient.client)
                    {
                        client.DeleteRenewalLogsBeforeDate(XferKey.GenKey(), deleteBeforeDate);
                    }
                }
                catch (Exception ex)
                {
                    e.Result = ex;
                }
            };
            bw.RunWorkerCompleted += (s, e) =>
            {
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                if (e.Result is Exception)
                {
                    Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                    Log.LogException("OnlineRenewalsLogViewModel", (Exception)e.Result);
                }
                else
                {
                    // On success the list is reloaded, because entries older than the cutoff may
                    // have been inside the displayed range.
                    getRenewalLog();
                }
            };
            bw.RunWorkerAsync(dt);
        }
    }
}
