/*
 * A WPF user control that fetches page usage log entries from a server for a date range and
 * organization, groups them into per-page counts, and lets the user delete single entries, all
 * entries for a page, or everything before a cutoff date. refresh does the server calls on a
 * BackgroundWorker, then on the UI thread replaces logs, pageNamesWithCount, oldLogsCount and
 * oldestEntryDate and reapplies the Startup filter through setFilters. Selecting a page count
 * fills detailsForPageName from logs. Each delete handler calls the server and then refresh, which
 * rebuilds everything. Only the three-argument constructor assigns dataService and fetches on
 * Loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using DalbeLia.Model;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;
using DalbeLia.WcfJson;

namespace DalbeLia {
    public partial class PageUsageLogView : UserControl {

        /// <summary>
        /// Source of every server call. It is assigned only in the three-argument constructor and
        /// stays null when the parameterless one is used.
        /// </summary>
        readonly IDataService dataService;
        /// <summary>
        /// Keeps refresh to one fetch at a time. It is set and cleared on the UI thread. A refresh
        /// requested while a fetch is running returns at once and does nothing, including the ones
        /// the delete handlers start.
        /// </summary>
        bool isBusy = false;
        #region properties
        public DateTime startDate {
            get { return (DateTime)GetValue(startDateProperty); }
            set { SetValue(startDateProperty, value); }
        }

        /// <summary>
        /// The default is computed once, when the type registers the property, as one month before
        /// that day. refresh converts the value to UTC before sending it.
        /// </summary>
        public static readonly DependencyProperty startDateProperty =
            DependencyProperty.Register("startDate", typeof(DateTime), typeof(PageUsageLogView),
            new FrameworkPropertyMetadata(DateTime.Today.AddMonths(-1)));

        public DateTime endDate {
            get { return (DateTime)GetValue(endDateProperty); }
            set { SetValue(endDateProperty, value); }
        }

        public static readonly DependencyProperty endDateProperty =
            DependencyProperty.Register("endDate", typeof(DateTime), typeof(PageUsageLogView),
            new FrameworkPropertyMetadata(DateTime.Today));

        public DateTime oldestEntryDate {
            get { return (DateTime)GetValue(oldestEntryDateProperty); }
            set { SetValue(oldestEntryDateProperty, value); }
        }

        public static readonly DependencyProperty oldestEntryDateProperty =
            DependencyProperty.Register("oldestEntryDate", typeof(DateTime), typeof(PageUsageLogView),
            new FrameworkPropertyMetadata(DateTime.Today));

        public DateTime deleteBeforeDate {
            get { return (DateTime)GetValue(deleteBeforeDateProperty); }
            set { SetValue(deleteBeforeDateProperty, value); }
        }

        /// <summary>
        /// Cutoff for two things: the server count shown as oldLogsCount and the bulk delete in
        /// doDeleteBeforeDate. The default is six months back.
        /// </summary>
        public static readonly DependencyProperty deleteBeforeDateProperty =
            DependencyProperty.Register("deleteBeforeDate", typeof(DateTime), typeof(PageUsageLogView),
            new FrameworkPropertyMetadata(DateTime.Today.AddMonths(-6)));


        public ObservableCollection<string> orgNames {
            get { return (ObservableCollection<string>)GetValue(orgNamesProperty); }
            set { SetValue(orgNamesProperty, value); }
        }

        public static readonly DependencyProperty orgNamesProperty =
            DependencyProperty.Register("orgNames", typeof(ObservableCollection<string>), typeof(PageUsageLogView),
            new FrameworkPropertyMetadata(null));

        public string selectedOrgName {
            get { return (string)GetValue(selectedOrgNameProperty); }
            set { SetValue(selectedOrgNameProperty, value); }
        }

        public static readonly DependencyProperty selectedOrgNameProperty =
            DependencyProperty.Register("selectedOrgName", typeof(string), typeof(PageUsageLogView),
            new FrameworkPropertyMetadata(null));

        public ObservableCollection<string> names {
            get { return (ObservableCollection<string>)GetValue(namesProperty); }
            set { SetValue(namesProperty, value); }
        }

        public static readonly DependencyProperty namesProperty =
            DependencyProperty.Register("names", typeof(ObservableCollection<string>), typeof(PageUsageLogView),
            new FrameworkPropertyMetadata(null));

        public string selectedName {
            get { return (string)GetValue(selectedNameProperty); }
            set { SetValue(selectedNameProperty, value); }
        }

        public static readonly DependencyProperty selectedNameProperty =
            DependencyProperty.Register("selectedName", typeof(string), typeof(PageUsageLogView),
            new FrameworkPropertyMetadata(null, System.Windows.FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnselectedNameChanged));
        private static void OnselectedNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ((PageUsageLogView)d).OnselectedNameChanged(e);
        }
        protected virtual void OnselectedNameChanged(DependencyPropertyChangedEventArgs e) {
        }

        public bool isGlobalAdmin {
            get { return (bool)GetValue(isGlobalAdminProperty); }
            set { SetValue(isGlobalAdminProperty, value); }
        }

        public static readonly DependencyProperty isGlobalAdminProperty =
            DependencyProperty.Register("isGlobalAdmin", typeof(bool), typeof(PageUsageLogView),
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// The value "All" turns off organization filtering in refresh. Any other value, including
        /// the empty default, keeps only entries whose OrgName equals it exactly.
        /// </summary>
        public string orgName {
            get { return (string)GetValue(orgNameProperty); }
            set { SetValue(orgNameProperty, value); }
        }

        public static readonly DependencyProperty orgNameProperty =
            DependencyProperty.Register("orgName", typeof(string), typeof(PageUsageLogView),
            new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Replaced with a new collection on each successful refresh. Any PageName ending in "View"
        /// has that suffix removed before it lands here.
        /// </summary>
        public ObservableCollection<PageUsageLog> logs {
            get { return (ObservableCollection<PageUsageLog>)GetValue(logsProperty); }
            set { SetValue(logsProperty, value); }
        }

        public static readonly DependencyProperty logsProperty =
            DependencyProperty.Register("logs", typeof(ObservableCollection<PageUsageLog>), typeof(PageUsageLogView),
            new FrameworkPropertyMetadata(null));


        /// <summary>
        /// Server count of entries older than deleteBeforeDate, taken during the last successful
        /// refresh.
        /// </summary>
        public int oldLogsCount {
            get { return (int)GetValue(oldLogsCountProperty); }
            set { SetValue(oldLogsCountProperty, value); }
        }

        public static readonly DependencyProperty oldLogsCountProperty =
            DependencyProperty.Register("oldLogsCount", typeof(int), typeof(PageUsageLogView),
            new FrameworkPropertyMetadata(0));

        /// <summary>
        /// One entry per distinct PageName in logs, ordered by Count from highest to lowest.
        /// </summary>
        public ObservableCollection<PageNameWithCount> pageNamesWithCount {
            get { return (ObservableCollection<PageNameWithCount>)GetValue(pageNamesWithCountProperty); }
            set { SetValue(pageNamesWithCountProperty, value); }
        }

        public static readonly DependencyProperty pageNamesWithCountProperty =
            DependencyProperty.Register("pageNamesWithCount", typeof(ObservableCollection<PageNameWithCount>), typeof(PageUsageLogView),
            new FrameworkPropertyMetadata(null));


        public bool showStartPage {
            get { return (bool)GetValue(showStartPageProperty); }
            set { SetValue(showStartPageProperty, value); }
        }

        public static readonly DependencyProperty showStartPageProperty =
            DependencyProperty.Register("showStartPage", typeof(bool), typeof(PageUsageLogView),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnshowStartPageChanged));
        private static void OnshowStartPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ((PageUsageLogView)d).OnshowStartPageChanged(e);
        }
        /// <summary>
        /// Setting the selection to null also clears detailsForPageName through its change
        /// callback. setFilters then reassigns the view filters, which makes the views re-evaluate
        /// with the new showStartPage value.
        /// </summary>
        protected virtual void OnshowStartPageChanged(DependencyPropertyChangedEventArgs e) {
            selectedPageNameWithCount = null;
            setFilters();
        }


        public PageNameWithCount selectedPageNameWithCount {
            get { return (PageNameWithCount)GetValue(selectedPageNameWithCountProperty); }
            set { SetValue(selectedPageNameWithCountProperty, value); }
        }

        public static readonly DependencyProperty selectedPageNameWithCountProperty =
            DependencyProperty.Register("selectedPageNameWithCount", typeof(PageNameWithCount), typeof(PageUsageLogView),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnselectedPageNameWithCountChanged));
        private static void OnselectedPageNameWithCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ((PageUsageLogView)d).OnselectedPageNameWithCountChanged(e);
        }
        /// <summary>
        /// Builds detailsForPageName by scanning logs for entries whose name matches the selection.
        /// Startup entries count only when showStartPage is on. For example, selecting "Orders (3)"
        /// yields the three Orders entries. A non-null selection can only come from
        /// pageNamesWithCount, which is built in the same step as logs, so logs is set by then.
        /// </summary>
        protected virtual void OnselectedPageNameWithCountChanged(DependencyPropertyChangedEventArgs e) {
            if (e.NewValue != null) {
                string pn = (e.NewValue as PageNameWithCount).PageName;
                detailsForPageName = new ObservableCollection<PageUsageLog>();
                foreach (var log in logs)
                    if (log.PageName == pn && (showStartPage || log.PageName != "Startup"))
                        detailsForPageName.Add(log);
            }
            else {
                detailsForPageName = null;
            }
        }

        public ObservableCollection<PageUsageLog> detailsForPageName {
            get { return (ObservableCollection<PageUsageLog>)GetValue(detailsForPageNameProperty); }
            set { SetValue(detailsForPageNameProperty, value); }
        }

        public static readonly DependencyProperty detailsForPageNameProperty =
            DependencyProperty.Register("detailsForPageName", typeof(ObservableCollection<PageUsageLog>), typeof(PageUsageLogView),
            new FrameworkPropertyMetadata(null));



        #endregion
        /// <summary>
        /// Binds the content only. It does not assign dataService and does not fetch.
        /// </summary>
        public PageUsageLogView() {
            InitializeComponent();
            ((FrameworkElement)Content).DataContext = this;
        }

        public PageUsageLogView(DateTime startDate, DateTime endDate, string orgName){
            dataService = DataService.ds;
            this.startDate = startDate;
            this.endDate = endDate;
            this.orgName = orgName;
            InitializeComponent();
            ((FrameworkElement)Content).DataContext = this;
            // Fetching waits for Loaded. Loaded fires again whenever the control is re-added to a
            // visual tree, and each time starts another fetch.
            Loaded += (s, e) => {
                refresh();
            };
        }

        /// <summary>
        /// Sends the busy and status messages, then gathers the entries, oldest date and old-entry
        /// count on a worker thread. The completion handler, on the UI thread, publishes the
        /// results or forwards the exception.
        /// </summary>
        private void refresh() {
            if (isBusy) return;
            isBusy = true;
            Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));
            Messenger.Default.Send<StatusMessage>(new StatusMessage("Fetching Log from Server"));
            BackgroundWorker bw = new BackgroundWorker();
            // The inputs arrive through the argument array because dependency properties can only
            // be read on the thread that owns the control.
            bw.DoWork += (s, e) => {
                DateTime sd = (DateTime)((object[])e.Argument)[0];
                DateTime ed = (DateTime)((object[])e.Argument)[1];
                DateTime dbd = (DateTime)((object[])e.Argument)[2];
                string oName = (string)((object[])e.Argument)[3];
                try {
                    // The server filters only by date. The organization filter runs on the client
                    // afterwards.
                    PageUsageLog[] q = dataService.GetPageUsageLogFromServer(sd, ed);
                    if (oName != "All")
                        q = q.Where(a => a.OrgName == oName).ToArray();

                    DateTime opd = dataService.GetOldestPageUsageLog();
                    // For example, "OrdersView" becomes "Orders". Because this happens before
                    // grouping, "OrdersView" and "Orders" end up under one count.
                    foreach (PageUsageLog pul in q) {
                        if (pul.PageName.EndsWith("View"))
                            pul.PageName = pul.PageName.Substring(0, pul.PageName.Length - 4);
                    }
                    int c = dataService.GetPageUsageLogCountBeforeDate(dbd);

                    // Packed in the order [entries, count, oldest date]. The completion handler
                    // unpacks it by the same indexes.
                    e.Result = new object[] { q, c, opd };
                }
                catch (Exception ex) {
                    // The exception is returned as the Result rather than rethrown, so the
                    // completion handler can detect failure by checking the type.
                    e.Result = ex;
                }
            };
            bw.RunWorkerCompleted += (s, e) => {
                Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));
                Messenger.Default.Send<StatusMessage>(new StatusMessage(string.Empty));
                // On failure, the previous logs and counts stay as they were, and the exception
                // goes to Messenger subscribers.
                if (e.Result is Exception) {
                    Messenger.Default.Send<Exception>((Exception)e.Result);
                    Messenger.Default.Send<StatusMessage>(new StatusMessage("Can't connect to server"));
                }
                else if (e.Result is object[]) {
                    string oldName = selectedName;

                    // The new collection has a fresh default view without the earlier filters,
                    // which is why setFilters runs at the end of this branch.
                    logs = new ObservableCollection<PageUsageLog>((PageUsageLog[])(((object[])e.Result)[0]));
                    oldLogsCount = (int)((object[])e.Result)[1];
                    oldestEntryDate = (DateTime)((object[])e.Result)[2];
                    
                    // get unique page names with counts
                    Dictionary<string, int> d = new Dictionary<string, int>();
                    // Counts entries per name. For example, entries Orders, Orders, Startup give
                    // Orders=2 and Startup=1.
                    foreach (PageUsageLog log in logs) {
                        if (!d.ContainsKey(log.PageName)) d.Add(log.PageName, 0);
                        d[log.PageName]++;
                    }
                    List<PageNameWithCount> pb = new List<PageNameWithCount>();
                    foreach (string key in d.Keys) {
                        PageNameWithCount pc = new PageNameWithCount(key, d[key]);
                        pb.Add(pc);
                    }
                    pageNamesWithCount = new ObservableCollection<PageNameWithCount>(pb.OrderByDescending(a => a.Count));

                    setFilters();
                }
                // Cleared on both success and failure. InvalidateRequerySuggested makes WPF
                // re-check command availability, such as canDeleteBeforeDate.
                isBusy = false;
                CommandManager.InvalidateRequerySuggested();
            };
            // ToUniversalTime treats an Unspecified value as local time, and SpecifyKind marks
            // each result as Utc before it goes to the worker.
            bw.RunWorkerAsync(new object[] { 
                DateTime.SpecifyKind(startDate.ToUniversalTime(),DateTimeKind.Utc), 
                DateTime.SpecifyKind(endDate.ToUniversalTime(),DateTimeKind.Utc), 
                DateTime.SpecifyKind(deleteBeforeDate.ToUniversalTime(),DateTimeKind.Utc), 
                orgName
            });
        }

        /// <summary>
        /// Hides Startup entries from both default views unless showStartPage is on. The null
        /// checks cover calls made before the first successful refresh, such as toggling
        /// showStartPage.
        /// </summary>
        private void setFilters() {
            if (logs != null) {
                var collectionView = (ListCollectionView)CollectionViewSource.GetDefaultView(this.logs);
                collectionView.Filter += s => {
                    PageUsageLog pul = (PageUsageLog)s;
                    return (showStartPage || pul.PageName != "Startup");
                };
            }
            if (pageNamesWithCount != null) {
                var collectionView = (ListCollectionView)CollectionViewSource.GetDefaultView(this.pageNamesWithCount);
                collectionView.Filter += s => {
                    PageNameWithCount pnwc = (PageNameWithCount)s;
                    return (showStartPage || pnwc.PageName != "Startup");
                };
            }
        }

        private void doRefresh(object sender, ExecutedRoutedEventArgs e) {
            refresh();
        }

        /// <summary>
        /// The clicked element's Tag carries the entry to delete. The server call runs on a worker,
        /// with any exception returned as the Result.
        /// </summary>
        private void doDeleteLog(object sender, RoutedEventArgs eee) {
            PageUsageLog log = ((FrameworkElement)sender).Tag as PageUsageLog;
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) => {
                PageUsageLog plog = (PageUsageLog)e.Argument;
                try {
                    dataService.DeletePageUsageLogOnServer(plog.PageUsageLogID);
                    e.Result = null;   // done
                }
                catch (Exception ex) {
                    e.Result = ex;
                }
            };
            bw.RunWorkerCompleted += (s, e) => {
                // The entry is removed locally only if the delete succeeded and a details list is
                // open. Count is a dependency property, so decrementing it updates bound text
                // right away. The refresh that follows rebuilds everything from the server, unless
                // a fetch is already running.
                if(e.Result == null && detailsForPageName != null && log != null) {
                    logs.Remove(log);
                    detailsForPageName.Remove(log);
                    PageNameWithCount pnwc = pageNamesWithCount.Where(p => p.PageName == log.PageName).FirstOrDefault();
                    if (pnwc != null) pnwc.Count--;
                }
                refresh();
            };
            bw.RunWorkerAsync(log);
        }

        /// <summary>
        /// Allowed only when the cutoff is earlier than yesterday. For example, if today is the
        /// 10th, the 8th qualifies and the 9th does not.
        /// </summary>
        private void canDeleteBeforeDate(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = deleteBeforeDate < DateTime.Today.AddDays(-1);
        }
        private void doDeleteBeforeDate(object sender, ExecutedRoutedEventArgs e) {
            // This server call runs on a worker thread before the refresh starts. The refresh then
            // updates oldLogsCount for the same cutoff.
            DateTime dbd = deleteBeforeDate;
            BackgroundWorker bw = new BackgroundWorker();
            // On success, Result stays null. The completion handler forwards only an exception and
            // refreshes in both cases.
            bw.DoWork += (s, ev) => {
                try {
                    dataService.DeletePageUsageLogBeforeDateOnServer(dbd);
                }
                catch (Exception ex) {
                    ev.Result = ex;
                }
            };
            bw.RunWorkerCompleted += (s, ev) => {
                if (ev.Result is Exception)
                    Messenger.Default.Send<Exception>((Exception)ev.Result);
                refresh();
            };
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// The Tag carries the page group. This call runs on the UI thread, so the interface waits
        /// until the server answers. refresh runs whether the delete succeeded or failed.
        /// </summary>
        private void doDeletePages(object sender, RoutedEventArgs e) {
            PageNameWithCount pnWc = ((FrameworkElement)sender).Tag as PageNameWithCount;
            try {
                dataService.DeletePageUsageLogsByPageName(pnWc.PageName);
            }
            catch (Exception ex) {
                Messenger.Default.Send<Exception>(ex);
            }
            refresh();
        }


        /// <summary>
        /// A page name paired with its entry count. It derives from DependencyObject so that Count
        /// changes, such as the decrement in doDeleteLog, reach bindings. ToString gives text like
        /// "Orders (3)".
        /// </summary>
        public class PageNameWithCount : DependencyObject {

            public string PageName {
                get { return (string)GetValue(PageNameProperty); }
                set { SetValue(PageNameProperty, value); }
            }

            public static readonly DependencyProperty PageNameProperty =
                DependencyProperty.Register("PageName", typeof(string), typeof(PageNameWithCount),
                new FrameworkPropertyMetadata(string.Empty));

            public int Count {
                get { return (int)GetValue(CountProperty); }
                set { SetValue(CountProperty, value); }
            }

            public static readonly DependencyProperty CountProperty =
                DependencyProperty.Register("Count", typeof(int), typeof(PageNameWithCount),
                new FrameworkPropertyMetadata(0));
            public PageNameWithCount(string pageName, int count) {
                PageName = pageName;
                Count = count;
            }
            public override string ToString() {
                return PageName + " (" + Count.ToString() + ")";
            }
        }



    }
}
