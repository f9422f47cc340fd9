/*
 * Shows the current contest's pictures grouped by identical score, and runs scoring, rescoring,
 * award assignment and score clearing for those groups. selectContest is the hub. The Loaded
 * command and the contest-changed message call it with true, which may reshuffle the display order
 * of an unscored contest; every action calls it with false afterwards, so the list reloads without
 * reshuffling. loadPictureScores reads pictures from disk, buckets them by the long string form of
 * their Score, and sets per-group flags that the commands' can-execute checks read. After a
 * scoring dialog closes, the contest's IsScored flag is recomputed from the pictures on disk and
 * saved before the reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Threading;
using DalbeLia.Model;


namespace DalbeLia.ViewModel
{
    public class ScoreContestViewModel : ViewModelBase
    {
        #region Class Members
        /// <summary>
        /// Taken from DataService.ds in the constructor; every method reaches the current contest
        /// and organization through it.
        /// </summary>
        IDataService dataService;
        /// <summary>
        /// Holds the pass index that getPassNumber computed for the most recent scoring or
        /// rescoring dialog.
        /// </summary>
        int passNumber = 0;

        /// <summary>
        /// The <see cref="prefs" /> property's name.
        /// </summary>
        public const string prefsPropertyName = "prefs";

        /// <summary>
        /// Filled once in the constructor from the data service; scorePictures and rescorePictures
        /// read ShowContestIntroScoring from it to decide whether an intro slide is put first.
        /// </summary>
        private Prefs _prefs = null;

        /// <summary>
        /// Sets and gets the prefs property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public Prefs prefs
        {
            get
            {
                return _prefs;
            }

            set
            {
                if (_prefs == value)
                {
                    return;
                }

                RaisePropertyChanging(prefsPropertyName);
                _prefs = value;
                RaisePropertyChanged(prefsPropertyName);
            }
        }


        /// <summary>
        /// The <see cref="contestName" /> property's name.
        /// </summary>
        public const string contestNamePropertyName = "contestName";

        private string _contestName = string.Empty;

        /// <summary>
        /// Sets and gets the contestName property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string contestName
        {
            get
            {
                return _contestName;
            }

            set
            {
                if (_contestName == value)
                {
                    return;
                }

                RaisePropertyChanging(contestNamePropertyName);
                _contestName = value;
                RaisePropertyChanged(contestNamePropertyName);
            }
        }



        /// <summary>
        /// The <see cref="contestDateNumber" /> property's name.
        /// </summary>
        public const string contestDateNumberPropertyName = "contestDateNumber";

        /// <summary>
        /// Starts at today's date number and is replaced with the contest's own date number when
        /// selectContest finds a current contest.
        /// </summary>
        private int _contestDateNumber = Utils.DateToDateNumber(DateTime.Today);

        /// <summary>
        /// Sets and gets the contestDateNumber property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public int contestDateNumber
        {
            get
            {
                return _contestDateNumber;
            }

            set
            {
                if (_contestDateNumber == value)
                {
                    return;
                }

                RaisePropertyChanging(contestDateNumberPropertyName);
                _contestDateNumber = value;
                RaisePropertyChanged(contestDateNumberPropertyName);
            }
        }



        /// <summary>
        /// The <see cref="pictures" /> property's name.
        /// </summary>
        public const string picturesPropertyName = "pictures";

        /// <summary>
        /// Null until the first loadPictureScores; each reload then replaces it with a new
        /// collection of every picture in the current contest, so bindings see a property change
        /// rather than item changes.
        /// </summary>
        private ObservableCollection<Picture> _pictures = null;

        /// <summary>
        /// Sets and gets the pictures property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<Picture> pictures
        {
            get
            {
                return _pictures;
            }

            set
            {
                if (_pictures == value)
                {
                    return;
                }

                RaisePropertyChanging(picturesPropertyName);
                _pictures = value;
                RaisePropertyChanged(picturesPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="scoringMode" /> property's name.
        /// </summary>
        public const string scoringModePropertyName = "scoringMode";

        /// <summary>
        /// Stays empty unless the constructor finds more than one keypad that is not the main
        /// keyboard.
        /// </summary>
        private string _scoringMode = string.Empty;

        /// <summary>
        /// Sets and gets the scoringMode property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string scoringMode
        {
            get
            {
                return _scoringMode;
            }

            set
            {
                if (_scoringMode == value)
                {
                    return;
                }

                RaisePropertyChanging(scoringModePropertyName);
                _scoringMode = value;
                RaisePropertyChanged(scoringModePropertyName);
            }
        }


        /// <summary>
        /// The <see cref="scoresWithCounts" /> property's name.
        /// </summary>
        public const string scoresWithCountsPropertyName = "scoresWithCounts";

        /// <summary>
        /// Created non-null so loadPictureScores can call Clear on the first load; each reload
        /// clears it and then swaps in a new collection of groups.
        /// </summary>
        private ObservableCollection<ScoreWithPictures> _scoresWithCounts = new ObservableCollection<ScoreWithPictures>();

        /// <summary>
        /// Sets and gets the scoresWithCounts property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<ScoreWithPictures> scoresWithCounts
        {
            get
            {
                return _scoresWithCounts;
            }

            set
            {
                if (_scoresWithCounts == value)
                {
                    return;
                }

                RaisePropertyChanging(scoresWithCountsPropertyName);
                _scoresWithCounts = value;
                RaisePropertyChanged(scoresWithCountsPropertyName);
            }
        }
        #endregion Class Members

        #region Commands

        private RelayCommand _LoadedCommand;

        public RelayCommand LoadedCommand
        {
            get
            {
                // Created on first use; loading the view calls selectContest(true), which is the
                // path that can give an unscored contest a new random display order.
                return _LoadedCommand
                    ?? (_LoadedCommand = new RelayCommand(
                                          () => { selectContest(true); }));
            }
        }


        private RelayCommand<ScoreWithPictures> _ScoreCommand;

        public RelayCommand<ScoreWithPictures> ScoreCommand
        {
            get
            {
                // Enabled only for a non-null group whose canScore flag is set; loadPictureScores
                // sets that flag when the group's score has no award name.
                return _ScoreCommand
                    ?? (_ScoreCommand = new RelayCommand<ScoreWithPictures>(
                                          p => { scorePictures(p); },
                                          p => p != null && p.canScore));
            }
        }


        private RelayCommand<ScoreWithPictures> _FixScoreErrorCommand;

        public RelayCommand<ScoreWithPictures> FixScoreErrorCommand
        {
            get
            {
                // Enabled only when loadPictureScores set canRescore, that is, when the group
                // already has pass scores, is disqualified or carries an award.
                return _FixScoreErrorCommand
                    ?? (_FixScoreErrorCommand = new RelayCommand<ScoreWithPictures>(
                                          p => { rescorePictures(p); },
                                          p => p != null && p.canRescore));
            }
        }


        private RelayCommand<ScoreWithPictures> _AssignAwardCommand;

        public RelayCommand<ScoreWithPictures> AssignAwardCommand
        {
            get
            {
                // The can-execute check returns true for any parameter, so this command is enabled
                // whatever group is bound, unlike the two scoring commands.
                return _AssignAwardCommand
                    ?? (_AssignAwardCommand = new RelayCommand<ScoreWithPictures>(
                                          p => { assignAward(p); },
                                          p => true));
            }
        }


        private RelayCommand _ClearAllScoresCommand;

        public RelayCommand ClearAllScoresCommand
        {
            get
            {
                return _ClearAllScoresCommand
                    ?? (_ClearAllScoresCommand = new RelayCommand(
                                          () =>
                                          {
                                              // Only a Yes answer changes anything on disk.
                                              if (WinPopupMessage.Show("Are you sure you want to clear all the scores\n", WinPopupButtons.YesNo, false)
                                                  == WinPopupResult.Yes)
                                              {
                                                  // Reads every picture of the current contest from
                                                  // disk, not just the displayed groups, passes a new
                                                  // Score and the picture's Score to
                                                  // DataUtils.DeepCopyObject, and saves each picture
                                                  // back.
                                                  foreach (var p in Picture.GetPicturesFromDisk(dataService.CurrentContest.ContestID))
                                                  {
                                                      DataUtils.DeepCopyObject(new Score(), p.Score);
                                                      Picture.SavePictureToDisk(p, dataService.CurrentContest.ContestID);
                                                  }
                                                  // The contest is then marked unscored, saved and
                                                  // reloaded with false, so the display order is kept
                                                  // for now; a later Loaded call or contest change can
                                                  // reshuffle it because IsScored is false again.
                                                  dataService.CurrentContest.IsScored = false;
                                                  Contest.SaveContestToDisk(dataService.CurrentContest);
                                                  selectContest(false);
                                              }
                                          },
                                          () => dataService.CurrentContest != null && dataService.CurrentContest.IsScored));
            }
        }


        private RelayCommand<string> _SetDefaultCommand;

        public RelayCommand<string> SetDefaultCommand
        {
            get
            {
                return _SetDefaultCommand
                    ?? (_SetDefaultCommand = new RelayCommand<string>(
                                          p => { Prefs.setDefault(p); }));
            }
        }
        #endregion Commands



        #region Constructor
        public ScoreContestViewModel()
        {
            dataService = DataService.ds;
            prefs = dataService.GetPrefs();

            if (this.IsInDesignMode)
            {            // Code runs in Blend --> create design time data.
            }
            else
            {            // Code runs "for real"
                // Reads the keypad controller from the main window, so outside design mode this
                // constructor needs Application.Current.MainWindow to be a WinMainView.
                var kpController = ((WinMainView)Application.Current.MainWindow).kpController;
                // Counts keypads that are not the main keyboard. With two or more, the label is
                // "Scoring Mode: " followed by the KeyPadScoringValue preference; with zero or one
                // it is empty, so a single external keypad gives an empty label.
                scoringMode = kpController.keyPads.Where(k => !k.IsMainKeyboard).Count() > 1 ? "Scoring Mode: " + dataService.GetPrefs().KeyPadScoringValue : String.Empty;

                // Re-selects with true whenever a CurrentContestChangedMessage is sent, so
                // switching contests reloads the name, date and groups and may reshuffle an
                // unscored contest.
                Messenger.Default.Register<CurrentContestChangedMessage>(this, (msg) =>
                {
                    selectContest(true);
                });
            }
        }

        #endregion Constructor


        #region Private Methods

        /// <summary>
        /// Clears contestName first so the view shows no name when no contest is current; in that
        /// case the date and the groups keep their previous values.
        /// </summary>
        void selectContest(bool resetDisplayOrder)
        {
            contestName = string.Empty;

            if (dataService.CurrentContest != null)
            {
                // The reshuffle happens whenever the contest is unscored and the caller passed
                // true. The new order is saved to disk before loadPictureScores reads the
                // pictures.
                if (dataService.CurrentContest.IsScored == false && resetDisplayOrder == true)
                {   // generate random display order only the first time a contest is viewed
                    Contest.SetRandomDisplayOrder(dataService.CurrentContest);
                    Contest.SaveContestToDisk(dataService.CurrentContest);
                }

                contestName = dataService.CurrentContest.ContestName;
                contestDateNumber = dataService.CurrentContest.ContestDateNumber;
                loadPictureScores();
            }
        }

        void loadPictureScores()
        {
            // Clears the existing collection in place before the new one is built, so bound views
            // empty at once even though the property is replaced at the end.
            scoresWithCounts.Clear();
            var list = new List<ScoreWithPictures>();

            // Pictures are reread from disk each time, so changes saved by the dialogs or by award
            // assignment are picked up.
            pictures = new ObservableCollection<Picture>(Picture.GetPicturesFromDisk(dataService.CurrentContest.ContestID));
            var scoreList = getScoreList(pictures);

            foreach (var sc in scoreList)
            {
                var p = new ScoreWithPictures
                {
                    score = sc,
                };

                // Pictures are grouped by comparing the ToLongString of their score with that of
                // the distinct score. Pictures whose strings match land in the same group and are
                // ordered by DisplayOrder within it.
                p.pictures = pictures.Where(pp => pp.Score.ToLongString() == sc.ToLongString()).OrderBy(pp => pp.DisplayOrder).ToList();
                // A group can be scored only while its score has no award name.
                p.canScore = sc.Award.AwardName.Length == 0;
                // Rescoring and award assignment share one flag: it is true when the score has at
                // least one pass value, is disqualified or has an award. A new group with no
                // scores, no disqualification and no award gets false here and true for canScore.
                p.canRescore = p.canAssignAward = p.score.Scores.Count != 0 || p.score.IsDisqualified || p.score.Award.AwardName.Length != 0;
                list.Add(p);
            }
            // The final group order comes from Score's own comparison, ascending; the list from
            // getScoreList only decides which distinct scores exist.
            scoresWithCounts = new ObservableCollection<ScoreWithPictures>(list.OrderBy(pp => pp.score));
        }


        /// <summary>
        /// Builds one slide per picture in the group, numbered from 1, and opens the modal scoring
        /// dialog at the pass index from getPassNumber. After the dialog closes it recomputes
        /// IsScored from disk and reloads.
        /// </summary>
        void scorePictures(ScoreWithPictures swp)
        {
            int pictureNumber = 0;
            List<PictureForDisplay> pictures = new List<PictureForDisplay>();

            foreach (var p in swp.pictures)
            {
                var pd = new PictureForDisplay
                {
                    isPicture = true,
                    pictureNumber = ++pictureNumber,
                    title1 = dataService.CurrentContest.ContestName,
                    title2 = p.Score.ToShortString(),
                    picture = p,
                    contestID = dataService.CurrentContest.ContestID,
                    picturePath = Utils.PicturePathJpg(dataService.CurrentContest.ContestID, p.PictureID),
                };

                pictures.Add(pd);
            }

            // getPassNumber runs here before the intro slide is added; it skips non-picture slides
            // anyway, so the order does not change the result.
            passNumber = getPassNumber(pictures);

            if (prefs.ShowContestIntroScoring)
            {   // add slide with the organization and contest name
                // The intro slide gets pictureNumber -1, isPicture false and no picture, which is
                // how getPassNumber and the dialog tell it apart from real pictures.
                var intro = new PictureForDisplay
                {
                    isPicture = false,
                    pictureNumber = -1,
                    title1 = dataService.CurrentOrg.OrgName,
                    title2 = dataService.CurrentContest.ContestName,
                };
                // Inserted at index 0 so the intro comes before the first picture.
                pictures.Insert(0, intro);
            }

            NumLock.SetNumLock();
            var dlg = new WinScoringMode(pictures, passNumber);
            dlg.Owner = Application.Current.MainWindow;
            // ShowDialog blocks until the scoring window closes, so the disk reread below happens
            // only after it is closed.
            dlg.ShowDialog();

            bool isScored = false;
            // The contest counts as scored if any picture's short score string differs from
            // "None"; the loop stops at the first such picture.
            foreach (var p in Picture.GetPicturesFromDisk(dataService.CurrentContest.ContestID)) if (p.Score.ToShortString() != "None") { isScored = true; break; }
            // The contest is saved only when the flag actually changes.
            if (dataService.CurrentContest.IsScored != isScored)
            {
                dataService.CurrentContest.IsScored = isScored;
                Contest.SaveContestToDisk(dataService.CurrentContest);
            }

            // Passing false refreshes the groups but keeps the current display order.
            selectContest(false);
        }



        /// <summary>
        /// Works like scorePictures, except that the dialog receives one less than getPassNumber's
        /// result as its pass index.
        /// </summary>
        void rescorePictures(ScoreWithPictures swp)
        {
            int pictureNumber = 0;
            List<PictureForDisplay> pictures = new List<PictureForDisplay>();

            foreach (var p in swp.pictures)
            {
                var pd = new PictureForDisplay
                {
                    isPicture = true,
                    pictureNumber = ++pictureNumber,
                    title1 = dataService.CurrentContest.ContestName,
                    title2 = p.Score.ToShortString(),
                    picture = p,
                    contestID = dataService.CurrentContest.ContestID,
                    picturePath = Utils.PicturePathJpg(dataService.CurrentContest.ContestID, p.PictureID),
                };

                pictures.Add(pd);
            }

            if (prefs.ShowContestIntroScoring)
            {   // add slide with the organization and contest name
                var intro = new PictureForDisplay
                {
                    isPicture = false,
                    pictureNumber = -1,
                    title1 = dataService.CurrentOrg.OrgName,
                    title2 = dataService.CurrentContest.ContestName,
                };
                pictures.Insert(0, intro);
            }

            NumLock.SetNumLock();

            // Here getPassNumber runs after the intro slide may have been inserted; non-picture
            // slides are skipped, so the result is the same. For example, pictures holding 2 and 1
            // pass scores give 2, and the dialog gets 1.
            passNumber = getPassNumber(pictures);  // this is the next pass number
            var dlg = new WinScoringMode(pictures, passNumber - 1);
            dlg.Owner = Application.Current.MainWindow;
            dlg.ShowDialog();

            bool isScored = false;
            foreach (var p in Picture.GetPicturesFromDisk(dataService.CurrentContest.ContestID))
                if (p.Score.ToShortString() != "None") { isScored = true; break; }
            if (dataService.CurrentContest.IsScored != isScored)
            {
                dataService.CurrentContest.IsScored = isScored;
                Contest.SaveContestToDisk(dataService.CurrentContest);
            }

            selectContest(false);
        }



        /// <summary>
        /// Lists the contest's award names ordered by AwardValue and shows them in a dialog
        /// together with the group's numeric score string.
        /// </summary>
        void assignAward(ScoreWithPictures p)
        {
            var awardsAll = new ObservableCollection<string>(dataService.CurrentContest.Awards.OrderBy(aa => aa.AwardValue).Select(aa => aa.AwardName));
            var dlg = new WinAssignAward(awardsAll, p.score.ToNumericString());
            dlg.Owner = Application.Current.MainWindow;

            // Nothing changes unless the dialog returns true, the chosen name is non-empty and it
            // matches one of the contest's awards by exact name; otherwise no picture is saved.
            if (dlg.ShowDialog() == true)
            {
                var awardName = dlg.selectedAwardName;

                if (awardName.Length > 0)
                {
                    // If award names repeat, the first match supplies the value.
                    var award = dataService.CurrentContest.Awards.Where(aa => aa.AwardName == awardName).FirstOrDefault();
                    if (award != null)
                    {
                        // Every picture in the group gets the same award name and value and is
                        // saved on its own.
                        foreach (var pp in p.pictures)
                        {
                            pp.Score.Award.AwardName = awardName;
                            pp.Score.Award.AwardValue = award.AwardValue;
                            Picture.SavePictureToDisk(pp, dataService.CurrentContest.ContestID);
                            
                        }
                        // Assigning an award marks an unscored contest as scored, which enables
                        // the clear command.
                        if (dataService.CurrentContest.IsScored == false)
                        {
                            dataService.CurrentContest.IsScored = true;
                            Contest.SaveContestToDisk(dataService.CurrentContest);
                        }
                        selectContest(false);
                    }
                }
            }
        }



        /// <summary>
        /// Returns the largest number of pass scores held by any picture slide, or -1 as soon as
        /// one picture already has an award. For example, pass counts of 0, 2 and 1 give 2; an
        /// empty list, or one holding only the intro slide, gives 0.
        /// </summary>
        int getPassNumber(List<PictureForDisplay> pictures)
        {
            int maxScoreCount = 0;

            foreach (var p in pictures)
            {
                // Checking isPicture first keeps the intro slide, whose picture is not set, from
                // being dereferenced.
                if (p.isPicture && p.picture.Score.Award.AwardName.Length > 0)
                {   // already has an award --> no more scoring to be done
                    maxScoreCount = -1;
                    break;
                }
                if (p.isPicture && p.picture.Score.Scores.Count > maxScoreCount) maxScoreCount = p.picture.Score.Scores.Count;
            }

            return maxScoreCount;
        }


        /// <summary>
        /// Collects one Score per distinct ToLongString, keeping the first picture's Score object
        /// for each key, then orders them descending by Score's comparison. For example, three
        /// pictures whose long strings are A, B and A yield two scores.
        /// </summary>
        List<Score> getScoreList(IEnumerable<Picture> pictures)
        {
            List<Score> sl = null;
            var scoreDict = new Dictionary<string, Score>();
            string key;

            foreach (var p in pictures)
            {
                key = p.Score.ToLongString();
                if (!scoreDict.ContainsKey(key)) scoreDict.Add(key, p.Score);
            }

            sl = new List<Score>(scoreDict.Values.OrderByDescending(s => s));

            return sl;
        }

        #endregion Private Methods
    }
}
