/*
 * Builds two bar charts of photographer results for the current organization: entries split into
 * winners and non-winners, and win percentage. The constructor seeds the start and end dates from
 * the earliest and latest scored contests. It then loads the organization's class names with "All"
 * preselected. A change to startDate or endDate, or the class selection handler, calls
 * createCharts, which filters contests, tallies pictures per photographer into dictPhotographers
 * and redraws both charts. createCharts returns without drawing until both charts exist and both
 * class collections are non-empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DalbeLia.Model;
using jm = peltefen;

namespace DalbeLia {
    /// <summary>
    /// Interaction logic for PhotographerPerformanceChart.xaml
    /// </summary>
    public partial class PhotographerPerformanceChart : UserControl, IDoNotCache {
        /***************************************************
         * 
         * Properties
         ***************************************************/
        #region Properties
        readonly IDataService dataService;

        /// <summary>
        /// Start of the contest date range, inclusive. It binds two-way by default, and a new value
        /// redraws the charts through OnstartDateChanged.
        /// </summary>
        public DateTime startDate {
            get {
                return (DateTime)GetValue(startDateProperty);
            }
            set {
                SetValue(startDateProperty, value);

            }
        }

        // Using a DependencyProperty as the backing store for startDate.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty startDateProperty =
            DependencyProperty.Register("startDate", typeof(DateTime), typeof(PhotographerPerformanceChart),
                new FrameworkPropertyMetadata(DateTime.Today,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnstartDateChanged));

        // If someone changes this property from the outside...
        private static void OnstartDateChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e) {
            ((PhotographerPerformanceChart)d).OnstartDateChanged(e);
        }

        // Here we define what we actually want to do.
        protected virtual void OnstartDateChanged(DependencyPropertyChangedEventArgs e) {
            // Each date change rebuilds everything from the cache, so changing both dates in turn
            // causes two full rebuilds.
            createCharts();
        }
        /// <summary>
        /// End of the contest date range, inclusive. Like startDate it defaults to today.
        /// </summary>
        public DateTime endDate {
            get {
                return (DateTime)GetValue(endDateProperty);
            }
            set {
                SetValue(endDateProperty, value);

            }
        }

        public static readonly DependencyProperty endDateProperty =
            DependencyProperty.Register("endDate", typeof(DateTime), typeof(PhotographerPerformanceChart),
                new FrameworkPropertyMetadata(DateTime.Today,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnendDateChanged));

        // If someone changes this property from the outside...
        private static void OnendDateChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e) {
            ((PhotographerPerformanceChart)d).OnendDateChanged(e);
        }

        // Here we define what we actually want to do.
        protected virtual void OnendDateChanged(DependencyPropertyChangedEventArgs e) {
            createCharts();
        }
        /// <summary>
        /// Class names offered for selection. createCharts does nothing while this is null or
        /// empty, and since it has no change callback, assigning it does not redraw.
        /// </summary>
        public ObservableCollection<string> AllClasses {
            get {
                return (ObservableCollection<string>)GetValue(AllClassesProperty);
            }
            set {
                SetValue(AllClassesProperty, value);
            }
        }

        public static readonly DependencyProperty AllClassesProperty =
        DependencyProperty.Register("AllClasses", typeof(ObservableCollection<string>), typeof(PhotographerPerformanceChart),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Classes chosen for filtering; if it contains "All", the class filter is off. It has no
        /// change callback, so the class selection handler has to trigger the redraw.
        /// </summary>
        public ObservableCollection<string> SelectedClasses {
            get {
                return (ObservableCollection<string>)GetValue(SelectedClassesProperty);
            }
            set {
                SetValue(SelectedClassesProperty, value);
            }
        }
        public static readonly DependencyProperty SelectedClassesProperty =
            DependencyProperty.Register("SelectedClasses", typeof(ObservableCollection<string>), typeof(PhotographerPerformanceChart),
                new FrameworkPropertyMetadata(null));
        #endregion
        /***************************************************
         * 
         * Constructor
         ***************************************************/
        #region Constructor
        public PhotographerPerformanceChart() {
            dataService = DataService.ds;
            // InitializeComponent must run first so that Content exists before its DataContext is
            // pointed at this control for the XAML bindings.
            this.InitializeComponent();

            ((FrameworkElement)this.Content).DataContext = this;

            dataService = DataService.ds;
            // Dates are set before the classes are loaded. The change callbacks they raise reach
            // createCharts while AllClasses is still null, so it returns early.
            setDates();
            loadPhotographerClasses();
        }

        private void setDates() {
            // Any exception here is swallowed, such as Min throwing on an empty sequence when the
            // organization has no scored contests. Both dates then keep their default of today.
            try {
                // Get first and last dates from database
                startDate = Utils.DateNumberToDate(dataService.GetContestsFromCache()
                .Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName && cc.IsScored)
                .Select(cc => cc.ContestDateNumber).Min());
                // If this line throws after startDate was set, startDate keeps the earliest date
                // and endDate stays at today.
                endDate = Utils.DateNumberToDate(dataService.GetContestsFromCache()
                .Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName && cc.IsScored)
                .Select(cc => cc.ContestDateNumber).Max());
            }
            catch { }
        }

        /// <summary>
        /// Collects class names read from disk whose OrgName matches the current organization, in
        /// the order returned, with duplicates kept.
        /// </summary>
        private void loadPhotographerClasses() {
            ObservableCollection<string> allClasses = new ObservableCollection<string>();
            foreach (string cs in dataService.GetPhotographerClassesFromDisk()
                    .Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName)
                    .Select(cc => cc.ClassName)) allClasses.Add(cs);

            // Neither collection has a change callback, so no chart is drawn here.
            SelectedClasses = new ObservableCollection<string> { "All" };
            AllClasses = allClasses;
        }
        /// <summary>
        /// Class selection handler. It ignores its arguments and rebuilds from the current
        /// SelectedClasses.
        /// </summary>
        private void doSelectClasses(object sender, EventArgs e) {
            createCharts();
        }

        // This control shows winning and total entries and the win percentage per photographer
        private void createCharts() {
            // Do not execute this too early when data is not fully loaded.
            if (this.chartLeft == null || this.chartRight == null || AllClasses == null || AllClasses.Count == 0 || SelectedClasses == null || SelectedClasses.Count == 0)
                return;

            // Both dates are converted to the integer date numbers stored on contests, so the
            // range test below compares ints with both ends inclusive.
            int dtStartNum = Utils.DateToDateNumber(startDate);
            int dtEndNum = Utils.DateToDateNumber(endDate);

            // Only scored contests of the current organization count. The query is deferred and
            // runs in the loop below.
            var ctSrc = dataService.GetContestsFromCache().Where(ctst => ctst.OrgName == dataService.CurrentOrg.OrgName && ctst.ContestDateNumber >= dtStartNum && ctst.ContestDateNumber <= dtEndNum && ctst.IsScored);

            // A contest passes when at least one class parsed from its ClassesString is selected.
            // For example, contest classes {A, B} with selection {B, C} pass.
            if (!SelectedClasses.Contains("All")) {
                ctSrc = ctSrc.Where(ctst => Utils.StringToCollection(ctst.ClassesString).Intersect(SelectedClasses).Count() != 0);
            }

            // The dictionary is a field reused across calls, so it is cleared first. It is keyed
            // by full name, so two people with the same full name are counted as one.
            dictPhotographers.Clear();
            foreach (var ct in ctSrc) {
                // Disqualified pictures count toward neither entries nor winners.
                foreach (var pict in Picture.GetPicturesFromDisk(ct.ContestID).Where(pp => !pp.Score.IsDisqualified)) {
                    // The first picture seen for a name supplies the names stored on the
                    // Photographer.
                    if (!dictPhotographers.ContainsKey(pict.PhotographerFullName)) dictPhotographers.Add(pict.PhotographerFullName, new Photographer(pict));

                    var photog = dictPhotographers[pict.PhotographerFullName];
                    photog.totalPictures++;

                    // A picture counts as a winner when its award name is non-empty.
                    if (pict.Score.Award.AwardName.Length > 0) photog.numWinningPictures++;
                }
            }

            // Calculate photographers' percent participation
            var maxPictures = dictPhotographers.Values.Select(a => a.totalPictures).DefaultIfEmpty(0).Max();
            // Each total is scaled against the busiest photographer: with a maximum of 20 entries,
            // 5 entries gives 25. The guard covers an empty dictionary, where Max falls back to 0.
            if (maxPictures > 0) {
                foreach (var photog in dictPhotographers.Values) {
                    photog.participationPercent = (double)photog.totalPictures / maxPictures * 100.0;
                }
            }

            // LEFT
            this.chartLeft.Bars.Clear();
            // Each photographer gets one bar sorted by last name, with two data points that share
            // one tooltip. For example, 10 entries with 3 awarded give a winners point of 3 and a
            // not-winners point of 7.
            foreach (var photog in dictPhotographers.Values.OrderBy(p => p.PhotographerLastName)) {
                jm.Bar b = new jm.Bar { BarLabel = photog.PhotographerFullName };
                this.chartLeft.Bars.Add(b);
                b.DataPoints.Add(new jm.DataPoint { Legend = "Num Winners", YValue = photog.numWinningPictures, ToolTip = photog.PhotographerFullName + "\n" + photog.numWinningPictures + " Winners\n" + (photog.totalPictures - photog.numWinningPictures) + " Not Winners\n" + photog.totalPictures + " Total Entered" });
                b.DataPoints.Add(new jm.DataPoint { Legend = "Num Not Winners", YValue = (photog.totalPictures - photog.numWinningPictures), ToolTip = photog.PhotographerFullName + "\n" + photog.numWinningPictures + " Winners\n" + (photog.totalPictures - photog.numWinningPictures) + " Not Winners\n" + photog.totalPictures + " Total Entered" });
            }
            this.chartLeft.Refresh();

            // RIGHT
            this.chartRight.Bars.Clear();
            foreach (var photog in dictPhotographers.Values.OrderBy(p => p.PhotographerLastName)) {
                jm.Bar b = new jm.Bar { BarLabel = photog.PhotographerFullName };
                this.chartRight.Bars.Add(b);

                // Uses the same formula as winnersPercent, so 3 winners out of 10 entries gives
                // 30.
                var winPct = photog.totalPictures > 0 ? (double)photog.numWinningPictures / photog.totalPictures * 100.0 : 0.0;

                // The "n0" format drops decimals, so 33.33 shows as 33, with the current culture's
                // separators.
                var tip = photog.PhotographerFullName + " " + winPct.ToString("n0") + "%\n" + photog.numWinningPictures + " Winners, \n" + photog.totalPictures + " Entries";
                jm.DataPoint dp = new jm.DataPoint { Legend = "Performance", YValue = winPct, ToolTip = tip };
                b.DataPoints.Add(dp);
            }
            this.chartRight.Refresh();
        }
        #endregion
        /***************************************************
         * 
         * Support Classes
         ***************************************************/
        #region Support classes

        // Dictionary of photographers keyed by full name
        Dictionary<string, Photographer> dictPhotographers = new Dictionary<string, Photographer>();

        /// <summary>
        /// Running tally for one photographer across the filtered contests. Counts start at zero
        /// and only createCharts increments them.
        /// </summary>
        public class Photographer {
            public string PhotographerFirstName { get; set; } = string.Empty;
            public string PhotographerLastName { get; set; } = string.Empty;
            public string PhotographerFullName { get; set; } = string.Empty;
            public int numWinningPictures { get; set; } = 0;
            /// <summary>
            /// Computed on each read. It returns 0 instead of dividing when there are no entries.
            /// </summary>
            public double winnersPercent {
                get { return totalPictures == 0 ? 0d : (double)numWinningPictures / totalPictures * 100.0; }
            }
            public int totalPictures { get; set; } = 0;
            public double participationPercent { get; set; } = 0.0;
            public Photographer(Picture pict) {
                this.PhotographerFirstName = pict.PhotographerFirstName;
                this.PhotographerLastName = pict.PhotographerLastName;
                this.PhotographerFullName = pict.PhotographerFullName;
                this.participationPercent = 0.0;
            }
        }

        #endregion /* Support Classes */

    }
}
