/*
 * Lets the user choose source contests by photographer class and a wildcard name filter, choose
 * which scores to include, and copy the matching pictures, with their scores cleared, into an
 * unscored target contest. Startup loads the class names from scored contests, then the contests
 * that have pictures plus the distinct scores found among those pictures, then the list of
 * possible targets. Commands from the view reload these lists, and the shared isStarted flag holds
 * back class-driven reloads until the class lists exist. The copy runs on a BackgroundWorker,
 * reports busy state and progress through Messenger messages, and ends by replacing the target's
 * entry in the data service cache with a fresh read from disk.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DalbeLia.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Data;
using System.Windows.Input;

namespace DalbeLia.ViewModel
{
    public class EndOfSeasonContestViewModel : ViewModelBase
    {
        private readonly IDataService dataService;

        #region Properties

        /// <summary>
        /// Pairs a Contest with a tick flag for the source-contest checklist, and both setters send
        /// no notifications when the value is unchanged; ToString gives text such as "Club Night
        /// (selected)".
        /// </summary>
        public class EOSContest : ObservableObject
        {
            public const string ContestPropertyName = "Contest";
            private DalbeLia.Model.Contest _Contest = null;
            public DalbeLia.Model.Contest Contest
            {
                get
                {
                    return _Contest;
                }
                set
                {
                    if (_Contest == value)
                    {
                        return;
                    }

                    RaisePropertyChanging(ContestPropertyName);
                    _Contest = value;
                    RaisePropertyChanged(ContestPropertyName);
                }
            }

            public const string isSelectedPropertyName = "isSelected";
            private bool _isSelected = false;
            public bool isSelected
            {
                get
                {
                    return _isSelected;
                }
                set
                {
                    if (_isSelected == value)
                    {
                        return;
                    }
                    RaisePropertyChanging(isSelectedPropertyName);
                    _isSelected = value;
                    RaisePropertyChanged(isSelectedPropertyName);
                }
            }

            public override string ToString()
            {
                return this.Contest.ContestName + (this.isSelected ? " (selected)" : " (not selected)");
            }
        }

        public const string AllClassesPropertyName = "AllClasses";
        private ObservableCollection<string> _AllClasses = null;
        /// <summary>
        /// Sorted, distinct class names taken from scored contests, rebuilt by
        /// loadPhotographerClasses.
        /// </summary>
        public ObservableCollection<string> AllClasses
        {
            get
            {
                return _AllClasses;
            }

            set
            {
                if (_AllClasses == value)
                {
                    return;
                }

                RaisePropertyChanging(AllClassesPropertyName);
                _AllClasses = value;
                RaisePropertyChanged(AllClassesPropertyName);
            }
        }

        public const string SelectedClassesPropertyName = "SelectedClasses";
        private ObservableCollection<string> _SelectedClasses = null;
        /// <summary>
        /// Classes chosen in the view; loadContestsAndScores treats an empty collection, or "All"
        /// as the first entry, as no class restriction.
        /// </summary>
        public ObservableCollection<string> SelectedClasses
        {
            get
            {
                return _SelectedClasses;
            }

            set
            {
                if (_SelectedClasses == value)
                {
                    return;
                }

                RaisePropertyChanging(SelectedClassesPropertyName);
                _SelectedClasses = value;
                RaisePropertyChanged(SelectedClassesPropertyName);
            }
        }

        public const string EOSContestsPropertyName = "EOSContests";
        private ObservableCollection<EOSContest> _EOSContests = null;
        /// <summary>
        /// Source contests, replaced by a new collection on each load; setFilter has to run after
        /// each replacement because the filter belongs to this particular collection's default
        /// view.
        /// </summary>
        public ObservableCollection<EOSContest> EOSContests
        {
            get
            {
                return _EOSContests;
            }

            set
            {
                if (_EOSContests == value)
                {
                    return;
                }

                RaisePropertyChanging(EOSContestsPropertyName);
                _EOSContests = value;
                RaisePropertyChanged(EOSContestsPropertyName);
            }
        }

        public const string EOSContestsViewPropertyName = "EOSContestsView";
        private ObservableCollection<EOSContest> _EOSContestsView = null;
        public ObservableCollection<EOSContest> EOSContestsView
        {
            get
            {
                return _EOSContestsView;
            }

            set
            {
                if (_EOSContestsView == value)
                {
                    return;
                }

                RaisePropertyChanging(EOSContestsViewPropertyName);
                _EOSContestsView = value;
                RaisePropertyChanged(EOSContestsViewPropertyName);
            }
        }

        public const string filterPropertyName = "filter";
        private string _filter = string.Empty;
        /// <summary>
        /// Text typed by the user, where '*' is a wildcard and every other character matches
        /// literally.
        /// </summary>
        public string filter
        {
            get
            {
                return _filter;
            }

            set
            {
                if (_filter == value)
                {
                    return;
                }

                RaisePropertyChanging(filterPropertyName);
                _filter = value;
                RaisePropertyChanged(filterPropertyName);
                // Setting the text rebuilds the regex and reapplies the view filter immediately,
                // so the list follows each edit.
                setFilter();
            }
        }

        private void createRegex()
        {
            // Turn the input string into a regex.
            string pattern = Regex.Escape(filter);
            // Regex.Escape turns each '*' into "\*", which is replaced by the lazy ".*?", so '*'
            // is the only wildcard. For example, "club*night" becomes "club.*?night" and matches
            // "Club Photo Night"; the pattern is unanchored, so it can match anywhere in the name.
            pattern = pattern.Replace(@"\*", ".*?");
            rx = new Regex(pattern, RegexOptions.IgnoreCase);
        }

        public const string TargetContestsPropertyName = "TargetContests";
        /// <summary>
        /// Unscored contests offered as copy targets, led by a null placeholder that
        /// loadTargetContests inserts.
        /// </summary>
        private ObservableCollection<Contest> _TargetContests = new ObservableCollection<Contest>();
        public ObservableCollection<Contest> TargetContests
        {
            get
            {
                return _TargetContests;
            }

            set
            {
                if (_TargetContests == value)
                {
                    return;
                }

                RaisePropertyChanging(TargetContestsPropertyName);
                _TargetContests = value;
                RaisePropertyChanged(TargetContestsPropertyName);
            }
        }

        public const string SelectedTargetContestPropertyName = "SelectedTargetContest";
        private Contest _SelectedTargetContest = null;
        /// <summary>
        /// Target chosen in the view; CopyPicturesCommand stays disabled while this is null or has
        /// an empty name.
        /// </summary>
        public Contest SelectedTargetContest
        {
            get
            {
                return _SelectedTargetContest;
            }

            set
            {
                if (_SelectedTargetContest == value)
                {
                    return;
                }

                RaisePropertyChanging(SelectedTargetContestPropertyName);
                _SelectedTargetContest = value;
                RaisePropertyChanged(SelectedTargetContestPropertyName);
            }
        }

        public const string scoresToReportPropertyName = "scoresToReport";
        private ObservableCollection<scoreInfo> _scoresToReport = new ObservableCollection<scoreInfo>();
        /// <summary>
        /// One entry for each distinct score found in the source contests' pictures;
        /// loadContestsAndScores clears and refills this collection in place instead of replacing
        /// it.
        /// </summary>
        public ObservableCollection<scoreInfo> scoresToReport
        {
            get
            {
                return _scoresToReport;
            }
            set
            {
                if (_scoresToReport == value)
                {
                    return;
                }

                RaisePropertyChanging(scoresToReportPropertyName);
                _scoresToReport = value;
                RaisePropertyChanged(scoresToReportPropertyName);
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Set at the end of loadPhotographerClasses; before that SelectedClasses is null, so the
        /// reload paths check this flag before they read it.
        /// </summary>
        bool isStarted = false;
        /// <summary>
        /// Built from filter by createRegex and read by isVisible; it must exist before the view
        /// filter is attached.
        /// </summary>
        Regex rx = null;
        private RelayCommand _ClassesChangedCommand;
        public RelayCommand ClassesChangedCommand
        {
            get
            {
                return _ClassesChangedCommand
                    ?? (_ClassesChangedCommand = new RelayCommand(
                                          () =>
                                          {
                                              // The targets exclude the ticked source contests, so
                                              // the contest and score reload has to come before
                                              // the target reload.
                                              if (isStarted)
                                              {
                                                  loadContestsAndScores();
                                                  loadTargetContests();
                                              }
                                          }));
            }
        }

        private RelayCommand _SelectedContestsChangedCommand;
        public RelayCommand SelectedContestsChangedCommand
        {
            get
            {
                return _SelectedContestsChangedCommand
                    ?? (_SelectedContestsChangedCommand = new RelayCommand(
                                          () =>
                                          {
                                              // Ticking a source contest removes it from the
                                              // possible targets, so only the target list needs
                                              // rebuilding here.
                                              loadTargetContests();
                                          }));
            }
        }

        private RelayCommand _CheckAwardsCommand;
        public RelayCommand CheckAwardsCommand
        {
            get
            {
                return _CheckAwardsCommand
                    ?? (_CheckAwardsCommand = new RelayCommand(
                                          () =>
                                          {
                                              foreach (var ss in scoresToReport)
                                              {
                                                  // Ticks exactly the scores whose award name is
                                                  // non-empty and not "Disqualified", the same rule
                                                  // loadContestsAndScores uses for its initial ticks,
                                                  // and unticks all the others.
                                                  ss.isSelected = ss.score.Award.AwardName.Length != 0 && ss.score.Award.AwardName != "Disqualified";
                                              }
                                          }));
            }
        }

        private RelayCommand _CheckAllCommand;
        public RelayCommand CheckAllCommand
        {
            get
            {
                return _CheckAllCommand
                    ?? (_CheckAllCommand = new RelayCommand(
                                          () =>
                                          {
                                              foreach (var ss in scoresToReport)
                                              {
                                                  ss.isSelected = true;
                                              }
                                          }));
            }
        }

        private RelayCommand _ClearAllCommand;
        public RelayCommand ClearAllCommand
        {
            get
            {
                return _ClearAllCommand
                    ?? (_ClearAllCommand = new RelayCommand(
                                          () =>
                                          {
                                              foreach (var ss in scoresToReport)
                                              {
                                                  ss.isSelected = false;
                                              }
                                          }));
            }
        }

        private RelayCommand _CheckAllContestsCommand;
        public RelayCommand CheckAllContestsCommand
        {
            get
            {
                return _CheckAllContestsCommand
                    ?? (_CheckAllContestsCommand = new RelayCommand(
                                          () =>
                                          {
                                              // Changes only the tick flags; the target list is
                                              // rebuilt through SelectedContestsChangedCommand,
                                              // not here.
                                              foreach (var ss in EOSContests)
                                              {
                                                  ss.isSelected = true;
                                              }
                                          }));
            }
        }

        private RelayCommand _ClearAllContestsCommand;
        public RelayCommand ClearAllContestsCommand
        {
            get
            {
                return _ClearAllContestsCommand
                    ?? (_ClearAllContestsCommand = new RelayCommand(
                                          () =>
                                          {
                                              foreach (var ss in EOSContests)
                                              {
                                                  ss.isSelected = false;
                                              }
                                          }));
            }
        }

        private RelayCommand _CopyPicturesCommand;
        public RelayCommand CopyPicturesCommand
        {
            get
            {
                return _CopyPicturesCommand
                    ?? (_CopyPicturesCommand = new RelayCommand(
                        () =>
                        {
                            copyPictures();
                        },
                        () =>
                        {
                            // Enabled only with at least one ticked source contest and a chosen
                            // target whose name is non-empty; the null first entry of
                            // TargetContests fails the null test. The completion handler in
                            // copyPictures calls InvalidateRequerySuggested so this is checked
                            // again.
                            return 
                                EOSContests.Where(s => s.isSelected).Count() > 0 &&
                                SelectedTargetContest != null &&
                                SelectedTargetContest.ContestName.Length != 0;
                        }));
            }
        }
        #endregion

        #region Constructors
        public EndOfSeasonContestViewModel()
        {
            // The order matters: loadPhotographerClasses creates SelectedClasses and sets
            // isStarted, which loadContestsAndScores needs, and loadTargetContests reads the
            // EOSContests that the contest load has just built.
            dataService = DataService.ds;
            loadPhotographerClasses();
            loadContestsAndScores();
            loadTargetContests();
            createRegex();
        }

        #endregion
        private void loadPhotographerClasses()
        {
            Dictionary<string, string> pclasses = new Dictionary<string,string>();
            // Only scored contests contribute class names, and the dictionary keys drop names
            // repeated across contests.
            var cllcts = from cc in dataService.GetContestsFromCache()
                         where cc.IsScored
                         select Utils.StringToCollection(cc.ClassesString);
            foreach (var cllct in cllcts)
            {
                foreach (var cc in cllct)
                {
                    if (!pclasses.ContainsKey(cc))
                        pclasses.Add(cc, cc);
                }
            }
            // Ordered with the default string comparison; SelectedClasses starts empty, which
            // loadContestsAndScores treats as every class.
            AllClasses = new ObservableCollection<string>(from cc in pclasses.Values orderby cc select cc);
            SelectedClasses = new ObservableCollection<string>();
            isStarted = true;
        }

        private void loadContestsAndScores()
        {
            if (!isStarted)
                return;

            // A contest is kept when it has picture IDs and either no class restriction applies or
            // it shares at least one class with SelectedClasses. For example, with only "A"
            // selected, a contest listing classes "A" and "B" is kept and one listing only "B" is
            // dropped. Results are sorted by date number, then organisation name, then contest
            // name.
            var cntsts = from cc in dataService.GetContestsFromCache()
                         where cc.PictureIDs.Length != 0 && (SelectedClasses.Count == 0 || SelectedClasses[0] == "All" || SelectedClasses.Intersect(Utils.StringToCollection(cc.ClassesString)).Count() > 0)
                         orderby cc.ContestDateNumber, cc.OrgName, cc.ContestName
                         select cc;
            EOSContests = new ObservableCollection<EOSContest>();
            foreach (var cc in cntsts)
                EOSContests.Add(new EOSContest() { Contest = cc, isSelected = false});
            // Called after the new collection is assigned, so the filter attaches to that
            // collection's default view.
            setFilter();

            scoresToReport.Clear();
            // Keyed by the score's ToString text, so scores that print the same appear once,
            // whichever contest they come from.
            Dictionary<string, Score> tmpss = new Dictionary<string, Score>();
            foreach (var cc in EOSContests)
            {
                // Pictures are read from disk for every listed source contest, ticked or not, so
                // the score list covers every contest shown.
                var cc_pics = DalbeLia.Model.Picture.GetPicturesFromDisk(cc.Contest.ContestID);
                foreach (var p in cc_pics)
                    if (!tmpss.ContainsKey(p.Score.ToString()))
                        tmpss.Add(p.Score.ToString(), p.Score);
            }
            // Sorted with Score's default comparer.
            var ss = from sc in tmpss.Values
                     orderby sc
                     select sc;
            foreach (var s in ss)
                scoresToReport.Add(new scoreInfo() { scoreString = s.ToString(), score = s, isSelected=s.Award.AwardName.Length != 0 && s.Award.AwardName != "Disqualified" });
        }

        private void loadTargetContests()
        {
            // The previous choice is remembered by ID because the target list is rebuilt and the
            // selection is restored by matching IDs.
            string oldTargetContestID = SelectedTargetContest == null ? string.Empty : SelectedTargetContest.ContestID;

            TargetContests = null;
            var selectedCtsts = from cc in EOSContests where cc.isSelected select cc.Contest;
            // Targets are unscored contests that are not ticked as sources. selectedCtsts is a
            // lazy query evaluated inside this filter, so it reflects the ticks at this moment,
            // and Contains compares Contest objects that both come from the same cache.
            TargetContests = new ObservableCollection<Contest>(from ctst in dataService.GetContestsFromCache()
                                                  where ! ctst.IsScored && !selectedCtsts.Contains(ctst)
                                                  orderby ctst.ContestDateNumber, ctst.ContestName
                                                  select ctst);
            // The null at index 0 gives the list an empty choice, which keeps the copy command
            // disabled.
            TargetContests.Insert(0, null);
            // Restores the earlier choice by matching its ID in the cache; when nothing matches,
            // the selection becomes null.
            SelectedTargetContest = dataService.GetContestsFromCache().Where(cc => cc != null && oldTargetContestID != null && cc.ContestID == oldTargetContestID).FirstOrDefault();
        }

        private void copyPictures()
        {
            // The busy and empty-progress messages go out before the worker starts;
            // RunWorkerCompleted sends the matching reset and NotBusy.
            Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
            Messenger.Default.Send(new ProgressBarMessage());

            BackgroundWorker bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;
            bw.DoWork += (s, e) =>
            {
                // The argument layout is fixed by the RunWorkerAsync call at the end: [0] the
                // ticked source contests, [1] the target, [2] the ticked scores as ToLongString
                // text. These lists are built on the UI thread, so the worker never enumerates the
                // bound collections.
                object[] eArg = (object[])(e.Argument);
                List<EOSContest> inContests = (List<EOSContest>)eArg[0];
                Contest target = (Contest)eArg[1];
                List<string> outScores = (List<string>)eArg[2];
 
                // calculate work to be done
                int totalItems = 0;
                int totalPicsProcessed = 0;
                // The first pass reads every picture to count those whose score is ticked, and
                // that count becomes the progress maximum; for example, 3 matching pictures out of
                // 10 gives totalItems 3.
                foreach (var cc in inContests)
                {
                    var pics = Utils.StringToCollection(cc.Contest.PictureIDs);
                    foreach (var pp in pics)
                    {
                        Picture picToProcess = DalbeLia.Model.Picture.ReadPictureFromDisk(cc.Contest.ContestID, pp);
                        if (picToProcess != null)
                        {
                            if (outScores.Contains(picToProcess.Score.ToLongString()))
                                totalItems++;
                        }
                    }
                }
                // When nothing matches, the handler ends here; RunWorkerCompleted still runs and
                // clears the busy state.
                if (totalItems == 0)
                    return;

                foreach (var cc in inContests)
                {
                    // copy pics
                    string ccID = cc.Contest.ContestID;
                    var pics = Utils.StringToCollection(cc.Contest.PictureIDs);
                    foreach (var p in pics)
                    {
                        // An exception for one picture is caught, and the loop carries on with the
                        // next picture.
                        try
                        {
                            Picture picToProcess = DalbeLia.Model.Picture.ReadPictureFromDisk(ccID, p);
                            if (picToProcess != null)
                            {
                                if(outScores.Contains(picToProcess.Score.ToLongString()))
                                {

                                    // export the pic
                                    byte[] picBytes = Picture.ReadPictureBytesFromDisk(ccID, p);

                                    // blank out the score if existing
                                    picToProcess.Score = new Score();

                                    // Saves the picture record, with its score reset, together
                                    // with its original bytes under the target contest's ID; the
                                    // source files are only read. A progress message carrying
                                    // totalItems and the running count follows, so with totalItems
                                    // 3 the second copy reports 2 of 3.
                                    Picture.SavePictureToDisk(picToProcess, target.ContestID, picBytes);

                                    // report that we have done another work item
                                    int progressPercentage =
                                            (int)(((double)(++totalPicsProcessed) / totalItems) * 100);

                                    // Report the progress
                                    bw.ReportProgress(0, new ProgressBarMessage(0, totalItems, totalPicsProcessed));
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            string m = exc.Message;
                        }
                    }
                }
            };

            // this updates the progress bar that lives in a different thread
            bw.ProgressChanged += (s, e) =>
            {
                // ProgressChanged runs on the thread that started the worker, so the message is
                // sent from the UI thread.
                Messenger.Default.Send((ProgressBarMessage)e.UserState);
            };

            bw.RunWorkerCompleted += (s, e) =>
            {
                dataService.CurrentContest = null; // clear currentContest in case we have just updated the contest in currently selected rotation. Force refresh.
                // The cached target is swapped for a fresh read from disk, with its display order
                // randomised, so later views see the copied pictures. The target is taken from
                // SelectedTargetContest as it stands at completion.
                var cachedTargetContest = dataService.GetContestsFromCache().Where(cc => cc.ContestID == SelectedTargetContest.ContestID).FirstOrDefault();
                var updatedContest = DalbeLia.Model.Contest.ReadContestFromDisk(SelectedTargetContest.ContestID);
                DalbeLia.Model.Contest.SetRandomDisplayOrder(updatedContest);
                if (cachedTargetContest != null)
                    dataService.GetContestsFromCache().Remove(cachedTargetContest);
                dataService.GetContestsFromCache().Add(updatedContest);
                // make sure the busy panel isn't active
                // put this last to signal we're done.
                Messenger.Default.Send(new ProgressBarMessage());
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                // Makes WPF run the commands' CanExecute checks again, such as the copy command's,
                // now that the work is finished.
                CommandManager.InvalidateRequerySuggested();
            };
            bw.RunWorkerAsync(new object[] { EOSContests.Where(s => s.isSelected).ToList<EOSContest>(), SelectedTargetContest, (scoresToReport.Where(s => s.isSelected)).Select(s => s.score.ToLongString()).ToList<string>() });
        }

        private void setFilter()
        {
            // The regex is rebuilt first because isVisible uses rx as soon as the filter is
            // assigned.
            createRegex();

            if (EOSContestsView == null) EOSContestsView = new ObservableCollection<EOSContest>();
            EOSContestsView.Clear();
            // Assigning Filter makes the default view re-evaluate its items, which calls isVisible
            // for each one and refills EOSContestsView.
            var view = CollectionViewSource.GetDefaultView(this.EOSContests);
            view.Filter = new Predicate<object>(isVisible);
        }

        private bool isVisible(object oEOSContest)
        {
            EOSContest oc = (EOSContest)oEOSContest;
            // filter2 only decides whether the filter is blank, while the match itself uses rx
            // built from the untrimmed text; a filter of only spaces therefore shows every
            // contest.
            string filter2 = filter.Trim().ToLower();

            // The name is lowercased, although rx already ignores case.
            bool isThere = (filter2.Length == 0) || (rx.IsMatch(oc.Contest.ContestName.ToLower()));
            // EOSContestsView is filled as a side effect of the filter running, so it only holds
            // the contests the default view has evaluated since setFilter cleared it; copyPictures
            // reads its selections from EOSContests, so a selected contest hidden by the filter is
            // copied too, as the copy command's enable check counts it.
            if (isThere) EOSContestsView.Add(oc);
            return isThere;
        }
    }
}
