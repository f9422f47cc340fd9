/*
 * Shows judge usage logs fetched from the server for a date range and lets the user delete one.
 * The control is its own data context, so the XAML binds to its dependency properties. Only the
 * three-argument constructor loads data, by calling refresh on Loaded. Both refresh and doDelete
 * do their server work on a BackgroundWorker and report busy state, status text and errors through
 * the MVVM Light messenger; a successful delete calls refresh again.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using DalbeLia.Model;
using System.Collections.ObjectModel;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for UsageRemoteJudging.xaml
    /// </summary>
    public partial class UsageRemoteJudging : UserControl
    {

        IDataService dataService;
        #region Dependency Properties
        public static readonly DependencyProperty startDateProperty = DependencyProperty.Register("startDate", typeof(DateTime), typeof(UsageRemoteJudging), new FrameworkPropertyMetadata(DateTime.Today));
        public DateTime startDate
        {
            get { return (DateTime)GetValue(startDateProperty); }
            set { SetValue(startDateProperty, value); }
        }

        public static readonly DependencyProperty endDateProperty = DependencyProperty.Register("endDate", typeof(DateTime), typeof(UsageRemoteJudging), new FrameworkPropertyMetadata(DateTime.Today));
        public DateTime endDate
        {
            get { return (DateTime)GetValue(endDateProperty); }
            set { SetValue(endDateProperty, value); }
        }

        public static readonly DependencyProperty orgNameProperty = DependencyProperty.Register("orgName", typeof(string), typeof(UsageRemoteJudging), new FrameworkPropertyMetadata(null));
        public string orgName
        {
            get { return (string)GetValue(orgNameProperty); }
            set { SetValue(orgNameProperty, value); }
        }

        public static readonly DependencyProperty usageLogsProperty = DependencyProperty.Register("usageLogs", typeof(ObservableCollection<WsJudging.JudgeUsageLog>), typeof(UsageRemoteJudging), new FrameworkPropertyMetadata(null));
        public ObservableCollection<WsJudging.JudgeUsageLog> usageLogs
        {
            get { return (ObservableCollection<WsJudging.JudgeUsageLog>)GetValue(usageLogsProperty); }
            set { SetValue(usageLogsProperty, value); }
        }


        #endregion

        /// <summary>
        /// This constructor hooks no Loaded handler, so usageLogs stays null unless it is set from
        /// outside.
        /// </summary>
        public UsageRemoteJudging()
        {
            dataService = DataService.ds;
            // InitializeComponent builds Content, so the DataContext assignment must come after
            // it.
            InitializeComponent();
            ((FrameworkElement)this.Content).DataContext = this;
        }

        public UsageRemoteJudging(DateTime startDate, DateTime endDate, string orgName)
        {
            dataService = DataService.ds;
            this.startDate = startDate;
            this.endDate = endDate;
            this.orgName = orgName;
            InitializeComponent();
            ((FrameworkElement)this.Content).DataContext = this;
            this.Loaded += (s, e) => { refresh(); };
        }

        private void refresh()
        {
            Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
            Messenger.Default.Send(new StatusMessage("Fetching data from server"));

            BackgroundWorker bWorker = new BackgroundWorker();
            bWorker.DoWork += (s, e) => {
                long startTicks = (long)((object[])e.Argument)[0];
                long endTicks = (long)((object[])e.Argument)[1];
                try
                {
                    using (var client = ServiceClient.judgingClient)
                    {
                        // No organisation filter is requested here; applyFilter filters the
                        // returned array locally.
                        e.Result = client.getJudgeUsageLogs(XferKey.GenKey(), startTicks, endTicks,String.Empty);
                    }
                }
                catch (Exception ex)
                {
                    // Storing the exception as the result, rather than letting it escape, keeps
                    // e.Result readable in the completion handler, because BackgroundWorker
                    // rethrows on that read when DoWork has thrown.
                    e.Result = ex;
                }
            };

            // When refresh is started from the UI thread, this handler runs back on it, which lets
            // applyFilter set the usageLogs dependency property.
            bWorker.RunWorkerCompleted += (s, e) => {

                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                Messenger.Default.Send(new StatusMessage(String.Empty));

                if (e.Result is Exception)
                {
                    Messenger.Default.Send(e.Result as Exception);
                    Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                }
                else applyFilter((WsJudging.JudgeUsageLog[])e.Result);
            };

            // The upper bound is one day past endDate. With endDate at midnight on the 5th, the
            // window ends at midnight starting the 6th and so reaches through all of the 5th.
            bWorker.RunWorkerAsync(new object[] {startDate.Ticks,endDate.AddDays(1).Ticks});
        }

        private void applyFilter(WsJudging.JudgeUsageLog[] uLogs)
        {
            if (uLogs == null) return;
            var query = from oo in uLogs select oo;
            // "All" keeps every log. Any other value, including the null default left by the
            // parameterless constructor, keeps only logs whose OrgName equals it exactly.
            if (orgName != "All")
            {
                query = query.Where(oo => oo.OrgName == orgName);
            }

            // A new collection is assigned rather than the old one edited, so the dependency
            // property change reaches the bindings.
            usageLogs = new ObservableCollection<WsJudging.JudgeUsageLog>(query);

        }

        private void doDelete(object sender, ExecutedRoutedEventArgs eee)
        {
            // Any command parameter that is not a JudgeUsageLog makes the handler do nothing.
            var jLog = eee.Parameter as WsJudging.JudgeUsageLog;
            if (jLog != null)
            {
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));

                BackgroundWorker bWorker = new BackgroundWorker();
                bWorker.DoWork += (s, e) => {
                    string sKey = (string)e.Argument;
                    try
                    {
                        dataService.DeleteJudgeUsageLogOnServer(sKey);
                    }
                    catch (Exception ex)
                    {
                        e.Result = ex;
                    }
                };

                bWorker.RunWorkerCompleted += (s, e) => {

                    Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));

                    // Makes WPF re-check command CanExecute states now that the delete has
                    // finished.
                    CommandManager.InvalidateRequerySuggested();

                    // On success the list is reloaded from the server through refresh rather than
                    // edited locally.
                    if (e.Result is Exception)
                    {
                        Messenger.Default.Send(e.Result as Exception);
                        Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                    }
                    else refresh();
                };
                bWorker.RunWorkerAsync(jLog.JudgeUsageLogID);

            }

        }


    }
}
