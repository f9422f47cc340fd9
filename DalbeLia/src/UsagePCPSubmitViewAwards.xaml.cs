/*
 * Charts how many ActivityLogPcpSubmitPicturesAward records fall on each program version within a
 * date range, optionally limited to one organisation. The three-argument constructor stores the
 * range and organisation and hooks Loaded, which runs doLoaded to fetch the records on a
 * BackgroundWorker while busy and status messages go out over the MVVM Light Messenger. The
 * fetched, filtered collection becomes aLogs, and createChart groups it by version string into
 * bars; toggling includeBuildNumber rebuilds the chart from the same aLogs. doDeleteItem deletes
 * one record on the server, then removes it from aLogs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

using GalaSoft.MvvmLight.Messaging;
using DalbeLia.Model;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading;
using peltefen;

namespace DalbeLia {
    /// <summary>
    /// Interaction logic for UsagePCPSubmitViewAwards.xaml
    /// </summary>
    public partial class UsagePCPSubmitViewAwards : UserControl {
        /// <summary>
        /// Shared service instance used for the fetch, the delete and the current user's admin
        /// flag.
        /// </summary>
        private readonly IDataService dataService = DataService.ds;

        /// <summary>
        /// The DateTime.Now default is captured once, at property registration, not per instance;
        /// the three-argument constructor overwrites it.
        /// </summary>
        public static readonly DependencyProperty startDateProperty = DependencyProperty.Register("startDate", typeof(DateTime), typeof(UsagePCPSubmitViewAwards), new FrameworkPropertyMetadata(DateTime.Now));
        public DateTime startDate {
            get { return (DateTime)GetValue(startDateProperty); }
            set { SetValue(startDateProperty, value); }
        }

        public static readonly DependencyProperty endDateProperty = DependencyProperty.Register("endDate", typeof(DateTime), typeof(UsagePCPSubmitViewAwards), new FrameworkPropertyMetadata(DateTime.Now));
        public DateTime endDate {
            get { return (DateTime)GetValue(endDateProperty); }
            set { SetValue(endDateProperty, value); }
        }

        public static readonly DependencyProperty orgNameProperty = DependencyProperty.Register("orgName", typeof(string), typeof(UsagePCPSubmitViewAwards), new FrameworkPropertyMetadata(null));
        public string orgName {
            get { return (string)GetValue(orgNameProperty); }
            set { SetValue(orgNameProperty, value); }
        }

        /// <summary>
        /// The grouping key depends on this flag, so a change rebuilds the chart, but only after
        /// aLogs has been loaded.
        /// </summary>
        public static readonly DependencyProperty includeBuildNumberProperty = DependencyProperty.Register("includeBuildNumber", typeof(bool), typeof(UsagePCPSubmitViewAwards), new FrameworkPropertyMetadata(false, (d, e) => { var v = (UsagePCPSubmitViewAwards)d; if (v.aLogs != null) v.createChart(); }));
        public bool includeBuildNumber {
            get { return (bool)GetValue(includeBuildNumberProperty); }
            set { SetValue(includeBuildNumberProperty, value); }
        }

        /// <summary>
        /// Holds the records after the organisation filter; createChart and doDeleteItem both work
        /// on this collection, so deletions apply to the filtered set.
        /// </summary>
        public static readonly DependencyProperty aLogsProperty = DependencyProperty.Register("aLogs", typeof(ObservableCollection<ActivityLogPcpSubmitPicturesAward>), typeof(UsagePCPSubmitViewAwards), new FrameworkPropertyMetadata(null));
        public ObservableCollection<ActivityLogPcpSubmitPicturesAward> aLogs {
            get { return (ObservableCollection<ActivityLogPcpSubmitPicturesAward>)GetValue(aLogsProperty); }
            set { SetValue(aLogsProperty, value); }
        }

        public static readonly DependencyProperty globalAdminProperty = DependencyProperty.Register("globalAdmin", typeof(bool), typeof(UsagePCPSubmitViewAwards), new FrameworkPropertyMetadata(false));
        public bool globalAdmin {
            get { return (bool)GetValue(globalAdminProperty); }
            set { SetValue(globalAdminProperty, value); }
        }

        /// <summary>
        /// Only builds the XAML: no DataContext and no Loaded hook, so nothing is fetched or
        /// charted.
        /// </summary>
        public UsagePCPSubmitViewAwards() {
            InitializeComponent();
        }

        public UsagePCPSubmitViewAwards(DateTime startDate, DateTime endDate, string orgName) {
            this.startDate = startDate;
            this.endDate = endDate;
            this.orgName = orgName;
            this.globalAdmin = dataService.CurrentUserProfile.GlobalAdmin;
            InitializeComponent();

            ((FrameworkElement)this.Content).DataContext = this;
            // Fetching waits for Loaded rather than running at construction; each Loaded event
            // starts another fetch.
            this.Loaded += (s, e) => {
                this.doLoaded();
            };
        }
        /// <summary>
        /// The worker turns any exception into its result, so RunWorkerCompleted, raised back on
        /// the UI thread, tells failure from data by the result's type.
        /// </summary>
        private void doLoaded() {
            Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
            Messenger.Default.Send(new StatusMessage("Fetching data from server"));
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) => {
                try {
                    // Local dates are converted to UTC for the query; 09:00 local at UTC+2 becomes
                    // 07:00 UTC.
                    DateTime utcStartDate = ((DateTime[])e.Argument)[0].ToUniversalTime();
                    DateTime utcEndDate = ((DateTime[])e.Argument)[1].ToUniversalTime();
                    DateTime.SpecifyKind(utcStartDate, DateTimeKind.Utc);
                    DateTime.SpecifyKind(utcEndDate, DateTimeKind.Utc);
                    e.Result = dataService.GetActivityLogPcpSubmitPicturesAwardsFromServer(utcStartDate, utcEndDate);
                } catch (Exception eee) {
                    e.Result = eee;
                }
            };
            bw.RunWorkerCompleted += (s, e) => {
                // Busy state and status text are cleared first, so they reset on success and
                // failure alike.
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                Messenger.Default.Send(new StatusMessage(String.Empty));
                if (e.Result is Exception) {
                    Messenger.Default.Send(e.Result as Exception);
                    Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                } else {
                    this.aLogs = (ObservableCollection<ActivityLogPcpSubmitPicturesAward>)e.Result;
                    // "All" keeps every record; any other name replaces aLogs with a new
                    // collection holding only records whose OrgName is exactly equal.
                    if (this.orgName != "All") this.aLogs = new ObservableCollection<ActivityLogPcpSubmitPicturesAward>(this.aLogs.Where(m => m.OrgName == this.orgName));
                    createChart();
                }
            };
            // Index 0 carries the start and index 1 the end, matching the reads in DoWork.
            bw.RunWorkerAsync(new DateTime[] { startDate, endDate });
        }
        /// <summary>
        /// The command parameter must be the record to delete; only its ID goes to the worker.
        /// </summary>
        private void doDeleteItem(object sender, ExecutedRoutedEventArgs eee) {
            ActivityLogPcpSubmitPicturesAward log = (ActivityLogPcpSubmitPicturesAward)eee.Parameter;
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) => {
                try {
                    string id = ((string)e.Argument);
                    this.dataService.DeleteActivityLogPcpSubmitPicturesAward(id);
                    e.Result = id;
                } catch (Exception ex) {
                    e.Result = ex;
                }
            };
            bw.RunWorkerCompleted += (s, e) => {
                // A string result means the server delete returned normally; an exception result
                // leaves aLogs untouched. Removal goes by ID lookup and does nothing if no record
                // with that ID remains.
                if (e.Result is string) {
                    string id = (string)e.Result;
                    ActivityLogPcpSubmitPicturesAward log2 = this.aLogs.Where(a => a.ActivityLogPcpSubmitPicturesAwardID == id).FirstOrDefault();
                    if (log2 != null) {
                        this.aLogs.Remove(log2);
                    }
                }
            };
            bw.RunWorkerAsync(log.ActivityLogPcpSubmitPicturesAwardID);
        }
        private void createChart() {
            this.chart.Bars.Clear();
            this.chart.Title1 = "Pcp Submit Pictures Program Usage View Awards";

            Dictionary<string, int> dict = new Dictionary<string, int>();

            foreach (var log in this.aLogs) {
                string s = log.ProgramVersion;
                if (!this.includeBuildNumber) s = getMajorVersion(s);
                if (!dict.ContainsKey(s)) dict.Add(s, 0);
                dict[s]++;
            }

            List<ProgramVersionClass> list = new List<ProgramVersionClass>();
            // Wrapping keys in ProgramVersionClass makes the ordering below use that type's
            // comparison rather than string order.
            foreach (string key in dict.Keys) {
                ProgramVersionClass c = new ProgramVersionClass();
                c.setString(key);
                list.Add(c);
            }

            foreach (var version in list.OrderByDescending(a => a)) {
                Bar bar1 = new Bar { BarLabel = version.ToString() };
                this.chart.Bars.Add(bar1);
                // The count is found by version.ToString(), so ToString must return exactly the
                // key given to setString or the lookup throws KeyNotFoundException.
                DataPoint p1 = new DataPoint { YValue = dict[version.ToString()], Legend=version.ToString() };
                bar1.DataPoints.Add(p1);
            }

            this.chart.Refresh();
            Thread.Sleep(100);
            this.chart.Refresh();
        }
        private string getMajorVersion(string version) {
            try {
                version = String.Join(".", version.Split('.').Take(3)) + ".0";
            } catch { }

            return version;
        }
    }
}
