/*
 * Holds eleven startup settings as bindable properties with field defaults, loading them from the
 * shared data service and saving them back, each on a background worker. A load fetches the stored
 * name/value list, stores and persists it in the app data, then parses each known name into its
 * property and leaves the rest untouched. A save turns every property back into a string pair and,
 * once the worker reports no exception, copies the default film strip height into the local
 * preferences. Both paths send Busy and NotBusy messages around their worker and share isBusy and
 * loadFailed, which together decide whether SaveCommand can run.
 */
using GalaSoft.MvvmLight;
using DalbeLia.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DalbeLia.ViewModel
{
    /// <summary>
    /// Edits the application's startup constants. The Loaded command fetches them in the
    /// background, and SaveCommand writes them back as name and value string pairs.
    /// </summary>
    public class ApplicationConstantsViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        #region Class Members
        /// <summary>
        /// Set once in the constructor. Both workers and the load completion handler go through
        /// this instance, so the fetch, the save and the app data cache all use the same service.
        /// </summary>
        private readonly DalbeLia.Model.IDataService dataService;
        /// <summary>
        /// Set while a load or save worker is running. It disables SaveCommand so two saves cannot
        /// overlap.
        /// </summary>
        private bool isBusy = false;
        /// <summary>
        /// Set when loading the startup constants fails. It disables SaveCommand so the defaults
        /// are not written over the stored values.
        /// </summary>
        private bool loadFailed = false;
        #endregion

        #region Properties

        /// <summary>
        /// Each *PropertyName constant doubles as the stored constant name. Renaming one breaks the
        /// match with saved data in both directions.
        /// </summary>
        public const string SendNotificationsToAdminPropertyName = "SendNotificationsToAdmin";
        private bool _SendNotificationsToAdmin = true;
        /// <summary>
        /// Every setter in this class follows one pattern. An equal value returns without any
        /// notice. Otherwise Changing is raised before the field changes and Changed after it, so
        /// assigning the value a property already has raises nothing.
        /// </summary>
        public bool SendNotificationsToAdmin
        {
            get
            {
                return _SendNotificationsToAdmin;
            }

            set
            {
                if (_SendNotificationsToAdmin != value)
                {
                    RaisePropertyChanging(SendNotificationsToAdminPropertyName);
                    _SendNotificationsToAdmin = value;
                    RaisePropertyChanged(SendNotificationsToAdminPropertyName);
                }
            }
        }


        public const string MaxLogItemCountPropertyName = "MaxLogItemCount";
        private int _MaxLogItemCount = 3;
        public int MaxLogItemCount
        {
            get
            {
                return _MaxLogItemCount;
            }

            set
            {
                if (_MaxLogItemCount != value)
                {
                    RaisePropertyChanging(MaxLogItemCountPropertyName);
                    _MaxLogItemCount = value;
                    RaisePropertyChanged(MaxLogItemCountPropertyName);
                }
            }
        }

        public const string MaxResizedPicturesToCachePropertyName = "MaxResizedPicturesToCache";
        private int _MaxResizedPicturesToCache = 500;
        public int MaxResizedPicturesToCache
        {
            get
            {
                return _MaxResizedPicturesToCache;
            }

            set
            {
                if (_MaxResizedPicturesToCache != value)
                {
                    RaisePropertyChanging(MaxResizedPicturesToCachePropertyName);
                    _MaxResizedPicturesToCache = value;
                    RaisePropertyChanged(MaxResizedPicturesToCachePropertyName);
                }
            }
        }

        public const string MaxServerTimeErrorMinutesPropertyName = "MaxServerTimeErrorMinutes";
        private int _MaxServerTimeErrorMinutes = 10;
        public int MaxServerTimeErrorMinutes
        {
            get
            {
                return _MaxServerTimeErrorMinutes;
            }

            set
            {
                if (_MaxServerTimeErrorMinutes != value)
                {
                    RaisePropertyChanging(MaxServerTimeErrorMinutesPropertyName);
                    _MaxServerTimeErrorMinutes = value;
                    RaisePropertyChanged(MaxServerTimeErrorMinutesPropertyName);
                }
            }
        }

        public const string ClubImageScaledSizePropertyName = "ClubImageScaledSize";
        private int _ClubImageScaledSize = 800;
        public int ClubImageScaledSize
        {
            get
            {
                return _ClubImageScaledSize;
            }

            set
            {
                if (_ClubImageScaledSize != value)
                {
                    RaisePropertyChanging(ClubImageScaledSizePropertyName);
                    _ClubImageScaledSize = value;
                    RaisePropertyChanged(ClubImageScaledSizePropertyName);
                }
            }
        }

        public const string MaxPictureSizePropertyName = "MaxPictureSize";
        private int _MaxPictureSize = 4000;
        public int MaxPictureSize
        {
            get
            {
                return _MaxPictureSize;
            }

            set
            {
                if (_MaxPictureSize != value)
                {
                    RaisePropertyChanging(MaxPictureSizePropertyName);
                    _MaxPictureSize = value;
                    RaisePropertyChanged(MaxPictureSizePropertyName);
                }
            }
        }

        /// <summary>
        /// The three film strip heights are independent. No check keeps the minimum at or below the
        /// default or the default at or below the maximum, and each one is loaded and saved on its
        /// own.
        /// </summary>
        public const string minFilmStripHeightPropertyName = "minFilmStripHeight";
        private double _minFilmStripHeight = 50;
        public double minFilmStripHeight
        {
            get
            {
                return _minFilmStripHeight;
            }

            set
            {
                if (_minFilmStripHeight != value)
                {
                    RaisePropertyChanging(minFilmStripHeightPropertyName);
                    _minFilmStripHeight = value;
                    RaisePropertyChanged(minFilmStripHeightPropertyName);
                }
            }
        }

        public const string maxFilmStripHeightPropertyName = "maxFilmStripHeight";
        private double _maxFilmStripHeight = 200;
        public double maxFilmStripHeight
        {
            get
            {
                return _maxFilmStripHeight;
            }

            set
            {
                if (_maxFilmStripHeight != value)
                {
                    RaisePropertyChanging(maxFilmStripHeightPropertyName);
                    _maxFilmStripHeight = value;
                    RaisePropertyChanged(maxFilmStripHeightPropertyName);
                }
            }
        }

        public const string defaultFilmStripHeightPropertyName = "defaultFilmStripHeight";
        private double _defaultFilmStripHeight = 100;
        public double defaultFilmStripHeight
        {
            get
            {
                return _defaultFilmStripHeight;
            }

            set
            {
                if (_defaultFilmStripHeight != value)
                {
                    RaisePropertyChanging(defaultFilmStripHeightPropertyName);
                    _defaultFilmStripHeight = value;
                    RaisePropertyChanged(defaultFilmStripHeightPropertyName);
                }
            }
        }

        public const string maxMonthsToSaveActivityLogsPropertyName = "maxMonthsToSaveActivityLogs";
        /// <summary>
        /// Kept as a string, so it is loaded and saved as is, without parsing.
        /// </summary>
        private string _maxMonthsToSaveActivityLogs = "6";
        public string maxMonthsToSaveActivityLogs
        {
            get
            {
                return _maxMonthsToSaveActivityLogs;
            }

            set
            {
                if (_maxMonthsToSaveActivityLogs != value)
                {
                    RaisePropertyChanging(maxMonthsToSaveActivityLogsPropertyName);
                    _maxMonthsToSaveActivityLogs = value;
                    RaisePropertyChanged(maxMonthsToSaveActivityLogsPropertyName);
                }
            }
        }

        public const string networkKeystrokeRefreshIntervalPropertyName = "networkKeystrokeRefreshInterval";
        private int _networkKeystrokeRefreshInterval = 3;
        public int networkKeystrokeRefreshInterval
        {
            get
            {
                return _networkKeystrokeRefreshInterval;
            }

            set
            {
                if (_networkKeystrokeRefreshInterval != value)
                {
                    RaisePropertyChanging(networkKeystrokeRefreshIntervalPropertyName);
                    _networkKeystrokeRefreshInterval = value;
                    RaisePropertyChanged(networkKeystrokeRefreshIntervalPropertyName);
                }
            }
        }
       
        
        #endregion

        #region Commands
        private GalaSoft.MvvmLight.Command.RelayCommand _Loaded;
        public GalaSoft.MvvmLight.Command.RelayCommand Loaded
        {
            get
            {
                // Created on first read and then returned each time. It has no can-execute test,
                // so it runs whether or not a load or a save is in progress.
                return _Loaded ?? (_Loaded
                    = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        getConstants();
                    }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _SaveCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand SaveCommand
        {
            get
            {
                // isBusy and loadFailed are plain fields, so nothing announces their change. The
                // completion handlers' calls to InvalidateRequerySuggested are what prompt this
                // predicate to be checked again.
                return _SaveCommand ?? (_SaveCommand
                    = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        saveConstants();
                    }, () => !isBusy && !loadFailed));
            }
        }

        #endregion

        #region Constructor

        public ApplicationConstantsViewModel()
        {
            // Taken from the static DataService.ds, so every instance of this view model shares
            // one data service.
            dataService = DalbeLia.Model.DataService.ds;
        }
        #endregion

        private void getConstants()
        {
            // Busy goes out before the worker starts, and NotBusy is sent in the completion
            // handler, so listeners see one pair per load.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));
            // Set on the calling thread before the worker starts, so SaveCommand reads as disabled
            // as soon as it is requeried.
            isBusy = true;
            // The work runs off the UI thread. The completion handler runs on the thread that
            // started the worker, which is where the properties are then set.
            var bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                try
                {
                    //get the names and values of all startup constants
                    StartupConstant[] startupConstantsList = dataService.GetStartupConstants();
                    // The array reaches the completion handler through e.Result. The handler tells
                    // success from failure by the type of the result.
                    e.Result = startupConstantsList;
                }
                catch (Exception err)
                {
                    // An exception is returned as the result rather than thrown. The completion
                    // handler only acts on an array result, so a failed load leaves all values at
                    // their defaults.
                    e.Result = err;
                }
            };

            bw.RunWorkerCompleted += (s, e) =>
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));
                // Cleared before the result is examined, on success and on failure alike.
                isBusy = false;

                // A null result, as from a service call that returns null without throwing,
                // matches neither test. No value changes, and loadFailed keeps whatever state it
                // had.
                if (e.Result is StartupConstant[])
                {
                    // The array is copied into a List because that is the form stored as
                    // StartupConstants on the app data.
                    var startupConstants = new List<StartupConstant>((StartupConstant[])e.Result);

                    //cache the result here
                    dataService.GetAppData().StartupConstants = startupConstants;
                    // The fetched list is stored in the app data and saved before any value below
                    // is parsed.
                    dataService.SaveAppData();

                    // build a dictionary from the list of StartupConstants
                    var constants = new Dictionary<string, string>();
                    foreach (StartupConstant sc in startupConstants)
                    {
                        // When a name appears more than once, the first value wins and later
                        // duplicates are ignored.
                        if (!constants.ContainsKey(sc.StartupConstantName))
                            constants.Add(sc.StartupConstantName, sc.StartupConstantValue);
                    }

                    //set the values on the properties of the view model
                    if (constants.ContainsKey(SendNotificationsToAdminPropertyName))
                        SendNotificationsToAdmin = (Int32.Parse(constants[SendNotificationsToAdminPropertyName]) == 1);
                    // Each remaining name is applied only when it is present. A constant missing
                    // from the stored list keeps the value the property already had, which is the
                    // field default on a first load.
                    if (constants.ContainsKey(MaxLogItemCountPropertyName))
                        MaxLogItemCount = Int32.Parse(constants[MaxLogItemCountPropertyName]);
                    if (constants.ContainsKey(MaxResizedPicturesToCachePropertyName))
                        MaxResizedPicturesToCache = Int32.Parse(constants[MaxResizedPicturesToCachePropertyName]);
                    if (constants.ContainsKey(MaxServerTimeErrorMinutesPropertyName))
                        MaxServerTimeErrorMinutes = Int32.Parse(constants[MaxServerTimeErrorMinutesPropertyName]);
                    if (constants.ContainsKey(ClubImageScaledSizePropertyName))
                        ClubImageScaledSize = Int32.Parse(constants[ClubImageScaledSizePropertyName]);
                    if (constants.ContainsKey(MaxPictureSizePropertyName))
                        MaxPictureSize = Int32.Parse(constants[MaxPictureSizePropertyName]);
                    if (constants.ContainsKey(minFilmStripHeightPropertyName))
                        minFilmStripHeight = Double.Parse(constants[minFilmStripHeightPropertyName]);
                    if (constants.ContainsKey(maxFilmStripHeightPropertyName))
                        maxFilmStripHeight = Double.Parse(constants[maxFilmStripHeightPropertyName]);
                    if (constants.ContainsKey(defaultFilmStripHeightPropertyName))
                        defaultFilmStripHeight = Double.Parse(constants[defaultFilmStripHeightPropertyName]);
                    if (constants.ContainsKey(maxMonthsToSaveActivityLogsPropertyName))
                        maxMonthsToSaveActivityLogs = constants[maxMonthsToSaveActivityLogsPropertyName];
                    if (constants.ContainsKey(networkKeystrokeRefreshIntervalPropertyName))
                        networkKeystrokeRefreshInterval = Int32.Parse(constants[networkKeystrokeRefreshIntervalPropertyName]);
                    // A later successful load clears a flag set by an earlier failed one, which
                    // lets SaveCommand run again.
                    loadFailed = false;
                }
                else if (e.Result is Exception)
                {
                    loadFailed = true;
                    // Only the exception's Message is shown. Every property keeps the value it had
                    // before this load.
                    System.Windows.MessageBox.Show(((Exception)e.Result).Message);
                }

                // Runs only when the handler gets this far without an exception, re-enabling
                // SaveCommand after isBusy is cleared.
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            };
            // Started with no argument. The worker needs nothing but dataService.
            bw.RunWorkerAsync();

        }

        /// <summary>
        /// The completion handlers are attached first and the list of pairs is built last, just
        /// before the worker starts. The values saved are therefore those the properties held when
        /// the command ran.
        /// </summary>
        private void saveConstants()
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));
            isBusy = true;

            var bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                try
                {
                    // The list arrives as the worker argument. It is built on the UI thread before
                    // RunWorkerAsync, so the worker never reads the view model properties itself.
                    var startupConstants = (List<StartupConstant>)e.Argument;
                    //save the values
                    dataService.SaveStartupConstants(startupConstants);

                    //cache the result here
                    dataService.GetAppData().StartupConstants = startupConstants;
                }
                catch (Exception err)
                {
                    // The error is stored and reported by the completion handler.
                    e.Result = err;
                }
            };

            bw.RunWorkerCompleted += (s, e) =>
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));
                // Cleared on both outcomes, before the result is checked.
                isBusy = false;

                // On success DoWork sets no result, so e.Result is null and the else branch runs.
                // Only a stored exception takes this branch.
                if (e.Result is Exception)
                {
                    System.Windows.MessageBox.Show(((Exception)e.Result).Message);
                }
                else
                {
                    // The local film strip preference is updated only after the constants are saved.
                    var p = dataService.GetPrefs();
                    p.filmStripHeight = defaultFilmStripHeight;
                    // Writes the preference object just changed, through the same data service.
                    dataService.SavePrefs();
                }

                // Called on both branches, so SaveCommand's predicate is checked again now that
                // isBusy is false.
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            };

            // build a list from the view model properties
            var constants = new List<StartupConstant>();
            // Written as "1" or "0". getConstants turns a stored value back into true only when it
            // parses to exactly 1, so "1" gives true, and "0" or "2" gives false.
            constants.Add(new StartupConstant { StartupConstantName = SendNotificationsToAdminPropertyName, StartupConstantValue = SendNotificationsToAdmin ? "1" : "0" });
            constants.Add(new StartupConstant { StartupConstantName = MaxLogItemCountPropertyName, StartupConstantValue = MaxLogItemCount.ToString() });
            constants.Add(new StartupConstant { StartupConstantName = MaxResizedPicturesToCachePropertyName, StartupConstantValue = MaxResizedPicturesToCache.ToString() });
            constants.Add(new StartupConstant { StartupConstantName = MaxServerTimeErrorMinutesPropertyName, StartupConstantValue = MaxServerTimeErrorMinutes.ToString() });
            constants.Add(new StartupConstant { StartupConstantName = ClubImageScaledSizePropertyName, StartupConstantValue = ClubImageScaledSize.ToString() });
            constants.Add(new StartupConstant { StartupConstantName = MaxPictureSizePropertyName, StartupConstantValue = MaxPictureSize.ToString() });
            // double.ToString uses the current culture, as does the parse in getConstants.
            constants.Add(new StartupConstant { StartupConstantName = minFilmStripHeightPropertyName, StartupConstantValue = minFilmStripHeight.ToString() });
            constants.Add(new StartupConstant { StartupConstantName = maxFilmStripHeightPropertyName, StartupConstantValue = maxFilmStripHeight.ToString() });
            constants.Add(new StartupConstant { StartupConstantName = defaultFilmStripHeightPropertyName, StartupConstantValue = defaultFilmStripHeight.ToString() });
            // The value is already a string, so it is written exactly as typed, with no check that
            // it is a number.
            constants.Add(new StartupConstant { StartupConstantName = maxMonthsToSaveActivityLogsPropertyName, StartupConstantValue = maxMonthsToSaveActivityLogs.ToString() });
            constants.Add(new StartupConstant { StartupConstantName = networkKeystrokeRefreshIntervalPropertyName, StartupConstantValue = networkKeystrokeRefreshInterval.ToString() });

            // All eleven names are written on every save, including any that were missing from the
            // loaded list. For those, the current property values, still the field defaults unless
            // edited, are stored.
            bw.RunWorkerAsync(constants);
        }
    }
}
