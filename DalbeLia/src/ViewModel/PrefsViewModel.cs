/*
 * Backs the preferences screen. It exposes the shared Prefs object from DataService.ds, an
 * editable text form of the photographer classes for the current user's organization, and commands
 * that reset groups of settings to defaults or purge the preferences log. Edits go straight into
 * the prefs object held by the data service and are saved when the screen unloads. Unloading also
 * sends the class list to the server on a BackgroundWorker and then reloads it from disk.
 * SetAllDefaultsCommand is the one reset that asks for confirmation and saves at once.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalbeLia.Model;
using System.Windows;
using ExcelDataReader;
using System.Data;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;

#endregion


namespace DalbeLia.ViewModel {
    public class PrefsViewModel : ViewModelBase {
        #region Data members

        /// <summary>
        /// Initialized here from DataService.ds; the constructor also assigns through the
        /// dataService property.
        /// </summary>
        IDataService _dataService = DataService.ds;

        #endregion

        #region Construction...

        public PrefsViewModel() {
            dataService = DataService.ds;
            Prefs = dataService.GetPrefs();
            // Keeps only classes whose OrgName matches the current user profile and joins their
            // names into one editable string with Utils.StringCollectionToString.
            ClassesString = Utils.StringCollectionToString(dataService.GetPhotographerClassesFromDisk()
                .Where(cs => cs.OrgName == dataService.CurrentUserProfile.OrgName)
                .Select(cs => cs.ClassName));
        }

        #endregion

   
        #region Properties

        public IDataService dataService {
            get { return _dataService; }

            set {
                if (_dataService == value) {
                    return;
                }

                RaisePropertyChanging(dataServicePropertyName);
                _dataService = value;
                RaisePropertyChanged(dataServicePropertyName);
            }
        }
        public const string dataServicePropertyName = "dataService";

        /// <summary>
        /// Has no backing field: reads always return dataService.GetPrefs(), and a set copies the
        /// incoming values into that object with DeepCopyObject instead of replacing it, so
        /// everything holding that prefs object sees the change.
        /// </summary>
        public Prefs Prefs {
            get {
                return dataService.GetPrefs();
            }

            set {
                if (dataService.GetPrefs() == value) {
                    return;
                }

                RaisePropertyChanging(PrefsPropertyName);
                DataUtils.DeepCopyObject<Prefs, Prefs>(value, dataService.GetPrefs());
                RaisePropertyChanged(PrefsPropertyName);
            }
        }
        public const string PrefsPropertyName = "Prefs";

        public int PurgeLogMonths {
            get { return _PurgeLogMonths; }
            set {
                if (_PurgeLogMonths == value) {
                    return;
                }

                RaisePropertyChanging(PurgeLogMonthsPropertyName);
                _PurgeLogMonths = value;
                RaisePropertyChanged(PurgeLogMonthsPropertyName);
            }
        }
        public const string PurgeLogMonthsPropertyName = "PurgeLogMonths";
        /// <summary>
        /// Months handed to PurgePrefsLog by PurgeLogsCommand; starts at 12.
        /// </summary>
        int _PurgeLogMonths = 12;

        // editable string version of photographer classes
        public string ClassesString
        {
            get { return _ClassesString; }
            set
            {
                if (_ClassesString == value)
                {
                    return;
                }

                RaisePropertyChanging(ClassesStringPropertyName);
                _ClassesString = value;
                RaisePropertyChanged(ClassesStringPropertyName);
            }
        }
        public const string ClassesStringPropertyName = "ClassesString";
        string _ClassesString = null;


        #endregion

        #region Commands

        private RelayCommand _UnloadedCommand;
        public RelayCommand UnloadedCommand {
            get {
                return _UnloadedCommand
                    ?? (_UnloadedCommand = new RelayCommand(
                    () => {
                        // Prefs is saved first, synchronously; saveClassesToServer only starts the
                        // server work and returns, so the monitor check below can run before the
                        // class upload finishes.
                        dataService.SavePrefs();
                        saveClassesToServer();

                        // verify all's well with second monitor if it's being used for scoring
                        if (dataService.GetPrefs().UseSecondMonitorForScoring) {
                            // A non-empty string from checkSecondMonitorSettings is shown to the
                            // user; null or empty shows nothing.
                            string res = WindowUtils.checkSecondMonitorSettings();
                            if (!string.IsNullOrEmpty(res)) {
                                WinPopupMessage.Show(res, WinPopupButtons.OK, false);
                            }
                        }
                    }));
            }
        }



        RelayCommand<string> _SetDefaultCommand;
        public RelayCommand<string> SetDefaultCommand {
            get {
                return _SetDefaultCommand ?? (_SetDefaultCommand = new RelayCommand<string>((p) => {
                    // The command parameter string goes unchanged to Prefs.setDefault.
                    Prefs.setDefault(p);
                }
                ));
            }
        }

        RelayCommand _SetAllDefaultsCommand;
        public RelayCommand SetAllDefaultsCommand {
            get {
                return _SetAllDefaultsCommand ?? (_SetAllDefaultsCommand = new RelayCommand(() => {
                    string res = "This will reset ALL PhotoContest Pro settings and preferences\n" +
                    "to their default values.\n" +
                    "This affects all settings on all screens, not just this screen.\n" +
                    "Are you sure you want to reset all preferences to their default values?";

                    // Only a Yes answer resets and saves; any other result leaves prefs untouched.
                    if (WinPopupMessage.Show(res, WinPopupButtons.YesNo, string.Empty, false) == WinPopupResult.Yes) {
                        Prefs.setAllDefaults();
                        dataService.SavePrefs();
                    }
                }
                ));
            }
        }


        RelayCommand _SetContestInfoToDefaultsCommand;
        public RelayCommand SetContestInfoToDefaultsCommand {
            get {
                return _SetContestInfoToDefaultsCommand ?? (_SetContestInfoToDefaultsCommand = new RelayCommand(() => {
                    // A fresh Prefs supplies the default values. Only the listed contest fields
                    // are copied, so other settings keep their current values, and nothing is
                    // saved until UnloadedCommand calls SavePrefs.
                    Prefs np = new Prefs();

                    Prefs.Judges = np.Judges;

                    Prefs.MinPictureSize = np.MinPictureSize;
                    Prefs.MaxPictureSize = np.MaxPictureSize;
                    Prefs.RecommendedPictureSize = np.RecommendedPictureSize;

                    Prefs.MaxPicturesPerPhotographer = np.MaxPicturesPerPhotographer;
                    Prefs.TotalPicturesPerPhotographerThisDate = np.TotalPicturesPerPhotographerThisDate;

                    Prefs.MaxTitleLength = np.MaxTitleLength;

                    Prefs.AutoShrinkOversizePicturesOnUpload = np.AutoShrinkOversizePicturesOnUpload;
                }
                ));
            }
        }

        RelayCommand _SetContestAwardsToDefaultsCommand;
        public RelayCommand SetContestAwardsToDefaultsCommand {
            get {
                return _SetContestAwardsToDefaultsCommand ?? (_SetContestAwardsToDefaultsCommand = new RelayCommand(() => {
                    Prefs np = new Prefs();

                    // Clearing and refilling keeps the same Awards collection instance, so
                    // bindings to it stay attached.
                    Prefs.Awards.Clear();
                    DataUtils.CopyCollection<Award,Award>( np.Awards, Prefs.Awards);

                    //crude way to refresh grids bound to this collection
                    //ugly, but need to modify things like "15th" if AwardPlaces has changed.

                    RaisePropertyChanged(PrefsPropertyName);
                    
                }
                ));
            }
        }

        RelayCommand _SetClassesToDefaultsCommand;
        public RelayCommand SetClassesToDefaultsCommand {
            get {
                return _SetClassesToDefaultsCommand ?? (_SetClassesToDefaultsCommand = new RelayCommand(() => {
                    // Replaces only the editable string; the server and disk copies change when
                    // the screen unloads.
                    ClassesString = "A|B|Salon";
                }
                ));
            }
        }

        RelayCommand _PurgeLogsCommand;
        public RelayCommand PurgeLogsCommand {
            get {
                return _PurgeLogsCommand ?? (_PurgeLogsCommand = new RelayCommand(() => {
                    purgePrefsLog(PurgeLogMonths);
                }
                ));
            }
        }

        #endregion

        #region Logic

        void saveClassesToServer()
        {
            // serialize ClassesString into an observable collection of class names
            var result = Utils.StringToCollection(ClassesString);

            //make a busy/spinner dialog while talking to the server
            // (next statement posts a message to win main view to show/hide the spinner
            Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));

            // do the actual sending and retrieving in a backgroundworker thread
            BackgroundWorker worker = new BackgroundWorker();
            // Runs on a thread-pool thread; any exception is stored in e.Result instead of
            // escaping, so RunWorkerCompleted decides how to report it.
            worker.DoWork += (s, e) => {
                try {
                    // save and retrieve data to/from the server
                    var orgname = (string)((object[])e.Argument)[0];
                    // The argument is the two-element array built in RunWorkerAsync: index 0 the
                    // org name, index 1 the parsed class names.
                    var classnames = (IEnumerable<string>)((object[])e.Argument)[1];
                    dataService.SavePhotographerClassesToServer(orgname, classnames);

                    //return the classes as now stored on the server
                    var results = dataService.GetPhotographerClassesFromServer();
                    // Handing back the server's list lets the completion handler show what the
                    // server stored, not what was sent.
                    e.Result = results;
                }
                catch (Exception ex) {
                    e.Result = ex;
                }
            };

            // BackgroundWorker raises this on the thread that started it when that thread has a
            // synchronization context, as the UI thread does, so bound properties can be set here.
            worker.RunWorkerCompleted += (s, e) => {
                // notify user that things are done
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));

                // display any exception
                if (e.Result is Exception) {
                    // Exceptions are forwarded over the Messenger for another component to
                    // display.
                    Messenger.Default.Send((Exception)e.Result);
                }
                // on successful completion, fix up the rest of the screen
                else if (e.Result is ObservableCollection<PhotographerClass>) {
                    // Successful results are written to disk, and ClassesString is rebuilt from
                    // the disk copy with the same org filter as the constructor; a result of any
                    // other type, such as null, only clears the busy state.
                    var classes = (ObservableCollection<PhotographerClass>)e.Result;
                    
                    //save the results to disk
                    dataService.SavePhotographerClassesToDisk(classes);
                    ClassesString = Utils.StringCollectionToString(dataService.GetPhotographerClassesFromDisk()
                        .Where(cs => cs.OrgName == dataService.CurrentUserProfile.OrgName)
                        .Select(cs => cs.ClassName));

                }
            };

            // The org name sent comes from CurrentOrg, while the displayed list is filtered by
            // CurrentUserProfile.OrgName.
            worker.RunWorkerAsync(new object[] { dataService.CurrentOrg.OrgName, result});

        }

        void purgePrefsLog(int purgeLogMonths) {
            dataService.PurgePrefsLog(purgeLogMonths);
        }
        #endregion
    }
}
