/*
 * Lists the distinct scores in the current contest, or in every cached contest when showAllVisible
 * is set, so the user can choose which scored pictures to step through in a review window.
 * selectContests refills the shared contests list. loadScoreCounts turns those contests' pictures
 * into scoresWithCounts with a default selection, and showScoreDistributionChart draws their
 * counts as bars. reviewContest reads the same contests and the selection, sorts and numbers the
 * matching pictures, and opens a window. The chart control passed in by ChartLoadedCommand must
 * arrive before any bars can be drawn.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Command;
using DalbeLia.Model;
using System.Windows.Controls;
using System.Windows.Data;
using peltefen;
using System.ComponentModel;

namespace DalbeLia.ViewModel
{
    public class ReviewContestViewModel : ViewModelBase
    {
        /// <summary>
        /// Takes the shared data service and reads prefs once. It does not load contests itself:
        /// the first load comes from ChartLoadedCommand or a showAllVisible change, and later loads
        /// come from CurrentContestChangedMessage.
        /// </summary>
        public ReviewContestViewModel()
        {
            dataService = DalbeLia.Model.DataService.ds;
            prefs = dataService.GetPrefs();
            isChartVisible = prefs.ShowScoreDistributionWhenReviewing;

            // Every current-contest change rebuilds the contest list, the score list and the
            // chart.
            Messenger.Default.Register<CurrentContestChangedMessage>(this, (msg) =>
            {
                selectContests();
            });
        }

        #region PROPERTIES
        /// <summary>
        /// Read once in the constructor. The sort mode, intro slides and chart options all come
        /// from this object, so pref changes made after construction are not seen here.
        /// </summary>
        public Prefs prefs { get; set; }
        public const string contestNamePropertyName = "contestName";
        private string _contestName = string.Empty;
        public string contestName
        {
            get => _contestName;
            set
            {
                if (_contestName != value)
                {
                    RaisePropertyChanging(contestNamePropertyName);
                    _contestName = value;
                    RaisePropertyChanged(contestNamePropertyName);
                }
            }
        }

        public const string contestDateNumberPropertyName = "contestDateNumber";
        /// <summary>
        /// Defaults to today's date number. It is overwritten only in single-contest mode when a
        /// current contest exists.
        /// </summary>
        private int _contestDateNumber = Utils.DateToDateNumber(DateTime.Today);
        public int contestDateNumber
        {
            get => _contestDateNumber;
            set
            {
                if (_contestDateNumber != value)
                {
                    RaisePropertyChanging(contestDateNumberPropertyName);
                    _contestDateNumber = value;
                    RaisePropertyChanged(contestDateNumberPropertyName);
                }
            }
        }

        public const string scoresWithCountsPropertyName = "scoresWithCounts";
        private ObservableCollection<ScoreWithCount> _scoresWithCounts = new ObservableCollection<ScoreWithCount>();
        public ObservableCollection<ScoreWithCount> scoresWithCounts
        {
            get => _scoresWithCounts;
            set
            {
                if (_scoresWithCounts != value)
                {
                    RaisePropertyChanging(scoresWithCountsPropertyName);
                    _scoresWithCounts = value;
                    RaisePropertyChanged(scoresWithCountsPropertyName);
                }
            }
        }

        public const string SortBysPropertyName = "SortBys";
        /// <summary>
        /// These are the same strings that the switch in reviewContest matches against
        /// prefs.SortReviewMode, so renaming one entry also means renaming its case label.
        /// </summary>
        private ObservableCollection<string> _SortBys = new ObservableCollection<string>() { "Reverse Score Order", "Display Order", "Score Order", "Photographer", "Organization", "Title" };
        public ObservableCollection<string> SortBys
        {
            get => _SortBys;
            set
            {
                if (_SortBys != value)
                {
                    RaisePropertyChanging(SortBysPropertyName);
                    _SortBys = value;
                    RaisePropertyChanged(SortBysPropertyName);
                }
            }
        }

        public const string SortByPropertyName = "SortBy";
        private string _SortBy = "Reverse Score Order";
        public string SortBy
        {
            get => _SortBy;
            set
            {
                if (_SortBy != value)
                {
                    RaisePropertyChanging(SortByPropertyName);
                    _SortBy = value;
                    RaisePropertyChanged(SortByPropertyName);
                }
            }
        }

        public const string showAllVisiblePropertyName = "showAllVisible";
        private bool _showAllVisible = false;
        /// <summary>
        /// The setter calls selectContests after raising its change events, so toggling it switches
        /// at once between the current contest and all cached contests.
        /// </summary>
        public bool showAllVisible
        {
            get => _showAllVisible;
            set
            {
                if (_showAllVisible != value)
                {
                    RaisePropertyChanging(showAllVisiblePropertyName);
                    _showAllVisible = value;
                    RaisePropertyChanged(showAllVisiblePropertyName);
                    selectContests();
                }
            }
        }

        public const string haveContestPropertyName = "haveContest";
        /// <summary>
        /// Gates five of the commands. loadScoreCounts sets it only from whether a current contest
        /// exists, even in all-contests mode.
        /// </summary>
        private bool _haveContest = false;
        public bool haveContest
        {
            get => _haveContest;
            set
            {
                if (_haveContest != value)
                {
                    RaisePropertyChanging(haveContestPropertyName);
                    _haveContest = value;
                    RaisePropertyChanged(haveContestPropertyName);
                }
            }
        }

        public const string haveRemoteScoresPropertyName = "haveRemoteScores";
        /// <summary>
        /// True when at least one contest in the contests list has a remote score folder that holds
        /// files.
        /// </summary>
        private bool _haveRemoteScores = false;
        public bool haveRemoteScores
        {
            get => _haveRemoteScores;
            set
            {
                if (_haveRemoteScores != value)
                {
                    RaisePropertyChanging(haveRemoteScoresPropertyName);
                    _haveRemoteScores = value;
                    RaisePropertyChanged(haveRemoteScoresPropertyName);
                }
            }
        }

        public const string isChartVisiblePropertyName = "isChartVisible";
        /// <summary>
        /// Starts from the prefs. showScoreDistributionChart then sets it to whether any bars were
        /// drawn, unless the prefs turn the chart off.
        /// </summary>
        private bool _isChartVisible = true;
        public bool isChartVisible
        {
            get => _isChartVisible;
            set
            {
                if (_isChartVisible != value)
                {
                    RaisePropertyChanging(isChartVisiblePropertyName);
                    _isChartVisible = value;
                    RaisePropertyChanged(isChartVisiblePropertyName);
                }
            }
        }
        #endregion

        #region COMMANDS
        private RelayCommand<jmChart> _ChartLoadedCommand;
        /// <summary>
        /// The view passes in its chart control when it loads. Storing the control lets
        /// showScoreDistributionChart draw, and selectContests then does the full load.
        /// </summary>
        public RelayCommand<jmChart> ChartLoadedCommand => _ChartLoadedCommand ?? (_ChartLoadedCommand = new RelayCommand<jmChart>((p) =>
        {
            chartScoreDistribution = p;
            chartScoreDistribution.ToolTipDurationMS = dataService.GetPrefs().ChartToolTipDurationMS;
            selectContests();
        }));

        private RelayCommand _ClearAllScoresCommand;
        public RelayCommand ClearAllScoresCommand => _ClearAllScoresCommand ?? (_ClearAllScoresCommand = new RelayCommand(() =>
        {
            // Scores are cleared only when the user answers Yes.
            if (WinPopupMessage.Show("Are you sure you want to clear all the scores\n", WinPopupButtons.YesNo, false) == WinPopupResult.Yes)
                clearAllScores();
        }, () => haveContest));

        private RelayCommand _CheckAllCommand;
        public RelayCommand CheckAllCommand => _CheckAllCommand ?? (_CheckAllCommand = new RelayCommand(() =>
        {
            checkAll();
        }, () => haveContest));

        private RelayCommand _CheckAwardsCommand;
        public RelayCommand CheckAwardsCommand => _CheckAwardsCommand ?? (_CheckAwardsCommand = new RelayCommand(() =>
        {
            checkAwards();
        }, () => haveContest));

        private RelayCommand _ClearAllCommand;
        public RelayCommand ClearAllCommand => _ClearAllCommand ?? (_ClearAllCommand = new RelayCommand(() =>
        {
            clearAll();
        }, () => haveContest));

        private RelayCommand _ReviewContestCommand;
        public RelayCommand ReviewContestCommand => _ReviewContestCommand ?? (_ReviewContestCommand = new RelayCommand(() =>
        {
            reviewContest();
        }, () => haveContest));

        private RelayCommand _RefreshChartCommand = null;
        /// <summary>
        /// Has no can-execute condition. It rereads pictures from disk and redraws the chart
        /// without rebuilding scoresWithCounts.
        /// </summary>
        public RelayCommand RefreshChartCommand => _RefreshChartCommand ?? (_RefreshChartCommand = new RelayCommand(() =>
        {
            showScoreDistributionChart();
        }));

        #endregion

        #region FIELDS
        private readonly IDataService dataService;
        private jmChart chartScoreDistribution = null;

        /// <summary>
        /// The contests whose pictures feed the score list, the chart and the review. Only
        /// selectContests fills it.
        /// </summary>
        private List<Contest> contests = new List<Contest>();
        /// <summary>
        /// Working list of bars for the chart, cleared on every draw.
        /// </summary>
        private List<PicScoreCount> picScoreCounts = new List<PicScoreCount>();

        #endregion

        #region METHODS
        private void selectContests()
        {
            // Resets the name, the remote flag and the list first, so with no current contest they
            // stay empty or false.
            contestName = string.Empty;
            haveRemoteScores = false;
            contests.Clear();

            string remotePath = string.Empty;

            if (showAllVisible)
            {
                // Iterates the shared default view, so any sort or filter set on that view
                // elsewhere decides which contests appear and in what order.
                ICollectionView contestsView = CollectionViewSource.GetDefaultView(dataService.GetContestsFromCache());

                foreach (Contest c in contestsView)
                {
                    remotePath = Utils.RemotePictureScoreFolderPath(c.ContestID);
                    contests.Add(c);
                    // Directory.Exists is checked first because Directory.GetFiles throws on a
                    // missing folder.
                    if (Directory.Exists(remotePath) && Directory.GetFiles(remotePath).Length > 0)
                        haveRemoteScores = true;
                }
            }
            else
            {
                // Without a current contest the list stays empty, so the score list and chart come
                // out empty.
                if (dataService.CurrentContest != null)
                {
                    contestName = dataService.CurrentContest.ContestName;
                    contestDateNumber = dataService.CurrentContest.ContestDateNumber;
                    contests.Add(dataService.CurrentContest);

                    remotePath = Utils.RemotePictureScoreFolderPath(dataService.CurrentContest.ContestID);
                    if (Directory.Exists(remotePath) && Directory.GetFiles(remotePath).Length > 0)
                        haveRemoteScores = true;
                }
            }
            // Both steps read contests, so they must run after it is filled.
            loadScoreCounts();

            showScoreDistributionChart();
        }

        private void loadScoreCounts()
        {
            // scoresWithCounts is cleared in place rather than replaced, so controls already bound
            // to it stay bound.
            scoresWithCounts.Clear();
            List<Score> uniqueScoreList = new List<Score>();
            List<Picture> allPictures = new List<Picture>();
            foreach (Contest c in contests)
            {
                foreach (Picture pict in Picture.GetPicturesFromDisk(c.ContestID))
                {
                    if (pict != null)
                    {
                        allPictures.Add(pict);
                        // Scores are deduplicated by their long string, not by reference. Two
                        // Score objects with the same text therefore share one row, and the first
                        // one seen is kept.
                        Score sc = uniqueScoreList.Where(ss => ss.ToLongString() == pict.Score.ToLongString()).FirstOrDefault();
                        if (sc == null) uniqueScoreList.Add(pict.Score);
                    }
                }
            }
            // Sorts with Score's own default ordering.
            List<Score> scoreList = uniqueScoreList.OrderBy(ss => ss).ToList();
            foreach (Score sc in scoreList)
            {
                ScoreWithCount sw = new ScoreWithCount()
                {
                    score = sc,
                    count = allPictures.Where(p => p.Score.ToLongString() == sc.ToLongString()).Count(),
                    isSelected = false
                };
                scoresWithCounts.Add(sw);
            }
            // One distinct score is preselected. With several, checkAwards picks the default. With
            // none, nothing is selected.
            if (scoresWithCounts.Count == 1)
                scoresWithCounts[0].isSelected = true;
            else if (scoresWithCounts.Count > 1)
                checkAwards();

            haveContest = dataService.CurrentContest != null;
        }

        private void checkAwards()
        {
            // Selects rows whose award name is non-empty and not "Disqualified". For example, rows
            // Gold, blank and Disqualified select only Gold. If only blank and Disqualified rows
            // exist, every row is selected.
            if (scoresWithCounts.Where(ss => ss.score.Award.AwardName.Length != 0 && ss.score.Award.AwardName != "Disqualified").Count() == 0)
                checkAll();
            else
                foreach (ScoreWithCount sw in scoresWithCounts)
                    sw.isSelected = sw.score.Award.AwardName.Length != 0 && sw.score.Award.AwardName != "Disqualified";
        }

        private void checkAll()
        {
            foreach (ScoreWithCount sw in scoresWithCounts)
                sw.isSelected = true;
        }

        private void clearAll()
        {
            foreach (ScoreWithCount sw in scoresWithCounts)
                sw.isSelected = false;
        }

        private void clearAllScores()
        {
            // Acts only on the current contest, even when contests lists every cached contest.
            if (dataService.CurrentContest != null)
            {
                List<Picture> allPictures = Picture.GetPicturesFromDisk(dataService.CurrentContest.ContestID);
                foreach (Picture p in allPictures)
                {
                    // Each picture's Score goes through DataUtils.DeepCopyObject with a fresh
                    // Score, and the picture is then written back to disk.
                    DataUtils.DeepCopyObject(new Score(), p.Score);
                    Picture.SavePictureToDisk(p, dataService.CurrentContest.ContestID);
                }
                // The contest's IsScored flag is cleared and saved, and the score list is rebuilt.
                // loadScoreCounts alone does not redraw the chart.
                dataService.CurrentContest.IsScored = false;
                Contest.SaveContestToDisk(dataService.CurrentContest);
                loadScoreCounts();
            }
        }

        private void reviewContest()
        {
            // Matches on the long score string, the same key that grouped the rows in
            // loadScoreCounts.
            List<string> selectedScoreStrings = scoresWithCounts.Where(ss => ss.isSelected).Select(ss => ss.score.ToLongString()).ToList();
            List<PictureForDisplay> pictForDisp = new List<PictureForDisplay>();
            foreach (Contest con in contests)
            {
                List<Picture> pictures = Picture.GetPicturesFromDisk(con.ContestID);
                foreach (Picture p in pictures)
                {
                    // Pictures get pictureNumber -1 here. They are numbered only after sorting.
                    if (selectedScoreStrings.Contains(p.Score.ToLongString()))
                        pictForDisp.Add(new PictureForDisplay()
                        {
                            isPicture = true,
                            contestID = con.ContestID,
                            pictureNumber = -1,
                            picturePath = Utils.PicturePathJpg(con.ContestID, p.PictureID),
                            title1 = string.Empty,
                            title2 = string.Empty,
                            picture = p
                        });
                }
            }
            // With nothing matching, the user is told and no window opens.
            if (pictForDisp.Count == 0)
            {
                WinPopupMessage.Show("You have not selected any pictures", WinPopupButtons.Close);
                return;
            }
            // The identity projection gives an IEnumerable that each case below can replace with
            // its ordered query.
            IEnumerable<PictureForDisplay> selectedPictForDisp = pictForDisp.Select(pic => pic);
            string orderby = String.Empty;
            // The mode comes from prefs.SortReviewMode. A value matching no case leaves pictures
            // in load order: contest order, then each contest's disk order.
            switch (prefs.SortReviewMode)
            {
                case "Reverse Score Order":
                    orderby = "Score";
                    // Highest score first, with ties broken by contest ID and then display order.
                    selectedPictForDisp = selectedPictForDisp.OrderByDescending(p => p.picture.Score).ThenBy(p => p.contestID).ThenBy(p => p.picture.DisplayOrder);
                    break;
                case "Score Order":
                    orderby = "Score desc";
                    selectedPictForDisp = selectedPictForDisp.OrderBy(p => p.picture.Score).ThenBy(p => p.contestID).ThenBy(p => p.picture.DisplayOrder);
                    break;
                case "Display Order":
                    orderby = "DisplayOrder";
                    // Contest ID first keeps each contest's pictures together in its own display
                    // order.
                    selectedPictForDisp = selectedPictForDisp.OrderBy(p => p.contestID).ThenBy(p => p.picture.DisplayOrder);
                    break;
                case "Photographer":
                    orderby = "PhotographerLastName, PhotographerFirstName, Title, OrgName";
                    selectedPictForDisp = selectedPictForDisp.OrderBy(p => p.picture.PhotographerLastName).ThenBy(p => p.picture.PhotographerFirstName).ThenBy(p => p.picture.Title).ThenBy(p => p.contestID).ThenBy(p => p.picture.OrgName).ThenBy(p => p.picture.DisplayOrder);
                    break;
                case "Title":
                    if (hasClubAssignedID())
                    {
                        orderby = "Title, ClubAssignedID, PhotographerLastName, PhotographerFirstName, OrgName";
                    }
                    else
                    {
                        orderby = "Title, PhotographerLastName, PhotographerFirstName, OrgName";
                    }
                    selectedPictForDisp = selectedPictForDisp.OrderBy(p => p.picture.Title).ThenBy(p => p.picture.PhotographerLastName).ThenBy(p => p.picture.PhotographerFirstName).ThenBy(p => p.contestID).ThenBy(p => p.picture.OrgName).ThenBy(p => p.picture.DisplayOrder);
                    break;
                case "Organization":
                    orderby = "OrgName, PhotographerLastName, PhotographerFirstName, Score Desc";
                    // Within an organization, pictures are grouped by contest and photographer,
                    // with the photographer's highest score first.
                    selectedPictForDisp = selectedPictForDisp.OrderBy(p => p.picture.OrgName).ThenBy(p => p.contestID).ThenBy(p => p.picture.PhotographerLastName).ThenBy(p => p.picture.PhotographerFirstName).ThenByDescending(p => p.picture.Score).ThenBy(p => p.picture.DisplayOrder);
                    break;
            }

            List<PictureForDisplay> pictList = new List<PictureForDisplay>(selectedPictForDisp);
            int pictNumber = 0;
            List<PictureForDisplay> pictsExtended = new List<PictureForDisplay>();
            // An optional opening slide shows the organization name, taken from the current
            // contest or, if there is none, from the current organization. Its pictureNumber stays
            // -1.
            if (prefs.ShowContestIntroReviewing)
            {
                PictureForDisplay intro = new PictureForDisplay()
                {
                    isPicture = false,
                    pictureNumber = -1,
                    title1 = dataService.CurrentContest == null ? dataService.CurrentOrg.OrgName : dataService.CurrentContest.OrgName,
                    title2 = dataService.CurrentContest != null ? dataService.CurrentContest.ContestName : string.Empty
                };
                pictsExtended.Add(intro);
            }
            // The sentinel makes the first picture open a score group.
            string lastValue = "---";
            foreach (PictureForDisplay pic in pictList)
            {
                // Score slides appear only in the two score orders. A new slide is added each time
                // the short score text changes. For example, the sequence Gold, Gold, Silver
                // gives: slide Gold, picture 1, picture 2, slide Silver, picture 3.
                if ((prefs.SortReviewMode == "Reverse Score Order" || prefs.SortReviewMode == "Score Order")
                    && prefs.ShowScoreIntroReviewing && pic.picture.Score.ToShortString() != lastValue)
                {
                    lastValue = pic.picture.Score.ToShortString();
                    PictureForDisplay scoreIntro = new PictureForDisplay()
                    {
                        isPicture = false,
                        pictureNumber = -1,
                        title1 = dataService.CurrentContest != null ? dataService.CurrentContest.ContestName : string.Empty,
                        title2 = pic.picture.Score.Award.AwardName.Length != 0 ? pic.picture.Score.ToShortString() : string.Empty
                    };
                    pictsExtended.Add(scoreIntro);
                }
                // Only real pictures are numbered, starting from 1. Slides keep -1.
                pic.pictureNumber = ++pictNumber;
                pictsExtended.Add(pic);
            }

            // The remote score folder is taken from the current contest, whichever contests were
            // reviewed.
            string remoteScoresPath = Utils.RemotePictureScoreFolderPath(dataService.CurrentContest.ContestID);
            Window w = null;
            // The remote-judging window is used only when the pref is on and that folder holds
            // files.
            if (prefs.ShowRemoteJudgeInfo && Directory.Exists(remoteScoresPath) && Directory.GetFiles(remoteScoresPath).Length > 0)
                w = new WinReviewRemoteJudging(dataService.CurrentContest, pictsExtended);
            else
                w = new WinReviewMode(dataService.CurrentContest, pictsExtended);

            w.Owner = App.Current.MainWindow;
            // The window is modeless while debugging and modal otherwise.
            if (Utils.IsDebugging) w.Show(); else w.ShowDialog();
        }

        private bool hasClubAssignedID()
        {
            // True when any user profile in the current organization has a non-empty
            // ClubAssignedID.
            return dataService.GetUserProfilesFromDisk().Where(p => p.OrgName == dataService.CurrentOrg.OrgName && !string.IsNullOrEmpty(p.ClubAssignedID)).Select(p => p.ClubAssignedID).Count() > 0;
        }

        /// <summary>
        /// One row of the score selection list. isSelected raises change events, so checkAll,
        /// clearAll and checkAwards update bound check boxes directly. ToString returns the long
        /// score string, the same key used for grouping and matching.
        /// </summary>
        public class ScoreWithCount : ObservableObject
        {
            public const string scorePropertyName = "score";
            private Score _score = null;
            public Score score
            {
                get => _score;
                set
                {
                    if (_score != value)
                    {
                        RaisePropertyChanging(scorePropertyName);
                        _score = value;
                        RaisePropertyChanged(scorePropertyName);
                    }
                }
            }

            public const string countPropertyName = "count";
            private int _count = 0;
            public int count
            {
                get => _count;
                set
                {
                    if (_count != value)
                    {
                        RaisePropertyChanging(countPropertyName);
                        _count = value;
                        RaisePropertyChanged(countPropertyName);
                    }
                }
            }

            public const string isSelectedPropertyName = "isSelected";
            private bool _isSelected = false;
            public bool isSelected
            {
                get => _isSelected;
                set
                {
                    if (_isSelected != value)
                    {
                        RaisePropertyChanging(isSelectedPropertyName);
                        _isSelected = value;
                        RaisePropertyChanged(isSelectedPropertyName);
                    }
                }
            }

            public override string ToString()
            {
                return score.ToLongString();
            }

        }
        /// <summary>
        /// One chart bar. ScoreNumber is set only for score bars. AwardName holds the bar label,
        /// which for score bars is the score formatted as text.
        /// </summary>
        private class PicScoreCount
        {
            public double ScoreNumber { get => _ScoreNumber; set => _ScoreNumber = value; }
            private double _ScoreNumber = 0;

            public string AwardName { get => _AwardName; set => _AwardName = value; }
            private string _AwardName = string.Empty;

            public int Count { get => _Count; set => _Count = value; }
            private int _Count = 0;

        }

        private void showScoreDistributionChart()
        {
            // Nothing is drawn, and isChartVisible is left unchanged, when the prefs turn the
            // distribution chart off, or before the chart control has loaded (its load draws it).
            if (!prefs.ShowScoreDistributionWhenReviewing || chartScoreDistribution == null) return;
            // Bars and the working list are cleared first, so redrawing never stacks on an earlier
            // draw.
            chartScoreDistribution.Bars.Clear();
            picScoreCounts.Clear();

            List<Picture> allPictures = new List<Picture>();
            foreach (Contest con in contests)
            {
                allPictures.AddRange(Picture.GetPicturesFromDisk(con.ContestID));
           }

            // Leaves out disqualified pictures, pictures scored "None" and pictures with no pass
            // scores. Grouping uses the first or the last pass per the prefs: for Scores [7, 9]
            // the key is 7 with the first-pass option and 9 otherwise.
            IEnumerable<IGrouping<double, Picture>> qbyScore = allPictures.Where(p => p.Score.ToShortString() != "Disqualified" && p.Score.ToShortString() != "None" && p.Score.Scores.Count > 0).GroupBy(p => prefs.FirstPassInScoreDistributionChart ? p.Score.Scores[0] : p.Score.Scores[p.Score.Scores.Count - 1]);
            // Score bars run from lowest to highest key.
            foreach (IGrouping<double, Picture> q in qbyScore.OrderBy(p => p.Key))
            {
                picScoreCounts.Add(new PicScoreCount()
                {
                    ScoreNumber = q.Key,
                    Count = q.Count(),
                    AwardName = q.Key.ToString()
                });
            }

            if (prefs.ShowAwardsInScoreDistributionChart)
            {
                // Award bars come after the score bars. Sorting by descending score before GroupBy
                // keeps first-seen order, so the highest award's bar comes first.
                IEnumerable<IGrouping<string, Picture>> qbyAward = allPictures.Where(p => p.Score.ToShortString() != "Disqualified" && p.Score.ToShortString() != "None" && p.Score.Award.AwardName.Length != 0)
                    .OrderByDescending(p => p.Score).GroupBy(p => p.Score.ToShortString());

                foreach (IGrouping<string, Picture> q in qbyAward)
                {
                    picScoreCounts.Add(new PicScoreCount()
                    {
                        AwardName = q.Key,
                        Count = q.Count(),
                    });

                }
            }
            foreach (PicScoreCount p in picScoreCounts)
            {
                // Each bar holds a single data point whose height is the count, with a tooltip
                // giving the label and the count.
                Bar b = new Bar() { BarLabel = p.AwardName };
                string tooltip = "Score/Award: " + b.BarLabel + "\nCount: " + p.Count.ToString();
                b.DataPoints.Add(new DataPoint() { YValue = p.Count, ToolTip = tooltip });

                chartScoreDistribution.Bars.Add(b);
            }

            // The chart is hidden when every picture was excluded.
            isChartVisible = chartScoreDistribution.Bars.Count != 0;
            chartScoreDistribution.Refresh();
        }

        /// <summary>
        /// Has the routed-event handler signature. It redraws the chart in the same way as
        /// RefreshChartCommand.
        /// </summary>
        private void doRefreshScoreDistributionChart(object sender, RoutedEventArgs e)
        {
            showScoreDistributionChart();
        }
        #endregion

    }
}
