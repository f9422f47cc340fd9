/*
 * A window that groups a contest collection into year-month keys for calendars and lists the
 * contests that fall on a chosen day. The constructor that takes contests copies the main window's
 * size, position and scale, loads prefs, and registers for ShowContestsOnDateMessage. When such a
 * message arrives, showContestsOnDate filters contests by date number into contestsOnDate, and
 * that property's change handler rebuilds the header text. Setting CurrentContest sets
 * DialogResult to true, which ends a ShowDialog call. yrmons stays null until the Loaded event
 * runs showCalendars.
 */
using System; // DateTime, etc.

using System.Collections.ObjectModel; // ObservableCollection<

using System.Linq;
using DalbeLia.Model;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;

namespace DalbeLia {
    /// <summary>
    /// Interaction logic for WinContestsCalendarView.xaml
    /// </summary>
    public partial class WinContestsCalendarView : Window
    {
        /// <summary>
        /// Assigned from the shared Model.DataService.ds only by the constructor that takes
        /// contests; the parameterless constructor leaves it null.
        /// </summary>
        private readonly DalbeLia.Model.IDataService dataService;

        /// <summary>
        /// Full contest list; yrmons and contestsOnDate are both derived from it.
        /// </summary>
        public static readonly DependencyProperty contestsProperty =
            DependencyProperty.Register("contests",
                typeof(ObservableCollection<Contest>),
                typeof(WinContestsCalendarView),
                new FrameworkPropertyMetadata(null));
        public ObservableCollection<Contest> contests {
            get { return (ObservableCollection<Contest>)GetValue(contestsProperty); }
            set { SetValue(contestsProperty, value); }
        }

        /// <summary>
        /// Sorted distinct year-month keys built by showCalendars, such as 202403 for March 2024.
        /// </summary>
        public static readonly DependencyProperty yrmonsProperty =
            DependencyProperty.Register("yrmons",
                typeof(ObservableCollection<int>),
                typeof(WinContestsCalendarView),
                new FrameworkPropertyMetadata(null));
        public ObservableCollection<int> yrmons {
            get { return (ObservableCollection<int>)GetValue(yrmonsProperty); }
            set { SetValue(yrmonsProperty, value); }
        }

        /// <summary>
        /// Defaults to 1.0 and is overwritten with the app data's MainWindowScale by the
        /// constructor that takes contests.
        /// </summary>
        public static readonly DependencyProperty scaleProperty =
            DependencyProperty.Register("scale",
                typeof(double),
                typeof(WinContestsCalendarView),
                new FrameworkPropertyMetadata(1.0));
        public double scale {
            get { return (double)GetValue(scaleProperty); }
            set { SetValue(scaleProperty, value); }
        }

        public static readonly DependencyProperty prefsProperty =
            DependencyProperty.Register("prefs",
                typeof(Prefs),
                typeof(WinContestsCalendarView),
                new FrameworkPropertyMetadata(null));
        public Prefs prefs {
            get { return (Prefs)GetValue(prefsProperty); }
            set { SetValue(prefsProperty, value); }
        }

        /// <summary>
        /// Contest with date selected in calendar
        /// </summary>
        public static readonly DependencyProperty contestsOnDateProperty =
    DependencyProperty.Register("contestsOnDate",
        typeof(ObservableCollection<Contest>),
        typeof(WinContestsCalendarView),
        new FrameworkPropertyMetadata(default(ObservableCollection<Contest>),
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OncontestsOnDateChanged, null));

        public ObservableCollection<Contest> contestsOnDate {
            get { return (ObservableCollection<Contest>)GetValue(contestsOnDateProperty); }
            set { SetValue(contestsOnDateProperty, value); }
        }

        // Handles a change to the contestsOnDate property.
        private static void OncontestsOnDateChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e) {
            ((WinContestsCalendarView)d).OncontestsOnDateChanged(e);
        }

