/*
 * Lets a user pick an organization, loads that organization's club contests in the background, and
 * then asks the data service to compact every picture of the selected contests to a scaled size.
 * Setting selectedOrgName, which the constructor does, starts a contest fetch.
 * StartShrinkingCommand calls startShrinking, which runs the compaction on a BackgroundWorker and
 * sorts each reported title into the compacted or uncompacted list. A second call while isBusy is
 * true sets isCancelRequestPending, which the worker loop checks before each picture. Busy state,
 * status text, progress and errors go out as Messenger messages rather than through bound
 * properties.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.ComponentModel;
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using DalbeLia.Model;
using DataService = DalbeLia.Model.DataService;

namespace DalbeLia.ViewModel
{
    public class ShrinkClubGalleryPicturesViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared instance taken from DataService.ds; both the contest fetch and the picture
        /// compaction call it from BackgroundWorker threads.
        /// </summary>
        readonly IDataService dataService;

        bool _isBusy = false;
        ObservableCollection<string> _orgNames = null;
        string _selectedOrgName = null;
        ObservableCollection<ClubContest> _ClubContests = null;
        string _StartButtonContent = "Start Shrinking Pictures";
        string _currentPictureTitle = String.Empty;
        bool _isGlobalAdmin = false;
        ObservableCollection<string> _uncompactedPictureTitles = new ObservableCollection<string>();
        ObservableCollection<string> _compactedPictureTitles = new ObservableCollection<string>();

        /// <summary>
        /// Set by startShrinking when it is called during an active run, reset when a new run
        /// starts, and read by the worker before each picture to stop the loop early.
        /// </summary>
        bool isCancelRequestPending = false;

        public ShrinkClubGalleryPicturesViewModel()
        {
            dataService = DataService.ds;
            // The admin flag is read once at construction and decides whether the organization
            // list holds one name or all of them.
            isGlobalAdmin = dataService.CurrentUserProfile.GlobalAdmin;
            // Global admins get every organization name found on disk, sorted alphabetically;
            // everyone else gets a one-element list holding their own organization.
            if (isGlobalAdmin)
                orgNames = new ObservableCollection<string>(
                    dataService.GetOrgsFromDisk()
                    .Select(o => o.OrgName)
                    .OrderBy(a => a)
                );
            else
                orgNames = new ObservableCollection<string>(new string[] { this.dataService.CurrentUserProfile.OrgName });

            // This goes through the setter, so a contest fetch starts during construction; if the
            // profile's OrgName is null it equals the initial field value, and no fetch happens.
            selectedOrgName = dataService.CurrentUserProfile.OrgName;
        }

        public bool isBusy
        {
            get 
            {
                return _isBusy;
            }
            set
            {
                // The button label follows the busy state, true giving "Cancel" and false "Start
                // Shrinking Pictures", so one button both starts and cancels a run through the
                // same command.
                if (_isBusy != value)
                {
                    // Notify the world that we're about to change
                    RaisePropertyChanging(isBusyPropertyName);

                    // Update the property value
                    _isBusy = value;

                    // Notify the world that we've changed
                    RaisePropertyChanged(isBusyPropertyName);

                    StartButtonContent = _isBusy ? "Cancel" : "Start Shrinking Pictures";
                }
            }
        }
        public const string isBusyPropertyName = "isBusy";


        public ObservableCollection<string> orgNames
        {
            get
            {
                return _orgNames;
            }
            set
            {
                if (_orgNames != value)
                {
                    // Notify the world that we're about to change
                    RaisePropertyChanging(orgNamesPropertyName);

                    // Update the property value
                    _orgNames = value;

                    // Notify the world that we've changed
                    RaisePropertyChanged(orgNamesPropertyName);
                }
            }
        }
        public const string orgNamesPropertyName = "orgNames";

        public string selectedOrgName
        {
            get
            {
                return _selectedOrgName;
            }
            set
            {
                if (_selectedOrgName != value)
                {
                    // Notify the world that we're about to change
                    RaisePropertyChanging(selectedOrgNamePropertyName);

                    // Update the property value
                    _selectedOrgName = value;
                    // Notify the world that we've changed
                    RaisePropertyChanged(selectedOrgNamePropertyName);

                    // Only a changed name reaches this point, so choosing the same organization
                    // again does not refetch; RefreshCommand forces a reload.
                    getClubContests(_selectedOrgName);
                }
            }
        }
        public const string selectedOrgNamePropertyName = "selectedOrgName";

        public ObservableCollection<ClubContest> ClubContests
        {
            get
            {
                return _ClubContests;
            }
            set
            {
                if (_ClubContests != value)
                {
                    // Notify the world that we're about to change
                    RaisePropertyChanging(ClubContestsPropertyName);

                    // Update the property value
                    _ClubContests = value;

                    // Notify the world that we've changed
                    RaisePropertyChanged(ClubContestsPropertyName);
                }
            }
        }
        public const string ClubContestsPropertyName = "ClubContests";

        public string StartButtonContent
        {
            get
            {
                return _StartButtonContent;
            }
            set
            {
                if (_StartButtonContent != value)
                {
                    // Notify the world that we're about to change
                    RaisePropertyChanging(StartButtonContentPropertyName);

                    // Update the property value
                    _StartButtonContent = value;

                    // Notify the world that we've changed
                    RaisePropertyChanged(StartButtonContentPropertyName);
                }
            }
        }
        public const string StartButtonContentPropertyName = "StartButtonContent";

        public string currentPictureTitle
        {
            get
            {
                return _currentPictureTitle;
            }
            set
            {
                if (_currentPictureTitle != value)
                {
                    // Notify the world that we're about to change
                    RaisePropertyChanging(currentPictureTitlePropertyName);

                    // Update the property value
                    _currentPictureTitle = value;
                    // Notify the world that we've changed
                    RaisePropertyChanged(currentPictureTitlePropertyName);
                }
            }
        }
        public const string currentPictureTitlePropertyName = "currentPictureTitle";

        public bool isGlobalAdmin
        {
            get
            {
                return _isGlobalAdmin;
            }
            set
            {
                if (_isGlobalAdmin != value)
                {
                    // Notify the world that we're about to change
                    RaisePropertyChanging(isGlobalAdminPropertyName);

                    // Update the property value
                    _isGlobalAdmin = value;

                    // Notify the world that we've changed
                    RaisePropertyChanged(isGlobalAdminPropertyName);
                }
            }
        }
        public const string isGlobalAdminPropertyName = "isGlobalAdmin";

        public ObservableCollection<string> uncompactedPictureTitles
        {
            get
            {
                return _uncompactedPictureTitles;
            }
            set
            {
                if (_uncompactedPictureTitles != value)
                {
                    // Notify the world that we're about to change
                    RaisePropertyChanging(uncompactedPictureTitlesPropertyName);

                    // Update the property value
                    _uncompactedPictureTitles = value;

                    // Notify the world that we've changed
                    RaisePropertyChanged(uncompactedPictureTitlesPropertyName);
                }
            }
        }
        public const string uncompactedPictureTitlesPropertyName = "uncompactedPictureTitles";

        public ObservableCollection<string> compactedPictureTitles
        {
            get
            {
                return _compactedPictureTitles;
            }
            set
            {
                if (_compactedPictureTitles != value)
                {
                    // Notify the world that we're about to change
                    RaisePropertyChanging(compactedPictureTitlesPropertyName);

                    // Update the property value
                    _compactedPictureTitles = value;

                    // Notify the world that we've changed
                    RaisePropertyChanged(compactedPictureTitlesPropertyName);
                }
            }
        }
        public const string compactedPictureTitlesPropertyName = "compactedPictureTitles";


        public RelayCommand RefreshCommand
        {
            get
            {
                // Each command is built on first access and cached in its backing field, so
                // bindings always receive the same instance.
                return _RefreshCommand ?? (_RefreshCommand = new RelayCommand(
                     () =>
                     {
                         // Results from the previous run are cleared before the contest list is
                         // reloaded for the organization that is currently selected.
                         compactedPictureTitles.Clear();
                         uncompactedPictureTitles.Clear();
                         getClubContests(selectedOrgName);
                     }
                  ));
            }
        }
        RelayCommand _RefreshCommand;

        public RelayCommand CheckAllCommand
        {
            get
            {
                return _CheckAllCommand ?? (_CheckAllCommand = new RelayCommand(
                     () =>
                     {
                         // Contests are null until the first fetch completes, so checking or
                         // clearing before then does nothing.
                         if (ClubContests != null)
                         {
                             foreach (ClubContest s in ClubContests)
                             {
                                 s.IsSelected = true;
                             }
                         }
                     }
                  ));
            }
        }
        RelayCommand _CheckAllCommand;

        public RelayCommand ClearAllCommand
        {
            get
            {
                return _ClearAllCommand ?? (_ClearAllCommand = new RelayCommand(
                     () =>
                     {
                         if (ClubContests != null)
                         {
                             foreach (ClubContest s in ClubContests)
                             {
                                 s.IsSelected = false;
                             }
                         }
                     }
                  ));
            }
        }
        RelayCommand _ClearAllCommand;


        public RelayCommand StartShrinkingCommand
        {
            get
            {
                // The command counts as executable only when contests are loaded and at least one
                // is selected; during a run it must stay executable so that the same click can
                // cancel.
                return _StartShrinkingCommand ?? (_StartShrinkingCommand = new RelayCommand(
                     () =>
                     {
                         startShrinking();
                     },
                     () => ClubContests != null && ClubContests.Where(s => s.IsSelected).Count() != 0
                  ));
            }
        }
        RelayCommand _StartShrinkingCommand;

        
        /// <summary>
        /// Sends Busy and a status message, then fetches on a worker thread. DoWork puts either the
        /// contest array or the caught exception into e.Result, so the completion handler can
        /// handle both outcomes. That handler runs on the thread that started the worker.
        /// </summary>
        void getClubContests(string selectedOrgName)
        {
            Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));
            Messenger.Default.Send<StatusMessage>(new StatusMessage("Fetching Contests"));

            var getContests_bw = new BackgroundWorker();
            getContests_bw.DoWork += (s, e) =>
            {
                var arg = (string)e.Argument;
                try
                {
                    e.Result = dataService.GetClubContests(arg);
                }
                catch (Exception ex)
                {
                    e.Result = ex;
                }
            };
            getContests_bw.RunWorkerCompleted += (s, e) =>
            {
                Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));
                // The status is cleared first so that the connection error status sent just below
                // is the one left showing.
                Messenger.Default.Send<StatusMessage>(new StatusMessage(String.Empty));

                // Any result that is neither an exception nor a contest array, such as null,
                // leaves the current ClubContests untouched.
                if (e.Result is Exception)
                {
                    Messenger.Default.Send<Exception>((Exception)e.Result);
                    Messenger.Default.Send<StatusMessage>(new StatusMessage("Can't connect to server"));
                }
                else if (e.Result is ClubContest[])
                {
                    // A new collection replaces the old one, so checkbox selections from the
                    // previous list are not carried over.
                    ClubContests = new ObservableCollection<ClubContest>((ClubContest[])e.Result);
                }
            };

            getContests_bw.RunWorkerAsync(selectedOrgName);
        }



            void startShrinking()
        {
            // Both result lists are emptied on every call, including the call that only requests
            // cancellation.
            compactedPictureTitles.Clear();
            uncompactedPictureTitles.Clear();

            // The activity is logged on every call, cancel requests included, before the busy
            // check.
            Log.LogActivity("Shrink Gallery Pics", string.Empty, 0, 0, selectedOrgName);

            // While a run is active this call acts as cancel: it only raises the flag and returns.
            // The picture being compacted still finishes. isBusy stays true until the worker's
            // completion handler runs.
            if (isBusy)
            {
                isCancelRequestPending = true;
                return;
            }

            isBusy = true;
            isCancelRequestPending = false;
            var bw = new BackgroundWorker();
            bw.WorkerSupportsCancellation = true;
            bw.WorkerReportsProgress = true;
            bw.DoWork += (s, e) =>
            {
                // The argument is an object array in the fixed order contests, organization name
                // and size; it must match the array built at RunWorkerAsync.
                ClubContest[] contests = (ClubContest[])((object[])e.Argument)[0];
                string orgName = (string)((object[])e.Argument)[1];
                int minimumSize = (int)((object[])e.Argument)[2];
                try
                {

                    // All pictures of the organization are fetched in one call, then filtered in
                    // memory by contest name. A selected contest that no picture names adds
                    // nothing.
                    var clubPictures = dataService.GetClubPictures(orgName);

                    List<ClubPicture> finalContestPictures = new List<ClubPicture>();

                    for (int i = 0; i < contests.Length; i++)
                    {
                        var name = contests[i].ContestName;
                        foreach (var p in clubPictures.Where(p => p.ContestName == name))
                        {
                            finalContestPictures.Add(p);
                        }
                    }


                    // Pictures are processed in order of the selected contests, and the cancel
                    // flag is checked before each one.
                    for (int i = 0; i < finalContestPictures.Count; i++)
                    {
                        if (isCancelRequestPending)
                        {
                            break;
                        }

                        // A failure on one picture is caught here and the loop continues, but no
                        // progress is reported for it, so its title appears in neither list.
                        try
                        {
                            ClubPicture picture = finalContestPictures[i];
                                                                  
                            bool sucess = dataService.CompactClubPicture(picture.PictureID, orgName, minimumSize);

                            // The progress percentage carries only the result, 1 for compacted and
                            // 0 for not. The user state holds a zero, the total count, the
                            // zero-based index and the title; for example, the third of 5 pictures
                            // reports {0, 5, 2, title}.
                            bw.ReportProgress(sucess ? 1 : 0, new object[] { 0, finalContestPictures.Count, i, picture.Title });
                        }
                        catch (Exception ex)
                        {
                            var msg = ex.Message;
                        }
                    }
                }
                catch (Exception ex2)
                {
                    // Failures outside the per-picture loop, such as the GetClubPictures call, end
                    // the run and are passed to the completion handler as the result.
                    e.Result = ex2;
                }
            };
            bw.ProgressChanged += (s, e) =>
            {
                // Elements 1 to 3 of the user state are read; the layout must match the array
                // passed to ReportProgress.
                var length = (int)((object[])e.UserState)[1];
                var i = (int)((object[])e.UserState)[2];
                string pointTitle = (string)((object[])e.UserState)[3];
                // Any nonzero percentage counts as compacted, matching the 1 or 0 sent by the
                // worker.
                bool compacted = (e.ProgressPercentage != 0);
                if (compacted)
                    compactedPictureTitles.Add(pointTitle);
                else
                    uncompactedPictureTitles.Add(pointTitle);

                // Update Progress bar
                Messenger.Default.Send<ProgressBarMessage>(
                   new ProgressBarMessage()
                   {
                       Minimum = 0,
                       Maximum = length,
                       Value = i
                   }
                );

                // The bar's Value is the zero-based index, so with 5 pictures it reaches 4 on the
                // last report before completion resets it.
                currentPictureTitle = pointTitle;
            };
            bw.RunWorkerCompleted += (s, e) =>
            {
                // Also reached after cancel or any caught failure, since the worker catches all
                // exceptions; setting isBusy false restores the start button text.
                isBusy = false;
                if (e.Result is Exception)
                {
                    Messenger.Default.Send<Exception>((Exception)e.Result);
                    Messenger.Default.Send<StatusMessage>(new StatusMessage("Can't connect to server"));
                }
                // The title and the progress bar are reset to an empty 0 to 0 range however the
                // run ended.
                currentPictureTitle = String.Empty;
                Messenger.Default.Send<ProgressBarMessage>(
                   new ProgressBarMessage()
                   {
                       Minimum = 0,
                       Maximum = 0,
                       Value = 0
                   }
                );
            };

            // Only contests whose checkbox is set are sent. The bar first uses the contest count
            // as its maximum, and the first progress report replaces that with the picture count;
            // for example, 2 contests holding 30 pictures give a 0 to 2 bar, then 0 to 30.
            ClubContest[] selectedContests = ClubContests.Where(c => c.IsSelected).ToArray();

            Messenger.Default.Send<ProgressBarMessage>(
              new ProgressBarMessage()
              {
                  Minimum = 0,
                  Maximum = selectedContests.Length,
                  Value = 0
              }
            );

            // The target size comes from the ClubImageScaledSize startup constant, falling back to
            // "700" when no such constant exists. It is read on the calling thread before the
            // worker starts and reaches CompactClubPicture as minimumSize.
            int clubImageScaledSize = Int32.Parse(dataService.GetAppData().StartupConstants.Where(a => a.StartupConstantName == "ClubImageScaledSize")
                .Select(a => a.StartupConstantValue).FirstOrDefault() ?? "700");

            // The array order, contests then organization name then size, is the order DoWork
            // unpacks it in.
            bw.RunWorkerAsync(new object[] { selectedContests, selectedOrgName, clubImageScaledSize });
        }


    }
}  
