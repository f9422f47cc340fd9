/*
 * Draws a bar chart of how many awarded pictures each award name has, for the current
 * organisation's scored contests within a date range and an optional class filter. The constructor
 * fills the dates and class lists from the data service before the chart has loaded. Each later
 * change to StartDate, EndDate or the class selection redraws through createChart, which does
 * nothing until the chart's Loaded event has set chartIsLoaded. A redraw counts the pictures per
 * award name and adds one bar per award, in descending Score order.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using DalbeLia.Model;
using jm = peltefen;

namespace DalbeLia
{
    public partial class AwardDistributionChartView : UserControl
    {
        /// <summary>
        /// Taken from the static DataService.ds in the constructor and used for every query below.
        /// </summary>
        private readonly IDataService dataService;
        public DateTime StartDate
        {
            get
            {
                return (DateTime)GetValue(StartDateProperty);
            }
            set
            {
                SetValue(StartDateProperty, value);
            }
        }
        /// <summary>
        /// Defaults to today; any change redraws the chart through OnStartDateChanged.
        /// </summary>
        public static readonly DependencyProperty StartDateProperty
                    = DependencyProperty.Register("StartDate",
                                                    typeof(DateTime),
                                                    typeof(AwardDistributionChartView),
                                                    new FrameworkPropertyMetadata(DateTime.Today, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnStartDateChanged)));
        private static void OnStartDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AwardDistributionChartView)d).OnStartDateChanged(e);
        }
        protected virtual void OnStartDateChanged(DependencyPropertyChangedEventArgs e)
        {
            createChart();
        }
        public DateTime EndDate
        {
            get
            {
                return (DateTime)GetValue(EndDateProperty);
            }
            set
            {
                SetValue(EndDateProperty, value);
            }
        }
        public static readonly DependencyProperty EndDateProperty
                    = DependencyProperty.Register("EndDate",
                                                    typeof(DateTime),
                                                    typeof(AwardDistributionChartView),
                                                    new FrameworkPropertyMetadata(DateTime.Today, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnEndDateChanged)));
        private static void OnEndDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AwardDistributionChartView)d).OnEndDateChanged(e);
        }
        protected virtual void OnEndDateChanged(DependencyPropertyChangedEventArgs e)
        {
            createChart();
        }

        /// <summary>
        /// Holds the class names of the current organisation, as filled by loadPhotographerClasses.
        /// </summary>
        public static readonly DependencyProperty       AllClassesProperty
                      = DependencyProperty.Register("AllClasses",
                                                       typeof(ObservableCollection<string>),
                                                       typeof(AwardDistributionChartView),
                                                       new FrameworkPropertyMetadata(default(ObservableCollection<string>)));

        public ObservableCollection<string> AllClasses
        {
            get
            {
                return (ObservableCollection<string>)GetValue(AllClassesProperty);
            }

            set
            {
                SetValue(AllClassesProperty, value);
            }
        }
        /// <summary>
        /// May hold the sentinel "All", which turns off class filtering in createChart.
        /// </summary>
        public static readonly DependencyProperty       SelectedClassesProperty
                      = DependencyProperty.Register("SelectedClasses",
                                                       typeof(ObservableCollection<string>),
                                                       typeof(AwardDistributionChartView),
                                                       new FrameworkPropertyMetadata(default(ObservableCollection<string>)));
        public ObservableCollection<string> SelectedClasses
        {
            get
            {
                return (ObservableCollection<string>)GetValue(SelectedClassesProperty);
            }

            set
            {
                SetValue(SelectedClassesProperty, value);
            }
        }

        /// <summary>
        /// Stays false until the chart's Loaded event fires, which keeps the date callbacks raised
        /// during construction from drawing too early.
        /// </summary>
        bool chartIsLoaded = false;
        public AwardDistributionChartView()
        {
            InitializeComponent();
            ((FrameworkElement)Content).DataContext = this;
            dataService = DataService.ds;
            // Setting the dates here raises the change callbacks, but createChart returns early
            // because the chart has not loaded yet.
            setDates();
            loadPhotographerClasses();
            // The first real draw happens here, once the chart element exists in the visual tree.
            chart.Loaded += (ss, ee) => {
                chartIsLoaded = true;
                createChart();
            };
        }
        private void setDates()
        {
            // If the organisation has no scored contests, Min over the empty sequence throws, the
            // empty catch swallows it, and both dates keep their default of today.
            try
            {
                StartDate = Utils.DateNumberToDate(
                                dataService
                                    .GetContestsFromCache()
                                    .Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName && cc.IsScored)
                                    .Select(cc => cc.ContestDateNumber)
                                    .Min()
                            );
                EndDate = Utils.DateNumberToDate(
                                dataService
                                    .GetContestsFromCache()
                                    .Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName && cc.IsScored)
                                    .Select(cc => cc.ContestDateNumber)
                                    .Max()
                            );
            }
            catch { }
        }
        private void loadPhotographerClasses()
        {
            ObservableCollection<string> pcList = new ObservableCollection<string>();
            foreach(string clsname in dataService.GetPhotographerClassesFromDisk().Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName).Select(cc => cc.ClassName))
                pcList.Add(clsname);
            // The selection starts as "All", so the first draw includes every class.
            SelectedClasses = new ObservableCollection<string>{ "All" };
            AllClasses = pcList;
        }
        private void doSelectClass(object sender, EventArgs e) {
            createChart();
        }
        private void createChart()
        {
            if (!chartIsLoaded) return;
            // Nothing is drawn while either class list is null or empty.
            if (AllClasses == null || AllClasses.Count == 0 || SelectedClasses == null || SelectedClasses.Count == 0) return;

            // The date-number range is inclusive at both ends, so a contest on EndDate is counted.
            int dtStartNum = Utils.DateToDateNumber(StartDate);
            int dtEndNum = Utils.DateToDateNumber(EndDate);
            IEnumerable<Contest> contestList = dataService.GetContestsFromCache().Where(
                                                    ctst => ctst.OrgName == dataService.CurrentOrg.OrgName &&
                                                            ctst.ContestDateNumber >= dtStartNum &&
                                                            ctst.ContestDateNumber <= dtEndNum &&
                                                            ctst.IsScored
                                                    );
            // filter contests by the selected classes
            if (!SelectedClasses.Contains("All")) {
                // A contest is kept if any of its classes is among the selected ones; for example,
                // a contest with classes A and B matches a selection of B and C.
                contestList = contestList.Where(ctst => Utils.StringToCollection(ctst.ClassesString).Intersect(SelectedClasses).Count() != 0);
            }

            // get the Pictures for those contests using their IDs
            List<Picture> pixList = new List<Picture>();
            List<string> awardList = new List<string>();
            Dictionary<string, Score> awardDetails = new Dictionary<string, Score>();
            // Pictures with an empty award name are skipped, so unawarded entries never form a
            // bar.
            foreach (Contest ctst in contestList)
            {
                foreach(Picture pp in Picture.GetPicturesFromDisk(ctst.ContestID))
                    if(pp.Score.Award.AwardName.Length > 0)
                    {
                        pixList.Add(pp);
                        // Only the first Score seen for each award name is kept, and it stands for
                        // that award when the bars are ordered.
                        if (!awardDetails.ContainsKey(pp.Score.Award.AwardName))
                            awardDetails.Add(pp.Score.Award.AwardName, pp.Score);
                    }
            }
            // Sorts by Score's own default comparison, highest first, so the bar order follows
            // that comparison and not the award names.
            foreach(Score ss in awardDetails.Values.OrderByDescending(s => s)) awardList.Add(ss.Award.AwardName);

            Dictionary<string, int> dataSet = new Dictionary<string, int>();
            // Counts pictures per award name; for example, Gold, Gold and Silver give Gold 2 and
            // Silver 1.
            foreach(Picture pix in pixList) {
                if (!dataSet.ContainsKey(pix.Score.Award.AwardName))
                    dataSet.Add(pix.Score.Award.AwardName, 0);
                dataSet[pix.Score.Award.AwardName]++;
            }
            // Clearing first keeps a redraw from adding a second set of bars to the old ones.
            chart.Bars.Clear();
            foreach(string award in awardList) {
                jm.Bar bb = new jm.Bar{
                    BarLabel = award
                };
                jm.DataPoint dp = new jm.DataPoint {
                    YValue = dataSet[award],
                    Legend = award
                };
                bb.DataPoints.Add(dp);
                chart.Bars.Add(bb);
            }
            chart.Refresh();
        }
    }
}
