/*
 * Builds two parallel stacked bar charts of award results per contest date: one shows picture
 * counts and one shows percentages. They cover the current organization's scored contests between
 * StartDate and EndDate. The view hands over each chart through ChartLoadedCommand, which stores
 * it by element name, reloads the class lists and asks for a rebuild. createCharts does nothing
 * until both charts and the class lists exist. Changing StartDate, EndDate or
 * ShowAverageAwardCounts rebuilds at once, while a new class selection waits for
 * CreateChartCommand.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalbeLia.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace DalbeLia.ViewModel {
    public class AwardsByDateChartViewModel : ViewModelBase {
        /// <summary>
        /// Taken from DataService.ds in the constructor; supplies contests, photographer classes,
        /// the current organization and preferences.
        /// </summary>
        private readonly IDataService dataService;
        public const string StartDatePropertyName = "StartDate";
        /// <summary>
        /// A different value raises PropertyChanging and PropertyChanged, then rebuilds the charts;
        /// assigning the same date does nothing. EndDate and ShowAverageAwardCounts follow the same
        /// pattern.
        /// </summary>
        public DateTime StartDate {
            get {
                return _StartDate;
            }

            set {
                if (_StartDate != value) {
                    RaisePropertyChanging(StartDatePropertyName);
                    _StartDate = value;
                    RaisePropertyChanged(StartDatePropertyName);
                    createCharts();
                }
            }
        }

        public const string EndDatePropertyName = "EndDate";
        public DateTime EndDate {
            get {
                return _EndDate;
            }

            set {
                if (_EndDate != value) {
                    RaisePropertyChanging(EndDatePropertyName);
                    _EndDate = value;
                    RaisePropertyChanged(EndDatePropertyName);
                    createCharts();
                }
            }
        }

        public const string AllClassesPropertyName = "AllClasses";
        /// <summary>
        /// Replaced as a whole by loadPhotographerClasses; the setter compares references and does
        /// not rebuild the charts.
        /// </summary>
        public ObservableCollection<string> AllClasses {
            get {
                return _AllClasses;
            }

            set {
                if (_AllClasses != value) {
                    RaisePropertyChanging(AllClassesPropertyName);
                    _AllClasses = value;
                    RaisePropertyChanged(AllClassesPropertyName);
                }
            }
        }

        public const string SelectedClassesPropertyName = "SelectedClasses";
        /// <summary>
        /// The entry "All" turns the class filter off. Editing this collection in place raises no
        /// change, and replacing it does not rebuild, so a new selection appears only after
        /// CreateChartCommand or another rebuild trigger.
        /// </summary>
        public ObservableCollection<string> SelectedClasses {
            get {
                return _SelectedClasses;
            }

            set {
                if (_SelectedClasses != value) {
                    RaisePropertyChanging(SelectedClassesPropertyName);
                    _SelectedClasses = value;
                    RaisePropertyChanged(SelectedClassesPropertyName);
                }
            }
        }

        public const string ShowAverageAwardCountsPropertyName = "ShowAverageAwardCounts";
        public bool ShowAverageAwardCounts {
            get {
                return _ShowAverageAwardCounts;
            }

            set {
                if (_ShowAverageAwardCounts != value) {
                    RaisePropertyChanging(ShowAverageAwardCountsPropertyName);
                    _ShowAverageAwardCounts = value;
                    RaisePropertyChanged(ShowAverageAwardCountsPropertyName);
                    createCharts();
                }
            }
        }

        /// <summary>
        /// Null until the view loads the matching chart; createCharts needs both.
        /// </summary>
        peltefen.jmChart chartCnt = null;
        peltefen.jmChart chartPct = null;
        private RelayCommand<peltefen.jmChart> _ChartLoadedCommand = null;
        /// <summary>
        /// Created once and cached. The parameter's element Name picks the field: "chartCnt" or
        /// "chartPct", and any other name stores nothing. Each call then reloads the classes, which
        /// resets the selection to "All", and tries a rebuild. After the first chart loads, that
        /// rebuild still returns early because the second chart is null.
        /// </summary>
        public RelayCommand<peltefen.jmChart> ChartLoadedCommand {
            get {
                return _ChartLoadedCommand ?? (_ChartLoadedCommand = new RelayCommand<peltefen.jmChart>(
                    p => {
                        FrameworkElement root = p as FrameworkElement;
                        switch (root.Name) {
                            case "chartCnt":
                                chartCnt = p;
                                chartCnt.ToolTipDurationMS = dataService.GetPrefs().ChartToolTipDurationMS;
                                break;
                            case "chartPct":
                                chartPct = p;
                                chartPct.ToolTipDurationMS = dataService.GetPrefs().ChartToolTipDurationMS;
                                break;
                        }
                        loadPhotographerClasses();
                        createCharts();
                    }));
            }
        }

        private RelayCommand _CreateChartCommand = null;
        /// <summary>
        /// Rebuilds on demand, for example after the class selection changes.
        /// </summary>
        public RelayCommand CreateChartCommand {
            get {
                return _CreateChartCommand ?? (_CreateChartCommand = new RelayCommand(() => {
                    createCharts();
                    }));
            }
        }

        //Initialize the ViewModel.
        public AwardsByDateChartViewModel() {
            dataService = DataService.ds;
            // The chart fields are still null here, so the rebuilds triggered by the StartDate and
            // EndDate setters return early.
            setDates();
        }

        private DateTime _StartDate = DateTime.Today;
        private DateTime _EndDate = DateTime.Today.AddMonths(-6);
        private ObservableCollection<string> _AllClasses = null;
        private ObservableCollection<string> _SelectedClasses = null;
        private bool _ShowAverageAwardCounts = true;
        /// <summary>
        /// Set the date range to span all scored contests.
        /// </summary>
        private void setDates() {
            try {
                // Min and Max give the earliest and latest date numbers among this organization's
                // scored contests. With no such contest, Min throws on the empty sequence, EndDate
                // is never assigned, and the empty catch leaves both dates at their field
                // defaults.
                StartDate = Utils.DateNumberToDate(dataService.GetContestsFromCache().Where(cc => (cc.OrgName == dataService.CurrentOrg.OrgName) && cc.IsScored).Select(cc => cc.ContestDateNumber).Min());
                EndDate = Utils.DateNumberToDate(dataService.GetContestsFromCache().Where(cc => (cc.OrgName == dataService.CurrentOrg.OrgName) && cc.IsScored).Select(cc => cc.ContestDateNumber).Max());
            } catch {
            }
        }

        private void loadPhotographerClasses() {
            ObservableCollection<string> tmpList = new ObservableCollection<string>();
            foreach (string className in dataService.GetPhotographerClassesFromDisk().Where(cc => (cc.OrgName == dataService.CurrentOrg.OrgName)).Select(cc => cc.ClassName)) {
                tmpList.Add(className);
            }

            // The selection is reset to "All" before AllClasses is replaced, so every reload
            // starts unfiltered.
            SelectedClasses = new ObservableCollection<string>() { "All" };
            AllClasses = tmpList;
        }

        private void createCharts() {
            // Leaves the charts untouched until both are loaded and there are classes and a
            // non-empty selection.
            if (chartCnt == null || chartPct == null || AllClasses == null || AllClasses.Count() == 0 || SelectedClasses == null || SelectedClasses.Count == 0) { return; }
            int dtStartNum = Utils.DateToDateNumber(StartDate);
            // Both bounds become date numbers compared inclusively, so contests held on StartDate
            // or EndDate count.
            int dtEndNum = Utils.DateToDateNumber(EndDate);
            //Get photo sets.
            var thisContests = dataService.GetContestsFromCache().Where(ctst => (ctst.OrgName == dataService.CurrentOrg.OrgName) && (ctst.ContestDateNumber >= dtStartNum && ctst.ContestDateNumber <= dtEndNum) && ctst.IsScored);
            if (!SelectedClasses.Contains("All")) {
                // A contest stays if any one of its classes is selected; a contest holding classes
                // A and B is kept when only B is selected, since the intersection has one item.
                thisContests = thisContests.Where(ctst => Utils.StringToCollection(ctst.ClassesString).Intersect(SelectedClasses).Count() != 0);
            }
            // Keyed by contest date number, so several contests on the same day merge into one
            // bar.
            Dictionary<int, List<Picture>> picListsByDate = new Dictionary<int, List<Picture>>();
            Dictionary<int, string> judgesListsByDate = new Dictionary<int, string>();
            //Get list of all awards, group by date.
            Dictionary<string, Award> allAwards = new Dictionary<string, Award>();
            foreach (var cntst in thisContests) {
                if (!picListsByDate.ContainsKey(cntst.ContestDateNumber)) { picListsByDate.Add(cntst.ContestDateNumber, new List<Picture>()); }
                picListsByDate[cntst.ContestDateNumber].AddRange(Picture.GetPicturesFromDisk(cntst.ContestID));
                if (!judgesListsByDate.ContainsKey(cntst.ContestDateNumber)) { judgesListsByDate.Add(cntst.ContestDateNumber, string.Empty); }
                // Keeps the first non-empty Judges string seen for a date; later contests that day
                // do not replace it.
                if (!string.IsNullOrEmpty(cntst.Judges) && judgesListsByDate[cntst.ContestDateNumber].Length == 0) { judgesListsByDate[cntst.ContestDateNumber] = cntst.Judges; }
                foreach (var tAward in cntst.Awards) {
                    // Awards are de-duplicated by name; the first Award seen for a name supplies
                    // the AwardValue used for ordering.
                    if (!allAwards.ContainsKey(tAward.AwardName)) {
                        allAwards.Add(tAward.AwardName, tAward);
                    }
                }
            }
            // Names sorted by ascending AwardValue, with "None" appended last for pictures without
            // an award name.
            var allAwardNames = allAwards.Values.OrderBy(aa => aa.AwardValue).Select(aa => aa.AwardName).ToList();
            allAwardNames.Add("None");
            //Build Bars on Both Charts.
            chartCnt.Bars.Clear();
            chartPct.Bars.Clear();
            foreach (int dtkey in picListsByDate.Keys.OrderBy(a => a)) {
                peltefen.Bar barCnt = new peltefen.Bar() {
                    BarLabel = Utils.DateNumberToDate(dtkey).ToShortDateString()
                };
                peltefen.Bar barPct = new peltefen.Bar() {
                    BarLabel = Utils.DateNumberToDate(dtkey).ToShortDateString()
                };
                var thesePictures = picListsByDate[dtkey];
                //Count the awards on this date.
                var awardCount = new Dictionary<string, int>();
                // Every name starts at zero, so each bar gets a data point for every name even
                // when its count is zero; the Average bar relies on this.
                foreach (string tAward in allAwardNames) { awardCount.Add(tAward, 0); }
                foreach (var tPic in thesePictures) {
                    string tAward = tPic.Score.Award.AwardName;
                    if (string.IsNullOrEmpty(tAward)) { tAward = "None"; }
                    // Empty names count as "None". A name outside allAwardNames is not counted,
                    // but its picture still adds to the total used for percentages.
                    if (awardCount.ContainsKey(tAward)) { awardCount[tAward] += 1; }
                }

                //Add stacked DataPoints, lowest to highest Award.
                foreach (string tAwardName in allAwardNames.AsEnumerable().Reverse()) {
                    int howMany = awardCount[tAwardName];
                    // Share of this date's pictures; 3 of 12 gives 25. A date with no pictures
                    // divides 0 by 0.0, which yields NaN rather than an exception.
                    double inPct = (awardCount[tAwardName] / (double)thesePictures.Count()) * 100;

                    // Tooltip holds the name, count and whole-number percent, plus the date's
                    // judges when any were recorded; the percent chart uses identical text.
                    string cntString = $"{tAwardName}\n{howMany} pictures\n{inPct.ToString("n0")}%{(judgesListsByDate[dtkey].Length == 0 ? string.Empty : "\nJudges: " + judgesListsByDate[dtkey])}";
                    string PctString = $"{tAwardName}\n{howMany} pictures\n{inPct.ToString("n0")}%{(judgesListsByDate[dtkey].Length == 0 ? string.Empty : "\nJudges: " + judgesListsByDate[dtkey])}";

                    peltefen.DataPoint barCntPoint = new peltefen.DataPoint() {
                        Legend = tAwardName,
                        YValue = howMany,
                        ToolTip = cntString
                    };

                    peltefen.DataPoint barPctPoint = new peltefen.DataPoint() {
                        Legend = tAwardName,
                        YValue = inPct,
                        ToolTip = PctString
                    };
                    barCnt.DataPoints.Add(barCntPoint);
                    barPct.DataPoints.Add(barPctPoint);
                }
                chartCnt.Bars.Add(barCnt);
                chartPct.Bars.Add(barPct);
            }
            // Reads the date bars already on the charts, so it must run after the loop and before
            // the Average bars themselves are added.
            if (ShowAverageAwardCounts) {

                peltefen.Bar barCnt = new peltefen.Bar() {
                    BarLabel = "Average"
                };
                peltefen.Bar barPct = new peltefen.Bar() {
                    BarLabel = "Average"
                };
                Dictionary<string, double> bkAvgCnt = new Dictionary<string, double>();
                Dictionary<string, double> bkAvgPct = new Dictionary<string, double>();
                // Bars were added in pairs, so index i is the same date on both charts, and
                // chartCnt.Bars.Count is the number of dates for both averages.
                for (int i = 0; i < chartCnt.Bars.Count; i++) {
                    var bkC = chartCnt.Bars[i];
                    var bkP = chartPct.Bars[i];

                    foreach (var dp in bkC.DataPoints) {
                        if (!bkAvgCnt.ContainsKey(dp.Legend)) { bkAvgCnt.Add(dp.Legend, 0); }
                        // Adding each date's value divided by the number of dates gives the mean;
                        // counts 2, 4 and 6 over three dates give 4.
                        bkAvgCnt[dp.Legend] += dp.YValue / chartCnt.Bars.Count;
                    }
                    foreach (var dp in bkP.DataPoints) {
                        if (!bkAvgPct.ContainsKey(dp.Legend)) { bkAvgPct.Add(dp.Legend, 0); }
                        bkAvgPct[dp.Legend] += dp.YValue / chartCnt.Bars.Count;
                    }
                }
                // The dictionaries are empty only when there are no date bars; the Average bars
                // are then added with no data points.
                if (allAwardNames != null && allAwardNames.Count() > 0 && bkAvgPct.Count > 0 && bkAvgCnt.Count > 0) {
                    foreach (string itm in allAwardNames.AsEnumerable().Reverse()) {
                        // Lookups by name cannot miss, because every date bar carries a point for
                        // each name in allAwardNames.
                        string avgCntToolTip = itm + " " + bkAvgPct[itm].ToString("n0") + "%";
                        string avgPctToolTip = itm + " " + bkAvgCnt[itm].ToString("n0") + " pictures\n" + bkAvgPct[itm].ToString("n0") + "%";
                        peltefen.DataPoint avgCntPoint = new peltefen.DataPoint() {
                            Legend = itm,
                            YValue = bkAvgCnt[itm],
                            ToolTip = avgCntToolTip
                        };
                        barCnt.DataPoints.Add(avgCntPoint);

                        peltefen.DataPoint avgPctPoint = new peltefen.DataPoint() {
                            Legend = itm,
                            YValue = bkAvgPct[itm],
                            ToolTip = avgPctToolTip
                        };
                        barPct.DataPoints.Add(avgPctPoint);
                    }
                }
                chartCnt.Bars.Add(barCnt);
                chartPct.Bars.Add(barPct);
            }

            // Redraws both charts after their Bars collections were rebuilt.
            chartCnt.Refresh();
            chartPct.Refresh();
        }

        /// <summary>
        /// Pairs an award name with a count, defaulting to an empty name and zero.
        /// </summary>
        public class AwardCount {
            public string AwardName { get; set; } = string.Empty;
            public int Count { get; set; } = 0;
            public AwardCount() { }
        }
    }
}