        // Provides derived classes an opportunity to handle
        // changes to the contestsOnDate property.
        protected virtual void OncontestsOnDateChanged(
            DependencyPropertyChangedEventArgs e) {
            // The header is taken from the first element, so the new collection must be non-null
            // and hold at least one contest.
            var dayContests = (ObservableCollection<Contest>)e.NewValue;

            Contest c = dayContests[0];
            DateTime dt = Utils.DateNumberToDate(c.ContestDateNumber);
                // Day and month names come from the current culture; three contests on a Friday,
                // March 15 give "Friday March 15 (3)" under an English culture.
                ctstsHdr = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(dt.DayOfWeek) + " " +
                    System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(dt.Month) + " " +
                    dt.Day.ToString() + " (" + dayContests.Count.ToString() + ")";
        }

 
        /// <summary>
        /// Currently selected contests for photo or other action
        /// </summary>
        public static readonly DependencyProperty CurrentContestProperty =
            DependencyProperty.Register("CurrentContest",
                typeof(Contest),
                typeof(WinContestsCalendarView),
                new FrameworkPropertyMetadata(default(Contest),
        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
        OnCurrentContestChanged, null));
        public Contest CurrentContest {
            get { return (Contest)GetValue(CurrentContestProperty); }
            set { SetValue(CurrentContestProperty, value); }
        }
        // Handles a change to the CurrentContest property.
        private static void OnCurrentContestChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e) {
            ((WinContestsCalendarView)d).OnCurrentContestChanged(e);
        }

        // Provides derived classes an opportunity to handle
        // changes to the CurrentContest property.
        protected virtual void OnCurrentContestChanged(
            DependencyPropertyChangedEventArgs e) {


            // Any change to CurrentContest, including one pushed back by a two-way binding, sets
            // DialogResult; a modal window then closes and ShowDialog returns true.
            DialogResult = true;
        }

        /// <summary>
        /// Header text for the day list; only OncontestsOnDateChanged writes it.
        /// </summary>
        public static readonly DependencyProperty ctstsHdrProperty =
            DependencyProperty.Register("ctstsHdr",
                typeof(string),
                typeof(WinContestsCalendarView),
                new FrameworkPropertyMetadata(string.Empty));
        public string ctstsHdr {
            get { return (string)GetValue(ctstsHdrProperty); }
            set { SetValue(ctstsHdrProperty, value); }
        }

        /// <summary>
        /// default, parameterless, constructor needed for Xaml parser
        /// </summary>
        public WinContestsCalendarView() {
            InitializeComponent();

            // set data context for binding
            ((FrameworkElement)this.Content).DataContext = this;
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="contests"></param>
        public WinContestsCalendarView(ObservableCollection<Contest> contests
            ) {
            // InitializeComponent must run before the Content cast below, because it creates the
            // Content element that receives the DataContext.
            InitializeComponent();

            // set data context for binding
            ((FrameworkElement)this.Content).DataContext = this;
            this.contests = contests;
            // The geometry copy below reads Application.Current.MainWindow, so a main window must
            // already exist when this constructor runs.
            dataService = Model.DataService.ds;
            this.scale = dataService.GetAppData().MainWindowScale;
            // Copying the main window's height, width, left and top places this window over the
            // same screen area.
            this.Height = Application.Current.MainWindow.Height;
            this.Width = Application.Current.MainWindow.Width;
            this.Left = Application.Current.MainWindow.Left;
            this.Top = Application.Current.MainWindow.Top;
            this.prefs = this.dataService.GetPrefs();
 
            // register messages
            Messenger.Default.Register<ShowContestsOnDateMessage>(this, msg => { showContestsOnDate(msg.dt); });

            // Building yrmons is deferred until the window has loaded.
            Loaded += (s, e) => { showCalendars(); };
        }

        private void showCalendars() {
            Dictionary<int, ObservableCollection<DateTime>> dict = new Dictionary<int, ObservableCollection<DateTime>>();
            // Collects each year-month once; contests on 2024-03-02 and 2024-03-20 both map to
            // 202403.
            HashSet<int> yrmonSet = new HashSet<int>();

            foreach (var contest in contests) {
                DateTime dt = Utils.DateNumberToDate(contest.ContestDateNumber);
                // Year times 100 plus month keeps keys unique and makes integer order
                // chronological: 2023 and 12 give 202312, which is below 202401.
                int yrmon = dt.Year * 100 + dt.Month;

                // create data structures for calendars
                if (!yrmonSet.Contains(yrmon))
                    yrmonSet.Add(yrmon);
            }

            // Sorting in ascending order puts the earliest month first; an empty contests list
            // yields an empty collection.
            yrmons = new ObservableCollection<int>(from r in yrmonSet orderby r select r);
        }

        private void showContestsOnDate(DateTime dt) {
            // A new collection is assigned for each message, so the property value always changes
            // and the change handler recomputes the header; matches are found by date number and
            // ordered by ContestName.
            contestsOnDate = new ObservableCollection<Contest>(from contest in contests
                                                               where contest.ContestDateNumber == Utils.DateToDateNumber(dt)
                                                               orderby contest.ContestName
                                                               select contest);
        }
        /// <summary>
        /// Executed handler for a close command; it closes the window without setting DialogResult.
        /// </summary>
        private void doClose(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            this.Close();
        }

        private void doDrag(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            // Only a left-button press starts a window drag; DragMove throws
            // InvalidOperationException unless the left button is down, and the empty catch
            // discards any exception it raises.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left) {
                try { DragMove(); } catch { }
            }
        }

    } // end of class WinContestsCalendarView
} // end of namespace DalbeLia
