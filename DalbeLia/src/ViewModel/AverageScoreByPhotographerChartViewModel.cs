/*
 * Builds a bar chart of each photographer's scores over a date range, limited to the current
 * organization and optionally to selected photographer classes, and opens a details window when a
 * bar is clicked. The constructor fills the date range and class list, but nothing is drawn until
 * ChartLoadedCommand hands over the chart control. After that, changes to startDate, endDate,
 * ScoringPass or the calculation mode, or CreateChartCommand, rebuild every bar. Each bar's
 * DataPoint carries its photographer's score list in Tag, and doBarClicked reads that list back to
 * show the details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using peltefen;
using System.Printing;
using System.Windows.Controls;
using DalbeLia.Model;
using System.Windows;

namespace DalbeLia.ViewModel
{
    public class AverageScoreByPhotographerChartViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// Collects one photographer's scores. Average, minimum and maximum return 0 for an empty
        /// list, because LINQ's Average, Min and Max throw on an empty sequence; for scores {7, 8,
        /// 9}, ToString gives "First Last (8.00)".
        /// </summary>
        public class UserScores
        {
            private string _PhotographerFirstName = string.Empty;
            public string PhotographerFirstName { get { return _PhotographerFirstName; } set { _PhotographerFirstName = value; } }
            private string _PhotographerLastName = string.Empty;
            public string PhotographerLastName { get { return _PhotographerLastName; } set { _PhotographerLastName = value; } }
            public string PhotographerFullName { get { return PhotographerFirstName + " " + PhotographerLastName; } }

            private List<double> _scores = new List<double>();
            public List<double> scores { get { return _scores; } set { _scores = value; } }
            public double averageScore { get { return scores.Count == 0 ? 0 : scores.Average(); } }
            public double minimumScore { get { return scores.Count == 0 ? 0 : scores.Min(); } }
            public double maximumScore { get { return scores.Count == 0 ? 0 : scores.Max(); } }
            public override string ToString()
            {
                return PhotographerFullName + " (" + averageScore.ToString("n2") + ")";
            }
        }
        private readonly IDataService dataService;
        private jmChart chart = null;
        /// <summary>
        /// Picks which statistic sets the bar height: "Average", "Minimum" or "Maximum"; any other
        /// string leaves the bar height at 0.
        /// </summary>
        private string calcMode = "Average";

        #region Bindable Properties

        public const string startDatePropertyName = "startDate";
        /// <summary>
        /// Stays at today unless loadDates finds scored contests.
        /// </summary>
        private DateTime _startDate = DateTime.Today;
        public DateTime startDate
        {
            get
            {
                return _startDate;
            }

            set
            {
                if (_startDate == value)
                    return;

                RaisePropertyChanging(startDatePropertyName);
                _startDate = value;
                RaisePropertyChanged(startDatePropertyName);
                // The redraw is harmless while the constructor sets dates, because createChart
                // returns at once until a chart has been supplied.
                createChart();
            }
        }

        public const string endDatePropertyName = "endDate";
        private DateTime _endDate = DateTime.Today;
        public DateTime endDate
        {
            get
            {
                return _endDate;
            }

            set
            {
                if (_endDate == value)
                    return;

                RaisePropertyChanging(endDatePropertyName);
                _endDate = value;
                RaisePropertyChanged(endDatePropertyName);
                createChart();
            }
        }


        public const string allClassesPropertyName = "allClasses";
        private ObservableCollection<string> _allClasses = null;
        public ObservableCollection<string> allClasses
        {
            get
            {
                return _allClasses;
            }

            set
            {
                if (_allClasses == value)
                    return;

                RaisePropertyChanging(allClassesPropertyName);
                _allClasses = value;
                RaisePropertyChanged(allClassesPropertyName);
            }
        }

        public const string selectedClassesPropertyName = "selectedClasses";
        /// <summary>
        /// A list containing "All" turns off class filtering; otherwise a profile matches if any of
        /// its classes is in this list. Setting it does not redraw; CreateChartCommand does.
        /// </summary>
        private ObservableCollection<string> _selectedClasses = null;
        public ObservableCollection<string> selectedClasses
        {
            get
            {
                return _selectedClasses;
            }

            set
            {
                if (_selectedClasses == value)
                    return;

                RaisePropertyChanging(selectedClassesPropertyName);
                _selectedClasses = value;
                RaisePropertyChanged(selectedClassesPropertyName);
            }
        }
        public const string ScoringPassPropertyName = "ScoringPass";
        /// <summary>
        /// Chooses whether each picture contributes the first or the last entry of its Scores list.
        /// </summary>
        private ScoringPassEnum _ScoringPass = ScoringPassEnum.FirstPass;
        public ScoringPassEnum ScoringPass
        {
            get
            {
                return _ScoringPass;
            }

            set
            {
                if (_ScoringPass == value)
                    return;

                RaisePropertyChanging(ScoringPassPropertyName);
                _ScoringPass = value;
                RaisePropertyChanged(ScoringPassPropertyName);
                createChart();
            }
        }
        #endregion


        #region Commands

        private GalaSoft.MvvmLight.Command.RelayCommand<jmChart> _ChartLoadedCommand;
        /// <summary>
        /// Stores the chart control, applies the tooltip duration from preferences, subscribes to
        /// bar clicks and draws the first chart; until this runs, createChart does nothing.
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<jmChart> ChartLoadedCommand { get { return _ChartLoadedCommand ?? (_ChartLoadedCommand = new GalaSoft.MvvmLight.Command.RelayCommand<jmChart>((p) => { chart = p; chart.ToolTipDurationMS = dataService.GetPrefs().ChartToolTipDurationMS; chart.BarClicked += new jmChart.BarClickedEventHandler(doBarClicked); createChart(); })); } }

        private GalaSoft.MvvmLight.Command.RelayCommand _CreateChartCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand CreateChartCommand { get { return _CreateChartCommand ?? (_CreateChartCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() => { createChart(); })); } }


        #region SetCalcModeCommand

        private GalaSoft.MvvmLight.Command.RelayCommand<string> _SetCalcModeCommand;
        /// <summary>
        /// The string parameter becomes calcMode and the chart is redrawn with the new statistic.
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<string> SetCalcModeCommand { get { return _SetCalcModeCommand ?? (_SetCalcModeCommand = new GalaSoft.MvvmLight.Command.RelayCommand<string>((p) => { calcMode = p; createChart(); })); } }
        #endregion


        #endregion

        #region Development
        public enum ScoringPassEnum { FirstPass = 0, LastPass = 1 };
        #endregion // Development

        public AverageScoreByPhotographerChartViewModel()
        {
            dataService = DataService.ds;
            loadDates();
            loadClasses();
        }


        void loadDates()
        {
            // Distinct date numbers of the scored contests of the current organization; their
            // smallest and largest become the default range.
            List<int> AllScoredDateNumbers = dataService.GetContestsFromCache().Where(cc => cc.IsScored && cc.OrgName == dataService.CurrentOrg.OrgName).Select(cc => cc.ContestDateNumber).Distinct().ToList();
            // With no scored contests, both dates stay at today.
            if (AllScoredDateNumbers.Count > 0)
            {
                startDate = Utils.DateNumberToDate(AllScoredDateNumbers.Min());
                endDate = Utils.DateNumberToDate(AllScoredDateNumbers.Max());
            }
        }

        void loadClasses()
        {
            ObservableCollection<string> temp = new ObservableCollection<string>();
            foreach (string cc in dataService.GetPhotographerClassesFromDisk().Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName).Select(cc => cc.ClassName))
                temp.Add(cc);
            // Selection starts as "All". allClasses holds only the class names found for the
            // current organization.
            selectedClasses = new ObservableCollection<string>() { "All" };
            allClasses = temp;
        }


        void createChart()
        {
            if (chart == null)
                return;
            // Dates are compared as date numbers, and both ends of the range are inclusive.
            int nStartDate = Utils.DateToDateNumber(startDate);
            int nEndDate = Utils.DateToDateNumber(endDate);

            Dictionary<string, UserScores> dicScores = new Dictionary<string, UserScores>();
            Dictionary<string, UserProfile> dicUsers = new Dictionary<string, UserProfile>();
            // The filter is evaluated lazily when the loop below enumerates it, so it reads
            // selectedClasses and CurrentOrg at that moment.
            IEnumerable<UserProfile> filteredUsers = dataService.GetUserProfilesFromDisk().Where<UserProfile>(pp => pp.OrgName == dataService.CurrentOrg.OrgName &&
                            (selectedClasses.Contains("All") || selectedClasses.Intersect(Utils.createListOfClassNames(pp.ClassesString)).Count() > 0)) ;
            foreach (UserProfile uu in filteredUsers)
            {
                // Profiles are keyed by full name; when two share a name, the first one kept
                // decides membership.
                if (!dicUsers.ContainsKey(uu.FullName))
                    dicUsers.Add(uu.FullName, uu);
            }

            foreach (Contest cc in dataService.GetContestsFromCache().Where(c => c.IsScored && c.ContestDateNumber >= nStartDate && c.ContestDateNumber <= nEndDate && c.OrgName == dataService.CurrentOrg.OrgName))
            {
                foreach (Picture pp in Picture.GetPicturesFromDisk(cc.ContestID))
                {
                    // Only photographers among the filtered profiles get an entry. An entry is
                    // created even if none of their pictures has a score, so such a photographer
                    // still gets a bar, with height 0.
                    if (dicUsers.ContainsKey(pp.PhotographerFullName))
                    {
                        if (!dicScores.ContainsKey(pp.PhotographerFullName))
                        {
                            dicScores.Add(pp.PhotographerFullName, new UserScores() { PhotographerFirstName = pp.PhotographerFirstName,
                                PhotographerLastName = pp.PhotographerLastName, scores = new List<double>() });
                        }
                    }
                    // Pictures with an empty Scores list add nothing. For Scores {6, 8, 9},
                    // FirstPass adds 6 and LastPass adds 9.
                    if (pp.Score.Scores.Count > 0)
                        if (dicScores.ContainsKey(pp.PhotographerFullName))
                            dicScores[pp.PhotographerFullName].scores.Add(ScoringPass == ScoringPassEnum.FirstPass ? pp.Score.Scores[0] : pp.Score.Scores[pp.Score.Scores.Count-1]);
                }
            }
            // Old bars are removed so that each call rebuilds the chart from scratch.
            chart.Bars.Clear();
            // Bars appear in order of photographer last name.
            var tempScores = dicScores.Values.OrderBy(uu => uu.PhotographerLastName);
            foreach (UserScores uu in tempScores)
            {
                Bar bar1 = new Bar { BarLabel = uu.PhotographerFullName };
                chart.Bars.Add(bar1);
                var aScore = 0.0;
                switch (calcMode)
                {
                    case "Average": aScore = uu.averageScore; break;
                    case "Minimum": aScore = uu.minimumScore; break;
                    case "Maximum": aScore = uu.maximumScore; break;
                }
                // The tooltip always lists all statistics, whatever calcMode shows as the bar
                // height.
                string tooltipText = uu.PhotographerFullName + "\n" +
                    uu.scores.Count().ToString() + " Pictures\n" +
                    "Average Score: " + uu.averageScore.ToString("n2") + "\n" +
                    "Maximum Score: " + uu.maximumScore.ToString("n2") + "\n" +
                    "Minimum Score: " + uu.minimumScore.ToString("n2") + "\n" +
                    "Std Deviation: " + stdDev(uu.scores).ToString("n2");
                // The click hint appears only when there are scores, which matches the early
                // return in doBarClicked.
                if (uu.scores.Count > 0)
                    tooltipText += "\n\nClick for Details";
                // Tag holds the same list the statistics were computed from; doBarClicked relies
                // on this.
                var dataPoint = new DataPoint { YValue = aScore, Legend = uu.PhotographerFullName, ToolTip = tooltipText, Tag = uu.scores };
                bar1.DataPoints.Add(dataPoint);
            }
            chart.Refresh();
        }


        /// <summary>
        /// Opens a modal details window for the clicked photographer, using the legend as title
        /// text and the score list from Tag.
        /// </summary>
        void doBarClicked(BarClickedEventArgs e)
        {
            DataPoint dp = e.DataPoint;
            // The cast works because createChart always stores a List<double> in Tag.
            List<double> scores = (List<double>) dp.Tag;
            if (scores.Count == 0)
                return;
            WinAverageScoreByPhotographerChartDetails win = new WinAverageScoreByPhotographerChartDetails(e.DataPoint.Legend, scores);
            // Owning the window to the main window keeps the dialog tied to it; ShowDialog blocks
            // until the dialog is closed.
            win.Owner = System.Windows.Application.Current.MainWindow;
            win.ShowDialog();
        }

        /// <summary>
        /// Population standard deviation, dividing by the count rather than count minus one. For
        /// {7, 8, 9}: average 8, squared deviations 1 + 0 + 1 = 2, 2 / 3 ≈ 0.667, square root ≈
        /// 0.82. An empty list returns 0.
        /// </summary>
        double stdDev(List<double> coll)
        {
            if (coll.Count == 0)
                return 0;
            double avg = coll.Average();
            double sum = 0;
            foreach (double d in coll) sum += (d - avg) * (d - avg);
            sum = Math.Sqrt(sum / coll.Count);
            return sum;
        }
    }

}
