/*
 * Builds a bar chart counting ActivityLogPcpSubmitPicturesCurrent records per program version over
 * a date range, optionally for a single organisation. Construction with dates and an organisation
 * name sets the data context and schedules doLoaded for the Loaded event; doLoaded queries the
 * server on a BackgroundWorker and reports busy state and errors through the MVVM Light Messenger.
 * On success the records, filtered by organisation, are stored in aLogs and passed to createChart,
 * which groups them by version. The includeBuildNumber flag chooses between full and shortened
 * version keys and redraws on change, while doDeleteItem removes a record on the server and then
 * from aLogs.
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
    /// Interaction logic for UsagePCPSubmitViewCurrent.xaml
    /// </summary>
    public partial class UsagePCPSubmitViewCurrent : UserControl {
        /// <summary>
        /// Single shared service supplying the query, the delete and the user profile read in the
        /// constructor.
        /// </summary>
        private readonly IDataService dataService = DataService.ds;

        /// <summary>
        /// The default is evaluated once when the property is registered; instances built with
        /// dates replace it.
        /// </summary>
        public static readonly DependencyProperty startDateProperty = DependencyProperty.Register("startDate", typeof(DateTime), typeof(UsagePCPSubmitViewCurrent), new FrameworkPropertyMetadata(DateTime.Now));
        public DateTime startDate {
            get { return (DateTime)GetValue(startDateProperty); }
            set { SetValue(startDateProperty, value); }
        }

        public static readonly DependencyProperty endDateProperty = DependencyProperty.Register("endDate", typeof(DateTime), typeof(UsagePCPSubmitViewCurrent), new FrameworkPropertyMetadata(DateTime.Now));
        public DateTime endDate {
            get { return (DateTime)GetValue(endDateProperty); }
            set { SetValue(endDateProperty, value); }
        }

        public static readonly DependencyProperty orgNameProperty = DependencyProperty.Register("orgName", typeof(string), typeof(UsagePCPSubmitViewCurrent), new FrameworkPropertyMetadata(null));
        public string orgName {
            get { return (string)GetValue(orgNameProperty); }
            set { SetValue(orgNameProperty, value); }
        }

        /// <summary>
        /// Redraws when the flag changes, but only if records have already arrived; before that
        /// aLogs is null and there is nothing to group.
        /// </summary>
        public static readonly DependencyProperty includeBuildNumberProperty = DependencyProperty.Register("includeBuildNumber", typeof(bool), typeof(UsagePCPSubmitViewCurrent), new FrameworkPropertyMetadata(false, (d, e) => { var v = (UsagePCPSubmitViewCurrent)d; if (v.aLogs != null) v.createChart(); }));
        public bool includeBuildNumber {
            get { return (bool)GetValue(includeBuildNumberProperty); }
            set { SetValue(includeBuildNumberProperty, value); }
        }

        /// <summary>
        /// Records after the organisation filter; later deletes remove from this same collection,
        /// not from the unfiltered server result.
        /// </summary>
        public static readonly DependencyProperty aLogsProperty = DependencyProperty.Register("aLogs", typeof(ObservableCollection<ActivityLogPcpSubmitPicturesCurrent>), typeof(UsagePCPSubmitViewCurrent), new FrameworkPropertyMetadata(null));
        public ObservableCollection<ActivityLogPcpSubmitPicturesCurrent> aLogs {
            get { return (ObservableCollection<ActivityLogPcpSubmitPicturesCurrent>)GetValue(aLogsProperty); }
            set { SetValue(aLogsProperty, value); }
        }

        public static readonly DependencyProperty globalAdminProperty = DependencyProperty.Register("globalAdmin", typeof(bool), typeof(UsagePCPSubmitViewCurrent), new FrameworkPropertyMetadata(false));
        public bool globalAdmin {
            get { return (bool)GetValue(globalAdminProperty); }
            set { SetValue(globalAdminProperty, value); }
        }

        /// <summary>
        /// Leaves the control without a DataContext or Loaded handler, so no data is requested.
        /// </summary>
        public UsagePCPSubmitViewCurrent() {
            InitializeComponent();
        }

        public UsagePCPSubmitViewCurrent(DateTime startDate, DateTime endDate, string orgName) {
            this.startDate = startDate;
            this.endDate = endDate;
            this.orgName = orgName;
            this.globalAdmin = dataService.CurrentUserProfile.GlobalAdmin;
            InitializeComponent();

            ((FrameworkElement)this.Content).DataContext = this;
            // A fetch starts on every Loaded event, not once at construction.
            this.Loaded += (s, e) => {
                this.doLoaded();
            };
        }
        /// <summary>
        /// Exceptions thrown in DoWork are stored as the result instead of escaping, and the
        /// completion handler, which runs on the UI thread, branches on whether the result is an
        /// Exception.
        /// </summary>
        private void doLoaded() {
            Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
            Messenger.Default.Send(new StatusMessage("Fetching data from server"));
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) => {
                try {
                    // Both bounds are sent as UTC; for example 18:00 local at UTC-5 becomes 23:00
                    // UTC.
                    DateTime utcStartDate = ((DateTime[])e.Argument)[0].ToUniversalTime();
                    DateTime utcEndDate = ((DateTime[])e.Argument)[1].ToUniversalTime();
                    DateTime.SpecifyKind(utcStartDate, DateTimeKind.Utc);
                    DateTime.SpecifyKind(utcEndDate, DateTimeKind.Utc);
                    e.Result = dataService.GetActivityLogPcpSubmitPicturesCurrentFromServer(utcStartDate, utcEndDate);
                } catch (Exception eee) {
                    e.Result = eee;
                }
            };
            bw.RunWorkerCompleted += (s, e) => {
                // Clearing busy state before the branch means the busy indicator ends whether the
                // fetch failed or succeeded.
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                Messenger.Default.Send(new StatusMessage(String.Empty));
                if (e.Result is Exception) {
                    Messenger.Default.Send(e.Result as Exception);
                    Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                } else {
                    this.aLogs = (ObservableCollection<ActivityLogPcpSubmitPicturesCurrent>)e.Result;
                    // The literal "All" disables filtering; otherwise only records with an exactly
                    // equal OrgName are copied into a new collection that replaces aLogs.
                    if (this.orgName != "All") this.aLogs = new ObservableCollection<ActivityLogPcpSubmitPicturesCurrent>(this.aLogs.Where(m => m.OrgName == this.orgName));
                    createChart();
                }
            };
            // Start and end are passed as a two-element array, start at index 0, end at index 1.
            bw.RunWorkerAsync(new DateTime[] { startDate, endDate });
        }
        /// <summary>
        /// Expects the record itself as the command parameter and sends only its ID to the server.
        /// </summary>
        private void doDeleteItem(object sender, ExecutedRoutedEventArgs eee) {
            ActivityLogPcpSubmitPicturesCurrent log = (ActivityLogPcpSubmitPicturesCurrent)eee.Parameter;
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) => {
                try {
                    string id = ((string)e.Argument);
                    this.dataService.DeleteActivityLogPcpSubmitPicturesCurrent(id);
                    e.Result = id;
                } catch (Exception ex) {
                    e.Result = ex;
                }
            };
            bw.RunWorkerCompleted += (s, e) => {
                // Only a string result, meaning the delete call returned, leads to removal; the
                // record is found again by ID, and nothing happens if it is no longer present.
                if (e.Result is string) {
                    string id = (string)e.Result;
                    ActivityLogPcpSubmitPicturesCurrent log2 = this.aLogs.Where(a => a.ActivityLogPcpSubmitPicturesCurrentID == id).FirstOrDefault();
                    if (log2 != null) {
                        this.aLogs.Remove(log2);
                    }
                }
            };
            bw.RunWorkerAsync(log.ActivityLogPcpSubmitPicturesCurrentID);
        }
        private void createChart() {
            this.chart.Bars.Clear();
            this.chart.Title1 = "Pcp Submit Pictures Program Usage View Current";

            Dictionary<string, int> dict = new Dictionary<string, int>();

            foreach (var log in this.aLogs) {
                string s = log.ProgramVersion;
                if (!this.includeBuildNumber) s = getMajorVersion(s);
                if (!dict.ContainsKey(s)) dict.Add(s, 0);
                dict[s]++;
            }

            List<ProgramVersionClass> list = new List<ProgramVersionClass>();
            // Each key becomes a ProgramVersionClass so the descending sort relies on that type's
            // comparison, not on plain string order.
            foreach (string key in dict.Keys) {
                ProgramVersionClass c = new ProgramVersionClass();
                c.setString(key);
                list.Add(c);
            }

            foreach (var version in list.OrderByDescending(a => a)) {
                Bar bar1 = new Bar { BarLabel = version.ToString() };
                this.chart.Bars.Add(bar1);
                // The tally is read back through version.ToString(), which must reproduce the key
                // passed to setString exactly, or the indexer throws KeyNotFoundException.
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
