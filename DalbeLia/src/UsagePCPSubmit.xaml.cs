/*
 * A WPF control that, once loaded, fetches activity-log records for a date range on a
 * BackgroundWorker, keeps only one organisation's records unless orgName is "All", and draws a bar
 * chart counting records per program version. includeBuildNumber chooses between full versions and
 * the first three parts plus ".0", and changing it redraws the chart once data exists. A delete
 * command removes a record on the server, then from aLogs. Busy and status changes are broadcast
 * through the MvvmLight Messenger.
 */
using peltefen;
using DalbeLia.Model;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Messaging;
using System.Linq;
using System.Windows.Controls;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for UsagePCPSubmit.xaml
    /// </summary>
    public partial class UsagePCPSubmit : UserControl
    {
        /// <summary>
        /// Only the three-argument constructor assigns this; the parameterless one leaves it null
        /// and never hooks Loaded, so that instance fetches nothing.
        /// </summary>
        readonly IDataService dataService;

        /// <summary>
        /// The metadata default is evaluated once when the type initialises, so instances that
        /// never set the date share that moment, not their own creation time.
        /// </summary>
        public static readonly DependencyProperty startDateProperty = DependencyProperty.Register("startDate", typeof(DateTime), typeof(UsagePCPSubmit), new FrameworkPropertyMetadata(DateTime.Now, null));
        public DateTime startDate {
            get { return (DateTime)GetValue(startDateProperty); }
            set { SetValue(startDateProperty, value); }
        }

        public static readonly DependencyProperty endDateProperty = DependencyProperty.Register("endDate", typeof(DateTime), typeof(UsagePCPSubmit), new FrameworkPropertyMetadata(DateTime.Now, null));
        public DateTime endDate {
            get { return (DateTime)GetValue(endDateProperty); }
            set { SetValue(endDateProperty, value); }
        }

        public static readonly DependencyProperty orgNameProperty = DependencyProperty.Register("orgName", typeof(string), typeof(UsagePCPSubmit), new FrameworkPropertyMetadata(null, null));
        public string orgName {
            get { return (string)GetValue(orgNameProperty); }
            set { SetValue(orgNameProperty, value); }
        }

        /// <summary>
        /// The callback redraws only when aLogs is non-null; a toggle before the fetch completes is
        /// picked up when createChart runs at completion.
        /// </summary>
        public static readonly DependencyProperty includeBuildNumberProperty = DependencyProperty.Register("includeBuildNumber", typeof(bool), typeof(UsagePCPSubmit), new FrameworkPropertyMetadata(false, (d, e) => { var v = (UsagePCPSubmit)d; if (v.aLogs != null) v.createChart(); }));
        public bool includeBuildNumber {
            get { return (bool)GetValue(includeBuildNumberProperty); }
            set { SetValue(includeBuildNumberProperty, value); }
        }

        /// <summary>
        /// Replaced whole after each fetch and filter, and changed in place by doDeleteItem.
        /// </summary>
        public static readonly DependencyProperty aLogsProperty = DependencyProperty.Register("aLogs", typeof(ObservableCollection<ActivityLogPcpSubmitPictures>), typeof(UsagePCPSubmit), new FrameworkPropertyMetadata(null, null));
        public ObservableCollection<ActivityLogPcpSubmitPictures> aLogs {
            get { return (ObservableCollection<ActivityLogPcpSubmitPictures>)GetValue(aLogsProperty); }
            set { SetValue(aLogsProperty, value); }
        }

        public static readonly DependencyProperty globalAdminProperty = DependencyProperty.Register("globalAdmin", typeof(bool), typeof(UsagePCPSubmit), new FrameworkPropertyMetadata(false, null));
        public bool globalAdmin {
            get { return (bool)GetValue(globalAdminProperty); }
            set { SetValue(globalAdminProperty, value); }
        }

        public UsagePCPSubmit() {
            InitializeComponent();
        }

        public UsagePCPSubmit(DateTime startDate, DateTime endDate, string orgName) {

            dataService = DataService.ds;

            this.startDate = startDate;
            this.endDate = endDate;
            this.orgName = orgName;
            // These values are set before InitializeComponent, so the XAML bindings find them on
            // first evaluation.
            globalAdmin = dataService.CurrentUserProfile.GlobalAdmin;


            this.InitializeComponent();
            ((FrameworkElement)this.Content).DataContext = this;

            // Fetching waits for Loaded; WPF can raise Loaded again when the control re-enters the
            // visual tree, and each time starts a new fetch.
            this.Loaded += (s, e) => {
                doLoaded();
            };
        }

        void doLoaded()
        {
            // running on thread since takes some time
            Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));
            Messenger.Default.Send<StatusMessage>(new StatusMessage("Fetching data from server"));
            var work = new BackgroundWorker();
            work.DoWork += (s, e) => {
                try {
                    // e.Argument is the two-element array passed at RunWorkerAsync: index 0 is the
                    // start, index 1 the end; local or unspecified values are treated as local
                    // time when converted.
                    DateTime startDateUTC = ((DateTime[])e.Argument)[0].ToUniversalTime();
                    DateTime endDateUTC = ((DateTime[])e.Argument)[1].ToUniversalTime();
                    DateTime.SpecifyKind(startDateUTC, System.DateTimeKind.Utc);
                    DateTime.SpecifyKind(endDateUTC, System.DateTimeKind.Utc);
                    e.Result = dataService.GetActivityLogPcpSubmitPicturesFromServer(startDateUTC, endDateUTC);
                }
                catch (Exception ex) {
                    // Exceptions become the result instead of escaping, so the completed handler,
                    // run on the UI thread that started the worker, can tell failure from data by
                    // type.
                    e.Result = ex;
                }
            };
            work.RunWorkerCompleted += (s, e) => {
                Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));
                Messenger.Default.Send<StatusMessage>(new StatusMessage(string.Empty));
                if (e.Result is Exception) {
                    Messenger.Default.Send<Exception>(e.Result as Exception);
                    Messenger.Default.Send<StatusMessage>(new StatusMessage("Can't connect to server"));
                }
                else {
                    aLogs = (ObservableCollection<ActivityLogPcpSubmitPictures>)e.Result;
                    // "All" means no filtering; otherwise matching is exact and case-sensitive, so
                    // "acme" keeps no records whose OrgName is "Acme".
                    if (orgName != "All") {
                        aLogs = new ObservableCollection<ActivityLogPcpSubmitPictures>(
                        from m in aLogs where m.OrgName == orgName select m);
                    }
                    createChart();
                }

            };
            // The dates are read here on the UI thread because dependency properties cannot be
            // read from the worker thread.
            work.RunWorkerAsync(new DateTime[] { startDate, endDate });
        }

        /// <summary>
        /// eee.Parameter must be the ActivityLogPcpSubmitPictures record to delete; only its ID
        /// crosses to the worker.
        /// </summary>
        void doDeleteItem(object sender, ExecutedRoutedEventArgs eee) {
            var aLog = (ActivityLogPcpSubmitPictures)eee.Parameter;
            var work = new BackgroundWorker();
            work.DoWork += (s, e) => {
                try {
                    string id = (string)e.Argument;
                    dataService.DeleteActivityLogPcpSubmitPictures(id);
                    // Returning the ID tells the completed handler which item to remove; a failure
                    // leaves aLogs unchanged and shows no message.
                    e.Result = id;
                }
                catch (Exception ex) {
                    e.Result = ex;
                }
            };
            work.RunWorkerCompleted += (s, e) => {
                if (e.Result is string) {
                    string id = (string)e.Result;
                    // The search runs against the current aLogs, which may have been replaced by a
                    // later fetch since the delete began.
                    var q = aLogs.Where(a => a.ActivityLogPcpSubmitPicturesID == id).FirstOrDefault();
                    if (q != null) {
                        aLogs.Remove(q);
                    }
                }
            };
            work.RunWorkerAsync(aLog.ActivityLogPcpSubmitPicturesID);
        }

        void createChart() {
            // Clearing first stops a redraw from stacking new bars on old ones.
            chart.Bars.Clear();
            chart.Title1 = "Pcp Submit Pictures Program Usage";
            var cc = new Dictionary<string, int>();

            foreach (var m in aLogs) {
                string s = m.ProgramVersion;
                if (!includeBuildNumber) s = getMajorVersion(s);
                if (!cc.ContainsKey(s)) cc.Add(s, 0);
                cc[s]++;
            }

            var ar = new List<ProgramVersionClass>();
            foreach (string s in cc.Keys) {
                var c = new ProgramVersionClass();
                // The key is already shortened, so it is the label as is; the cc[c.ToString()]
                // lookup below needs that string back.
                c.setString(s);
                ar.Add(c);
            }

            // Bars appear in descending order as defined by ProgramVersionClass's own comparison,
            // not by count.
            foreach (var c in ar.OrderByDescending(a => a)) {
                var bar = new Bar { BarLabel = c.ToString() };
                chart.Bars.Add(bar);
                var x = new DataPoint() { YValue = cc[c.ToString()], Legend = c.ToString() };
                bar.DataPoints.Add(x);
            }
            chart.Refresh();
        }

        string getMajorVersion(string version) {
            try {
                version = string.Join(".", version.Split('.').Take(3)) + ".0";
            }
            catch { }
            return version;
        }


    }

}
