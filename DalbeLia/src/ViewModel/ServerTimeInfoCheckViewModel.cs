/*
 * Fetches time information from the server, shows it next to the client's own clock, and lets the
 * user send the client's current UTC time to the server. The constructor reads the admin flag from
 * the shared data service and starts the first load. RefreshCommand and SetServerOffsetCommand
 * start the same kind of work again. Each service call runs on a BackgroundWorker, and its
 * RunWorkerCompleted handler fills the bindable properties. isUpdating is true while a call is in
 * flight, and both commands are disabled while it is set.
 */
using GalaSoft.MvvmLight;
using DalbeLia.Model;
using System.ComponentModel;
using System.Windows.Input;
using System;
using DalbeLia.WcfJson;
using System.Windows;
using System.ServiceModel;

namespace DalbeLia.ViewModel {
    public class ServerTimeInfoCheckViewModel : ViewModelBase {

        /// <summary>
        /// Taken from DataService.ds in the constructor; in this class it is used only to read the
        /// current user's admin flag.
        /// </summary>
        readonly IDataService dataService;

        /// <summary>
        /// Set only in the constructor in this class, so the view can bind to it.
        /// </summary>
        bool _isGlobalAdmin = false;
        public const string isGlobalAdminPropertyName = "isGlobalAdmin";
        /// <summary>
        /// Sets and gets the isGlobalAdmin property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool isGlobalAdmin
        {
            get
            {
                return _isGlobalAdmin;
            }

            set
            {
                // Skipping equal values means no notification fires when a reload yields the same
                // data; every property below follows this pattern.
                if (_isGlobalAdmin == value)
                {
                    return;
                }

                // Changing is raised before the field is assigned so its handlers still see the
                // old value; Changed is raised after, with the new one.
                RaisePropertyChanging(isGlobalAdminPropertyName);
                _isGlobalAdmin = value;
                RaisePropertyChanged(isGlobalAdminPropertyName);
            }
        }

        /// <summary>
        /// Both commands' CanExecute test this flag, but WPF does not re-query CanExecute on a
        /// property change, so every place that flips it also calls
        /// CommandManager.InvalidateRequerySuggested.
        /// </summary>
        bool _isUpdating = false;
        public const string isUpdatingPropertyName = "isUpdating";
        /// <summary>
        /// Sets and gets the isUpdating property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool isUpdating
        {
            get
            {
                return _isUpdating;
            }

            set
            {
                if (_isUpdating == value)
                {
                    return;
                }

                RaisePropertyChanging(isUpdatingPropertyName);
                _isUpdating = value;
                RaisePropertyChanged(isUpdatingPropertyName);
            }
        }

        /// <summary>
        /// The time fields start from the client's clock at construction and keep those values
        /// until the first successful load replaces them.
        /// </summary>
        DateTime _serverUtcTime = DateTime.UtcNow;
        public const string serverUtcTimePropertyName = "serverUtcTime";
        /// <summary>
        /// Sets and gets the serverUtcTime property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DateTime serverUtcTime
        {
            get
            {
                return _serverUtcTime;
            }

            set
            {
                if (_serverUtcTime == value)
                {
                    return;
                }

                RaisePropertyChanging(serverUtcTimePropertyName);
                _serverUtcTime = value;
                RaisePropertyChanged(serverUtcTimePropertyName);
            }
        }

        DateTime _serverCorrectedUtcTime = DateTime.UtcNow;
        public const string serverCorrectedUtcTimePropertyName = "serverCorrectedUtcTime";
        /// <summary>
        /// Sets and gets the serverCorrectedUtcTime property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DateTime serverCorrectedUtcTime
        {
            get
            {
                return _serverCorrectedUtcTime;
            }

            set
            {
                if (_serverCorrectedUtcTime == value)
                {
                    return;
                }

                RaisePropertyChanging(serverCorrectedUtcTimePropertyName);
                _serverCorrectedUtcTime = value;
                RaisePropertyChanged(serverCorrectedUtcTimePropertyName);
            }
        }

        DateTime _serverCorrectedLocalTime = DateTime.Now;
        public const string serverCorrectedLocalTimePropertyName = "serverCorrectedLocalTime";
        /// <summary>
        /// Sets and gets the serverCorrectedLocalTime property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DateTime serverCorrectedLocalTime
        {
            get
            {
                return _serverCorrectedLocalTime;
            }

            set
            {
                if (_serverCorrectedLocalTime == value)
                {
                    return;
                }

                RaisePropertyChanging(serverCorrectedLocalTimePropertyName);
                _serverCorrectedLocalTime = value;
                RaisePropertyChanged(serverCorrectedLocalTimePropertyName);
            }
        }

