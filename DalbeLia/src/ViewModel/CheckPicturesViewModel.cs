/*
 * Scans the data folder for contest folders and picture files that cannot be read or lack required
 * data, exposes what it found through bindable counts and lists, and deletes those items on
 * request. Loading the view runs refresh, which clears all state and starts a BackgroundWorker
 * that walks the disk and reports each bad contest or picture as progress. Deletion uses the same
 * pattern: it hands the current lists to a second worker, updates the data service's contest cache
 * after each removal, logs the counts, and then calls refresh so the view shows the new disk
 * state. Busy and NotBusy messages bracket each background run.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalbeLia.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace DalbeLia.ViewModel
{
    public class CheckPicturesViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared data service, used only by deletion to keep the cached contest list in step with
        /// the disk.
        /// </summary>
        private readonly IDataService dataService;

        #region Properties ( with Set so data binding can work ) 
        /// <summary>
        /// Number of folders with ID-length names found by the last scan, written from the worker's
        /// result when it completes.
        /// </summary>
        public const string nTotalContestsPropertyName = "nTotalContests";
        private int _nTotalContests = 0;
        public int nTotalContests
        {
            get { return _nTotalContests; }
            set
            {
                // Notifications are raised only on an actual change, so resetting a zero counter
                // to zero sends nothing.
                if (_nTotalContests != value)
                {
                    RaisePropertyChanging(nTotalContestsPropertyName);
                    _nTotalContests = value;
                    RaisePropertyChanged(nTotalContestsPropertyName);
                }
            }
        }
        /// <summary>
        /// Incremented once per reported bad contest, so it stays equal to BadContestIDs.Count;
        /// deletion also uses it for its log text.
        /// </summary>
        public const string nBadContestsPropertyName = "nBadContests";
        private int _nBadContests = 0;
        public int nBadContests
        {
            get { return _nBadContests; }
            set
            {
                if (_nBadContests != value)
                {
                    RaisePropertyChanging(nBadContestsPropertyName);
                    _nBadContests = value;
                    RaisePropertyChanged(nBadContestsPropertyName);
                }
            }
        }

        public const string nTotalPicturesPropertyName = "nTotalPictures";
        private int _nTotalPictures = 0;
        public int nTotalPictures
        {
            get { return _nTotalPictures; }
            set
            {
                if (_nTotalPictures != value)
                {
                    RaisePropertyChanging(nTotalPicturesPropertyName);
                    _nTotalPictures = value;
                    RaisePropertyChanged(nTotalPicturesPropertyName);
                }
            }
        }

        public const string nBadPicturesPropertyName = "nBadPictures";
        private int _nBadPictures = 0;
        public int nBadPictures
        {
            get { return _nBadPictures; }
            set
            {
                if (_nBadPictures != value)
                {
                    RaisePropertyChanging(nBadPicturesPropertyName);
                    _nBadPictures = value;
                    RaisePropertyChanged(nBadPicturesPropertyName);
                }
            }
        }

        public const string BadContestIDsPropertyName = "BadContestIDs";

        /// <summary>
        /// IDs of contest folders whose contest could not be read; cleared by refresh and handed to
        /// the deletion worker as the same instance.
        /// </summary>
        private ObservableCollection<String> _BadContestIDs = new ObservableCollection<String>();

        public ObservableCollection<String> BadContestIDs
        {
            get
            {
                return _BadContestIDs;
            }

            set
            {
                // Reference comparison: only replacing the whole collection raises these events,
                // while Add and Clear are announced by the collection itself.
                if (_BadContestIDs == value)
                {
                    return;
                }

                RaisePropertyChanging(BadContestIDsPropertyName);
                _BadContestIDs = value;
                RaisePropertyChanged(BadContestIDsPropertyName);
            }
        }

        public const string BadPicturesPropertyName = "BadPictures";

        /// <summary>
        /// Pictures found to be unreadable or incomplete, filled one by one from worker progress
        /// reports.
        /// </summary>
        private ObservableCollection<BadPicture> _BadPictures = new ObservableCollection<BadPicture>();

        public ObservableCollection<BadPicture> BadPictures
        {
            get
            {
                return _BadPictures;
            }

            set
            {
                if (_BadPictures == value)
                {
                    return;
                }

                RaisePropertyChanging(BadPicturesPropertyName);
                _BadPictures = value;
                RaisePropertyChanged(BadPicturesPropertyName);
            }
        }
        #endregion

        #region Commands
        private RelayCommand _LoadedCommand;
        public RelayCommand LoadedCommand
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards.
                return _LoadedCommand
                    ?? (_LoadedCommand = new RelayCommand(() =>
                    {
                        // Each load of the view triggers a full rescan.
                        refresh();
                    }));
            }
        }

        private RelayCommand _DeleteBadContestsAndPicturesCommand;
        public RelayCommand DeleteBadContestsAndPicturesCommand
        {
            get
            {
                return _DeleteBadContestsAndPicturesCommand
                    ?? (_DeleteBadContestsAndPicturesCommand = new RelayCommand(
                    () =>
                    {
                        deleteBadContestsAndPictures();
                    },
                    () =>
                    {
                        // Deletion is enabled only while something bad was found; the scan calls
                        // CommandManager.InvalidateRequerySuggested when it finishes so this is
                        // asked again.
                        return (BadContestIDs.Count != 0 || BadPictures.Count != 0);
                    }));
            }
        }

        #endregion

        #region Constructor
        public CheckPicturesViewModel(  )
        {
            // Takes the shared DataService instance rather than one passed in.
            this.dataService = DataService.ds;
        }

        #endregion
        private void refresh()
        {
            // Busy is sent first; the matching NotBusy is sent from the completion handler,
            // including when the scan throws.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));

            // Clearing and zeroing happen on the calling thread before the worker starts, so
            // results of an earlier scan are never mixed into the new one.
            BadContestIDs.Clear();
            BadPictures.Clear();

            nTotalContests = 0;
            nBadContests = 0;
            nTotalPictures = 0;
            nBadPictures = 0;

            // A new worker is made for each call, so its handlers belong only to this scan.
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;

            worker.DoWork += (s, e) =>
            {
                BackgroundWorker w = (BackgroundWorker)s;

                // A Guid in its default string form is 36 characters long; names of exactly that
                // length are treated as contest or picture IDs.
                int idLen = (Guid.NewGuid()).ToString().Length;

                int nTotalCon = 0, nTotalPict = 0;

                IEnumerable<string> directories = Directory.GetDirectories(Utils.DataFolderPath);
                string contestID = string.Empty;
                // Folders whose names have another length are skipped and not counted as contests.
                foreach (string dir in directories.Where(ss => Path.GetFileName(ss).Length == idLen))
                {
                    nTotalCon++;

                    contestID = Path.GetFileName(dir);

                    // A folder whose contest reads back as null is reported as bad, and its
                    // pictures are not examined.
                    Contest contest = Contest.ReadContestFromDisk(contestID);
                    if ( contest == null )
                    {
                        w.ReportProgress(0, new BadContest() { ContestID = contestID  });
                        continue;
                    }

                    // A contest without a Pictures subfolder counts as a contest with no pictures.
                    string pictureDir = Path.Combine(dir, "Pictures");
                    if (Directory.Exists(pictureDir))
                    {
                        IEnumerable<string> filePaths = Directory.GetFiles(pictureDir);

                        // Distinct merges files sharing one ID, so an ID with both a .json and a
                        // .jpg file yields one picture and adds 1 to the total, not 2.
                        IEnumerable<string> pictureIDs = (from p in filePaths
                                                 where Path.GetFileNameWithoutExtension(p).Length == idLen
                                                 select (Path.GetFileNameWithoutExtension(p))).Distinct();

                        foreach (string pictureID in pictureIDs.ToArray())
                        {
                            nTotalPict++;

                            string jsonFilePath = Utils.PicturePathJson(contestID, pictureID);

                            string jpgFilePath = Utils.PicturePathJpg(contestID, pictureID);
                            string jpgDir = Path.GetDirectoryName( Utils.PicturePathJpg(contestID, pictureID));

                            // A leftover .tmp file beside the picture's image is removed; a failed
                            // delete is ignored and the check goes on.
                            string tempFilePath = Path.Combine(jpgDir, pictureID) + ".tmp";
                            if ( File.Exists(tempFilePath) )
                            {
                                try
                                {
                                    File.Delete(tempFilePath);
                                }
                                catch {  }
                            }


                            // Defaults stay in place when reading fails, which makes the test
                            // below mark the picture as bad.
                            Picture pic = null;
                            string title = string.Empty;
                            string photographer = string.Empty;
                            byte[] b = null;
                            // Any exception while reading the metadata or the bytes is swallowed;
                            // the picture is then judged only by what was read before the failure.
                            try
                            {
                                if (File.Exists(jsonFilePath))
                                {
                                    try
                                    {
                                        pic = Picture.ReadPictureFromDisk(contestID, pictureID);
                                        if (pic != null)
                                        {
                                            title = pic.Title;
                                            photographer = pic.PhotographerFullName;
                                            b = Picture.ReadPictureBytesFromDisk(contestID, pictureID);
                                        }
                                    }
                                    catch { }
                                }
                            }
                            catch { }

                            // A picture is bad when its metadata is missing, its bytes are missing
                            // or empty, or its title or photographer is empty; for example a
                            // readable picture with an empty title is reported.
                            if (pic == null || b == null || b.Length == 0 || string.IsNullOrEmpty(title) || string.IsNullOrEmpty(photographer))
                            {
                                // The contest is non-null here because null contests continue
                                // above, so its name and date can be copied for display.
                                BadPicture badPic = new BadPicture() {
                                    ContestID = contestID, ContestName = contest.ContestName, ContestDateNumber = contest.ContestDateNumber,
                                    PictureID = pictureID, Title = title, PhotographerName = photographer  };
                                w.ReportProgress(0, badPic );
                            }
                        }
                    }
                }

                // Totals are returned as the result rather than reported as progress, so they
                // appear in the view only when the scan completes.
                e.Result = new object[] { nTotalCon, nTotalPict };
            };

            // BackgroundWorker raises this event through the synchronization context captured by
            // RunWorkerAsync, so when the scan starts on the UI thread the bound collections are
            // changed on that thread.
            worker.ProgressChanged += (s, e) =>
            {
                if (e.UserState is int[])
                {
                    nTotalContests = ((int[])e.UserState)[0];
                    nTotalPictures = ((int[])e.UserState)[1];
                    CommandManager.InvalidateRequerySuggested();
                }
                else if (e.UserState is BadContest)
                {
                    // Only the ID is kept; the counter rises with the list so both stay equal.
                    BadContestIDs.Add(((BadContest)e.UserState).ContestID);
                    nBadContests++;
                }
                else if (e.UserState is BadPicture )
                {
                    // The BadPicture built on the worker thread is added as it is and becomes a
                    // row in the view.
                    BadPictures.Add((BadPicture)e.UserState);
                    nBadPictures++;
                }
            };

            worker.RunWorkerCompleted += (s, e) =>
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));

                // e.Result is valid only if DoWork did not throw. For example, if the data folder
                // cannot be listed, the totals stay at zero.
                if (e.Error == null)
                {
                    nTotalContests = (int)(((object[])e.Result)[0]);
                    nTotalPictures = (int)(((object[])e.Result)[1]);
                }
                // CanExecute of the delete command is asked again now that the lists are final.
                CommandManager.InvalidateRequerySuggested();
            };

            worker.RunWorkerAsync();

        }

        /// <summary>
        /// Deletes every contest and picture found by the last scan, then rescans.
        /// </summary>
        private void deleteBadContestsAndPictures()
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));

            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;

            worker.DoWork += (s, e) =>
            {
                // These are the same instances held by BadContestIDs and BadPictures; refresh
                // clears them only after this worker completes.
                ObservableCollection<String> badContestIDs = (ObservableCollection<String>)(((object[])e.Argument)[0]);
                ObservableCollection<BadPicture> badPictures = (ObservableCollection<BadPicture>)(((object[])e.Argument)[1]);

                foreach (string badContestID in badContestIDs)
                {
                    try
                    {
                        // A failed delete is swallowed, and the ID is still reported below so the
                        // cache entry is refreshed anyway.
                        Contest.DeleteContestOnDisk(badContestID);
                    }
                    catch (Exception ex)
                    {
                        string s1 = ex.Message;
                    }
                    worker.ReportProgress(0, badContestID);
                }

                foreach (BadPicture badPicture in badPictures)
                {
                    string contestID = badPicture.ContestID;
                    string pictureID = badPicture.PictureID;
                    try
                    {
                        // Failures are swallowed here as well; deletion moves on to the next
                        // picture.
                        Picture.DeletePictureOnDisk(contestID, pictureID);
                    }
                    catch (Exception ex)
                    {
                        string s2 = ex.Message;
                    }
                    // The picture's contest ID is reported, so that contest is read from disk
                    // again after every picture removed from it.
                    worker.ReportProgress(0, contestID);
                }
            };

            worker.ProgressChanged += (s, e) =>
            {
                string contestID = (string)e.UserState;
                // Contests not present in the cache are left alone.
                Contest contest = dataService.GetContestsFromCache().Where(c => c.ContestID == contestID).FirstOrDefault();
                if (contest != null)
                {
                    dataService.GetContestsFromCache().Remove(contest);
                    // The cached contest is replaced with a fresh read from disk, so after a
                    // picture is deleted the cache holds the contest's current state.
                    dataService.GetContestsFromCache().Add(Contest.ReadContestFromDisk(contestID));
                }
            };

            worker.RunWorkerCompleted += (s, e) =>
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));

                // The counts come from the scan that preceded deletion, not from the number of
                // deletes that succeeded.
                if (nBadContests != 0) Log.LogActivity("Cleanup Contests", string.Empty, 0, 0, "Deleted " + nBadContests.ToString() + " contests" );
                if (nBadPictures != 0) Log.LogActivity("Cleanup Pictures", string.Empty, 0, 0, "Deleted " + nBadPictures.ToString() + " pictures" );

                // Rescanning clears both lists and recounts, so anything that could not be deleted
                // shows up again.
                refresh();
            };

            // The order of this array matches the indexes 0 and 1 unpacked in DoWork.
            worker.RunWorkerAsync(  new Object[] { this.BadContestIDs, this.BadPictures } );

            
        }

        #region Nested classes
        /// <summary>
        /// One bad picture as shown in the list, carrying its contest's name and date along with
        /// the picture's IDs, title and photographer.
        /// </summary>
        public class BadPicture : GalaSoft.MvvmLight.ObservableObject
        {
            public const string ContestIDPropertyName = "ContestID";
            private string _ContestID = string.Empty;
            public string ContestID
            {
                get
                {
                    return _ContestID;
                }

                set
                {
                    if (_ContestID != value)
                    {
                        RaisePropertyChanging(ContestIDPropertyName);
                        _ContestID = value;
                        RaisePropertyChanged(ContestIDPropertyName);
                    }
                }
            }

            public const string PictureIDPropertyName = "PictureID";
            private string _PictureID = string.Empty;
            public string PictureID
            {
                get
                {
                    return _PictureID;
                }

                set
                {
                    if (_PictureID != value)
                    {
                        RaisePropertyChanging(PictureIDPropertyName);
                        _PictureID = value;
                        RaisePropertyChanged(PictureIDPropertyName);
                    }
                }
            }


            public const string ContestNamePropertyName = "ContestName";
            private string _ContestName = string.Empty;
            public string ContestName
            {
                get
                {
                    return _ContestName;
                }

                set
                {
                    if (_ContestName != value)
                    {
                        RaisePropertyChanging(ContestNamePropertyName);
                        _ContestName = value;
                        RaisePropertyChanged(ContestNamePropertyName);
                    }
                }
            }
            public const string ContestDateNumberPropertyName = "ContestDateNumber";
            private int _ContestDateNumber = 0;
            public int ContestDateNumber
            {
                get
                {
                    return _ContestDateNumber;
                }

                set
                {
                    // Same change check as the other setters, written as an early return.
                    if (_ContestDateNumber == value)
                    {
                        return;
                    }

                    RaisePropertyChanging(ContestDateNumberPropertyName);
                    _ContestDateNumber = value;
                    RaisePropertyChanged(ContestDateNumberPropertyName);
                }
            }
            public const string TitlePropertyName = "Title";
            private string _Title = string.Empty;
            public string Title
            {
                get
                {
                    return _Title;
                }

                set
                {
                    if (_Title != value)
                    {
                        RaisePropertyChanging(TitlePropertyName);
                        _Title = value;
                        RaisePropertyChanged(TitlePropertyName);
                    }
                }
            }
            public const string PhotographerNamePropertyName = "PhotographerName";
            private string _PhotographerName = string.Empty;
            public string PhotographerName
            {
                get
                {
                    return _PhotographerName;
                }

                set
                {
                    if (_PhotographerName != value)
                    {
                        RaisePropertyChanging(PhotographerNamePropertyName);
                        _PhotographerName = value;
                        RaisePropertyChanged(PhotographerNamePropertyName);
                    }
                }
            }

        }

        /// <summary>
        /// Progress payload for an unreadable contest; only its ContestID is kept when it reaches
        /// the list.
        /// </summary>
        public class BadContest : GalaSoft.MvvmLight.ObservableObject
        {
            public const string ContestIDPropertyName = "ContestID";
            private string _ContestID = string.Empty;
            public string ContestID 
            {
                get
                {
                    return _ContestID;
                }

                set
                {
                    if (_ContestID != value)
                    {
                        RaisePropertyChanging(ContestIDPropertyName);
                        _ContestID = value;
                        RaisePropertyChanged(ContestIDPropertyName);
                    }
                }
            }
        }
        #endregion
    }
}
