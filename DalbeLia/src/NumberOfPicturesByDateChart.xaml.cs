/*
 * Draws a bar chart of the current organization's contests, with one bar per contest date whose
 * height is the total number of pictures entered that day and whose tooltip lists each contest
 * with its own count. StartDate, EndDate and isScored are two-way dependency properties whose
 * change callbacks all call createChart, as does the doSelectClass handler. The constructor seeds
 * the date range from the cached contests and the class lists from disk, but createChart draws
 * nothing until the chart's Loaded event sets chartIsLoaded. After that, every call clears and
 * rebuilds all bars from scratch.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using DalbeLia.Model;
using peltefen;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for NumberOfPicturesByDateChart.xaml
	/// </summary>
	public partial class NumberOfPicturesByDateChart : UserControl
	{
        #region StartDate DP

        public DateTime StartDate
        {
            get { return (DateTime)GetValue(StartDateProperty); }
            set { SetValue(StartDateProperty, value); }
        }

        /// <summary>
        /// Assigning StartDate in setDates during construction already fires this callback, but
        /// createChart returns at once then because chartIsLoaded is still false.
        /// </summary>
        public static readonly DependencyProperty StartDateProperty =
            DependencyProperty.Register("StartDate", typeof(DateTime), typeof(NumberOfPicturesByDateChart), new FrameworkPropertyMetadata(DateTime.Today, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnStartDateChanged));

        private static void OnStartDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((NumberOfPicturesByDateChart)d).OnStartDateChanged(e);
        }

        protected virtual void OnStartDateChanged(DependencyPropertyChangedEventArgs e)
        {
            createChart();
        }

        #endregion

        
        #region EndDate DP

        public DateTime EndDate
        {
            get { return (DateTime)GetValue(EndDateProperty); }
            set { SetValue(EndDateProperty, value); }
        }

        /// <summary>
        /// Same two-way behaviour as StartDate. Both ends of the range are inclusive in
        /// createChart, so equal start and end dates still show that one day.
        /// </summary>
        public static readonly DependencyProperty EndDateProperty =
            DependencyProperty.Register("EndDate", typeof(DateTime), typeof(NumberOfPicturesByDateChart), new FrameworkPropertyMetadata(DateTime.Today, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEndDateChanged));

        private static void OnEndDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((NumberOfPicturesByDateChart)d).OnEndDateChanged(e);
        }

        protected virtual void OnEndDateChanged(DependencyPropertyChangedEventArgs e)
        {
            createChart();
        }

        #endregion

        #region photographer classes

        /// <summary>
        /// List of all the classes defined for the current organization
        /// </summary>
        public ObservableCollection<string> AllClasses
        {
            get { return (ObservableCollection<string>)GetValue(AllClassesProperty); }
            set { SetValue(AllClassesProperty, value); }
        }

        /// <summary>
        /// There is no change callback, so replacing this collection does not redraw. createChart
        /// only checks that it is non-null and non-empty.
        /// </summary>
        public static readonly DependencyProperty AllClassesProperty =
            DependencyProperty.Register("AllClasses", typeof(ObservableCollection<string>), typeof(NumberOfPicturesByDateChart), new FrameworkPropertyMetadata(null));


        public ObservableCollection<string> SelectedClasses
        {
            get { return (ObservableCollection<string>)GetValue(SelectedClassesProperty); }
            set { SetValue(SelectedClassesProperty, value); }
        }

        /// <summary>
        /// Holding "All" turns off class filtering in createChart. Assigning this property does not
        /// redraw by itself, so a new selection shows only once doSelectClass or another callback
        /// runs createChart.
        /// </summary>
        public static readonly DependencyProperty SelectedClassesProperty =
            DependencyProperty.Register("SelectedClasses", typeof(ObservableCollection<string>), typeof(NumberOfPicturesByDateChart), new FrameworkPropertyMetadata(null));

        #endregion


        public bool isScored
        {
            get { return (bool)GetValue(isScoredProperty); }
            set { SetValue(isScoredProperty, value); }
        }

        /// <summary>
        /// When true, only contests flagged IsScored are counted. When false, the test (IsScored ||
        /// !isScored) lets every contest through.
        /// </summary>
        public static readonly DependencyProperty isScoredProperty =
            DependencyProperty.Register("isScored", typeof(bool), typeof(NumberOfPicturesByDateChart), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnisScoredChanged));

        private static void OnisScoredChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((NumberOfPicturesByDateChart)d).OnisScoredChanged(e);
        }

        protected virtual void OnisScoredChanged(DependencyPropertyChangedEventArgs e)
        {
            createChart();
        }

        //class to hold the date and the list of contest names for that date
        public class NumPics
        {
            public int contestDateNumber { get; set; }

            public List<PicsOnDate> picsOnDate { get; set; } = new List<PicsOnDate>();
        }

        //class to hold the contest name and number of Pictures from that contest on that date
        public class PicsOnDate
        {
            public string contestName { get; set; } = string.Empty;
            public int numPics { get; set; } = 0;
        }

        #region class implementation 


        //set the data service
        private readonly IDataService dataService;
        /// <summary>
        /// Guards createChart, because the dependency property callbacks fire during construction,
        /// before the chart has loaded.
        /// </summary>
        private bool chartIsLoaded = false;

        public NumberOfPicturesByDateChart()
        {
            // InitializeComponent must run first so that Content and chart exist. Setting the
            // root's DataContext to this control makes the XAML bindings resolve against its own
            // properties.
            InitializeComponent();

            ((FrameworkElement)Content).DataContext = this;

            // The shared DataService.ds instance. setDates, loadPhotographerClasses and
            // createChart all read its CurrentOrg, so that must be set before this control is
            // built.
            dataService = DataService.ds;

            setDates();
            loadPhotographerClasses();

            
            // Loaded can fire again if the control is removed and re-added to the tree, and each
            // time the chart is redrawn.
            chart.Loaded += (ss, ee) =>
            {
                chartIsLoaded = true;
                createChart();
            };
        }

        /// <summary>
        /// get all the contests, set StartDate and EndDate to the range of contests, with EndDate to the most recent date and StartDate the earliest date (YYYYMMDD)
        /// </summary>
        private void setDates()
        {
            // Min and Max throw on an empty sequence, so an organization with no matching contests
            // ends up in the empty catch, and both dates keep their default of today.
            try
            {
                //get start and end dates of contests
                StartDate = Utils.DateNumberToDate(
                    (from cc in dataService.GetContestsFromCache() where cc.OrgName == dataService.CurrentOrg.OrgName && (cc.IsScored || !isScored) select cc.ContestDateNumber)
                    .Min());
                EndDate = Utils.DateNumberToDate(
                    (from cc in dataService.GetContestsFromCache() where cc.OrgName == dataService.CurrentOrg.OrgName && (cc.IsScored || !isScored) select cc.ContestDateNumber)
                    .Max());
            }
            catch
            {
            }
        }


        /// <summary>
        /// Seeds SelectedClasses with "All" so the first draw is unfiltered. "All" is only a marker
        /// tested in createChart and is not added to AllClasses.
        /// </summary>
        private void loadPhotographerClasses()
        {
            var lst = new ObservableCollection<string>();
            foreach (var cl in (from cc in dataService.GetPhotographerClassesFromDisk() where cc.OrgName == dataService.CurrentOrg.OrgName select cc.ClassName))
                lst.Add(cl);

            SelectedClasses = new ObservableCollection<string> { "All" };
            // If the organization has no classes, this is an empty collection, and createChart
            // then returns without drawing.
            AllClasses = lst;
        }



        /// <summary>
        /// Ignores its sender and arguments and rebuilds the whole chart from whatever
        /// SelectedClasses currently holds.
        /// </summary>
        private void doSelectClass(object sender, EventArgs e)
        {
            createChart();
        }


        private void createChart()
        {
            // The values hold whole Contest objects rather than just names, because the bar loop
            // reads both ContestName and PictureIDs.
            Dictionary<int, List<Contest>> dates = new Dictionary<int, List<Contest>>();//key=contestDateNumber, value = list of contest names

            // Both early returns happen before chart.Bars is cleared, so an early exit leaves the
            // previous bars on screen.
            if (!chartIsLoaded)
                return;

            //exit if any of the mulilists are not set or set to nothing...
            if(AllClasses == null || AllClasses.Count == 0 || SelectedClasses == null || SelectedClasses.Count == 0)
                return;


            //get all contests ordered by ContestDateNumber
            int dtStartNum = Utils.DateToDateNumber(StartDate);
            int dtEndNum = Utils.DateToDateNumber(EndDate);

            // The query is deferred: its filters run only when the grouping loop enumerates it, so
            // the class filter below can be stacked on first.
            var contests = from ctst in dataService.GetContestsFromCache()
                                  where ctst.OrgName == dataService.CurrentOrg.OrgName && 
                                  ctst.ContestDateNumber >= dtStartNum && 
                                  ctst.ContestDateNumber <= dtEndNum && (ctst.IsScored || !isScored)
                                  select ctst;

            //if specific classes are selected, filter the contests further
            if (!SelectedClasses.Contains("All"))
            {
                // A contest passes when the class list split from its ClassesString shares at
                // least one name with the selection. For example, a contest with classes A and B
                // passes a selection of B and C, but not a selection of C alone.
                contests = from ctst in contests
                                  where
                                      (from classnm in Utils.StringToCollection(ctst.ClassesString) select classnm).Intersect(SelectedClasses).Count() != 0
                                  select ctst;
            }

            // Groups contests by date number, so several contests on one day share a list and
            // later make up a single bar.
            foreach (var ctst in contests)
            {
                if (!dates.ContainsKey(ctst.ContestDateNumber))
                    dates.Add(ctst.ContestDateNumber, new List<Contest>());

                dates[ctst.ContestDateNumber].Add(ctst);
            }

            chart.Bars.Clear();
            // The keys are sorted numerically before bars are added, because the bars are drawn in
            // the order they are added, not by label.
            foreach (var contestDt in (from a in dates.Keys orderby a select a))
            {
                Bar bar = new Bar();

                //get contests for this date
                int numPicsOnDate = 0;
                var contestsForThisDate = dates[contestDt];

                StringBuilder sb = new StringBuilder();
                // The alphabetical order only affects the order of the tooltip lines, not the
                // total.
                foreach (var ctst in (from cc in contestsForThisDate orderby cc.ContestName select cc))
                {
                    //get pictures in this contest
                    int numPicsInContest = ctst.PictureIDs.Split('|').Where(a=>a.Length != 0).Count();
                    // The count above ignores empty pieces, so leading, trailing or doubled
                    // separators don't inflate it: "|12|13||14|" gives 3.
                    numPicsOnDate += numPicsInContest;
                    sb.AppendLine(ctst.ContestName + " (" + numPicsInContest.ToString() + ")");
                }

                //i don't want to show the label but i need to set it... the bars work in order so alphabetical order will not work
                bar.BarLabel = Utils.DateNumberToDate(contestDt).Date.ToString("MM/dd/yyyy");

                // YValue is the day's total. The tooltip starts with that total and then lists
                // each contest, and Trim drops the trailing newline left by AppendLine. For
                // example, contests with 5 and 7 pictures give a bar of 12 and the tooltip "Total
                // Pictures: 12" followed by the two contest lines.
                var p = new DataPoint { YValue = (double)numPicsOnDate, Legend = Utils.DateNumberToDate(contestDt).Date.ToString("MM/dd/yyyy"), ToolTip = "Total Pictures: " + numPicsOnDate.ToString() + "\n" + sb.ToString().Trim() };
                bar.DataPoints.Add(p);
                chart.Bars.Add(bar);

            }

            chart.Refresh();
        }
        #endregion
    }
}
