/*
 * Backs a WPF view that copies a local contest's pictures to a contest on the server and lets the
 * user review or delete pictures already there. Each server call runs on a BackgroundWorker whose
 * completion handler updates bindable properties, the status bar via Messenger, and command state.
 * LoadedCommand must run first: it subscribes to contest changes, fills targetContests and sets
 * currentContest. Choosing selectedTargetContest fetches that contest's server pictures. A
 * finished transfer, a single delete or a successful delete-all reloads the target list, which
 * re-selects the same contest by ID and so refreshes picturesOnServer too. isBusy and
 * cancelPending are the shared flags that gate the start and cancel commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DalbeLia.Model;
using DalbeLia.WcfJson;

namespace DalbeLia.ViewModel
{
    public class TransferPicturesToAnotherContestViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared data service instance taken from DataService.ds; supplies the current user
        /// profile, org and contest used by the server calls below.
        /// </summary>
        readonly private IDataService dataService;
        /// <summary>
        /// Set by CancelTransferCommand and checked by the transfer loop before each picture; reset
        /// only when the transfer worker completes.
        /// </summary>
        private bool cancelPending = false;

        public TransferPicturesToAnotherContestViewModel()
        {
            dataService = DataService.ds;
        }

        /// <summary>
        /// Reloads the contests that accept picture transfers and tries to keep the current
        /// selection. The selected ContestID is captured before the call, so after the reload the
        /// matching contest object is re-selected; if it is gone, FirstOrDefault yields null and
        /// the selection clears.
        /// </summary>
        private void loadTargetContests(  )
        {
            // Empty ID when nothing is selected, which then matches no contest after the reload.
            string targetContestID = selectedTargetContest != null ? selectedTargetContest.ContestID : string.Empty;

            Messenger.Default.Send(new StatusMessage("Fetching target contests"));

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, e) =>
            {
                try
                {
                    using (WcfJsonClient client = ServiceClient.client)
                    {
                        // The global-admin flag and showAll are ANDed, so showAll changes the
                        // query only for a global admin; a non-admin always asks with false.
                        e.Result = Utils.ser.Deserialize<ObservableCollection<SyncableContestInfo>>(client.GetSyncableContestInfosAccptingPictureTransfersJson(XferKey.GenKey(), dataService.CurrentUserProfile.OrgName, dataService.CurrentUserProfile.GlobalAdmin && showAll));
                    }
                }
                catch (Exception e2)
                {
                    // Exceptions are handed to the completion handler as the result instead of
                    // escaping DoWork, so they are logged on the completion side.
                    e.Result = e2;
                }
            };

            worker.RunWorkerCompleted += (s, e) =>
            {
                Messenger.Default.Send(new StatusMessage(string.Empty));

                // A failure clears both the list and the selection, which also makes
                // canStartTransfer false.
                if (e.Result is Exception)
                {
                    Log.LogException("TransferPicturesToAnotherContestViewModel", (Exception)e.Result);
                    Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                    targetContests = null;
                    selectedTargetContest = null;
                }
                else
                {
                   targetContests = (ObservableCollection<SyncableContestInfo>) e.Result;
                   // Assigning the selection runs its setter, which fetches that contest's server
                   // pictures when the match is not null.
                   selectedTargetContest = targetContests.Where(c => c.ContestID == targetContestID).FirstOrDefault();
                   // Forces WPF to re-evaluate the commands' CanExecute predicates, since
                   // replacing the list does not trigger that by itself.
                   CommandManager.InvalidateRequerySuggested();
                }
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Replaces picturesOnServer's contents with the selected target contest's pictures. The
        /// collection is cleared and refilled in place rather than reassigned, so bindings see item
        /// changes rather than a property change.
        /// </summary>
        private void getPicturesOnServer()
        {
            // Cleared at once so the previous contest's pictures disappear while the fetch is
            // running.
            picturesOnServer.Clear();
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, e) =>
            {
                try
                {
                    // Reads selectedTargetContest on the worker thread at the time DoWork runs.
                    ObservableCollection<PictureDescription> pics = dataService.GetPictureDescriptionsFromServer(dataService.CurrentOrg.OrgName, selectedTargetContest.ContestID);
                    e.Result = pics;
                }
                catch
                {

                }
            };
            worker.RunWorkerCompleted += (s, e) =>
            {
                // Result stays null when the fetch threw, so the list is simply left empty.
                if (e.Result is ObservableCollection<PictureDescription>)
                {
                    foreach (PictureDescription pd in (ObservableCollection<PictureDescription>)e.Result)
                    {
                        picturesOnServer.Add(pd);
                    }
                }
                CommandManager.InvalidateRequerySuggested();
            };
            worker.RunWorkerAsync();


        }

        /// <summary>
        /// Uploads the pictures of currentContest that selectedTargetContest lacks, one at a time,
        /// with progress and a final report. Both contests are passed as the worker argument, so
        /// DoWork uses the values from when the transfer began.
        /// </summary>
        private void doStartTransfer()
        {
            // Marks the model busy so canStartTransfer turns false and canCancelTransfer true.
            isBusy = true;

            Messenger.Default.Send(new StatusMessage("Transferring pictures"));
            // The argument-less ProgressBarMessage is sent both here and again at completion.
            Messenger.Default.Send(new ProgressBarMessage());

            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += (s, e) =>
            {
                Contest sourceContest = (Contest)((object[])e.Argument)[0];
                SyncableContestInfo targetContestInfo = (SyncableContestInfo)((object[])e.Argument)[1];


                // Except removes IDs already on the server and also yields each remaining ID once;
                // empty IDs are then dropped. Example: local A, B, B, C and server B give A and C,
                // so total is 2.
                List<string> picsToSend = Utils.StringToCollection(sourceContest.PictureIDs).Except(targetContestInfo.ServerPictureIDs)
                    .Where(p => p.Length > 0).ToList();
                int total = picsToSend.Count();
                int transferred = 0;
                int failed = 0;
                for (int i = 0; i < total; i++)
                {
                    // Cancellation is checked only between pictures; an upload in progress
                    // finishes first, and the pictures left over count as neither transferred nor
                    // failed.
                    if (cancelPending)
                    {
                        break;
                    }
                    try
                    {
                        Picture p = Picture.ReadPictureFromDisk(sourceContest.ContestID, picsToSend[i]);
                        // When ReadPictureFromDisk returns null the picture is skipped without
                        // being counted, so transferred plus failed can be less than total.
                        if (p != null)
                        {
                            byte[] bytes = Picture.ReadPictureBytesFromDisk(sourceContest.ContestID, picsToSend[i]);
                            using (WcfJsonClient client = ServiceClient.client)
                            {
                                client.SavePicture(XferKey.GenKey(), targetContestInfo.ContestID, Utils.ser.Serialize(p), bytes);
                                // The percentage uses i from before this upload, but the progress
                                // handler reads the user state instead. Example: total 4, third
                                // picture (i = 2) gives 50 here and state {3, 4}.
                                int progress = (int)(100.0 * i / total);
                                worker.ReportProgress(progress, new object[] { i + 1, picsToSend.Count });
                                transferred++;
                            }
                        }
                    }
                    catch
                    {
                        // Any exception while reading or uploading one picture counts as a failure
                        // and the loop moves on to the next.
                        failed++;
                    }
                }
                // Three ints in an object array, unpacked in the same order by the completion
                // handler.
                e.Result = new object[] { transferred, failed, total };
            };
            // BackgroundWorker raises this on the context that started it, so it can post to the
            // UI; the bar is drawn from completed of total, e.g. state {3, 4} becomes
            // ProgressBarMessage(0, 4, 3).
            worker.ProgressChanged += (s, e) =>
            {
                int total = (int)((object[])e.UserState)[1];
                int completed = (int)((object[])e.UserState)[0];
                Messenger.Default.Send(new ProgressBarMessage(0, total, completed));
            };
            worker.RunWorkerCompleted += (s, e) =>
            {
                Messenger.Default.Send(new StatusMessage(string.Empty));
                Messenger.Default.Send(new ProgressBarMessage());
                // Resetting cancelPending here lets a later transfer run; isBusy may already be
                // false if cancel was pressed.
                cancelPending = false;
                isBusy = false;
                int transferred = (int)((object[])e.Result)[0];
                int failed = (int)((object[])e.Result)[1];
                int total = (int)((object[])e.Result)[2];

                // The log names dataService.CurrentContest and selectedTargetContest as they are
                // at completion, not the worker's arguments.
                Log.LogActivity("Transfer Contest", dataService.CurrentContest.ContestName, dataService.CurrentContest.ContestDateNumber,
                    dataService.CurrentContest.FinalEntryDateNumber, transferred.ToString() + "/" + total.ToString() + " to " + selectedTargetContest.ContestName);
                // Reloading refreshes the target's ServerPictureIDs so a repeat transfer sends
                // only what is still missing, and re-selection refetches picturesOnServer.
                loadTargetContests();
                // Any skipped, failed or cancelled picture makes transferred differ from total.
                if (transferred != total)
                    Messenger.Default.Send(new StatusMessage("Some pictures did not transfer"));
                else
                    Messenger.Default.Send(new StatusMessage("Transfer completed"));

                CommandManager.InvalidateRequerySuggested();
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("Transfer Report");
                // PadLeft(3) right-aligns counts up to three digits, e.g. 7 becomes two spaces and
                // 7, so the three numbers line up.
                sb.AppendLine(total.ToString().PadLeft(3, ' ') + " Pictures to transfer");
                sb.AppendLine(transferred.ToString().PadLeft(3, ' ') + " Succeeded");
                sb.Append(failed.ToString().PadLeft(3, ' ') + " Failed");


                WinPopupMessage.Show(sb.ToString(), WinPopupButtons.Close, "Transfer Report", false, true, 14);
            };
            // currentContest and selectedTargetContest become index 0 and 1 of the argument array
            // read at the top of DoWork.
            worker.RunWorkerAsync(new object[] { currentContest, selectedTargetContest });
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Asks the server to delete the transferred pictures of the selected target contest for
        /// the current org and reports how many went. The activity log entry is written inside
        /// DoWork, only after the server call returns a count.
        /// </summary>
        private void deleteAllPictures()
        {
            isBusy = true;

            Messenger.Default.Send(new StatusMessage("Deleting pictures"));

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, e) =>
            {
                try
                {
                    using (WcfJsonClient client = ServiceClient.client)
                    {
                        int numDeleted = client.DeleteTransferredContestPictures(XferKey.GenKey(), selectedTargetContest.ContestID, dataService.CurrentOrg.OrgName);
                        e.Result = numDeleted;
                        Log.LogActivity("Delete Transferred Pictures", selectedTargetContest.ContestName,
                            selectedTargetContest.ContestDateNumber, selectedTargetContest.FinalEntryDateNumber,
                            numDeleted.ToString() + " from " + selectedTargetContest.ContestName);
                    }
                }
                catch (Exception e2)
                {
                    // A thrown exception replaces the result, so the completion handler sees
                    // either an int or an Exception.
                    e.Result = e2;
                }
            };

            worker.RunWorkerCompleted += (s, e) =>
            {
                Messenger.Default.Send(new StatusMessage(string.Empty));

                // On failure the target list is not reloaded; isBusy is cleared and commands
                // re-queried here because the success branch does that separately.
                if (e.Result is Exception)
                {
                    Log.LogException("TransferPicturesToAnotherContestViewModel/Delete Pictures", (Exception)e.Result);
                    Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                    isBusy = false;
                    CommandManager.InvalidateRequerySuggested();
                }
                else
                {
                    if (e.Result is int)
                    {
                        int nd = (int)e.Result;

                        Messenger.Default.Send(new StatusMessage(nd.ToString() + " Pictures Deleted"));
                    }
                    isBusy = false;
                    // The reload picks up the new server picture IDs and refreshes
                    // picturesOnServer through re-selection.
                    loadTargetContests();
                    CommandManager.InvalidateRequerySuggested();
                }
            };
            worker.RunWorkerAsync();

            // Re-queries commands now so the busy state disables start while the worker is still
            // running.
            CommandManager.InvalidateRequerySuggested();
        }


        /// <summary>
        /// Deletes one server picture after a Yes/No confirmation and does nothing when no target
        /// contest is selected. The activity log entry is written before the delete runs.
        /// </summary>
        private void deletePictureOnServer(PictureDescription picDescription)
        {
            if ( selectedTargetContest != null )
            {
                WinPopupResult result = WinPopupMessage.Show("Are you sure you want to delete this picture?", WinPopupButtons.YesNo, false);
                if (result == WinPopupResult.Yes)
                {
                    Log.LogActivity("Delete Picture", selectedTargetContest.ContestName,
                        selectedTargetContest.ContestDateNumber, selectedTargetContest.FinalEntryDateNumber, picDescription.Title);

                    isBusy = true;

                    Messenger.Default.Send(new StatusMessage("Deleting pictures"));

                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += (s, e) =>
                    {
                        // The description comes from the worker argument, so the delete uses the
                        // picture passed to RunWorkerAsync.
                        PictureDescription picDesc = (PictureDescription)e.Argument;

                        try
                        {
                            e.Result = picDescription;
                            dataService.DeletePictureOnServer(picDesc.PictureID, picDesc.ContestID);
                        }
                        catch (Exception e2)
                        {
                            e.Result = e2;
                        }
                    };

                    // Completion does the same cleanup whatever Result holds, then reloads the
                    // target list so ServerPictureIDs and picturesOnServer reflect the deletion.
                    worker.RunWorkerCompleted += (s, e) =>
                    {
                        Messenger.Default.Send(new StatusMessage(string.Empty));

                        isBusy = false;
                        loadTargetContests();
                        CommandManager.InvalidateRequerySuggested();
                    };
                    worker.RunWorkerAsync(picDescription);

                }
            }
        }


        #region Properties and Commands

        /// <summary>
        /// The <see cref="isBusy" /> property's name.
        /// </summary>
        public const string isBusyPropertyName = "isBusy";

        private bool _isBusy = false;

        /// <summary>
        /// Sets and gets the isBusy property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool isBusy
        {
            get
            {
                return _isBusy;
            }

            // Changing isBusy does not itself raise canStartTransfer or canCancelTransfer
            // notifications; commands pick up the change when CommandManager re-queries
            // CanExecute.
            set
            {
                if (_isBusy == value)
                {
                    return;
                }

                RaisePropertyChanging(isBusyPropertyName);
                _isBusy = value;
                RaisePropertyChanged(isBusyPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="currentContest" /> property's name.
        /// </summary>
        public const string currentContestPropertyName = "currentContest";

        private Contest _currentContest = null;

        /// <summary>
        /// Sets and gets the currentContest property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public Contest currentContest
        {
            get
            {
                return _currentContest;
            }

            set
            {
                if (_currentContest == value)
                {
                    return;
                }

                RaisePropertyChanging(currentContestPropertyName);
                _currentContest = value;
                RaisePropertyChanged(currentContestPropertyName);
                // The computed properties depend on currentContest, so their bindings are told to
                // refresh too.
                RaisePropertyChanged("canStartTransfer");
                RaisePropertyChanged("canCancelTransfer");

            }
        }

        /// <summary>
        /// The <see cref="targetContests" /> property's name.
        /// </summary>
        public const string targetContestsPropertyName = "targetContests";

        private ObservableCollection<SyncableContestInfo> _targetContests = null;

        /// <summary>
        /// Sets and gets the targetContests property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<SyncableContestInfo> targetContests
        {
            get
            {
                return _targetContests;
            }

            set
            {
                if (_targetContests == value)
                {
                    return;
                }

                RaisePropertyChanging(targetContestsPropertyName);
                _targetContests = value;
                RaisePropertyChanged(targetContestsPropertyName);
                // Same dependent notifications as currentContest, since a replaced list may also
                // change the selection.
                RaisePropertyChanged("canStartTransfer");
                RaisePropertyChanged("canCancelTransfer");
            }
        }

        /// <summary>
        /// The <see cref="selectedTargetContest" /> property's name.
        /// </summary>
        public const string selectedTargetContestPropertyName = "selectedTargetContest";

        private SyncableContestInfo _selectedTargetContest = null;

        /// <summary>
        /// Sets and gets the selectedTargetContest property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public SyncableContestInfo selectedTargetContest
        {
            get
            {
                return _selectedTargetContest;
            }

            set
            {
                // NumPicsOnServer resets to 0 on every assignment, even when the value is
                // unchanged and the setter returns early.
                NumPicsOnServer = 0;
                if (_selectedTargetContest == value)
                {
                    return;
                }

                RaisePropertyChanging(selectedTargetContestPropertyName);
                _selectedTargetContest = value;
                RaisePropertyChanged(selectedTargetContestPropertyName);
                RaisePropertyChanged("canStartTransfer");
                RaisePropertyChanged("canCancelTransfer");
                // Only a non-null selection fetches server pictures; clearing it leaves
                // picturesOnServer as it was.
                if (_selectedTargetContest != null)
                    getPicturesOnServer();

            }
        }

        /// <summary>
        /// The <see cref="picturesOnServer" /> property's name.
        /// </summary>
        public const string picturesOnServerPropertyName = "picturesOnServer";

        ObservableCollection<PictureDescription> _picturesOnServer = new ObservableCollection<PictureDescription>();

        /// <summary>
        /// Sets and gets the picturesOnServer property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<PictureDescription> picturesOnServer
        {
            get
            {
                return _picturesOnServer;
            }

            set
            {
                if (_picturesOnServer == value)
                {
                    return;
                }

                RaisePropertyChanging(picturesOnServerPropertyName);
                _picturesOnServer = value;
                RaisePropertyChanged(picturesOnServerPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="globalAdmin" /> property's name.
        /// </summary>
        public const string globalAdminPropertyName = "globalAdmin";

        /// <summary>
        /// Copied from the user profile by LoadedCommand; loadTargetContests reads the profile
        /// directly, not this field.
        /// </summary>
        private bool _globalAdmin = false;

        /// <summary>
        /// Sets and gets the globalAdmin property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool globalAdmin
        {
            get
            {
                return _globalAdmin;
            }

            set
            {
                if (_globalAdmin == value)
                {
                    return;
                }

                RaisePropertyChanging(globalAdminPropertyName);
                _globalAdmin = value;
                RaisePropertyChanged(globalAdminPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="showAll" /> property's name.
        /// </summary>
        public const string showAllPropertyName = "showAll";

        private bool _showAll = false;

        /// <summary>
        /// Sets and gets the showAll property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool showAll
        {
            get
            {
                return _showAll;
            }

            set
            {
                if (_showAll == value)
                {
                    return;
                }

                RaisePropertyChanging(showAllPropertyName);
                _showAll = value;
                RaisePropertyChanged(showAllPropertyName);
                // Every real change of showAll refetches the target contests, though the query
                // honours it only for a global admin.
                loadTargetContests();

            }
        }

        /// <summary>
        /// The <see cref="NumPicsOnServer" /> property's name.
        /// </summary>
        public const string NumPicsOnServerPropertyName = "NumPicsOnServer";

        private int _NumPicsOnServer = 0;

        /// <summary>
        /// Sets and gets the NumPicsOnServer property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public int NumPicsOnServer
        {
            get
            {
                return _NumPicsOnServer;
            }

            set
            {
                if (_NumPicsOnServer == value)
                {
                    return;
                }

                RaisePropertyChanging(NumPicsOnServerPropertyName);
                _NumPicsOnServer = value;
                RaisePropertyChanged(NumPicsOnServerPropertyName);
            }
        }

        /// <summary>
        /// Requires a source contest, a target and no operation in progress; StartTransferCommand
        /// uses it as its CanExecute.
        /// </summary>
        public bool canStartTransfer
        {
            get
            {
                return currentContest != null && selectedTargetContest != null && !isBusy;
            }
        }

        /// <summary>
        /// Cancel is offered only while isBusy is true.
        /// </summary>
        public bool canCancelTransfer
        {
            get
            {
                return isBusy;
            }
        }


        /// <summary>
        /// Gets the LoadedCommand.
        /// </summary>
        public RelayCommand LoadedCommand
        {
            get
            {
                return _LoadedCommand
                    ?? (_LoadedCommand = new RelayCommand(
                    () =>
                    {
                        // Keeps currentContest in step with the data service whenever a
                        // CurrentContestChangedMessage is sent.
                        Messenger.Default.Register<CurrentContestChangedMessage>(this, (msg) => currentContest = dataService.CurrentContest);
                        globalAdmin = dataService.CurrentUserProfile.GlobalAdmin;
                        // The fetch is asynchronous, so the currentContest assignment below runs
                        // before the list arrives.
                        loadTargetContests();
                        currentContest = dataService.CurrentContest;


                    }));
            }
        }
        private RelayCommand _LoadedCommand;

        /// <summary>
        /// Gets the UnloadedCommand.
        /// </summary>
        public RelayCommand UnloadedCommand
        {
            get
            {
                return _UnloadedCommand
                    ?? (_UnloadedCommand = new RelayCommand(
                    () =>
                    {
                        // Removes the registration made by LoadedCommand so this instance stops
                        // following contest changes after the view unloads.
                        Messenger.Default.Unregister<CurrentContestChangedMessage>(this);
                    }));
            }
        }
        private RelayCommand _UnloadedCommand;



        /// <summary>
        /// Gets the StartTransferCommand.
        /// </summary>
        public RelayCommand StartTransferCommand
        {
            get
            {
                return _StartTransferCommand
                    ?? (_StartTransferCommand = new RelayCommand(
                    () =>
                    {
                        doStartTransfer();
                    },
                    () => canStartTransfer));
            }
        }
        private RelayCommand _StartTransferCommand;

        /// <summary>
        /// Gets the CancelTransferCommand.
        /// </summary>
        public RelayCommand CancelTransferCommand
        {
            get
            {
                return _CancelTransferCommand
                    ?? (_CancelTransferCommand = new RelayCommand(
                    () =>
                    {
                        // Only requests a stop: the worker sees the flag before its next picture.
                        // isBusy is cleared at once, while cancelPending stays set until the
                        // transfer's completion handler resets it.
                        cancelPending = true;
                        isBusy = false;
                    },
                    () => canCancelTransfer));
            }
        }
        private RelayCommand _CancelTransferCommand;



        /// <summary>
        /// Gets the deletePictureOnServerCommand.
        /// </summary>
        public RelayCommand<PictureDescription> deletePictureOnServerCommand
        {
            get
            {
                return _deletePictureOnServerCommand
                    ?? (_deletePictureOnServerCommand = new RelayCommand<PictureDescription>(
                    p =>
                    {
                        // No CanExecute predicate here; deletePictureOnServer itself ignores the
                        // call when no target contest is selected.
                        deletePictureOnServer(p);
                    }));
            }
        }
        private RelayCommand<PictureDescription> _deletePictureOnServerCommand;


        /// <summary>
        /// Gets the DeleteAllPicturesCommand.
        /// </summary>
        public RelayCommand DeleteAllPicturesCommand
        {
            get
            {
                return _DeleteAllPicturesCommand
                    ?? (_DeleteAllPicturesCommand = new RelayCommand(
                    () =>
                    {
                        deleteAllPictures();
                    },
                    () => selectedTargetContest != null));
            }
        }
        private RelayCommand _DeleteAllPicturesCommand;

        #endregion
    }
}