        DateTime _serverLocalTime = DateTime.Now;
        public const string serverLocalTimePropertyName = "serverLocalTime";
        /// <summary>
        /// Sets and gets the serverLocalTime property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DateTime serverLocalTime
        {
            get
            {
                return _serverLocalTime;
            }

            set
            {
                if (_serverLocalTime == value)
                {
                    return;
                }

                RaisePropertyChanging(serverLocalTimePropertyName);
                _serverLocalTime = value;
                RaisePropertyChanged(serverLocalTimePropertyName);
            }
        }

        /// <summary>
        /// Copied unchanged from ServerTimeOffsetSec of the last successful reply.
        /// </summary>
        int _offsetSec = 0;
        public const string offsetSecPropertyName = "offsetSec";
        /// <summary>
        /// Sets and gets the offsetSec property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public int offsetSec
        {
            get
            {
                return _offsetSec;
            }

            set
            {
                if (_offsetSec == value)
                {
                    return;
                }

                RaisePropertyChanging(offsetSecPropertyName);
                _offsetSec = value;
                RaisePropertyChanged(offsetSecPropertyName);
            }
        }

        DateTime _clientUtcTime = DateTime.UtcNow;
        public const string clientUtcTimePropertyName = "clientUtcTime";
        /// <summary>
        /// Sets and gets the clientUtcTime property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DateTime clientUtcTime
        {
            get
            {
                return _clientUtcTime;
            }

            set
            {
                if (_clientUtcTime == value)
                {
                    return;
                }

                RaisePropertyChanging(clientUtcTimePropertyName);
                _clientUtcTime = value;
                RaisePropertyChanged(clientUtcTimePropertyName);
            }
        }

        DateTime _clientLocalTime = DateTime.Now;
        public const string clientLocalTimePropertyName = "clientLocalTime";
        /// <summary>
        /// Sets and gets the clientLocalTime property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DateTime clientLocalTime
        {
            get
            {
                return _clientLocalTime;
            }

            set
            {
                if (_clientLocalTime == value)
                {
                    return;
                }

                RaisePropertyChanging(clientLocalTimePropertyName);
                _clientLocalTime = value;
                RaisePropertyChanged(clientLocalTimePropertyName);
            }
        }

        /// <summary>
        /// Client UTC minus the server's reported UTC, taken when the reply is processed. For
        /// example, a client at 12:00:05 and a server string of 12:00:00 give +5 s. The value also
        /// includes the time between the server producing the string and the handler running.
        /// </summary>
        TimeSpan _timeDiff = new TimeSpan();
        public const string timeDiffPropertyName = "timeDiff";
        /// <summary>
        /// Sets and gets the timeDiff property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public TimeSpan timeDiff
        {
            get
            {
                return _timeDiff;
            }

            set
            {
                if (_timeDiff == value)
                {
                    return;
                }

                RaisePropertyChanging(timeDiffPropertyName);
                _timeDiff = value;
                RaisePropertyChanged(timeDiffPropertyName);
            }
        }

        /// <summary>
        /// Same subtraction against the corrected server UTC time, which must already be set when
        /// this is computed.
        /// </summary>
        TimeSpan _correctedTimeDiff = new TimeSpan();
        public const string correctedTimeDiffPropertyName = "correctedTimeDiff";
        /// <summary>
        /// Sets and gets the correctedTimeDiff property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public TimeSpan correctedTimeDiff
        {
            get
            {
                return _correctedTimeDiff;
            }

            set
            {
                if (_correctedTimeDiff == value)
                {
                    return;
                }

                RaisePropertyChanging(correctedTimeDiffPropertyName);
                _correctedTimeDiff = value;
                RaisePropertyChanged(correctedTimeDiffPropertyName);
            }
        }

        /// <summary>
        /// Initializes a new instance of the ServerTimeInfoCheckViewModel class.
        /// </summary>
        public ServerTimeInfoCheckViewModel() {
            dataService = DataService.ds;
            isGlobalAdmin = dataService.CurrentUserProfile.GlobalAdmin;

            // Starts loading at once; the view shows the initial client-clock values until the
            // reply arrives.
            loadFromServer();
        }

        #region Commands

        private GalaSoft.MvvmLight.Command.RelayCommand _RefreshCommand;

