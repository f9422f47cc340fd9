/*
 * Lists nine kinds of server records that have lost their counterpart, each into its own bindable
 * collection, and offers a matching clean command for each. Every list or clean command calls a
 * private method that passes a server call and a completion handler to runOnServer. runOnServer
 * turns isUpdating on, and every command's CanExecute reads that flag, so only one call runs at a
 * time; it then hands the result back on the UI thread. A clean asks for confirmation and, once it
 * succeeds, starts the matching list again, so the collection shows what remains.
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
using System.Windows.Input;

namespace DalbeLia.ViewModel
{
    /// <summary>
    /// Checks the server's pictures, files and logs for entries that have lost their counterpart
    /// (a picture with no contest, a file with no database row, a row with no file, ...), lists
    /// each kind and cleans it on the server.
    /// Every server call runs on a BackgroundWorker while the UI shows as busy; an error is
    /// reported through the Messenger and leaves the list as it was.
    /// </summary>
    public class ServerPictureCheckViewModel : ViewModelBase
    {
        /// <summary>
        /// Taken from DataService.ds once; here it is read only in the constructor, for the current
        /// user profile.
        /// </summary>
        private readonly IDataService dataService;

        #region Properties

        /// <summary>
        /// Each name constant must equal its property's name; the raise calls pass these strings,
        /// and a mismatched one would leave bindings showing the old value.
        /// </summary>
        public const string isGlobalAdminPropertyName = "isGlobalAdmin";
        private bool _isGlobalAdmin = false;
        /// <summary>
        /// Cleaning is offered to global administrators only. Read once at construction.
        /// </summary>
        public bool isGlobalAdmin
        {
            get
            {
                return _isGlobalAdmin;
            }

            set
            {
                // Setting the value the property already has raises neither event.
                if (_isGlobalAdmin == value)
                    return;
                // Changing is raised while the field still holds the old value and Changed after
                // it holds the new one, so listeners to either see the state they expect.
                RaisePropertyChanging(isGlobalAdminPropertyName);
                _isGlobalAdmin = value;
                RaisePropertyChanged(isGlobalAdminPropertyName);
            }
        }

        public const string isUpdatingPropertyName = "isUpdating";
        /// <summary>
        /// Written only by runOnServer: true from the start of a call until its completion handler
        /// runs.
        /// </summary>
        private bool _isUpdating = false;
        /// <summary>
        /// True while a server call runs; every command is disabled meanwhile.
        /// </summary>
        public bool isUpdating
        {
            get
            {
                return _isUpdating;
            }

            set
            {
                // Because equal values are skipped, runOnServer's nested set to true (when a
                // clean's follow-up list starts) raises events again only after the false in
                // between.
                if (_isUpdating == value)
                    return;
                RaisePropertyChanging(isUpdatingPropertyName);
                _isUpdating = value;
                RaisePropertyChanged(isUpdatingPropertyName);
            }
        }

        public const string PictureIDsNoContestPropertyName = "PictureIDsNoContest";
        /// <summary>
        /// Null means this kind was never listed; after a list, an empty collection means the
        /// server returned none. The view can tell the two apart.
        /// </summary>
        private ObservableCollection<string> _PictureIDsNoContest = null;
        /// <summary>
        /// The pictures whose contest does not exist, from GetPictureIDsNoContest. Null until listed.
        /// </summary>
        public ObservableCollection<string> PictureIDsNoContest
        {
            get
            {
                return _PictureIDsNoContest;
            }

            set
            {
                // A reference comparison: each list builds a new collection, so every finished
                // list raises the events, even when the contents are the same as before.
                if (_PictureIDsNoContest == value)
                    return;
                RaisePropertyChanging(PictureIDsNoContestPropertyName);
                _PictureIDsNoContest = value;
                RaisePropertyChanged(PictureIDsNoContestPropertyName);
            }
        }

        public const string ContestFileIDsNoDbPropertyName = "ContestFileIDsNoDb";
        /// <summary>
        /// Holds the same kind of strings, filled the same way by listContestFileIDsNoDb.
        /// </summary>
        private ObservableCollection<string> _ContestFileIDsNoDb = null;
        /// <summary>
        /// The contest files with no database entry, from GetContestFileIDsNoDb. Null until listed.
        /// </summary>
        public ObservableCollection<string> ContestFileIDsNoDb
        {
            get
            {
                return _ContestFileIDsNoDb;
            }

            set
            {
                if (_ContestFileIDsNoDb == value)
                    return;
                RaisePropertyChanging(ContestFileIDsNoDbPropertyName);
                _ContestFileIDsNoDb = value;
                RaisePropertyChanged(ContestFileIDsNoDbPropertyName);
            }
        }

        public const string PictureIDsNoFilePropertyName = "PictureIDsNoFile";
        private ObservableCollection<string> _PictureIDsNoFile = null;
        /// <summary>
        /// The pictures with no picture file, from GetPictureIDsNoFile. Null until listed.
        /// </summary>
        public ObservableCollection<string> PictureIDsNoFile
        {
            get
            {
                return _PictureIDsNoFile;
            }

            set
            {
                if (_PictureIDsNoFile == value)
                    return;
                RaisePropertyChanging(PictureIDsNoFilePropertyName);
                _PictureIDsNoFile = value;
                RaisePropertyChanged(PictureIDsNoFilePropertyName);
            }
        }

        public const string PictureFilesNoDbPropertyName = "PictureFilesNoDb";
        /// <summary>
        /// Filled by listPictureFilesNoDb, and again after cleanPictureFilesNoDb succeeds.
        /// </summary>
        private ObservableCollection<string> _PictureFilesNoDb = null;
        /// <summary>
        /// The picture files with no database entry, from GetPictureFilesNoDb. Null until listed.
        /// </summary>
        public ObservableCollection<string> PictureFilesNoDb
        {
            get
            {
                return _PictureFilesNoDb;
            }

            set
            {
                if (_PictureFilesNoDb == value)
                    return;
                RaisePropertyChanging(PictureFilesNoDbPropertyName);
                _PictureFilesNoDb = value;
                RaisePropertyChanged(PictureFilesNoDbPropertyName);
            }
        }

        public const string ClubPictureIDsNoDbEntryPropertyName = "ClubPictureIDsNoDbEntry";
        private ObservableCollection<string> _ClubPictureIDsNoDbEntry = null;
        /// <summary>
        /// The club gallery files with no database entry, from GetClubPictureIDsNoDbEntry. Null until listed.
        /// </summary>
        public ObservableCollection<string> ClubPictureIDsNoDbEntry
        {
            get
            {
                return _ClubPictureIDsNoDbEntry;
            }

            set
            {
                if (_ClubPictureIDsNoDbEntry == value)
                    return;
                RaisePropertyChanging(ClubPictureIDsNoDbEntryPropertyName);
                _ClubPictureIDsNoDbEntry = value;
                RaisePropertyChanged(ClubPictureIDsNoDbEntryPropertyName);
            }
        }

        public const string ClubPicturesNoFilePropertyName = "ClubPicturesNoFile";
        private ObservableCollection<string> _ClubPicturesNoFile = null;
        /// <summary>
        /// The club gallery pictures with no file, from GetClubPicturesNoFile. Null until listed.
        /// </summary>
        public ObservableCollection<string> ClubPicturesNoFile
        {
            get
            {
                return _ClubPicturesNoFile;
            }

            set
            {
                if (_ClubPicturesNoFile == value)
                    return;
                RaisePropertyChanging(ClubPicturesNoFilePropertyName);
                _ClubPicturesNoFile = value;
                RaisePropertyChanged(ClubPicturesNoFilePropertyName);
            }
        }

        public const string ResizedPicturesPropertyName = "ResizedPictures";
        /// <summary>
        /// Unlike the other lists, this is not a check for a lost counterpart: it lists the resized
        /// pictures that PurgeResizedPictures removes.
        /// </summary>
        private ObservableCollection<string> _ResizedPictures = null;
        /// <summary>
        /// The resized pictures, from GetResizedPictures. Null until listed.
        /// </summary>
        public ObservableCollection<string> ResizedPictures
        {
            get
            {
                return _ResizedPictures;
            }

            set
            {
                if (_ResizedPictures == value)
                    return;
                RaisePropertyChanging(ResizedPicturesPropertyName);
                _ResizedPictures = value;
                RaisePropertyChanged(ResizedPicturesPropertyName);
            }
        }

        public const string PrefsLogsNoProfilePropertyName = "PrefsLogsNoProfile";
        /// <summary>
        /// Holds whole PrefsLog objects rather than ids, as GetPrefsLogNoProfile returns them.
        /// </summary>
        private ObservableCollection<PrefsLog> _PrefsLogsNoProfile = null;
        /// <summary>
        /// The preference logs whose user profile does not exist, from GetPrefsLogNoProfile. Null until listed.
        /// </summary>
        public ObservableCollection<PrefsLog> PrefsLogsNoProfile
        {
            get
            {
                return _PrefsLogsNoProfile;
            }

            set
            {
                if (_PrefsLogsNoProfile == value)
                    return;
                RaisePropertyChanging(PrefsLogsNoProfilePropertyName);
                _PrefsLogsNoProfile = value;
                RaisePropertyChanged(PrefsLogsNoProfilePropertyName);
            }
        }

        public const string RemotePictureScoresNoContestPropertyName = "RemotePictureScoresNoContest";
        /// <summary>
        /// Holds whole RemotePictureScore objects, as GetRemotePictureScoreNoContest returns them.
        /// </summary>
        private ObservableCollection<RemotePictureScore> _RemotePictureScoresNoContest = null;
        /// <summary>
        /// The remote-judging scores whose contest does not exist, from GetRemotePictureScoreNoContest. Null until listed.
        /// </summary>
        public ObservableCollection<RemotePictureScore> RemotePictureScoresNoContest
        {
            get
            {
                return _RemotePictureScoresNoContest;
            }

            set
            {
                if (_RemotePictureScoresNoContest == value)
                    return;
                RaisePropertyChanging(RemotePictureScoresNoContestPropertyName);
                _RemotePictureScoresNoContest = value;
                RaisePropertyChanged(RemotePictureScoresNoContestPropertyName);
            }
        }

        #endregion

        public ServerPictureCheckViewModel()
        {
            dataService = DataService.ds;
            UserProfile up = dataService.CurrentUserProfile;
            // With no user profile this stays false, so no clean command ever enables in this
            // instance.
            isGlobalAdmin = up != null && up.GlobalAdmin;
        }

        #region Commands

        /// <summary>
        /// Each command is made on the first get and then reused, so every binding to the property
        /// shares one instance and one CanExecute.
        /// </summary>
        private RelayCommand _ListPictureIDsNoContestCommand;
        /// <summary>
        /// Lists the pictures whose contest does not exist (GetPictureIDsNoContest).
        /// </summary>
        public RelayCommand ListPictureIDsNoContestCommand
        {
            get
            {
                // The CanExecute lambda reads isUpdating each time WPF asks, which happens after
                // the InvalidateRequerySuggested calls in runOnServer.
                return _ListPictureIDsNoContestCommand
                    ?? (_ListPictureIDsNoContestCommand = new RelayCommand(
                    () => listPictureIDsNoContest(),
                    () => !isUpdating));
            }
        }

        private RelayCommand _CleanPictureIDsNoContestCommand;
        /// <summary>
        /// Asks, then removes the pictures whose contest does not exist on the server (CleanPictureIDsNoContest) and lists them again.
        /// </summary>
        public RelayCommand CleanPictureIDsNoContestCommand
        {
            get
            {
                // A clean needs both conditions; isGlobalAdmin does not change after construction,
                // so for other users the command stays disabled for the instance's whole life.
                return _CleanPictureIDsNoContestCommand
                    ?? (_CleanPictureIDsNoContestCommand = new RelayCommand(
                    () => cleanPictureIDsNoContest(),
                    () => !isUpdating && isGlobalAdmin));
            }
        }

        private RelayCommand _ListContestFileIDsNoDbCommand;
        /// <summary>
        /// Lists the contest files with no database entry (GetContestFileIDsNoDb).
        /// </summary>
        public RelayCommand ListContestFileIDsNoDbCommand
        {
            get
            {
                return _ListContestFileIDsNoDbCommand
                    ?? (_ListContestFileIDsNoDbCommand = new RelayCommand(
                    () => listContestFileIDsNoDb(),
                    () => !isUpdating));
            }
        }

        private RelayCommand _CleanContestFileIDsNoDbCommand;
        /// <summary>
        /// Asks, then removes the contest files with no database entry on the server (CleanContestFileIDsNoDb) and lists them again.
        /// </summary>
        public RelayCommand CleanContestFileIDsNoDbCommand
        {
            get
            {
                return _CleanContestFileIDsNoDbCommand
                    ?? (_CleanContestFileIDsNoDbCommand = new RelayCommand(
                    () => cleanContestFileIDsNoDb(),
                    () => !isUpdating && isGlobalAdmin));
            }
        }

        private RelayCommand _ListPictureIDsNoFileCommand;
        /// <summary>
        /// Lists the pictures with no picture file (GetPictureIDsNoFile).
        /// </summary>
        public RelayCommand ListPictureIDsNoFileCommand
        {
            get
            {
                return _ListPictureIDsNoFileCommand
                    ?? (_ListPictureIDsNoFileCommand = new RelayCommand(
                    () => listPictureIDsNoFile(),
                    () => !isUpdating));
            }
        }

        private RelayCommand _CleanPictureIDsNoFileCommand;
        /// <summary>
        /// Asks, then removes the pictures with no picture file on the server (CleanPicturesNoFile) and lists them again.
        /// </summary>
        public RelayCommand CleanPictureIDsNoFileCommand
        {
            get
            {
                // This command calls the server's CleanPicturesNoFile, and its follow-up list is
                // listPictureIDsNoFile.
                return _CleanPictureIDsNoFileCommand
                    ?? (_CleanPictureIDsNoFileCommand = new RelayCommand(
                    () => cleanPictureIDsNoFile(),
                    () => !isUpdating && isGlobalAdmin));
            }
        }

        private RelayCommand _ListPictureFilesNoDbCommand;
        /// <summary>
        /// Lists the picture files with no database entry (GetPictureFilesNoDb).
        /// </summary>
        public RelayCommand ListPictureFilesNoDbCommand
        {
            get
            {
                return _ListPictureFilesNoDbCommand
                    ?? (_ListPictureFilesNoDbCommand = new RelayCommand(
                    () => listPictureFilesNoDb(),
                    () => !isUpdating));
            }
        }

        private RelayCommand _CleanPictureFilesNoDbCommand;
        /// <summary>
        /// Asks, then removes the picture files with no database entry on the server (CleanPictureFilesNoDb) and lists them again.
        /// </summary>
        public RelayCommand CleanPictureFilesNoDbCommand
        {
            get
            {
                return _CleanPictureFilesNoDbCommand
                    ?? (_CleanPictureFilesNoDbCommand = new RelayCommand(
                    () => cleanPictureFilesNoDb(),
                    () => !isUpdating && isGlobalAdmin));
            }
        }

        private RelayCommand _ListClubPictureIDsNoDbEntryCommand;
        /// <summary>
        /// Lists the club gallery files with no database entry (GetClubPictureIDsNoDbEntry).
        /// </summary>
        public RelayCommand ListClubPictureIDsNoDbEntryCommand
        {
            get
            {
                return _ListClubPictureIDsNoDbEntryCommand
                    ?? (_ListClubPictureIDsNoDbEntryCommand = new RelayCommand(
                    () => listClubPictureIDsNoDbEntry(),
                    () => !isUpdating));
            }
        }

        private RelayCommand _CleanClubPictureIDsNoDbEntryCommand;
        /// <summary>
        /// Asks, then removes the club gallery files with no database entry on the server (CleanClubFilesNoDbEntry) and lists them again.
        /// </summary>
        public RelayCommand CleanClubPictureIDsNoDbEntryCommand
        {
            get
            {
                // This command calls the server's CleanClubFilesNoDbEntry; after it succeeds,
                // listClubPictureIDsNoDbEntry runs.
                return _CleanClubPictureIDsNoDbEntryCommand
                    ?? (_CleanClubPictureIDsNoDbEntryCommand = new RelayCommand(
                    () => cleanClubPictureIDsNoDbEntry(),
                    () => !isUpdating && isGlobalAdmin));
            }
        }

        private RelayCommand _ListClubPicturesNoFileCommand;
        /// <summary>
        /// Lists the club gallery pictures with no file (GetClubPicturesNoFile).
        /// </summary>
        public RelayCommand ListClubPicturesNoFileCommand
        {
            get
            {
                return _ListClubPicturesNoFileCommand
                    ?? (_ListClubPicturesNoFileCommand = new RelayCommand(
                    () => listClubPicturesNoFile(),
                    () => !isUpdating));
            }
        }

        private RelayCommand _CleanClubPicturesNoFileCommand;
        /// <summary>
        /// Asks, then removes the club gallery pictures with no file on the server (CleanClubPicturesNoFile) and lists them again.
        /// </summary>
        public RelayCommand CleanClubPicturesNoFileCommand
        {
            get
            {
                return _CleanClubPicturesNoFileCommand
                    ?? (_CleanClubPicturesNoFileCommand = new RelayCommand(
                    () => cleanClubPicturesNoFile(),
                    () => !isUpdating && isGlobalAdmin));
            }
        }

        private RelayCommand _ListResizedPicturesCommand;
        /// <summary>
        /// Lists the resized pictures (GetResizedPictures).
        /// </summary>
        public RelayCommand ListResizedPicturesCommand
        {
            get
            {
                return _ListResizedPicturesCommand
                    ?? (_ListResizedPicturesCommand = new RelayCommand(
                    () => listResizedPictures(),
                    () => !isUpdating));
            }
        }

        private RelayCommand _CleanResizedPicturesCommand;
        /// <summary>
        /// Asks, then removes the resized pictures on the server (PurgeResizedPictures) and lists them again.
        /// </summary>
        public RelayCommand CleanResizedPicturesCommand
        {
            get
            {
                // This command calls PurgeResizedPictures, which removes resized pictures without
                // checking for a counterpart.
                return _CleanResizedPicturesCommand
                    ?? (_CleanResizedPicturesCommand = new RelayCommand(
                    () => cleanResizedPictures(),
                    () => !isUpdating && isGlobalAdmin));
            }
        }

        private RelayCommand _ListPrefsLogsNoProfileCommand;
        /// <summary>
        /// Lists the preference logs whose user profile does not exist (GetPrefsLogNoProfile).
        /// </summary>
        public RelayCommand ListPrefsLogsNoProfileCommand
        {
            get
            {
                return _ListPrefsLogsNoProfileCommand
                    ?? (_ListPrefsLogsNoProfileCommand = new RelayCommand(
                    () => listPrefsLogsNoProfile(),
                    () => !isUpdating));
            }
        }

        private RelayCommand _CleanPrefsLogsNoProfileCommand;
        /// <summary>
        /// Asks, then removes the preference logs whose user profile does not exist on the server (CleanPrefsLogNoProfile) and lists them again.
        /// </summary>
        public RelayCommand CleanPrefsLogsNoProfileCommand
        {
            get
            {
                return _CleanPrefsLogsNoProfileCommand
                    ?? (_CleanPrefsLogsNoProfileCommand = new RelayCommand(
                    () => cleanPrefsLogsNoProfile(),
                    () => !isUpdating && isGlobalAdmin));
            }
        }

        private RelayCommand _ListRemotePictureScoresNoContestCommand;
        /// <summary>
        /// Lists the remote-judging scores whose contest does not exist (GetRemotePictureScoreNoContest).
        /// </summary>
        public RelayCommand ListRemotePictureScoresNoContestCommand
        {
            get
            {
                return _ListRemotePictureScoresNoContestCommand
                    ?? (_ListRemotePictureScoresNoContestCommand = new RelayCommand(
                    () => listRemotePictureScoresNoContest(),
                    () => !isUpdating));
            }
        }

        private RelayCommand _CleanRemotePictureScoresNoContestCommand;
        /// <summary>
        /// Asks, then removes the remote-judging scores whose contest does not exist on the server (CleanRemotePictureScoreNoContest) and lists them again.
        /// </summary>
        public RelayCommand CleanRemotePictureScoresNoContestCommand
        {
            get
            {
                // Like every clean, enabled only for a global admin while no server call runs.
                return _CleanRemotePictureScoresNoContestCommand
                    ?? (_CleanRemotePictureScoresNoContestCommand = new RelayCommand(
                    () => cleanRemotePictureScoresNoContest(),
                    () => !isUpdating && isGlobalAdmin));
            }
        }

        #endregion

        #region Server calls

        private void listPictureIDsNoContest()
        {
            // work returns the server's array as object, and the handler casts it back; a null
            // result becomes an empty collection, so the property no longer reads as never listed.
            runOnServer("Fetching pictures whose contest does not exist", () =>
            {
                // Each call gets a new client, which is disposed when the using ends, after the
                // array has been returned.
                using (var client = ServiceClient.client)
                {
                    // A fresh key from XferKey.GenKey goes with every request, made just before
                    // the call.
                    return client.GetPictureIDsNoContest(XferKey.GenKey());
                }
            }, r => PictureIDsNoContest = new ObservableCollection<string>((string[])r ?? new string[0]));
        }

        private void cleanPictureIDsNoContest()
        {
            // Any answer but Yes returns before runOnServer, so isUpdating, the busy message and
            // the list stay as they were.
            if (WinPopupMessage.Show("Are you sure you want to remove all the pictures whose contest does not exist on the server?", WinPopupButtons.YesNo, false) != WinPopupResult.Yes)
                return;
            // A clean has no result to show; the handler ignores r and lists again. If the clean
            // throws, runOnServer skips the handler and the old list stays.
            runOnServer("Cleaning pictures whose contest does not exist", () =>
            {
                using (var client = ServiceClient.client)
                {
                    client.CleanPictureIDsNoContest(XferKey.GenKey());
                }
                // The null becomes e.Result; it differs from an Exception, so runOnServer still
                // calls the handler.
                return null;
            }, r => listPictureIDsNoContest());
        }

        private void listContestFileIDsNoDb()
        {
            runOnServer("Fetching contest files with no database entry", () =>
            {
                using (var client = ServiceClient.client)
                {
                    // The same shape as listPictureIDsNoContest: array out, cast back and replaced
                    // with a new collection in the handler.
                    return client.GetContestFileIDsNoDb(XferKey.GenKey());
                }
            }, r => ContestFileIDsNoDb = new ObservableCollection<string>((string[])r ?? new string[0]));
        }

        private void cleanContestFileIDsNoDb()
        {
            if (WinPopupMessage.Show("Are you sure you want to remove all the contest files with no database entry on the server?", WinPopupButtons.YesNo, false) != WinPopupResult.Yes)
                return;
            runOnServer("Cleaning contest files with no database entry", () =>
            {
                using (var client = ServiceClient.client)
                {
                    // The handler's call to listContestFileIDsNoDb starts a second runOnServer; it
                    // can begin because isUpdating is set false just before the handler runs.
                    client.CleanContestFileIDsNoDb(XferKey.GenKey());
                }
                return null;
            }, r => listContestFileIDsNoDb());
        }

        private void listPictureIDsNoFile()
        {
            runOnServer("Fetching pictures with no picture file", () =>
            {
                using (var client = ServiceClient.client)
                {
                    return client.GetPictureIDsNoFile(XferKey.GenKey());
                }
            }, r => PictureIDsNoFile = new ObservableCollection<string>((string[])r ?? new string[0]));
        }

        private void cleanPictureIDsNoFile()
        {
            if (WinPopupMessage.Show("Are you sure you want to remove all the pictures with no picture file on the server?", WinPopupButtons.YesNo, false) != WinPopupResult.Yes)
                return;
            runOnServer("Cleaning pictures with no picture file", () =>
            {
                using (var client = ServiceClient.client)
                {
                    // The server method is CleanPicturesNoFile, though the list it refreshes is
                    // PictureIDsNoFile.
                    client.CleanPicturesNoFile(XferKey.GenKey());
                }
                return null;
            }, r => listPictureIDsNoFile());
        }

        private void listPictureFilesNoDb()
        {
            runOnServer("Fetching picture files with no database entry", () =>
            {
                using (var client = ServiceClient.client)
                {
                    return client.GetPictureFilesNoDb(XferKey.GenKey());
                }
            }, r => PictureFilesNoDb = new ObservableCollection<string>((string[])r ?? new string[0]));
        }

        private void cleanPictureFilesNoDb()
        {
            if (WinPopupMessage.Show("Are you sure you want to remove all the picture files with no database entry on the server?", WinPopupButtons.YesNo, false) != WinPopupResult.Yes)
                return;
            runOnServer("Cleaning picture files with no database entry", () =>
            {
                using (var client = ServiceClient.client)
                {
                    client.CleanPictureFilesNoDb(XferKey.GenKey());
                }
                return null;
            }, r => listPictureFilesNoDb());
        }

        private void listClubPictureIDsNoDbEntry()
        {
            runOnServer("Fetching club gallery files with no database entry", () =>
            {
                using (var client = ServiceClient.client)
                {
                    return client.GetClubPictureIDsNoDbEntry(XferKey.GenKey());
                }
            }, r => ClubPictureIDsNoDbEntry = new ObservableCollection<string>((string[])r ?? new string[0]));
        }

        private void cleanClubPictureIDsNoDbEntry()
        {
            if (WinPopupMessage.Show("Are you sure you want to remove all the club gallery files with no database entry on the server?", WinPopupButtons.YesNo, false) != WinPopupResult.Yes)
                return;
            runOnServer("Cleaning club gallery files with no database entry", () =>
            {
                using (var client = ServiceClient.client)
                {
                    // The server method is CleanClubFilesNoDbEntry; the list refreshed afterwards
                    // is ClubPictureIDsNoDbEntry.
                    client.CleanClubFilesNoDbEntry(XferKey.GenKey());
                }
                return null;
            }, r => listClubPictureIDsNoDbEntry());
        }

        private void listClubPicturesNoFile()
        {
            runOnServer("Fetching club gallery pictures with no file", () =>
            {
                using (var client = ServiceClient.client)
                {
                    return client.GetClubPicturesNoFile(XferKey.GenKey());
                }
            }, r => ClubPicturesNoFile = new ObservableCollection<string>((string[])r ?? new string[0]));
        }

        private void cleanClubPicturesNoFile()
        {
            if (WinPopupMessage.Show("Are you sure you want to remove all the club gallery pictures with no file on the server?", WinPopupButtons.YesNo, false) != WinPopupResult.Yes)
                return;
            runOnServer("Cleaning club gallery pictures with no file", () =>
            {
                using (var client = ServiceClient.client)
                {
                    client.CleanClubPicturesNoFile(XferKey.GenKey());
                }
                return null;
            }, r => listClubPicturesNoFile());
        }

        private void listResizedPictures()
        {
            runOnServer("Fetching resized pictures", () =>
            {
                using (var client = ServiceClient.client)
                {
                    return client.GetResizedPictures(XferKey.GenKey());
                }
            }, r => ResizedPictures = new ObservableCollection<string>((string[])r ?? new string[0]));
        }

        private void cleanResizedPictures()
        {
            if (WinPopupMessage.Show("Are you sure you want to remove all the resized pictures on the server?", WinPopupButtons.YesNo, false) != WinPopupResult.Yes)
                return;
            runOnServer("Cleaning resized pictures", () =>
            {
                using (var client = ServiceClient.client)
                {
                    // The server method is PurgeResizedPictures; the list it refreshes is
                    // ResizedPictures.
                    client.PurgeResizedPictures(XferKey.GenKey());
                }
                return null;
            }, r => listResizedPictures());
        }

        private void listPrefsLogsNoProfile()
        {
            runOnServer("Fetching preference logs whose user profile does not exist", () =>
            {
                using (var client = ServiceClient.client)
                {
                    // The handler casts to PrefsLog[] rather than string[], matching what this
                    // call returns.
                    return client.GetPrefsLogNoProfile(XferKey.GenKey());
                }
            }, r => PrefsLogsNoProfile = new ObservableCollection<PrefsLog>((PrefsLog[])r ?? new PrefsLog[0]));
        }

        private void cleanPrefsLogsNoProfile()
        {
            if (WinPopupMessage.Show("Are you sure you want to remove all the preference logs whose user profile does not exist on the server?", WinPopupButtons.YesNo, false) != WinPopupResult.Yes)
                return;
            runOnServer("Cleaning preference logs whose user profile does not exist", () =>
            {
                using (var client = ServiceClient.client)
                {
                    client.CleanPrefsLogNoProfile(XferKey.GenKey());
                }
                return null;
            }, r => listPrefsLogsNoProfile());
        }

        private void listRemotePictureScoresNoContest()
        {
            runOnServer("Fetching remote-judging scores whose contest does not exist", () =>
            {
                using (var client = ServiceClient.client)
                {
                    // The handler casts to RemotePictureScore[]; a null result becomes an empty
                    // collection, as in the other lists.
                    return client.GetRemotePictureScoreNoContest(XferKey.GenKey());
                }
            }, r => RemotePictureScoresNoContest = new ObservableCollection<RemotePictureScore>((RemotePictureScore[])r ?? new RemotePictureScore[0]));
        }

        private void cleanRemotePictureScoresNoContest()
        {
            if (WinPopupMessage.Show("Are you sure you want to remove all the remote-judging scores whose contest does not exist on the server?", WinPopupButtons.YesNo, false) != WinPopupResult.Yes)
                return;
            runOnServer("Cleaning remote-judging scores whose contest does not exist", () =>
            {
                using (var client = ServiceClient.client)
                {
                    // The last clean; like the others, it lists again only when this call does not
                    // throw.
                    client.CleanRemotePictureScoreNoContest(XferKey.GenKey());
                }
                return null;
            }, r => listRemotePictureScoresNoContest());
        }

        /// <summary>
        /// Runs work on a BackgroundWorker with the UI busy. An exception from work is reported
        /// through the Messenger; otherwise done gets work's result on the UI thread.
        /// </summary>
        private void runOnServer(string status, Func<object> work, Action<object> done)
        {
            // Set before the worker starts, so a second click cannot start another call while this
            // one runs.
            isUpdating = true;
            // Makes WPF re-run every CanExecute now rather than at its next input event, so the
            // buttons turn off at once.
            CommandManager.InvalidateRequerySuggested();
            // The busy and status messages go to whatever listens for them through the default
            // Messenger; the completion handler clears both.
            Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
            Messenger.Default.Send(new StatusMessage(status));
            // A new worker for each call, with no cancellation or progress; the call runs until it
            // returns or throws.
            BackgroundWorker bw = new BackgroundWorker();
            // DoWork runs on a pool thread, so work must not touch UI objects; every work lambda
            // here only talks to the server.
            bw.DoWork += (s, e) =>
            {
                try
                {
                    // Whatever work returns, including null, becomes e.Result for the completion
                    // handler.
                    e.Result = work();
                }
                catch (Exception ex)
                {
                    // The exception is caught and stored as the result. Had it escaped,
                    // BackgroundWorker would put it in e.Error, and reading e.Result in the
                    // handler would throw.
                    e.Result = ex;
                }
            };
            // RunWorkerCompleted is raised on the thread that called RunWorkerAsync; this is the
            // UI thread when a command starts the call, so done may set bound properties.
            bw.RunWorkerCompleted += (s, e) =>
            {
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                Messenger.Default.Send(new StatusMessage(string.Empty));
                // Cleared before done runs, so a clean's follow-up list can start its own
                // runOnServer, which sets it true again.
                isUpdating = false;
                // Only a caught exception reaches this branch; any other result, null included,
                // goes to done.
                if (e.Result is Exception)
                {
                    // The exception itself is sent, for whatever listens for Exception messages.
                    Messenger.Default.Send((Exception)e.Result);
                    // Sent after the empty status above, so this text stays shown; it is used for
                    // every exception, not only connection failures.
                    Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                }
                else
                    done(e.Result);
                // Re-runs CanExecute now that the call has ended; if done started another call,
                // isUpdating is true again and the commands stay off.
                CommandManager.InvalidateRequerySuggested();
            };
            // Returns at once; the work and the handler run later, and none of the callers do
            // anything after calling runOnServer.
            bw.RunWorkerAsync();
        }

        #endregion
    }
}