        /// <summary>
        /// Gets the Refresh.
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand RefreshCommand
        {
            get
            {
                // The ?? builds the command on first access and returns the same cached instance
                // afterwards.
                return _RefreshCommand
                    ?? (_RefreshCommand = new GalaSoft.MvvmLight.Command.RelayCommand(
                    () =>
                    {
                        loadFromServer();
                    },
                    () => !isUpdating));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _SetServerOffsetCommand;

        /// <summary>
        /// Gets the SetServerOffset.
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetServerOffsetCommand
        {
            get
            {
                // Same lazy caching as RefreshCommand, with the same !isUpdating gate.
                return _SetServerOffsetCommand
                    ?? (_SetServerOffsetCommand = new GalaSoft.MvvmLight.Command.RelayCommand(
                    () =>
                    {
                        setServerOffset();
                    },
                    () => !isUpdating));
            }
        }


        #endregion

        /// <summary>
        /// Runs the service call off the UI thread and applies the result back in
        /// RunWorkerCompleted. That handler runs on the thread that started the worker, here the UI
        /// thread, so setting bound properties there is allowed.
        /// </summary>
        private void loadFromServer() {
            // Set before the worker starts so both commands are disabled for the whole call.
            isUpdating = true;
            CommandManager.InvalidateRequerySuggested();
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, e) => {
                try {
                    // The client is disposed when the block ends, whether or not the call
                    // succeeds.
                    using (WcfJsonClient client = ServiceClient.client) {
                        // A new key is generated for each request and sent along with it.
                        string ststi = client.GetServerTimeInfoJson(XferKey.GenKey());
                        ServerTimeInfo sti = Utils.ser.Deserialize<ServerTimeInfo>(ststi);
                        // The parsed object reaches RunWorkerCompleted through e.Result.
                        e.Result = sti;
                    }
                }
                catch (Exception ex) {
                    string msg = ex.Message;
                    e.Result = ex;
                }
            };
            worker.RunWorkerCompleted += (s, e) => {
                // When DoWork threw, e.Result holds the exception, so this test fails, every
                // displayed value keeps its previous content and the error message is shown.
                if (e.Result is ServerTimeInfo) {
                    ServerTimeInfo sti = (ServerTimeInfo)e.Result;
                    // Every time string, including the two local ones, goes through the same
                    // DateTimeStringToDateUTC conversion.
                    serverUtcTime = Utils.DateTimeStringToDateUTC(sti.ServerTimeStringUtc);
                    serverLocalTime = Utils.DateTimeStringToDateUTC(sti.ServerTimeStringLocal);
                    offsetSec = sti.ServerTimeOffsetSec;
                    serverCorrectedUtcTime = Utils.DateTimeStringToDateUTC(sti.CorrectedServerTimeStringUtc);
                    serverCorrectedLocalTime = Utils.DateTimeStringToDateUTC(sti.CorrectedServerTimeStringLocal);
                    // The client clock is read when the reply is handled, not when the request was
                    // sent, so it is comparable only up to the round-trip delay.
                    clientLocalTime = DateTime.Now;
                    clientUtcTime = DateTime.UtcNow;
                    // DateTime.UtcNow is read again here, so this can differ by a few ticks from
                    // clientUtcTime set just above.
                    timeDiff = DateTime.UtcNow - Utils.DateTimeStringToDateUTC(sti.ServerTimeStringUtc);
                    // Depends on serverCorrectedUtcTime being assigned earlier in this block;
                    // moving that assignment below would compare against the previous reply's
                    // value.
                    correctedTimeDiff=DateTime.UtcNow - serverCorrectedUtcTime;
                }
                else if (e.Result is Exception) {
                    MessageBox.Show(((Exception)e.Result).Message);
                }
                // Cleared on both the success and failure paths, so the commands always become
                // usable again after a load.
                isUpdating = false;
                CommandManager.InvalidateRequerySuggested();
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Sends the client's current UTC time to the server, then reloads so the displayed values
        /// show the server's state afterwards.
        /// </summary>
        private void setServerOffset() {
            // This method never clears isUpdating itself. The reload started on completion sets it
            // again and clears it when it finishes, so the commands stay disabled from here until
            // the reload ends.
            isUpdating = true;
            CommandManager.InvalidateRequerySuggested();
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, e) => {
                try {
                    using (WcfJsonClient client = ServiceClient.client) {
                        // The client time is read on the worker thread immediately before the call
                        // and converted with DateToDateTimeString.
                        client.SetServerTimeJson(XferKey.GenKey(), Utils.DateToDateTimeString(DateTime.UtcNow));
                    }
                }
                catch (Exception ex) {
                    string msg = ex.Message;
                }
            };
            worker.RunWorkerCompleted += (s, e) => {
                // Runs whether or not the set call succeeded, and starts a second background
                // worker from the UI thread.
                loadFromServer();
            };
            // Returns at once; the completed handler continues the work later.
            worker.RunWorkerAsync();
        }

    }
}
